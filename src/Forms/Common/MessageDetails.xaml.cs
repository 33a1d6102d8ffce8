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

        /// <summary>
        /// Single throws when no message has this ID.
        /// </summary>
        public void LoadData(long ID)
        {
            this.ID = ID;

            using (Data.PoolTournamentDataContext Context = new Data.PoolTournamentDataContext())
            {
                Data.WebMessage Message = Context.WebMessages.Single(a => a.ID == ID);

                this.txtName.Text = Message.Header;
                // Both boxes are filled from Header.
                this.txtMessage.Text = Message.Header;
            }
        }

        /// <summary>
        /// Always succeeds and stores nothing, so OK only closes the window.
        /// </summary>
        private bool Save()
        {
            return true;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        /// <summary>
        /// The version box, its label and the Mandatory option are enabled only while "Add version"
        /// is checked.
        /// </summary>
        private void chkAddVersion_Click(object sender, RoutedEventArgs e)
        {
            this.txtVersionNumber.IsEnabled = (sender as CheckBox).IsChecked.Value;
            this.chkMandatory.IsEnabled = (sender as CheckBox).IsChecked.Value;
            this.lblVersionNumber.IsEnabled = (sender as CheckBox).IsChecked.Value;
        }
    }
}
