using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Security.Cryptography;
using System.Text;

namespace PoolTournament2.Forms.AdministrationForms
{
    /// <summary>
    /// Interaction logic for UserDetails.xaml
    /// </summary>
    public partial class UserDetails : System.Windows.Window
    {
        #region "Constructor"

        /// <summary>
        /// Default constructor - adding new user
        /// </summary>
        public UserDetails()
        {
            // Init must run first because it creates the controls the following lines set.
            Init();

            isNewUser = true;
            // A new account has no ID yet, so hall rights cannot be stored. Save enables this tab
            // after the first insert.
            tabHalls.IsEnabled = false;
        }

        /// <summary>
        /// Constructor for user that is going to be edited
        /// </summary>
        /// <param name="userId">User that is being edited</param>
        public UserDetails(long userId)
        {
            Init();

            isNewUser = false;
            UserId = userId;

            // RefreshHost needs UserId, which is assigned just above, because both hall lists
            // depend on it.
            RefreshHost();
            tabHalls.IsEnabled = true;

            using (PoolTournamentDataContext dData = new PoolTournamentDataContext())
            {
                // Single throws if no account has this ID, so the form cannot be built for a
                // missing user.
                user = dData.Accounts.Where(a => a.ID == userId).Single();
                txtLogin.Text = user.Login;
                txtName.Text = user.Name;
                txtSurname.Text = user.Surname;
                // The password box stays empty. Save keeps the stored hash as long as it is left
                // empty.
                isAdministratorCheckBox.IsChecked = user.IsAdmin;
            }
        }

        #region "Public fields"

        /// <summary>
        /// User ID - if not set, we are adding new user
        /// </summary>
        public long UserId { get; set; }

        #endregion

        #region "Events"

        /// <summary>
        /// On Ok button pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Double click event for list item, add new halls to list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hallItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            long ID;

            // Get hall ID from clicked item
            try
            {
                // The Tag holds the hall ID set in LoadAllHalls. If the sender or Tag is null or
                // cannot be converted, ID ends as 0 and no right is inserted.
                ID = Convert.ToInt64((sender as ListViewItem).Tag);
            }
            catch
            {
                ID = 0;
            }

            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                // if input is valid, then add hall to list of associated halls for specified user
                if (ID > 0)
                {
                    // Create new right
                    Right r = new Right();
                    r.Hall = dc.Halls.Where(a => a.ID == ID).SingleOrDefault();
                    // AccountID comes straight from UserId, which is valid only once the account
                    // has been saved.
                    r.AccountID = UserId;

                    dc.Rights.InsertOnSubmit(r);

                    try
                    {
                        // If submitting fails, the message is shown in lblError and nothing is
                        // rethrown.
                        dc.SubmitChanges(ConflictMode.FailOnFirstConflict);
                    }
                    catch (Exception exc)
                    {
                        lblError.Content = exc.Message;
                        lblError.Visibility = Visibility.Visible;
                    }
                }

            }

