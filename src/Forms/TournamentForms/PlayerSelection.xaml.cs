/*
 * Shows a team's players in a list and returns the chosen player's ID through SelectedPlayer. Both
 * buttons only hide the window, so the caller can still read SelectedPlayer afterwards.
 */
namespace PoolTournament2.Forms.TournamentForms {
    using System;
    using System.Linq;
    using MahApps.Metro.Controls;
    using PoolTournament2.Data;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for PlayerSelection.xaml
    /// </summary>
    public partial class PlayerSelection : MetroWindow {
        public PlayerSelection() {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the players of the team's active team lists; each item's Tag is the player ID.
        /// </summary>
        public PlayerSelection(PoolTournamentDataContext Context, long TeamID) {
            InitializeComponent();

            // The caller owns the context, which is only queried here. The query yields one item
            // per membership row, so a player on two active lists of the team appears twice.
            var Players = (from a in Context.TeamListMembers
                           where a.TeamList.TeamID == TeamID && a.TeamList.Active
                           orderby a.Player.Surname, a.Player.Name
                           select a.Player).ToList();

            foreach (Player Player in Players) {
                ListViewItem Item = new ListViewItem();
                Item.Content = Player.ShortName;
                Item.Tag = Player.ID;
                lstSelection.Items.Add(Item);
            }
        }

        /// <summary>
        /// Stays null until a successful OK, which sets it through Save.
        /// </summary>
        public Int64? SelectedPlayer { get; set; }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            if(Save()) {
                Hide();
            }
        }

        private bool Save() {
            try {
                // With no selection, the cast yields null and reading Tag throws. The catch turns
                // that into a null result and false, so OK leaves the window shown.
                SelectedPlayer = ((lstSelection.SelectedItem as ListViewItem).Tag as Int64?);
            } catch {
                SelectedPlayer = null;
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            // Hides without changing SelectedPlayer, so any earlier value is kept.
            Hide();
        }
    }
}
