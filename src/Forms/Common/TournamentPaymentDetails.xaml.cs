/*
 * A dialog that edits one tournament payment: a name and a whole-number amount. A caller picks a
 * LoadData overload to set ID and TournamentID and fill the fields, shows the window, and then
 * reads OKPressed. The OK handler runs Save, which checks both fields. It writes to the database
 * only when TournamentID is set; without it, Save just returns true. After an insert, ID holds the
 * key read back from the saved entity.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    public partial class TournamentPaymentDetails : MetroWindow
    {
        public TournamentPaymentDetails()
        {
            InitializeComponent();

            // Only the window and the controls in this list are passed to Session.TranslateWindow,
            // so a control added to the form but left out of this list is not part of that call.
            List<Visual> LstVisual = new List<Visual>();
            LstVisual.Add(button1);
            LstVisual.Add(button2);
            LstVisual.Add(label1);
            LstVisual.Add(label2);
            LstVisual.Add(tabPayment);
            Session.TranslateWindow(this, LstVisual);

            txtName.Focus();

            // OKPressed turns true only after a successful save in button1_Click, so a caller
            // reading it after the window closes can tell a saved entry from any other close.
            OKPressed = false;
        }

        public long? ID { get; set; }
        public long? TournamentID { get; set; }
        public bool OKPressed { get; set; }

        /// <summary>
        /// Edit mode: Single throws if no row, or more than one row, has this ID. TournamentID is
        /// taken from the stored row, so Save later updates that same row.
        /// </summary>
        public void LoadData(long ID)
        {
            this.ID = ID;

            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                TournamentPayment p = context.TournamentPayments.Single(x => x.ID == ID);
                this.TournamentID = p.TournamentID;
                txtName.Text = p.Name;
                txtNumber.Text = p.Amount.ToString();
            }
        }

        /// <summary>
        /// Only fills the fields. ID and TournamentID keep their current values, so while
        /// TournamentID is null, Save checks the input and returns true without touching the
        /// database.
        /// </summary>
        public void LoadData(string Name, int Amount)
        {
            txtName.Text = Name;
            txtNumber.Text = Amount.ToString();
        }

        public void LoadData(long TournamentID, string Name, int Amount)
        {
            this.TournamentID = TournamentID;
            txtName.Text = Name;
            txtNumber.Text = Amount.ToString();
        }

        /// <summary>
        /// Sets the keys without filling the fields. An ID of null or 0 makes Save insert a new
        /// row.
        /// </summary>
        public void LoadData(long? ID, long TournamentID)
        {
            this.ID = ID;
            this.TournamentID = TournamentID;
        }

        private bool Save()
        {
            int iNumber;
            // Convert.ToInt32 throws on text such as "12.5" or "abc" and on values outside the int
            // range. Any such throw shows a localized message, selects the text and keeps the
            // window open.
            try { iNumber = Convert.ToInt32(txtNumber.Text); }
            catch { lblError.Content = Session.GetString("ST0000207"); txtNumber.SelectAll(); txtNumber.Focus(); lblError.Visibility = Visibility.Visible; return false; }
            string cName = txtName.Text.ToString();
            // Only empty text is rejected; a name made of spaces passes.
            if (cName == null || cName.Length == 0) { lblError.Content = Session.GetString("ST0000176"); txtName.SelectAll(); txtName.Focus(); lblError.Visibility = Visibility.Visible; return false; }

            if (TournamentID != null)
            {
                using (PoolTournamentDataContext context = new PoolTournamentDataContext())
                {

                    TournamentPayment p;
                    // A positive ID loads the stored row so it can be overwritten; null or 0
                    // builds a new entity, which the check below queues for insert.
                    if (ID != null && ID > 0)
                    {
                        p = context.TournamentPayments.Single(x => x.ID == ID);
                    }
                    else
                    {
                        p = new TournamentPayment();
                    }
                    p.Name = cName;
                    p.Amount = iNumber;
                    p.TournamentID = (long)TournamentID;
                    if (ID == null || ID == 0)
                    {
                        context.TournamentPayments.InsertOnSubmit(p);
                    }
                    try
                    {
                        context.SubmitChanges();
                        // Copying p.ID back lets the caller read the key of the row that was just
                        // written.
                        ID = p.ID;
                    }
                    catch (Exception ex)
                    {
                        // A failed submit shows the exception text and returns false, so the
                        // window stays open with the entered values.
                        lblError.Content = ex.Message;
                        lblError.Visibility = Visibility.Visible;
                        return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// The window closes only when Save returns true; a failed check or submit leaves it open
        /// with the error label shown.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                OKPressed = true;
                this.Close();
            }
        }
    }
}
