/*
 * Creates or edits one Serie row with its name, best-tournaments count and count-unfinished flag.
 * LoadData records the ID and fills the controls. Save parses the count, checks the name, loads or
 * creates the row in a short-lived data context, stamps it with the current hall and submits. The
 * first button closes the window only when Save succeeds.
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
    /// Interaction logic for SerieDetails.xaml
    /// </summary>
    public partial class SerieDetails : MetroWindow
    {
        /// <summary>
        /// A null or 0 value means a new serie is inserted on save. A positive value, set by
        /// LoadData, selects the row to update.
        /// </summary>
        public long? ID { get; set; }

        public SerieDetails()
        {
            InitializeComponent();

            List<Visual> ignore = new List<Visual>();
            ignore.Add(button1);
            ignore.Add(button2);
            ignore.Add(label2);
            ignore.Add(tabSerie);
            ignore.Add(label1);
            ignore.Add(chkCountUnfinished);

            Session.TranslateWindow(this, ignore);
            txtName.Focus();
        }

        public void LoadData(long ID)
        {
            this.ID = ID;
            using (PoolTournamentDataContext db = new PoolTournamentDataContext())
            {
                var data = db.Series.Where(x => x.ID == ID).Single();
                txtName.Text = data.Name;
                // BestTournaments is nullable, so a stored null has no value and shows as an empty
                // box.
                txtBestTournaments.Text = data.BestTournaments.ToString();
                chkCountUnfinished.IsChecked = data.CountUnfinished;
            }
        }

        private bool Save()
        {
            int? bestTournaments;

            // Any text that Convert.ToInt32 rejects, such as an empty box or "abc", becomes null
            // instead of raising an error, so the count is optional. For example, "5" stores 5.
            try
            {
                bestTournaments = Convert.ToInt32(txtBestTournaments.Text);
            }
            catch
            {
                bestTournaments = null;
            }

            string name = txtName.Text.ToString();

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
                    Serie row;

                    if (ID != null && ID > 0)
                    {
                        row = db.Series.Where(x => x.ID == ID).Single();
                    }
                    else
                    {
                        row = new Serie();
                    }

                    // HallID is overwritten with Session.HallID on every save, edits included, so
                    // the row takes the hall of the current session.
                    row.HallID = Session.HallID;
                    row.Name = name;
                    row.BestTournaments = bestTournaments;
                    row.CountUnfinished = chkCountUnfinished.IsChecked.Value;

                    // Only new rows are registered for insert. A fetched row is already tracked by
                    // the context and is updated by SubmitChanges.
                    if (ID == null || ID == 0)
                    {
                        db.Series.InsertOnSubmit(row);
                    }

                    try
                    {
                        db.SubmitChanges();
                    }
                    catch (Exception ex)
                    {
                        // The exception text is shown as it is, and returning false keeps the
                        // window open so the user can correct the input and save again.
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
