#pragma warning disable 1591

namespace PoolTournament2.Forms.TournamentForms
{
    #region Using

    using PoolTournament2.Data;
    using MahApps.Metro.Controls;
    using PoolTournament2.Classes;
    using System.Windows;
    using System.Windows.Controls;

    #endregion Using

    /// <summary>
    /// Interaction logic for DrawSelectionStandings.xaml
    /// </summary>
    public partial class DrawSelectionStandings
    {
        /// <summary>
        /// Holds the Tag of the chosen row. It stays null unless OK is pressed on a row that has a
        /// Tag.
        /// </summary>
        public object Selected;
        private bool _seasons = false;


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        private bool Save()
        {
            // Rows without a Tag cannot be chosen, and the window then stays open.
            if (lstSelection.SelectedItem != null && (lstSelection.SelectedItem as ListViewItem).Tag != null)
            {
                this.Selected = (lstSelection.SelectedItem as ListViewItem).Tag;
                return true;
            }

            return false;
        }
    }
}
