/*
 * Creates or renames one Season row. LoadData stores the ID and fills the name box. The first
 * button's click calls Save, which checks the name and then updates or inserts the row through a
 * short-lived data context. The window closes only when Save succeeds; otherwise it stays open
 * with lblError showing the reason.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    /// <summary>
    /// Interaction logic for SeasonDetails.xaml
    /// </summary>
    public partial class SeasonDetails : MetroWindow
    {
        /// <summary>
        /// Stays null for a new season until LoadData sets it. Save inserts when it is null or 0
        /// and updates when it is positive.
        /// </summary>
        public long? ID { get; set; }

        public SeasonDetails()
        {
            InitializeComponent();

            List<Visual> ignore = new List<Visual>();
            ignore.Add(button1);
            ignore.Add(button2);
            ignore.Add(label2);
            ignore.Add(tabSeason);

            Session.TranslateWindow(this, ignore);
            txtName.Focus();
        }

        /// <summary>
        /// LoadData stores the ID before querying, so Save later targets this row. Single throws if
        /// no season has this ID.
        /// </summary>
        public void LoadData(long ID)
        {
            this.ID = ID;
            using (PoolTournamentDataContext db = new PoolTournamentDataContext())
            {
                var data = db.Seasons.Where(x => x.ID == ID).Single();
                txtName.Text = data.Name;
            }
        }

        private bool Save()
        {
            string name = txtName.Text.ToString();

            // Only an empty box is rejected. A name made only of spaces has a length above zero,
            // so it passes and is saved as typed.
            if (name == null || name.Length == 0)
            {
                lblError.Content = Session.GetString("ST0000176");
                txtName.SelectAll();
                txtName.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }
            else
            {
                using (PoolTournamentDataContext db = new PoolTournamentDataContext())
                {
                    Season row;

                    // An existing row is fetched inside this same context, so SubmitChanges issues
                    // an update for it. A new row is only tracked once InsertOnSubmit runs below.
                    if (ID != null && ID > 0)
                    {
                        row = db.Seasons.Where(x => x.ID == ID).Single();
                    }
                    else
                    {
                        row = new Season();
                    }

                    row.Name = name;

                    if (ID == null || ID == 0)
                    {
                        db.Seasons.InsertOnSubmit(row);
                    }

                    try
                    {
                        db.SubmitChanges();
                    }
                    catch (Exception ex)
                    {
                        // On a database failure the exception message is shown and false is
                        // returned, so the click handler keeps the window open for another try.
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
