/*
 * Computes group standings and settles matches that cannot be played, and places match display
 * controls on a WPF canvas. FinishMatches picks one of three paths for a group: it records
 * standings for a single non-final group of a tournament implementing IBigTournament, recomputes
 * every round-robin table through EvaluateTables, or walks the group's bracket matches and moves
 * players past matches with a missing player. EvaluateTables inserts or updates one GroupResult
 * per player and group. Once no match in the evaluated groups has a status other than "D", it
 * either hands the ranked rows to AdvanceToDko or rebuilds the tournament's Result rows. The
 * Set*Control methods position, size and wire a control, then fill it through the matching Refresh
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Controls;
using System.Windows;
using PoolTournament2.Handlers.Tournaments;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// Groups is the highest group number taken into the tables; groups 1 through Groups are
        /// evaluated and any higher group is ignored.
        /// </summary>
        protected void EvaluateTables(PoolTournamentDataContext Context, Tournament Tournament, int Groups)
        {

            // Pending edits are submitted first so that GetMatchInfos, which reads through the
            // context, sees results entered earlier in the same operation.
            Context.SubmitChanges();
            List<MatchInfo> Matches = GetMatchInfos(Context, Tournament, -1);

            // Take(1).Count() yields only 0 or 1, so this is an existence test: 0 means every
            // match in groups 1..Groups has status "D". Matches with a null group number are
            // excluded.
            int MatchesNum = (from a in Matches
                              where (a.StatusCode != "D" && a.GroupNumber <= Groups && a.GroupNumber != null)
                              select a).Take(1).Count();

            List<TableResult> Results = new List<TableResult>();
            // Each group's table is computed on its own from the shared match list, and the rows
            // are concatenated.
            for (int i = 1; i <= Groups; i++)
            {
                Results.AddRange(EvaluateTable(Matches, i, null, 1));
            }
            // Sorting by Place first interleaves the groups: every group's first place comes
            // before any second place, with ties broken by higher Ratio. For example, two groups
            // give A1, B1, A2, B2 when A1's ratio beats B1's.
            Results = (from a in Results
                       orderby a.Place, a.Ratio descending
                       select a).ToList();

            foreach (TableResult res in Results)
            {
                GroupResult GrpRslt = null;
                // A player's row is keyed by tournament, player and group number. SingleOrDefault
                // throws if duplicates for that key already exist.
                GrpRslt = (from a in Context.GroupResults
                           where (a.TournamentID == Tournament.ID) && (a.PlayerID == res.PlayerID) && (a.GroupNumber == res.Group)
                           select a).SingleOrDefault();

                // A new row is attached both to the tournament's collection and to the context's
                // insert queue, so it appears in Tournament.GroupResults before the next
                // SubmitChanges.
                if (GrpRslt == null)
                {
                    GrpRslt = new GroupResult();
                    Tournament.GroupResults.Add(GrpRslt);
                    Context.GroupResults.InsertOnSubmit(GrpRslt);
                }

                GrpRslt.PlayerID = res.PlayerID;
                GrpRslt.TournamentID = Tournament.ID;
                GrpRslt.Wins = res.Wins;
                GrpRslt.WinsFrames = res.WinFrames;
                GrpRslt.Loses = res.Loses;
                GrpRslt.LosesFrames = res.LooseFrames;
                GrpRslt.Place = res.Place;
                GrpRslt.GroupNumber = res.Group;
            }

            // The standings are saved on every call, but advancing or final placing happens only
            // once the existence test above found no match left.
            if (MatchesNum == 0)
            {
                if (AdvancePlayers)
                {
                    // Single throws when the tournament has no ADVANCEPLAYERS entry or has more
                    // than one, and Convert.ToInt32 throws on a non-numeric value.
                    TournamentInfo Info = (from a in Tournament.TournamentInfos
                                           where a.Name == "ADVANCEPLAYERS"
                                           select a).Single();
                    int AdvancePlayersCount = Convert.ToInt32(Info.Value);
                    // Groups + 1 is passed on as a group number following the last evaluated
                    // group, together with the cross-group ranking built above.
                    AdvanceToDko(Context, Tournament, Results, Groups + 1, AdvancePlayersCount);
                }
                else
                {

                    // Existing final results are removed and submitted before the new ones are
                    // built, so repeated evaluation does not pile up duplicate Result rows.
                    foreach (Result res in Tournament.Results)
                    {
                        Context.Results.DeleteOnSubmit(res);
                    }

                    Tournament.Results.Clear();
                    Context.SubmitChanges();

                    int place = 1;

                    // This reads the in-memory collection, which includes rows added in the loop
                    // above that are not yet submitted. ToList takes a snapshot before new Results
                    // are added.
                    foreach (GroupResult res in (from a in Tournament.GroupResults
                                                 orderby a.Place, a.Ratio descending
                                                 select a).ToList())
                    {
                        Result FinalResult = new Result();

                        FinalResult.PlayerID = res.PlayerID;
                        FinalResult.Place = place;
                        // Wins and Loses on the final result hold frame counts, while Matches is
                        // the sum of match wins and losses; for example 3 wins and 2 losses give
                        // Matches = 5.
                        FinalResult.Wins = res.WinsFrames;
                        FinalResult.Loses = res.LosesFrames;
                        FinalResult.Matches = res.Wins + res.Loses;

                        // GetPoints receives place by reference and may change it before it is
                        // incremented below, so the stored Place and the next place come from the
                        // loop counter and that call together.
                        GetPoints(Context, null, ref FinalResult.Points, ref place);

                        Tournament.Results.Add(FinalResult);
                        Context.Results.InsertOnSubmit(FinalResult);
                        place++;
                    }
                }

            }
        }


        /// <summary>
        /// Group is the group number being finished; the highest group number among all the
        /// tournament's matches decides which path applies.
        /// </summary>
        protected void FinishMatches(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Single throws if either status code is missing or duplicated in the Statuses table.
            Status Deleted = Context.Statuses.Single(a => a.Code == "D");
            Status Waiting = Context.Statuses.Single(a => a.Code == "W");
            // Max throws when the tournament has no matches.
            int max_group = Tournament.Matches.Max(a => a.Group);
            TournamentGroup TGroup = Tournament.TournamentGroups.Where(a => a.Number == Group).SingleOrDefault();

            // A non-final group of a tournament implementing IBigTournament gets only its own
            // standings stored, and no advancing or final results are produced here.
            if ((this is IBigTournament) && TGroup != null && !TGroup.FinalGroup)
            {
                // Pending edits are submitted so that GetMatchInfosPart reads the current scores.
                Context.SubmitChanges();
                List<MatchInfo> MatchesPart = GetMatchInfosPart(Context, Tournament, null);
                List<TableResult> AdvancedPlayers = EvaluateTable(MatchesPart.Where(a => a.GroupNumber == Group).ToList(), Group, null, 1);
                // The ordering mirrors EvaluateTables, though each GroupResult is keyed by player
                // and group, so the order affects only the sequence of inserts.
                AdvancedPlayers = (from a in AdvancedPlayers
                                   orderby a.Place, a.Ratio descending
                                   select a).ToList();

                foreach (TableResult res in AdvancedPlayers)
                {
                    GroupResult GrpRslt = null;
                    // The same lookup-or-insert as in EvaluateTables, with the same throw when
                    // duplicates exist for the key.
                    GrpRslt = (from a in Context.GroupResults
                               where (a.TournamentID == Tournament.ID) && (a.PlayerID == res.PlayerID) && (a.GroupNumber == res.Group)
                               select a).SingleOrDefault();

                    if (GrpRslt == null)
                    {
                        GrpRslt = new GroupResult();
                        Tournament.GroupResults.Add(GrpRslt);
                        Context.GroupResults.InsertOnSubmit(GrpRslt);
                    }
                    GrpRslt.PlayerID = res.PlayerID;
                    GrpRslt.TournamentID = Tournament.ID;
                    GrpRslt.Wins = res.Wins;
                    GrpRslt.WinsFrames = res.WinFrames;
                    GrpRslt.Loses = res.Loses;
                    GrpRslt.LosesFrames = res.LooseFrames;
                    GrpRslt.Place = res.Place;
                    GrpRslt.GroupNumber = res.Group;
                }
            }
            else if (TableSystem &&
                    (!AdvancePlayers ||
                        (AdvancePlayers && !(Group == max_group))))
            {
                // With advancing enabled the highest group number is left out, so the tables cover
                // only the groups below it; this path is reached only when Group is not that
                // highest group.
                if (AdvancePlayers) max_group--;

                TournamentInfo Info = Tournament.TournamentInfos.Where(a => a.Name == Const.TOURNAMENT_TABLE_MATCH).SingleOrDefault();
                // A TOURNAMENT_TABLE_MATCH entry with value "YES" stops here without evaluating
                // the tables; an absent entry or any other value continues.
                if (Info != null && Info.Value == "YES") return;

                EvaluateTables(Context, Tournament, max_group);

            }
            else
                foreach (Match PoolMatch in Tournament.Matches.Where(a => a.Group == Group).OrderBy(b => b.MatchNumber).ToList())
                {

                    // Player one is missing and the other slot is filled or also missing, so the
                    // match cannot be played. It is marked done with a 0:0 score, player two's
                    // slot, player and missing flag alike, moves on to the winner match and the
                    // missing player one to the loser match. The missing flag travels with it, so
                    // the next round settles the same way in turn.
                    if (PoolMatch.Status == Waiting &&
                        PoolMatch.PlayerOneMissing &&
                        (PoolMatch.PlayerTwoID != null || PoolMatch.PlayerTwoMissing)
                       )
                    {
                        // Win and Lose are looked up per match, since each match names its
                        // successors only through their PlayerOneFromMatch and PlayerTwoFromMatch
                        // links.
                        Match Win = null;
                        Match Lose = null;
                        #region winner
                        // The match takes status "D", which also counts it as settled in the
                        // existence test of EvaluateTables.
                        PoolMatch.Status = Deleted;
                        PoolMatch.EndDate = DateTime.Now;
                        PoolMatch.PlayerOneResult = 0;
                        PoolMatch.PlayerTwoResult = 0;

                        try
                        {
                            // The winner match links this one with its Winner flag set, the loser
                            // match with it cleared. SingleOrDefault throws when more than one
                            // match takes its player from this one. The catch turns that into
                            // null, so nothing is passed on along that path.
                            Win = Tournament.Matches.Where(a => (a.PlayerOneFromMatch == PoolMatch && a.PlayerOneWinner) || (a.PlayerTwoFromMatch == PoolMatch && a.PlayerTwoWinner)).SingleOrDefault();
                        }
                        catch { Win = null; }

                        try
                        {
                            Lose = Tournament.Matches.Where(a => (a.PlayerOneFromMatch == PoolMatch && !a.PlayerOneWinner) || (a.PlayerTwoFromMatch == PoolMatch && !a.PlayerTwoWinner)).SingleOrDefault();
                        }
                        catch { Lose = null; }

                        // This is the mirror of the player-two-missing branch below. Here player
                        // two goes forward as the winner and the missing player one goes to the
                        // loser match.
                        if (Win != null)
                        {
                            // Whichever slot of the winner match points back here receives player
                            // two. The ID is set only when a player entity exists, so a missing
                            // player leaves the target's ID as it was.
                            if (Win.PlayerOneFromMatch == PoolMatch)
                            {
                                Win.PlayerOne = PoolMatch.PlayerTwo;
                                if (PoolMatch.PlayerTwo != null)
                                    Win.PlayerOneID = PoolMatch.PlayerTwo.ID;
                                Win.PlayerOneMissing = PoolMatch.PlayerTwoMissing;
                            }
                            else
                            {
                                Win.PlayerTwo = PoolMatch.PlayerTwo;
                                if (PoolMatch.PlayerTwo != null)
                                    Win.PlayerTwoID = PoolMatch.PlayerTwo.ID;

                                Win.PlayerTwoMissing = PoolMatch.PlayerTwoMissing;
                            }
                        }
                        #endregion
                        #region loser
                        // The missing player one, with its flag, fills whichever slot of the loser
                        // match is linked to this match.
                        if (Lose != null)
                        {
                            if (Lose.PlayerOneFromMatch == PoolMatch)
                            {
                                Lose.PlayerOne = PoolMatch.PlayerOne;
                                if (PoolMatch.PlayerOne != null)
                                    Lose.PlayerOneID = PoolMatch.PlayerOne.ID;
                                Lose.PlayerOneMissing = PoolMatch.PlayerOneMissing;
                            }
                            else
                            {
                                Lose.PlayerTwo = PoolMatch.PlayerOne;
                                if (PoolMatch.PlayerOne != null)
                                    Lose.PlayerTwoID = PoolMatch.PlayerOne.ID;
                                Lose.PlayerTwoMissing = PoolMatch.PlayerOneMissing;
                            }
                        }
                        #endregion
                    }
                    else if (
                        (PoolMatch.Status == Waiting) &&
                        (PoolMatch.PlayerTwoMissing && (PoolMatch.PlayerOneID != null || PoolMatch.PlayerOneMissing))
                       )
                    {
                        #region winner
                        // Player two is missing and player one is present or also missing; both
                        // missing is already taken by the branch above, so here player one is
                        // never missing.
                        Match Win = null;
                        Match Lose = null;
                        // This branch sets status and a 0:0 score but, unlike the branch above,
                        // leaves EndDate untouched.
                        PoolMatch.Status = Deleted;
                        PoolMatch.PlayerOneResult = 0;
                        PoolMatch.PlayerTwoResult = 0;


                        try
                        {
                            Win = Tournament.Matches.Where(a => (a.PlayerOneFromMatch == PoolMatch && a.PlayerOneWinner) || (a.PlayerTwoFromMatch == PoolMatch && a.PlayerTwoWinner)).SingleOrDefault();
                        }
                        catch { Win = null; }

                        try
                        {
                            Lose = Tournament.Matches.Where(a => (a.PlayerOneFromMatch == PoolMatch && !a.PlayerOneWinner) || (a.PlayerTwoFromMatch == PoolMatch && !a.PlayerTwoWinner)).SingleOrDefault();
                        }
                        catch { Lose = null; }


                        // Player one advances to the winner match; only the navigation property
                        // and the missing flag are set, not the ID column.
                        if (Win != null)
                        {
                            if (Win.PlayerOneFromMatch == PoolMatch)
                            {
                                Win.PlayerOne = PoolMatch.PlayerOne;
                                Win.PlayerOneMissing = PoolMatch.PlayerOneMissing;
                            }
                            else
                            {
                                Win.PlayerTwo = PoolMatch.PlayerOne;
                                Win.PlayerTwoMissing = PoolMatch.PlayerOneMissing;
                            }

                        }
                        #endregion
                        #region loser
                        // The missing player two goes to the loser match, carrying its flag so
                        // that match can be settled the same way.
                        if (Lose != null)
                        {
                            if (Lose.PlayerOneFromMatch == PoolMatch)
                            {
                                Lose.PlayerOne = PoolMatch.PlayerTwo;
                                Lose.PlayerOneMissing = PoolMatch.PlayerTwoMissing;
                            }
                            else
                            {
                                Lose.PlayerTwo = PoolMatch.PlayerTwo;
                                Lose.PlayerTwoMissing = PoolMatch.PlayerTwoMissing;
                            }

                        }
                        #endregion
                    }
                }

        }


        /// <summary>
        /// Adds the control to the canvas first and then positions it, so the attached Left and Top
        /// values apply to a child of this canvas.
        /// </summary>
        protected void SetDkoControl(Canvas Canvas, MatchDisplayDko Control, MatchInfo Match, double x, double y,
                                     bool ShowAdditionalInfo = false, int? LooserToMatchNumber = null)
        {
            Canvas.Children.Add(Control);

            Canvas.SetLeft(Control, x);
            Canvas.SetTop(Control, y);

            // Every bracket control has the same fixed size of 178 by 62, which the label offsets
            // below depend on.
            Control.Width = 178;
            Control.Height = 62;

            // Tag carries the match ID, which is also shown in the tooltip under a localized
            // label.
            Control.Tag = Match.MatchID;
            Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();
            // The table number is appended only for status "P" and only when a table is assigned.
            if (Match.StatusCode == "P")
            {
                if (Match.TableNumber != null) Control.ToolTip += "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber;
            }
            // Handlers are attached on each call, so the method is meant for a control that has
            // not been set up before.
            Control.MouseDoubleClick += new MouseButtonEventHandler(DkoControl_MouseDoubleClick);
            Control.MouseRightButtonUp += new MouseButtonEventHandler(RevertMatchEvent);


            // The match number label sits 13 units above the control's top-left corner.
            if (ShowAdditionalInfo)
            {
                Label LabelMatchNumber = new Label();
                LabelMatchNumber.Content = Match.MatchNumber.ToString();
                LabelMatchNumber.Width = 20;
                LabelMatchNumber.Padding = new Thickness(0);
                Canvas.Children.Add(LabelMatchNumber);
                Canvas.SetLeft(LabelMatchNumber, x);
                Canvas.SetTop(LabelMatchNumber, y - 13);

                if (LooserToMatchNumber != null)
                {
                    Label LabelMatchLooserNumber = new Label();
                    LabelMatchLooserNumber.Content = "(" + LooserToMatchNumber.ToString() + ")";
                    LabelMatchLooserNumber.HorizontalContentAlignment = HorizontalAlignment.Right;
                    LabelMatchLooserNumber.Width = 30;
                    LabelMatchLooserNumber.Foreground = Brushes.DarkGray;
                    LabelMatchLooserNumber.Padding = new Thickness(0);
                    Canvas.Children.Add(LabelMatchLooserNumber);
                    // The label is 30 wide and starts at x + 148, so its right-aligned text ends
                    // at x + 178, flush with the control's right edge.
                    Canvas.SetLeft(LabelMatchLooserNumber, x + 148);
                    Canvas.SetTop(LabelMatchLooserNumber, y - 13);
                }
            }

            // Content is filled last, after placement, size, tag and handlers are in place.
            RefreshDkoControl(Match, Control);

        }

        /// <summary>
        /// Places a list-row control the same way as a bracket control, but without extra labels
        /// and with the match number stored on the control itself.
        /// </summary>
        protected void SetListControl(Canvas Canvas, MatchDisplayList Control, MatchInfo Match, double x, double y)
        {
            Canvas.Children.Add(Control);

            Canvas.SetLeft(Control, x);
            Canvas.SetTop(Control, y);

            // List rows are 671 wide and 33 high, so callers stack rows by stepping y in multiples
            // of 33 or more.
            Control.Width = 671;
            Control.Height = 33;

            Control.Tag = Match.MatchID;
            Control.MatchNumber = Match.MatchNumber;
            Control.MouseDoubleClick += new MouseButtonEventHandler(ListControl_MouseDoubleClick);
            Control.MouseRightButtonUp += new MouseButtonEventHandler(RevertMatchEvent);
            Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();
            if (Match.StatusCode == "P")
            {
                if (Match.TableNumber != null) Control.ToolTip += "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber;
            }

            RefreshListControl(Match, Control);

        }

        /// <summary>
        /// Team match rows take their double-click handler from the caller, while right-click
        /// always goes to RevertTeamMatchTable.
        /// </summary>
        protected void SetTeamListControl(Canvas Canvas, MatchDisplayList Control, TeamMatchInfo Match, double x, double y, MouseButtonEventHandler handler)
        {
            Canvas.Children.Add(Control);

            Canvas.SetLeft(Control, x);
            Canvas.SetTop(Control, y);

            // Team rows are narrower than single-player rows, 591 instead of 671, at the same
            // height of 33.
            Control.Width = 591;
            Control.Height = 33;

            Control.Tag = Match.MatchID;
            Control.MatchNumber = Match.MatchNumber;
            Control.MouseDoubleClick += handler;
            Control.MouseRightButtonUp += new MouseButtonEventHandler(RevertTeamMatchTable);
            Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();
            if (Match.StatusCode == "P")
            {
                if (Match.TableNumber != null) Control.ToolTip += "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber;
            }

            // RefreshTeamListControl fills the row from the TeamMatchInfo once it is placed and
            // wired.
            RefreshTeamListControl(Match, Control);

        }

    }
}
