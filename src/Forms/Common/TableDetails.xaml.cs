/*
 * Creates or edits one Table row: its number, name, enabled flag, password and live stream URL,
 * tied to the current session's hall. LoadData records the ID and fills every control. Save checks
 * the number first and the name second, so when both are wrong only the number error appears. It
 * then loads or creates the row in a short-lived data context, copies the fields and submits. The
 * first button closes the window only when Save returns true.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    /// <summary>
    /// Interaction logic for TableDetails.xaml
    /// </summary>
    public partial class TableDetails : MetroWindow
    {
        /// <summary>
        /// A null or 0 value means the table is inserted on save. A positive value, set by
        /// LoadData, means that row is updated.
        /// </summary>
        public long? ID { get; set; }

        public TableDetails()
        {
            InitializeComponent();

            List<Visual> ignore = new List<Visual>();
            ignore.Add(button1);
            ignore.Add(button2);
            ignore.Add(label2);
            ignore.Add(tabTable);
            ignore.Add(label1);
            ignore.Add(label3);
            ignore.Add(label4);
            ignore.Add(checkBox1);

            Session.TranslateWindow(this, ignore);
            txtNumber.Focus();
        }

        public void LoadData(long ID)
        {
            this.ID = ID;
            using (PoolTournamentDataContext db = new PoolTournamentDataContext())
            {
                var data = db.Tables.Where(x => x.ID == ID).Single();
                txtName.Text = data.Name;
                txtNumber.Text = data.Number.ToString();
                checkBox1.IsChecked = data.Enabled;
                txtPassword.Text = data.Password;
                txtStreamUrl.Text = data.LiveStreamUrl;
            }
        }

        private bool Save()
        {
            int number;

            // Text that is not an integer, such as "1.5" or an empty box, makes Convert.ToInt32
            // throw. The catch shows a fixed message, selects the box and returns false before the
            // name is checked.
            try
            {
                number = Convert.ToInt32(txtNumber.Text);
            }
            catch
            {
                lblError.Content = "Pole \"Číslo\" musí být celé číslo.";
                txtNumber.SelectAll();
                txtNumber.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            string name = txtName.Text.ToString();

            if (name == null || name.Length == 0)
            {
                lblError.Content = "Pole \"Název\" musí být vyplněno.";
                txtName.SelectAll();
                txtName.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }
            else
            {
                // Convert.ToBoolean receives the boxed nullable, so an unset check box (null)
                // becomes false and Enabled always gets a definite value.
                bool enabled = Convert.ToBoolean(checkBox1.IsChecked);

                using (PoolTournamentDataContext db = new PoolTournamentDataContext())
                {
                    Table row;

                    if (ID != null && ID > 0)
                    {
                        row = db.Tables.Where(x => x.ID == ID).Single();
                    }
                    else
                    {
                        row = new Table();
                    }

                    // HallID is reassigned from Session.HallID on each save, so editing a table
                    // also moves it to the current hall. The password and stream URL are saved
                    // exactly as typed, empty strings included.
                    row.HallID = Session.HallID;
                    row.Name = name;
                    row.Number = number;
                    row.Enabled = enabled;
                    row.Password = txtPassword.Text;
                    row.LiveStreamUrl = txtStreamUrl.Text;

                    if (ID == null || ID == 0)
                    {
                        db.Tables.InsertOnSubmit(row);
                    }

                    try
                    {
                        db.SubmitChanges();
                    }
                    catch (Exception ex)
                    {
                        // Database errors are shown verbatim, and returning false leaves the
                        // window open with the entered values intact.
                        lblError.Content = ex.Message;
                        lblError.Visibility = Visibility.Visible;
                        return false;
                    }
                }

                return true;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                this.Close();
            }
        }
    }
}
