/*
 * Undoes or frees matches, rebuilds standings from the stored results and redraws the tournament
 * canvases. Undoing a team match resets it and its individual matches, then recomputes every team
 * and player total from the team matches still counted, and saves everything in one submit.
 * Reverting a single match first asks for confirmation, then either calls CompleteMatch or resets
 * the match and re-evaluates the round robin; freeing a table only resets the match. Each database
 * method opens its own PoolTournamentDataContext, and the UI methods reload the current tab by
 * clearing and then restoring its selection.
 */
using System.Linq;
using PoolTournament2.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;
using System;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PoolTournament2.Controls;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {


        private void UnstartTeamMatchTable(long MatchID)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                // The self-join on TournamentID loads every team match of the tournament that owns
                // MatchID. If MatchID does not exist the list is empty, and the Single call below
                // throws.
                var TeamMatches = (from a in Context.TeamMatches
                                   join b in Context.TeamMatches
                                       on a.TournamentID equals b.TournamentID
                                   where a.ID == MatchID
                                   select b).ToList();
                var TeamMatch = TeamMatches.Where(a => a.ID == MatchID).Single();
                // DoneStatus holds the status with code "W" and is what the reset matches get.
                // WaitingStatus holds code "D" and is passed to RecalculateTeamTable as the filter
                // for the team matches still counted.
                var DoneStatus = Context.Statuses.Where(a => a.Code == "W").Single();
                var WaitingStatus = Context.Statuses.Where(a => a.Code == "D").Single();
                var AllMatches = Context.Matches.Where(a => a.TournamentID == TeamMatch.TournamentID).ToList();
                var Matches = AllMatches.Where(a => a.TeamMatchID == TeamMatch.ID).ToList();
                var Results = Context.Results.Where(a => a.TournamentID == TeamMatch.TournamentID).ToList();
                var TeamResults = Context.TeamResults.Where(a => a.TournamentID == TeamMatch.TournamentID).ToList();
                var Tournament = Context.Tournaments.Where(a => a.ID == TeamMatch.TournamentID).Single();
                // Each individual match inside this team match goes back to the "W" status with a
                // 0:0 score, so none of its frames count again.
                foreach (var Match in Matches)
                {
                    Match.StatusID = DoneStatus.ID.Value;
                    Match.PlayerOneResult = 0;
                    Match.PlayerTwoResult = 0;
                }
                TeamMatch.StatusID = DoneStatus.ID.Value;
                TeamMatch.TeamListOneResult = 0;
                TeamMatch.TeamListTwoResult = 0;
                TeamMatch.HallID = null;
                // The recalculation only reads the lists loaded above. Because TeamMatch is now
                // "W", it falls out of the "D" filter and its result leaves all totals.
                RecalculateTeamTable(Context, TeamMatches, AllMatches, TeamResults, Results, WaitingStatus);
                EvaluateTeamTable(Context, Tournament);
                // This is set after EvaluateTeamTable, so it overrides any Closed value that
                // evaluation wrote. Nothing is saved until the single SubmitChanges below.
                Tournament.Closed = false;
                Context.SubmitChanges();
            }
        }
        /// <summary>
        /// Rebuilds all team and player totals from scratch. It counts only team matches whose
        /// status equals the Status passed in, then gives teams their places. Player rows missing
        /// for a player are created here and queued for insert.
        /// </summary>
        private void RecalculateTeamTable(PoolTournamentDataContext Context, List<TeamMatch> TeamMatches, List<Match> Matches, List<TeamResult> TeamResults, List<Result> Results, Status DoneStatus)
        {
            // Zeroing first is what makes the result the same however often this runs, since every
            // total below is added on.
            foreach (var Res in TeamResults)
            {
                Res.LooseFrames = 0;
                Res.LooseMatches = 0;
                Res.Loses = 0;
                Res.Matches = 0;
                Res.Place = null;
                Res.Points = 0;
                Res.WinFrames = 0;
                Res.WinMatches = 0;
                Res.Wins = 0;
            }
            foreach (var Res in Results)
            {
                Res.Loses = 0;
                Res.Matches = 0;
                Res.Place = 0;
                Res.Points = 0;
                Res.Wins = 0;
            }
            // Team points: a winner gets 2 and every other side gets 1, including both sides of a
            // draw. For example, 5:3 gives team one 2 points and 1 win, and team two 1 point and 1
            // loss. A 4:4 draw gives 1 point each and no win or loss.
            foreach (var TeamMatch in TeamMatches.Where(a => a.StatusID == DoneStatus.ID).ToList())
            {
                var TeamOne = TeamResults.Where(a => a.TeamListID == TeamMatch.TeamListOneID).Single();
                var TeamTwo = TeamResults.Where(a => a.TeamListID == TeamMatch.TeamListTwoID).Single();
                TeamOne.Matches++;
                TeamTwo.Matches++;
                TeamOne.Points += ((TeamMatch.TeamListOneResult > TeamMatch.TeamListTwoResult) ? 2 : 1);
                TeamTwo.Points += ((TeamMatch.TeamListOneResult < TeamMatch.TeamListTwoResult) ? 2 : 1);
                TeamOne.Wins += ((TeamMatch.TeamListOneResult > TeamMatch.TeamListTwoResult) ? 1 : 0);
                TeamOne.Loses += ((TeamMatch.TeamListOneResult < TeamMatch.TeamListTwoResult) ? 1 : 0);
                TeamTwo.Wins += ((TeamMatch.TeamListTwoResult > TeamMatch.TeamListOneResult) ? 1 : 0);
                TeamTwo.Loses += ((TeamMatch.TeamListTwoResult < TeamMatch.TeamListOneResult) ? 1 : 0);

                // WinMatches and LooseMatches add up the team score, which is the number of
                // individual matches each side took.
                TeamOne.WinMatches += TeamMatch.TeamListOneResult.Value;
                TeamTwo.WinMatches += TeamMatch.TeamListTwoResult.Value;
                TeamOne.LooseMatches += TeamMatch.TeamListTwoResult.Value;
                TeamTwo.LooseMatches += TeamMatch.TeamListOneResult.Value;

                // Each individual match adds its frames to the team frame totals and updates both
                // players. A player gets 1 point for a won match, while Wins and Loses add up
                // frames, not matches.
                foreach (var Match in Matches.Where(a => a.TeamMatchID == TeamMatch.ID).ToList())
                {
                    TeamOne.WinFrames += Match.PlayerOneResult.Value;
                    TeamTwo.WinFrames += Match.PlayerTwoResult.Value;
                    TeamOne.LooseFrames += Match.PlayerTwoResult.Value;
                    TeamTwo.LooseFrames += Match.PlayerOneResult.Value;
                    var PlayerOne = Results.SingleOrDefault(a => a.PlayerID == Match.PlayerOneID);
                    var PlayerTwo = Results.SingleOrDefault(a => a.PlayerID == Match.PlayerTwoID);
                    // New rows go into both the local list and the context. A later match of the
                    // same player then finds the row through SingleOrDefault instead of making a
                    // second one.
                    if (PlayerOne == null)
                    {
                        PlayerOne = new Result();
                        PlayerOne.TournamentID = Match.TournamentID;
                        PlayerOne.PlayerID = Match.PlayerOneID.Value;
                        Results.Add(PlayerOne);
                        Context.Results.InsertOnSubmit(PlayerOne);
                    }
                    if (PlayerTwo == null)
                    {
                        PlayerTwo = new Result();
                        PlayerTwo.TournamentID = Match.TournamentID;
                        PlayerTwo.PlayerID = Match.PlayerTwoID.Value;
                        Results.Add(PlayerTwo);
                        Context.Results.InsertOnSubmit(PlayerTwo);
                    }
                    PlayerOne.Points += ((Match.PlayerOneResult > Match.PlayerTwoResult) ? 1 : 0);
                    PlayerTwo.Points += ((Match.PlayerOneResult < Match.PlayerTwoResult) ? 1 : 0);
                    PlayerOne.Matches++;
                    PlayerTwo.Matches++;
                    PlayerOne.Wins += Match.PlayerOneResult.Value;
                    PlayerOne.Loses += Match.PlayerTwoResult.Value;
                    PlayerTwo.Wins += Match.PlayerTwoResult.Value;
                    PlayerTwo.Loses += Match.PlayerOneResult.Value;
                }
            }
            // Player rows without a PlayerID are queued for deletion on the next submit. They stay
            // in the list, though, so the sort below never sees them.
            foreach (var Result in Results.Where(a => a.PlayerID == null))
            {
                Context.Results.DeleteOnSubmit(Result);
            }
            // Places are numbered from 1 in the order of this sort, which is descending on every
            // key.
            int i = 1;
            // Sort keys are match difference, then won matches ×3 per team match played, then
            // match difference ×3 per match played, then frame difference. Ties on all keys keep
            // list order because LINQ ordering is stable. A team with no counted matches gives
            // 0/0, which is NaN, and NaN sorts last in a descending double sort.
            foreach (var item in TeamResults.OrderByDescending(a => a.WinMatches - a.LooseMatches).
                                                ThenByDescending(a => a.WinMatches * 3d / a.Matches).
                                                ThenByDescending(a => (a.WinMatches - a.LooseMatches) * 3d / a.Matches).
                                                ThenByDescending(a => a.WinFrames - a.LooseFrames).ToList())
            {
                // Every team gets its own number, even when tied, starting at 1.
                item.Place = i++;
            }
        }

        /// <summary>
        /// Unlike the team version, this saves the reverted match first. Evaluation then runs on
        /// the same context after the change is stored, and its group rows are saved as well.
        /// </summary>
        private void RevertMatchInRoundRobin(long MatchID)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                var Match = Context.Matches.Where(a => a.ID == MatchID).Single();
                var PlayerOne = Context.GroupResults.Where(a => a.TournamentID == Match.TournamentID && a.PlayerID == Match.PlayerOneID).SingleOrDefault();
                var PlayerTwo = Context.GroupResults.Where(a => a.TournamentID == Match.TournamentID && a.PlayerID == Match.PlayerTwoID).SingleOrDefault();
                var WaitingStatus = Context.Statuses.Where(a => a.Code == "W").Single();
                Match.Status = WaitingStatus;
                Match.AccessCode = null;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Tournament.Closed = false;
                Context.SubmitChanges();
                // The 1 is passed through to EvaluateTables unchanged. The second submit saves
                // whatever evaluation changed.
                EvaluateTables(Context, Match.Tournament, 1);
                Context.SubmitChanges();
            }
        }

        /// <summary>
        /// This is async void, so the caller goes on once the dialog opens, and the rest runs after
        /// the user answers.
        /// </summary>
        private async void RevertMatch(long MatchID, Control Clicked, TabControl Main, TabItem Selected)
        {
            var Parent = Window.GetWindow(Clicked);
            var Metro = Parent as MetroWindow;
            var res = await Metro.ShowMessageAsync("Подтверждение действия", "Действительно отменить результат матча и завершить игру за стол?", MessageDialogStyle.AffirmativeAndNegative,
                new MetroDialogSettings { AffirmativeButtonText = "Да", NegativeButtonText = "Нет" });
            // Any answer other than Negative goes on with the revert.
            if (res == MessageDialogResult.Negative)
                return;
            // Reverting sets status "W", drops the access code and zeroes both scores, the same
            // state that FreeTable writes. A plain round robin then re-evaluates its table. Every
            // other system goes through CompleteMatch, which also takes a knockout match's players
            // back out of the later matches and reloads the tab itself.
            if (!TableSystem || AdvancePlayers)
            {
                CompleteMatch(MatchID, Main, Selected);
                return;
            }
            RevertMatchInRoundRobin(MatchID);
            try
            {
                // Clearing and then restoring the selection makes the TabControl raise two
                // selection changes, so the same tab is shown again with the new data. Any
                // exception from this is ignored.
                Main.SelectedItem = null;
                Main.SelectedItem = Selected;
            }
            catch { }
        }

        /// <summary>
        /// Unlike the revert, this does not reopen the tournament or re-evaluate any table. It only
        /// puts the match back to "W" with a 0:0 score and no access code.
        /// </summary>
        private void FreeTable(long MatchID, Control Clicked, TabControl Main, TabItem Selected)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                var Match = Context.Matches.Single(a => a.ID == MatchID);
                var Waiting = Context.Statuses.Where(a => a.Code == "W").Single();
                Match.Status = Waiting;
                Match.AccessCode = null;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Context.SubmitChanges();
                try
                {
                    Main.SelectedItem = null;
                    Main.SelectedItem = Selected;
                }
                catch { }
            }
        }

        /// <summary>
        /// The canvas Tag must hold a boxed int. That int is passed on as the table type, and
        /// nothing happens when it is missing or when the tournament row is gone.
        /// </summary>
        public void RefreshTable(int CanvasIndex)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                var Tournament = Context.Tournaments.SingleOrDefault(a => a.ID == this.TournamentID);
                var Type = DkoCanvas[CanvasIndex].Tag as int?;
                if (Tournament != null && Type.HasValue)
                {
                    RefreshTableControl(Context, Tournament, DkoCanvas[CanvasIndex], Type.Value);
                }
            }
        }

        public void RefreshTeamTable()
        {
            {
             // The first canvas is cleared and reused as the host for all group grids. The same
             // canvas is also appended to DkoCanvas again.
             var canv = DkoCanvas[0];
            canv.Children.Clear();
            DkoCanvas.Add(canv);
            List<PoolTournament2.Classes.Objects.TeamMatchInfo> infos = null; ;
        
                using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
                {
                    var Tournament = Context.Tournaments.Single(a => a.ID == this.TournamentID);
                    infos = GetTeamMatchInfos(Context, Tournament, 0);
                }
                // One grid is drawn for each group number from 1 to the highest one. Groups
                // numbered below 1 are never drawn.
                for (int i = 1; i <= infos.Max(a => a.GroupNumber);i++)
                {
                    var Canv = new GridControl();
                    Canv.ShowCustomGridLines = true;
                    Canv.GridLineThickness = 2;
                    Canv.GridLineBrush = Brushes.DarkSlateGray;
                    // ToList evaluates the filter now, while i still holds this group's number. A
                    // deferred query would see the loop variable's later value.
                    Canv.TeamMatches = infos.Where(a => a.GroupNumber == i).OrderBy(a => a.MatchNumber).ToList();
                    Canv.MatchDoubleClicked += AltenexOverview_MouseDoubleClick;
                    Canv.MatchRightClicked += RevertTeamMatchTable;
                    canv.Children.Add(Canv);
                    // Grids stack vertically with a 20-unit gap. With a grid height of 200, group
                    // 1 sits at top 10 and group 2 at top 230.
                    Canvas.SetTop(Canv, 10 + (i - 1) * (Canv.Height + 20));
                    Canvas.SetLeft(Canv, 10);
                    canv.Width = Canv.Width + 20;
                    // Height is recomputed on each pass. After the last group it is (height + 20)
                    // × group count, which is enough to show every grid.
                    canv.Height = (Canv.Height + 20) * (i);
                }
            }
        }

        /// <summary>
        /// Updates only the match controls already on the canvas, matched to fresh match data
        /// through the ID kept in each control's Tag. Controls are never added or removed here.
        /// </summary>
        protected void RefreshDkoControls(PoolTournamentDataContext Context, Tournament Tournament, Canvas Canvas)
        {
            var ExistingMatches = Canvas.Children.OfType<MatchDisplayDko>().ToList();
            // The -1 argument is passed as is, and the result is searched by MatchID for each
            // control.
            var AllDkos = GetMatchInfos(Context, Tournament, -1);
            foreach (var ExistingMatch in ExistingMatches)
            {
                // A Tag that is not a number, or an ID with no single match in the data, throws.
                // The catch then leaves that control as it was and goes on to the next one.
                try
                {
                    long ID = Convert.ToInt64(ExistingMatch.Tag);
                    var MatchInfo = AllDkos.Where(a => a.MatchID == ID).Single();
                    RefreshDkoControl(MatchInfo, ExistingMatch);
                }
                catch
                {

                }
            }
        }
    }
}