            // The lists are reloaded whether or not the insert succeeded, so they show what the
            // database holds.
            RefreshHost();
        }

        /// <summary>
        /// Calculates hash value for password - it uses MD5 algorithm
        /// </summary>
        /// <param name="md5Hash"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        private string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash. 
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes 
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data  
            // and format each one as a hexadecimal string. 
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, so the 16-byte MD5 digest
                // becomes 32 characters. For example, byte 10 becomes "0a".
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string. 
            return sBuilder.ToString();
        }

        /// <summary>
        /// Refresh halls host
        /// </summary>
        private void RefreshHost()
        {
            // Remove all on list
            lstHalls.Items.Clear();
            // Both lists are cleared first; without this, each refresh would append the same halls
            // again.
            lstUserHalls.Items.Clear();

            // Get values from database
            List<ListViewItem> userHalls = LoadUserHalls();
            // Every hall is offered, including halls the user already has.
            List<ListViewItem> halls = LoadAllHalls();

            // Add user halls
            foreach (ListViewItem item in userHalls)
            {
                lstUserHalls.Items.Add(item);
            }

            // Add all halls
            foreach (ListViewItem item in halls)
            {
                lstHalls.Items.Add(item);
            }
        }

        /// <summary>
        /// Load all user halls
        /// </summary>
        /// <returns>List of user halls</returns>
        private List<ListViewItem> LoadUserHalls()
        {
            List<ListViewItem> lstUserHalls = new List<ListViewItem>();
            ListViewItem lItem;

            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                // Get user halls from database
                foreach (Right item in dc.Rights.Where(a => a.Account.ID == UserId).OrderBy(a => a.Hall.Name).ToList())
                {
                    lItem = new ListViewItem();
                    lItem.Content = item.Hall.Name;
                    // The Tag here is the Right's ID, while items from LoadAllHalls carry the hall
                    // ID.
                    lItem.Tag = item.ID;

                    lstUserHalls.Add(lItem);
                }
            }

            return lstUserHalls;
        }

        /// <summary>
        /// Load all halls
        /// </summary>
        /// <returns>List of all halls</returns>
        private List<ListViewItem> LoadAllHalls()
        {
            List<ListViewItem> lstHalls = new List<ListViewItem>();
            ListViewItem lItem;

            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                // Get halls from database
                foreach (Hall item in dc.Halls.OrderBy(a => a.Name).ToList())
                {
                    lItem = new ListViewItem();
                    lItem.Content = item.Name;
                    lItem.Tag = item.ID;
                    // Only these items get the double-click handler, so double-clicking an item in
                    // the user's list does nothing.
                    lItem.MouseDoubleClick += hallItem_MouseDoubleClick;

                    lstHalls.Add(lItem);
                }
            }

            return lstHalls;
        }

        /// <summary>
        /// Close form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stornoButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// On Save&Close button pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // The form closes only after a successful save, so the error label stays visible on
            // failure.
            if (Save())
                Close();
        }

        /// <summary>
        /// Save changes
        /// </summary>
        private Boolean Save()
        {
            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                // if this is a new user, we are adding it, else we are updating existing user
                if (isNewUser)
                {
                    // IsChecked is nullable, and an indeterminate checkbox counts as not an
                    // administrator.
                    user = new Account { Name = txtName.Text, Login = txtLogin.Text, Surname = txtSurname.Text, Password = GetMd5Hash(MD5.Create(), txtPassword.Password), IsAdmin = isAdministratorCheckBox.IsChecked ?? false };
                    // The new account is kept in the user field so its generated ID can be read
                    // after submit.
                    dc.Accounts.InsertOnSubmit(user);
                }
                else
                {
                    Account a = dc.Accounts.Where(aa => aa.ID == UserId).SingleOrDefault();
                    a.Name = txtName.Text;
                    a.Login = txtLogin.Text;
                    a.Surname = txtSurname.Text;
                    // In edit mode a fresh account is loaded in this context; the user field from
                    // the constructor is not written back.
                    a.IsAdmin = isAdministratorCheckBox.IsChecked ?? false;

                    // If password is not entered, then use old password
                    if (txtPassword.Password.Length > 0)
                    {
                        a.Password = GetMd5Hash(MD5.Create(), txtPassword.Password);
                    }
                }

                try
                {
                    // On failure the message is shown and false is returned, so
                    // saveCloseButton_Click keeps the form open.
                    dc.SubmitChanges(ConflictMode.FailOnFirstConflict);
                }
                catch (Exception exc)
                {
                    lblError.Content = exc.Message;
                    lblError.Visibility = Visibility.Visible;

                    return false;
                }

                // From now on the form edits the saved user, so its halls can be given
                if (isNewUser)
                {
                    isNewUser = false;
                    // AutoSync.OnInsert has written the generated key into user.ID by this point.
                    UserId = user.ID;
                    tabHalls.IsEnabled = true;
                    // The hall lists can be loaded now that UserId refers to a stored account.
                    RefreshHost();
                }

                return true;
            }
        }

        #endregion

        #region "Private fields"

        /// <summary>
        /// Starts true; only the edit constructor and a successful first save set it to false.
        /// </summary>
        private Boolean isNewUser = true;

        /// <summary>
        /// Holds the account that was inserted or loaded. In edit mode it comes from an already
        /// disposed context and is only read for display.
        /// </summary>
        Account user = null;

        #endregion

        #endregion

        #region "Initialization"

        private void Init()
        {
            InitializeComponent();
        }

        #endregion
    }
}
