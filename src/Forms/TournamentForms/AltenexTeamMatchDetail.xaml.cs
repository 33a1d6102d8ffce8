/*
 * Shows one team match as nine match displays, three each for the disciplines named "8", "9" and
 * "10", and lets the user edit them. RefreshControls loads everything from a fresh data context,
 * fills the displays through SetControl and stores the two team IDs. Each display's Tag holds its
 * match ID; the right-click handler reads it to build a context menu whose items carry their own
 * Tag data for mi_ClickChange or mi_ClickRevert. Both of those handlers write through their own
 * data context and then call RefreshControls. Double-clicks are passed on through
 * MatchDoubleClicked before the view is reloaded.
 */
namespace PoolTournament2.Forms.TournamentForms {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    /// <summary>
    /// Interaction logic for AltenexTeamMatchDetail.xaml
    /// </summary>
    public partial class AltenexTeamMatchDetail : MahApps.Metro.Controls.MetroWindow {
        /// <summary>
        /// Event für Doppelklick auf ein Match
        /// </summary>
        public event MouseButtonEventHandler MatchDoubleClicked;
        
        /// <summary>
        /// Set once by the constructor and used as the key in the query that RefreshControls runs.
        /// </summary>
        private long? TeamMatchID = null;
        /// <summary>
        /// Filled by RefreshControls from the Teams rows behind the team lists. The change menu
        /// passes TeamOneID with player slot 1 and TeamTwoID with slot 2, so the player picker for
        /// each slot is given that team's ID.
        /// </summary>
        private long? TeamOneID = null;
        private long? TeamTwoID = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="TeamMatchID"></param>
        public AltenexTeamMatchDetail(long TeamMatchID) {
            this.InitializeComponent();
            this.TeamMatchID = TeamMatchID;

            // Must come after InitializeComponent because it writes into the named displays and
            // tabMain. Running it here also fills TeamOneID and TeamTwoID before any right-click
            // can read them.
            this.RefreshControls();

            // Every display shares one handler; the handler tells them apart only through the
            // sender and its Tag.
            this.matchDisplayDko1.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko2.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko3.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko4.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko5.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko6.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko7.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko8.MouseDoubleClick += this.DkoControl_MouseDoubleClick;
            this.matchDisplayDko9.MouseDoubleClick += this.DkoControl_MouseDoubleClick;

            this.matchDisplayDko1.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko2.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko3.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko4.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko5.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko6.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko7.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko8.MouseRightButtonUp += this.DkoControl_RightButtonUp;
            this.matchDisplayDko9.MouseRightButtonUp += this.DkoControl_RightButtonUp;

            PoolTournament2.Classes.Session.TranslateWindow(this, new List<Visual>() {
            });
        }

        /// <summary>
        /// Zeigt ein Match im Control an
        /// </summary>
        /// <param name="Match"></param>
        /// <param name="Control"></param>
        public void SetControl(PoolTournament2.Classes.Objects.MatchInfo Match, PoolTournament2.Controls.MatchDisplayDko Control) {
            // The tooltip always starts with the match ID. A table number is added on a second
            // line only when the status code is "P" and a table is set.
            Control.ToolTip = PoolTournament2.Classes.Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();

            if (Match.StatusCode == "P" && Match.TableNumber.HasValue) {
                Control.ToolTip += "\n" + PoolTournament2.Classes.Session.GetString("ST0000025") + ": " + Match.TableNumber.ToString();
            }

            Control.PlayerOne = Match.PlayerOneName;
            Control.PlayerOneClub = Match.PlayerOneClub;
            Control.PlayerOneResult = Match.PlayerOneResult;
            Control.PlayerTwo = Match.PlayerTwoName;
            Control.PlayerTwoClub = Match.PlayerTwoClub;
            Control.PlayerTwoResult = Match.PlayerTwoResult;

            // The right-click handler turns this Tag back into the match ID with Convert.ToInt64.
            Control.Tag = Match.MatchID;
            // Colour rule: "P" is green and "D" is gray. Any other code is blue only when both
            // player IDs are set, so a match with one open slot stays gray.
            switch (Match.StatusCode) {
                case "P":
                    Control.DisplayColor = Brushes.Green;
                    break;
                case "D":
                    Control.DisplayColor = Brushes.Gray;
                    break;
                default:
                    if (Match.PlayerOneID.HasValue && Match.PlayerTwoID.HasValue) {
                        Control.DisplayColor = Brushes.Blue;
                    } else {
                        Control.DisplayColor = Brushes.Gray;
                    }
                    break;
            }
        }

