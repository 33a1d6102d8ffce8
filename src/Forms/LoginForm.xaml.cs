/*
 * Login window that signs a user in and sets up the shared Session before the main window opens.
 * It fills a language picker from the database, and changing the language saves the choice and
 * relabels the window's controls. On login, the password is hashed to hex MD5 and matched against
 * the account records. A hall is then taken from the account's rights, with a selection dialog
 * when there are several. The hall's country and currency go into Session, and the main window
 * opens only if a hall was chosen.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PoolTournament2.Classes;
using PoolTournament2.Data;
using PoolTournament2.Forms.CommonForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PoolTournament2.Forms
{
	/// <summary>
	/// Interaction logic for LoginForm.xaml
	/// </summary>
	public partial class LoginForm : MetroWindow
	{
		/// <summary>
		/// Controls whose captions Session.TranslateWindow sets for the current language.
		/// </summary>
		List<Visual> ListToTranslate = new List<Visual>();

		public LoginForm()
		{
			InitializeComponent();

			ListToTranslate.Add(button1);
			ListToTranslate.Add(button2);
			ListToTranslate.Add(label1);
			ListToTranslate.Add(label2);
			ListToTranslate.Add(tabItem1);
			ListToTranslate.Add(lblLanguage);
			Session.TranslateWindow(this, ListToTranslate);

			using (PoolTournamentDataContext ctx = new PoolTournamentDataContext())
			{
				// Languages are listed by description, then code, and the entry matching
				// Session.Language is preselected.
				List<Language> lst = ctx.Languages.OrderBy(a => a.Description).ThenBy(a => a.Code).ToList();
				foreach (Language item in lst)
				{
					ComboBoxItem cbi = new ComboBoxItem();
					cbi.Content = item.Description + " (" + item.Code + ")";
					cbi.Tag = item.Code;
					cmbLanguage.Items.Add(cbi);

					if (item.Code == Session.Language)
						cmbLanguage.SelectedItem = cbi;
				}
			}

			txtLogin.Focus();
		}

		private void button2_Click(object sender, RoutedEventArgs e)
		{
			bool isAdmin = false;
			using (PoolTournamentDataContext ctx = new PoolTournamentDataContext())
			{
				var md5 = System.Security.Cryptography.MD5.Create();
				// The typed password becomes a lowercase hex MD5 string so it can be compared with
				// the stored Password value.
				string hashedPwd = GetMd5Hash(md5, txtPassword.Password);

				// SingleOrDefault gives null when nothing matches and throws if more than one
				// account matches.
				var acc = ctx.Accounts.Where(a => a.Login == txtLogin.Text && a.Password == hashedPwd).SingleOrDefault();
				if (acc == null)
				{
					DialogManager.ShowMessageAsync(this, Session.GetString("ST0000027"), Session.GetString("ST0000028"));
					txtLogin.Focus();
					return;
				}

				Session.AccountID = acc.ID;
				isAdmin = acc.IsAdmin;

				// With no rights, Session.HallID is not set here and keeps its earlier value.
				if (acc.Rights.Count > 0)
				{
					List<Hall> lst = new List<Hall>();
					foreach (var item in acc.Rights)
					{
						lst.Add(item.Hall);
					}
					// With two or more halls the user picks one, and a null pick leaves HallID
					// unchanged. With exactly one, it is used directly.
					if (lst.Count > 1)
					{
						HallSelection hsel = new HallSelection(ctx, lst);
						hsel.ShowDialog();
						if (hsel.HallID != null)
						{
							Session.HallID = hsel.HallID.Value;
						}
						hsel.Close();
						hsel = null;
					}
					else
					{
						Session.HallID = lst[0].ID;
					}
				}

				if (Session.HallID > 0)
				{
					var hall = ctx.Halls.Where(a => a.ID == Session.HallID).Single();
					Session.CountryID = hall.CountryID;
					Session.Currency = hall.Currency;
					// An empty hall currency falls back to a fixed default string.
					if (String.IsNullOrEmpty(Session.Currency))
						Session.Currency = "Kč";
				}
			}

			// The main window opens only for a positive hall ID, but the login form closes in
			// every case.
			if (Session.HallID > 0)
			{
				MainWindow wnd = new MainWindow(isAdmin);
				wnd.Show();
			}

			this.Close();
		}

		private void txtLogin_GotFocus(object sender, RoutedEventArgs e)
		{
			txtLogin.SelectAll();
		}

		private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
		{
			txtPassword.SelectAll();
		}

		private string GetMd5Hash(System.Security.Cryptography.MD5 md5Hash, string input)
		{
			// Convert the input string to a byte array and compute the hash. 
			byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

			// Create a new Stringbuilder to collect the bytes 
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();

			// Loop through each byte of the hashed data  
			// and format each one as a hexadecimal string. 
			for (int i = 0; i < data.Length; i++)
			{
				// "x2" writes each byte as two lowercase hex digits, so byte 10 becomes "0a" and
				// the 16-byte hash becomes 32 characters.
				sBuilder.Append(data[i].ToString("x2"));
			}

			// Return the hexadecimal string. 
			return sBuilder.ToString();
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void cmbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The item's Tag holds the language code. It is stored in the registry, the strings
			// are reloaded, and each caption is set again.
			Session.Language = (cmbLanguage.SelectedItem as ComboBoxItem).Tag.ToString();
			Session.StoreToRegistry("Environment", "Language", Session.Language);
			Session.LoadLanguage(Session.Language);

			tabItem1.Header = Session.GetString("ST0000029");//Přihlášení
			label1.Content = Session.GetString("ST0000030");//Login:
			label2.Content = Session.GetString("ST0000031");//Password:
			lblLanguage.Content = Session.GetString("ST0000120");//Language
			button2.Content = Session.GetString("ST0000032");//Login
			button1.Content = Session.GetString("ST0000033");//Cancel
		}
	}
}
