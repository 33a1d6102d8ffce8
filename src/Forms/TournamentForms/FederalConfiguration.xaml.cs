/*
 * Lets the user assign players to every singles and doubles match of a team tournament. The
 * constructor loads the tournament's one team match and its matches. It then fills each combo box
 * on the window with the roster of one side and preselects the player already stored. btnOK_Click
 * walks the same combo boxes, decodes the same name pattern and writes each selection back before
 * a single SubmitChanges. Both methods find the match and seat from the combo name alone, so the
 * two decodings must stay identical.
 */
namespace PoolTournament2.Forms.TournamentForms {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using MahApps.Metro.Controls;
    using PoolTournament2.Data;

    /// <summary>
    ///     Interaction logic for FederalConfiguration.xaml
    /// </summary>
    public partial class FederalConfiguration : MetroWindow {
        /// <summary>
        /// Maps player ID to short name for team list one. It is built from players sorted by
        /// surname, then name, and supplies the items of every slot 1 combo.
        /// </summary>
        private Dictionary<long, string> PlayersOne;
        private Dictionary<long, string> PlayersTwo;
        /// <summary>
        /// Keyed by team list ID. It is used only to set the two team labels.
        /// </summary>
        private Dictionary<long, string> Teams;
        private long TournamentID;

        /// <summary>
        /// Fills every line-up combo "pMMSP" with the players of its side (slot 1 = team one,
        /// 2 = team two; Tag = player ID) and selects the player already set in that match.
        /// </summary>
        public FederalConfiguration(long TournamentID) {
            InitializeComponent();
            this.TournamentID = TournamentID;

            using(PoolTournamentDataContext p = new PoolTournamentDataContext()) {
                // Single throws unless the tournament has exactly one team match, so the
                // constructor fails for any other tournament.
                TeamMatch TeamMatch = (from a in p.TeamMatches where a.TournamentID == this.TournamentID select a).Single();
                List<Match> matches = (from a in p.Matches where a.TournamentID == this.TournamentID select a).ToList();
                List<DoublesMatch> doublesMatches = (from a in p.DoublesMatches where a.TournamentID == this.TournamentID select a).ToList();

                Teams = new Dictionary<long, string>();
                // Add throws if both sides use the same team list ID, and .Value throws if either
                // ID is null.
                Teams.Add(TeamMatch.TeamListOneID.Value, TeamMatch.TeamListOne.Team.Name);
                Teams.Add(TeamMatch.TeamListTwoID.Value, TeamMatch.TeamListTwo.Team.Name);
                // ToDictionary throws if the same player appears twice in one team list.
                PlayersOne = TeamMatch.TeamListOne.TeamListMembers.Select(a => a.Player).OrderBy(a => a.Surname).ThenBy(a => a.Name).ToDictionary(a => a.ID.Value, a => a.ShortName);
                PlayersTwo = TeamMatch.TeamListTwo.TeamListMembers.Select(a => a.Player).OrderBy(a => a.Surname).ThenBy(a => a.Name).ToDictionary(a => a.ID.Value, a => a.ShortName);

                lblTeamOne.Content = Teams[TeamMatch.TeamListOneID.Value];
                lblTeamTwo.Content = Teams[TeamMatch.TeamListTwoID.Value];

                foreach(ComboBox comboBox in TreeHelper.FindChildren<ComboBox>(this, false).ToList()) {
                    // Names are one letter followed by four digits. For "p0312" the match number
                    // is 3, the slot is 1 (team one) and the position is 2 (second doubles seat).
                    // A name of any other shape makes Convert or Substring throw.
                    int MatchNumber = Convert.ToInt32(comboBox.Name.Substring(1, 2));
                    int slot = Convert.ToInt32(comboBox.Name.Substring(3, 1));
                    int position = Convert.ToInt32(comboBox.Name.Substring(4, 1));

                    // The player already written to this place, read the same way btnOK_Click
                    // writes it.
                    long? current = null;
                    // A singles match takes precedence, and its position digit is ignored. A
                    // doubles match is looked up only when no singles match has this number. If
                    // neither exists, current stays null and nothing is preselected.
                    Match Match = matches.Where(a => (a.MatchNumber == MatchNumber)).SingleOrDefault();
                    if(Match != null) {
                        current = slot == 1 ? Match.PlayerOneID : Match.PlayerTwoID;
                    } else {
                        DoublesMatch DoublesMatch = doublesMatches.Where(a => (a.MatchNumber == MatchNumber)).SingleOrDefault();
                        if(DoublesMatch != null) {
                            current = slot == 1 ? (position == 1 ? DoublesMatch.PlayerOne1ID : DoublesMatch.PlayerOne2ID) : (position == 1 ? DoublesMatch.PlayerTwo1ID : DoublesMatch.PlayerTwo2ID);
                        }
                    }

                    foreach(KeyValuePair<long, string> player in (slot == 1 ? PlayersOne : PlayersTwo)) {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = player.Value;
                        item.Tag = player.Key;
                        comboBox.Items.Add(item);

                        // This is a lifted comparison: a null current matches no player, so the
                        // combo is left without a selection.
                        if(current == player.Key) {
                            comboBox.SelectedItem = item;
                        }
                    }
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            try {
                using(PoolTournamentDataContext p = new PoolTournamentDataContext()) {
                    List<Match> matches = (from a in p.Matches where a.TournamentID == this.TournamentID orderby a.MatchNumber select a).ToList();
                    List<DoublesMatch> doublesMatches = (from a in p.DoublesMatches where a.TournamentID == this.TournamentID orderby a.MatchNumber select a).ToList();

                    foreach(ComboBox comboBox in TreeHelper.FindChildren<ComboBox>(this, false)) {
                        // If a combo has nothing selected, this line throws. The catch below then
                        // shows the message, SubmitChanges is never reached and the window stays
                        // open.
                        long? playerID = ((comboBox.SelectedItem as ComboBoxItem).Tag as long?);
                        int MatchNumber = Convert.ToInt32(comboBox.Name.Substring(1, 2));
                        int slot = Convert.ToInt32(comboBox.Name.Substring(3, 1));
                        int position = Convert.ToInt32(comboBox.Name.Substring(4, 1));
                        // Uses the same precedence as the constructor: singles first, doubles only
                        // if no singles match has this number. A number that matches neither is
                        // skipped.
                        Match Match = matches.Where(a => (a.MatchNumber == MatchNumber)).SingleOrDefault();

                        if(Match != null) {
                            if(slot == 1) {
                                Match.PlayerOneID = playerID;
                            } else if(slot == 2) {
                                Match.PlayerTwoID = playerID;
                            }
                        } else {
                            DoublesMatch DoublesMatch = doublesMatches.Where(a => (a.MatchNumber == MatchNumber)).SingleOrDefault();

                            if(DoublesMatch != null) {
                                if(slot == 1 && position == 1) {
                                    DoublesMatch.PlayerOne1ID = playerID;
                                } else if(slot == 1 && position == 2) {
                                    DoublesMatch.PlayerOne2ID = playerID;
                                } else if(slot == 2 && position == 1) {
                                    DoublesMatch.PlayerTwo1ID = playerID;
                                } else if(slot == 2 && position == 2) {
                                    DoublesMatch.PlayerTwo2ID = playerID;
                                }
                            }
                        }
                    }

                    // All seat changes are written in this one call, and Close runs only if it
                    // succeeds.
                    p.SubmitChanges();
                }

                Close();
            } catch(Exception ex) {
                // Any failure, whether in decoding a name, reading a selection or saving, lands
                // here and leaves the window open.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            // Closes without writing anything to the database.
            Close();
        }
    }
}
