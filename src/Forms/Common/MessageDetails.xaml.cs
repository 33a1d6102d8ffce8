/*
 * Edits the header and text of a web message and can add a version record in the same save.
 * Calling LoadData first binds the window to an existing message; without it Save inserts a new
 * one. The save button closes the window only when Save succeeds, otherwise the error stays shown
 * in lblError.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PoolTournament2.Forms.Common
{
    /// <summary>
    /// Interaction logic for MessageDetails.xaml
    /// </summary>
    public partial class MessageDetails : MahApps.Metro.Controls.MetroWindow
    {
        private long? ID = null;

        public MessageDetails()
        {
            InitializeComponent();
        }

        public void LoadData(long ID)
        {
            this.ID = ID;

            using (Data.PoolTournamentDataContext Context = new Data.PoolTournamentDataContext())
            {
                Data.WebMessage Message = Context.WebMessages.Single(a => a.ID == ID);

                this.txtName.Text = Message.Header;
                this.txtMessage.Text = Message.Message;
            }
        }

        /// <summary>
        /// Stores the message (a new one under the logged-in account) and, when "Add version" is
        /// checked, a Version row with the given number and Mandatory flag.
        /// </summary>
        private bool Save()
        {
            using (Data.PoolTournamentDataContext Context = new Data.PoolTournamentDataContext())
            {
                Data.WebMessage Message;
                // A null or non-positive ID means no message was loaded, so a new row is created
                // instead of updated.
                if (this.ID != null && this.ID > 0)
                {
                    Message = Context.WebMessages.Single(a => a.ID == this.ID);
                }
                else
                {
                    Message = new Data.WebMessage();
                    Message.AccountID = Classes.Session.AccountID;
                    Message.DtCr = DateTime.Now;
                    Context.WebMessages.InsertOnSubmit(Message);
                }
                Message.Header = this.txtName.Text;
                Message.Message = this.txtMessage.Text;

                // The version row is not linked to the message; it is only queued here so that the
                // single SubmitChanges below writes both.
                if (this.chkAddVersion.IsChecked.Value)
                {
                    Context.Versions.InsertOnSubmit(new Data.Version() { Number = this.txtVersionNumber.Text, Mandatory = this.chkMandatory.IsChecked.Value });
                }

                try
                {
                    Context.SubmitChanges();
                }
                catch (Exception ex)
                {
                    this.lblError.Content = ex.Message;
                    this.lblError.Visibility = Visibility.Visible;
                    return false;
                }
            }

            return true;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        /// <summary>
        /// The version number, its label and the Mandatory box are usable only while Add version is
        /// checked.
        /// </summary>
        private void chkAddVersion_Click(object sender, RoutedEventArgs e)
        {
            this.txtVersionNumber.IsEnabled = (sender as CheckBox).IsChecked.Value;
            this.chkMandatory.IsEnabled = (sender as CheckBox).IsChecked.Value;
            this.lblVersionNumber.IsEnabled = (sender as CheckBox).IsChecked.Value;
        }
    }
}