        /// <summary>
        /// Zeigt alle Matches an
        /// </summary>
        private void RefreshControls() {
            using (PoolTournament2.Data.PoolTournamentDataContext db = new PoolTournament2.Data.PoolTournamentDataContext()) {
                // Single throws if no team match, or more than one, has this ID.
                PoolTournament2.Data.TeamMatch TeamMatch = (from a in db.TeamMatches where a.ID == this.TeamMatchID select a).Single();

                // The team is found through the TeamLists row named by the team match, and its ID
                // is the Teams row ID, not the team list ID. If no row is found the result is null
                // and reading Name throws.
                var TeamOne = (from a in db.Teams join b in db.TeamLists on a.ID equals b.TeamID where b.ID == TeamMatch.TeamListOneID select new { Name = a.Name, ID = a.ID }).FirstOrDefault();
                var TeamTwo = (from a in db.Teams join b in db.TeamLists on a.ID equals b.TeamID where b.ID == TeamMatch.TeamListTwoID select new { Name = a.Name, ID = a.ID }).FirstOrDefault();

                this.tabMain.Header = TeamOne.Name + " vs. " + TeamTwo.Name;
                this.TeamOneID = TeamOne.ID;
                this.TeamTwoID = TeamTwo.ID;

                // All of the team match's games are read once, then split by discipline name
                // below.
                List<PoolTournament2.Classes.Objects.MatchInfo> MatchInfos = GetTeamMatchInfos(db, TeamMatch);
                // Ordering by MatchNumber puts the lowest number in the first display; numbers 4,
                // 2, 7 go to displays 1, 2 and 3 as 2, 4, 7. Each discipline needs at least three
                // matches, or the indexing throws; matches beyond the third are not shown.
                List<PoolTournament2.Classes.Objects.MatchInfo> Info = MatchInfos.Where(a => a.DisciplineName == "8").OrderBy(a => a.MatchNumber).ToList();

                this.SetControl(Info[0], this.matchDisplayDko1);
                this.SetControl(Info[1], this.matchDisplayDko2);
                this.SetControl(Info[2], this.matchDisplayDko3);

                Info = MatchInfos.Where(a => a.DisciplineName == "9").OrderBy(a => a.MatchNumber).ToList();

                this.SetControl(Info[0], this.matchDisplayDko4);
                this.SetControl(Info[1], this.matchDisplayDko5);
                this.SetControl(Info[2], this.matchDisplayDko6);

                Info = MatchInfos.Where(a => a.DisciplineName == "10").OrderBy(a => a.MatchNumber).ToList();

                this.SetControl(Info[0], this.matchDisplayDko7);
                this.SetControl(Info[1], this.matchDisplayDko8);
                this.SetControl(Info[2], this.matchDisplayDko9);
            }
        }
        /// <summary>
        /// The event is raised only when someone has subscribed and the button state is Pressed.
        /// The reload runs in every case, after the subscriber's handler has returned.
        /// </summary>
        private void DkoControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (this.MatchDoubleClicked != null && e.ButtonState == MouseButtonState.Pressed) {
                this.MatchDoubleClicked(sender, e);
            }

            this.RefreshControls();
        }

