/*
 * Edits one payment entry of a template, a name and a whole-number amount, in a dialog. The
 * LoadData overloads prefill the form and set ID and TemplateID, either from a stored row or from
 * values the caller passes in. Pressing button1 runs Save, which checks the amount and then the
 * name. Save writes to the database only when TemplateID is set: it updates the row when ID is
 * positive and inserts one when ID is null or zero. After the window closes, the caller reads
 * OKPressed and ID.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using static PoolTournament2.Classes.Types;

namespace PoolTournament2.Forms.Common
{
    public partial class TemplatePaymentDetails : MetroWindow
    {
        public long? ID { get; set; }
        public long? TemplateID { get; set; }
        public bool OKPressed { get; set; }

        public TemplatePaymentDetails()
        {
            InitializeComponent();
            List<Visual> Visuals = new List<Visual>();
            Visuals.Add(button1);
            Visuals.Add(button2);
            Visuals.Add(label1);
            Visuals.Add(label2);
            Visuals.Add(tabPayment);
            Session.TranslateWindow(this, Visuals);
            txtName.Focus();
            OKPressed = false;
        }

        public void LoadData(long ID)
        {
            this.ID = ID;
            using (PoolTournamentDataContext dx = new PoolTournamentDataContext())
            {
                // Single throws if no row, or more than one row, has this ID, so this overload is
                // only for entries already stored.
                TemplatePayment TemplatePayment = dx.TemplatePayments.Where(a => a.ID == ID).Single();
                TemplateID = TemplatePayment.TemplateID;
                txtName.Text = TemplatePayment.Name;
                txtNumber.Text = TemplatePayment.Amount.ToString();
            }
        }

        public void LoadData(string Name, int Amount)
        {
            txtName.Text = Name;
            txtNumber.Text = Amount.ToString();
        }

        public void LoadData(long TemplateID, string Name, int Amount)
        {
            this.TemplateID = TemplateID;
            txtName.Text = Name;
            txtNumber.Text = Amount.ToString();
        }

        /// <summary>
        /// Sets only the keys and leaves both text boxes empty; with ID null, a later save inserts
        /// a new row under TemplateID.
        /// </summary>
        public void LoadData(long? ID, long TemplateID)
        {
            this.ID = ID;
            this.TemplateID = TemplateID;
        }

        private bool Save()
        {
            int Number;
            try
            {
                // Convert.ToInt32 throws on text such as "12a" or on a value past the Int32 range
                // such as "2147483648", and either case lands in the catch; surrounding spaces, as
                // in " 42 ", still parse to 42.
                Number = Convert.ToInt32(txtNumber.Text);
            }
            catch
            {
                lblError.Content = Session.GetString("ST0000207");
                txtNumber.SelectAll();
                txtNumber.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }
            string Name = txtName.Text.ToString();
            // Only an empty name is rejected, so a name made of spaces passes. The amount is
            // checked first, so when both fields are bad only the amount error shows.
            if (Name == null || Name.Length == 0)
            {
                lblError.Content = Session.GetString("ST0000176");
                txtName.SelectAll();
                txtName.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }
            // Without a TemplateID nothing is written and Save still returns true, so the dialog
            // closes with the typed values unsaved.
            if (TemplateID != null)
            {
                using (PoolTournamentDataContext dx = new PoolTournamentDataContext())
                {
                    Data.TemplatePayment TemplatePayment;
                    // A positive ID loads the existing row for update; otherwise a new object is
                    // built and queued for insert below.
                    if (ID != null && ID > 0)
                    {
                        TemplatePayment = dx.TemplatePayments.Where(a => a.ID == ID).Single();
                    }
                    else TemplatePayment = new Data.TemplatePayment();
                    TemplatePayment.Name = Name;
                    TemplatePayment.Amount = Number;
                    TemplatePayment.TemplateID = (long)TemplateID;
                    if (ID == null || ID == 0)
                    {
                        dx.TemplatePayments.InsertOnSubmit(TemplatePayment);
                    }
                    try
                    {
                        // The generated key is copied back into ID, so the caller tags the entry as
                        // stored and the template's Save does not insert it again.
                        dx.SubmitChanges(ConflictMode.FailOnFirstConflict);
                        ID = TemplatePayment.ID;
                    }
                    catch (Exception e)
                    {
                        // A database error is shown in lblError and Save returns false, so the
                        // dialog stays open and OKPressed stays false.
                        lblError.Content = e.Message;
                        lblError.Visibility = Visibility.Visible;
                        return false;
                    }
                }
            }
            return true;
        }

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
