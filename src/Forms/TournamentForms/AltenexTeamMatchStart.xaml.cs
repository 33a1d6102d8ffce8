/*
 * A dialog that picks three players from each team and a hall before a team match starts. The
 * constructor fills six combo boxes with each team's members, sorted by surname then name, and
 * fills a hall list, storing player and hall IDs in each item's Tag. OK runs Save, which copies
 * the selected tags into the public ID properties and closes the window only if every check
 * passes. Every failed check shows lblError and resets HallID to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;
using System.Windows.Controls;

using PoolTournament2.Data;
using PoolTournament2.Classes;

namespace PoolTournament2.Forms.TournamentForms {
    public partial class AltenexTeamMatchStart : MetroWindow {
        /// <summary>The Player One 1 ID</summary>
        public long PlayerOne1ID { get; set; }
        /// <summary>The Player One 2 ID</summary>
        public long PlayerOne2ID { get; set; }
        /// <summary>The Player One 3 ID</summary>
        public long PlayerOne3ID { get; set; }
        /// <summary>The Player Two 1 ID</summary>
        public long PlayerTwo1ID { get; set; }
        /// <summary>The Player Two 2 ID</summary>
        public long PlayerTwo2ID { get; set; }
        /// <summary>The Player Two 3 ID</summary>
        public long PlayerTwo3ID { get; set; }
        /// <summary>The Match HallID</summary>
        public long HallID { get; set; }

        private long TeamMatchID;
        /// <summary>
        /// Team names are kept so the duplicate-player message can name the team at fault.
        /// </summary>
        private string TeamOne;
        private string TeamTwo;

        /// <summary>
        /// Shows both teams' players in the three line-up combos of each side and every hall in
        /// lstHalls (Tag = hall ID). HallID stays 0 until OK passes, so Cancel starts nothing.
        /// </summary>
        public AltenexTeamMatchStart(PoolTournamentDataContext Context, TeamMatch Match) {
            InitializeComponent();

            TeamMatchID = Match.ID.Value;
            TeamOne = Match.TeamListOne.Team.Name;
            TeamTwo = Match.TeamListTwo.Team.Name;
            lblTeamOne.Content = TeamOne;
            lblTeamTwo.Content = TeamTwo;

            // Each of a team's three combos gets its own ComboBoxItem from GetComboItem, because a
            // WPF element can belong to only one items control.
            foreach (Player player in Match.TeamListOne.TeamListMembers.Select(a => a.Player).OrderBy(a => a.Surname).ThenBy(a => a.Name)) {
                cmbPlayerOne1.Items.Add(GetComboItem(player));
                cmbPlayerOne2.Items.Add(GetComboItem(player));
                cmbPlayerOne3.Items.Add(GetComboItem(player));
            }

            foreach (Player player in Match.TeamListTwo.TeamListMembers.Select(a => a.Player).OrderBy(a => a.Surname).ThenBy(a => a.Name)) {
                cmbPlayerTwo1.Items.Add(GetComboItem(player));
                cmbPlayerTwo2.Items.Add(GetComboItem(player));
                cmbPlayerTwo3.Items.Add(GetComboItem(player));
            }

            foreach (Hall hall in Context.Halls.OrderBy(a => a.Name)) {
                ListViewItem item = new ListViewItem();
                item.Content = hall.Name;
                item.Tag = hall.ID;
                lstHalls.Items.Add(item);
            }

            Session.TranslateWindow(this, new List<Visual>() { tabMain, groupBox1, groupBox2, button1, button2 });
        }

        private ComboBoxItem GetComboItem(Player player) {
            ComboBoxItem it = new ComboBoxItem();
            it.Content = player.ShortName;
            it.Tag = player.ID;
            return it;
        }

        private bool Save() {
            try {
                // An empty selection leaves SelectedItem null, so this chain throws and the catch
                // below handles it. The tag holds a boxed long that "as long?" unboxes.
                PlayerOne1ID = ((cmbPlayerOne1.SelectedItem as ComboBoxItem).Tag as long?).Value;
                PlayerOne2ID = ((cmbPlayerOne2.SelectedItem as ComboBoxItem).Tag as long?).Value;
                PlayerOne3ID = ((cmbPlayerOne3.SelectedItem as ComboBoxItem).Tag as long?).Value;
                PlayerTwo1ID = ((cmbPlayerTwo1.SelectedItem as ComboBoxItem).Tag as long?).Value;
                PlayerTwo2ID = ((cmbPlayerTwo2.SelectedItem as ComboBoxItem).Tag as long?).Value;
                PlayerTwo3ID = ((cmbPlayerTwo3.SelectedItem as ComboBoxItem).Tag as long?).Value;

                HallID = ((lstHalls.SelectedItem as ListViewItem).Tag as long?).Value;
            } catch (Exception ex) {
                // The exception text goes straight into the label. HallID is reset because an
                // earlier attempt may already have set it.
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = ex.Message;
                HallID = 0;
                return false;
            }

            // A hall ID below 1 is refused with a localized message.
            if (HallID < 1) {
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = Session.GetString("ST0000123");
                HallID = 0;
                return false;
            }

            // This compares all three pairs, so the IDs 5, 7, 5 fail on the first-versus-third
            // test. Only players within one team are compared; the same ID on both sides passes.
            if (PlayerOne1ID == PlayerOne2ID || PlayerOne1ID == PlayerOne3ID || PlayerOne3ID == PlayerOne2ID) {
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = string.Format(Session.GetString("ST0000124"), TeamOne);
                HallID = 0;
                return false;
            }

            // This is the same pairwise test for the second team, and the message is formatted
            // with its name.
            if (PlayerTwo1ID == PlayerTwo2ID || PlayerTwo1ID == PlayerTwo3ID || PlayerTwo3ID == PlayerTwo2ID) {
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = string.Format(Session.GetString("ST0000124"), TeamTwo);
                HallID = 0;
                return false;
            }

            return true;
        }
        private void button1_Click(object sender, RoutedEventArgs e) {
            // The window stays open on failure so the user can correct the selection while
            // lblError is showing.
            if (Save()) { Close(); }
        }

        private void button2_Click(object sender, RoutedEventArgs e) {
            // Cancel skips Save, so the ID properties keep whatever values they already had.
            Close();
        }
    }
}