        /// <summary>
        /// Singles of one team match as MatchInfo, with DisciplineName = Discipline.Name ("8",
        /// "9" or "10").
        /// </summary>
        private List<PoolTournament2.Classes.Objects.MatchInfo> GetTeamMatchInfos(PoolTournament2.Data.PoolTournamentDataContext db, PoolTournament2.Data.TeamMatch TeamMatch) {
            List<PoolTournament2.Classes.Objects.MatchInfo> Result = new List<PoolTournament2.Classes.Objects.MatchInfo>();

            // ToList reads the rows before the loop starts. The navigation properties used below
            // are read while the passed-in context is still open, which is why the caller's
            // context is used here.
            foreach (PoolTournament2.Data.Match Match in (from a in db.Matches where a.TeamMatchID == TeamMatch.ID select a).ToList()) {
                // Status.Code is read without a null check; every other related row is checked and
                // gives null when missing. A match with no discipline gets a null DisciplineName,
                // so none of the filters in RefreshControls picks it up.
                Result.Add(new PoolTournament2.Classes.Objects.MatchInfo {
                    TournamentID = Match.TournamentID,
                    MatchID = Match.ID,
                    MatchNumber = Match.MatchNumber,
                    GroupNumber = Match.Group,
                    TeamMatchID = Match.TeamMatchID,
                    StatusCode = Match.Status.Code,
                    TableNumber = Match.Table != null ? Match.Table.Number : (int?)null,
                    DisciplineName = Match.Discipline != null ? Match.Discipline.Name : null,
                    Target = Match.Target,
                    PlayerOneID = Match.PlayerOneID,
                    PlayerOneName = Match.PlayerOne != null ? Match.PlayerOne.ShortName : null,
                    PlayerOneClub = Match.PlayerOne != null && Match.PlayerOne.Club != null ? Match.PlayerOne.Club.Name : null,
                    PlayerOneResult = Match.PlayerOneResult,
                    PlayerTwoID = Match.PlayerTwoID,
                    PlayerTwoName = Match.PlayerTwo != null ? Match.PlayerTwo.ShortName : null,
                    PlayerTwoClub = Match.PlayerTwo != null && Match.PlayerTwo.Club != null ? Match.PlayerTwo.Club.Name : null,
                    PlayerTwoResult = Match.PlayerTwoResult,
                    StartDate = Match.StartDate,
                    LoggedDate = Match.LoggedDate,
                    EndDate = Match.EndDate
                });
            }

            return Result;
        }

        /// <summary>
        /// Context menu of one game. A game that is still waiting ("W") offers to change either
        /// player (from the player's team); any other game offers to revert it.
        /// </summary>
        private void DkoControl_RightButtonUp(object sender, MouseButtonEventArgs e) {
            // A sender that is not a Control makes the Tag access throw, and the catch ends the
            // handler. A null Tag converts to 0 and is skipped by the check below.
            long MatchID;
            try {
                MatchID = Convert.ToInt64((sender as Control).Tag);
            } catch {
                return;
            }

            if (MatchID > 0) {
                using (PoolTournament2.Data.PoolTournamentDataContext db = new PoolTournament2.Data.PoolTournamentDataContext()) {
                    // The match is read again from a new context, so the menu reflects the current
                    // database status, not the colour on screen.
                    PoolTournament2.Data.Match SelectedMatch = db.Matches.Where(a => a.ID == MatchID).Single();
                    ContextMenu cm = new ContextMenu();
                    MenuItem cmi;

                    // Only the status code "W" offers the two change items; any other code gets
                    // the single revert item.
                    if (SelectedMatch.Status.Code == "W") {
                        cmi = new MenuItem();
                        cmi.Header = Classes.Session.GetString("ST0000440") + ": " + (SelectedMatch.PlayerOne != null ? SelectedMatch.PlayerOne.ShortName : "");
                        // mi_ClickChange reads (match ID, player slot, team ID) back from the Tag.
                        cmi.Tag = Tuple.Create(SelectedMatch.ID, 1, this.TeamOneID);
                        cmi.Click += this.mi_ClickChange;
                        cm.Items.Add(cmi);

                        cmi = new MenuItem();
                        cmi.Header = Classes.Session.GetString("ST0000440") + ": " + (SelectedMatch.PlayerTwo != null ? SelectedMatch.PlayerTwo.ShortName : "");
                        // The Tag holds the match ID as long?, so its tuple type matches the
                        // Tuple<long?, int, long?> cast in mi_ClickChange.
                        cmi.Tag = Tuple.Create(SelectedMatch.ID, 2, this.TeamTwoID);
                        cmi.Click += this.mi_ClickChange;
                        cm.Items.Add(cmi);
                    } else {
                        cmi = new MenuItem();
                        cmi.Header = Classes.Session.GetString("ST0000128");
                        // mi_ClickRevert reads the match ID back as a boxed long.
                        cmi.Tag = SelectedMatch.ID.Value;
                        cmi.Click += this.mi_ClickRevert;
                        cm.Items.Add(cmi);
                    }

                    // A new menu is built and opened on every right-click instead of being
                    // attached to the display.
                    cm.IsOpen = true;
                }
            }
        }

        private void mi_ClickChange(object sender, RoutedEventArgs e) {
            // The as cast gives null unless the Tag is exactly Tuple<long?, int, long?>;
            // Item3.Value throws when the stored team ID is null.
            var Info = (sender as MenuItem).Tag as Tuple<long?, int, long?>;

            using (PoolTournament2.Data.PoolTournamentDataContext dbIns = new PoolTournament2.Data.PoolTournamentDataContext()) {
                // The picker gets this handler's own context and the team ID, and ShowDialog
                // blocks until it closes.
                PlayerSelection selWnd = new PlayerSelection(dbIns, Info.Item3.Value);
                selWnd.ShowDialog();

                // Nothing is written when no player was chosen. Item2 decides the slot: 1 sets
                // PlayerOneID, 2 sets PlayerTwoID, and any other value changes nothing but still
                // submits.
                if (selWnd.SelectedPlayer.HasValue) {
                    var Match = dbIns.Matches.Where(a => a.ID == Info.Item1).Single();
                    if (Info.Item2 == 1) {
                        Match.PlayerOneID = selWnd.SelectedPlayer;
                    } else if (Info.Item2 == 2) {
                        Match.PlayerTwoID = selWnd.SelectedPlayer;
                    }

                    dbIns.SubmitChanges();
                }

                // The window is closed after it has returned from ShowDialog, and the view is
                // reloaded whether or not a player was saved.
                selWnd.Close();
                selWnd = null;
            }

            this.RefreshControls();
        }

        private async void mi_ClickRevert(object sender, RoutedEventArgs e) {
            // The Tag is a boxed long, which the as operator unboxes into long?.
            var MatchID = (sender as Control).Tag as long?;

            // The password dialog must confirm before anything changes. Cancel ends silently, and
            // a mismatch shows a message and ends without touching the database.
            Forms.Common.PasswordInput passwordDlg = new Common.PasswordInput("<PASSWORD>", "");
            passwordDlg.ShowDialog();

            if (passwordDlg.Cancel) return;
            if (!passwordDlg.Match) {
                await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(this, "PoolTournament v2.0", Classes.Session.GetString("ST0000129"),
                    MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                    new MahApps.Metro.Controls.Dialogs.MetroDialogSettings {
                        AnimateHide = true,
                        AnimateShow = true
                    }
                );
                return;
            }

            using (PoolTournament2.Data.PoolTournamentDataContext dbRev = new PoolTournament2.Data.PoolTournamentDataContext()) {
                // Both status rows are looked up by code; Single throws unless exactly one row
                // exists for each.
                var statusWaiting = (from a in dbRev.Statuses where a.Code == "W" select a).Single();
                var statusPaused = (from a in dbRev.Statuses where a.Code == "P" select a).Single();

                var Match = (from a in dbRev.Matches where a.ID == MatchID select a).Single();
                var TeamMatch = (from a in dbRev.TeamMatches where a.ID == Match.TeamMatchID select a).Single();

                // When the team match has code "D", the user must confirm first. The Negative
                // answer returns inside the using block, so the context is disposed and nothing is
                // saved.
                if (TeamMatch.Status.Code == "D") {
                    var resultConfirmExamine = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(this,
                        "PoolTournament v2.0", Classes.Session.GetString("ST0000130"),
                        MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                        new MahApps.Metro.Controls.Dialogs.MetroDialogSettings {
                            AnimateShow = true,
                            AnimateHide = true,
                            AffirmativeButtonText = Classes.Session.GetString("ST0000199"),
                            NegativeButtonText = Classes.Session.GetString("ST0000200")
                        }
                    );

                    if (resultConfirmExamine == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative) return;
                }

                // The revert clears both results to 0, sets the match to the "W" status and the
                // team match to the "P" status, and one SubmitChanges saves all of these together.
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.StatusID = statusWaiting.ID.Value;

                TeamMatch.Status = statusPaused;

                dbRev.SubmitChanges();
            }

            // The reload runs only after a completed revert, because the earlier returns skip it.
            this.RefreshControls();
        }
    }
}
