/*
 * Runs a two-stage tournament: group tables played over dated parts, then a single-elimination
 * final bracket. StartTournament takes settings from a dialog and stores them as TournamentInfo
 * rows named PLAYERSINGROUPS, ADVANCEFROMGROUPS, GROUPTARGET and KOTARGET, plus one TournamentPart
 * per date range. StartPart, AddGroup and AdvanceToKo read those rows back by name with Single(),
 * so a missing or duplicated name throws. Group tables come from the base GenerateTable, while the
 * knockout group is built here, with every later match linked to the two matches that feed it.
 * GetUI builds tabs whose Tag strings name a refresh routine and an index into the base canvas
 * lists that the Generate methods fill, and GetPoints awards points by how far a player got in the
 * bracket.
 */
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using PoolTournament2.Forms;
using PoolTournament2.Forms.AdministrationForms;
using PoolTournament2.Forms.Common;
using PoolTournament2.Forms.TournamentForms;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace PoolTournament2.Handlers.TournamentSystems
{
    public class BigTournament : BaseTournamentSystem, IBigTournament
    {
        public BigTournament() : base()
        {

        }

        /// <summary>
        /// Shows the settings dialog, records its values on the tournament and creates the parts;
        /// no SubmitChanges is called here, so the caller has to submit.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            BigTournamentProperties oBigTournamentProperties = new BigTournamentProperties(Tournament.Date, Tournament.DateTo, Tournament.Name);
            oBigTournamentProperties.ShowDialog();
            if (!oBigTournamentProperties.OKPressed)
            {
                // Cancelling throws before any info row or part is added, so the tournament stays
                // unstarted.
                throw new Exception(Session.GetString("ST0000224"));
            }
            TournamentInfo oTournamentInfo = new TournamentInfo();
            
            // Values are stored as strings and parsed back with Convert in the other methods.
            oTournamentInfo.Name = "PLAYERSINGROUPS";
            oTournamentInfo.Value = oBigTournamentProperties.PlayersInGroups.ToString();
            oTournamentInfo.TournamentID = Tournament.ID;
            Tournament.TournamentInfos.Add(oTournamentInfo);

            oTournamentInfo = new TournamentInfo();
            oTournamentInfo.Name = "ADVANCEFROMGROUPS";
            oTournamentInfo.Value = oBigTournamentProperties.AdvanceFromGroups.ToString();
            oTournamentInfo.TournamentID = Tournament.ID;
            Tournament.TournamentInfos.Add(oTournamentInfo);

            oTournamentInfo = new TournamentInfo();
            oTournamentInfo.Name = "GROUPTARGET";
            oTournamentInfo.Value = oBigTournamentProperties.GroupTarget.ToString();
            oTournamentInfo.TournamentID = Tournament.ID;
            Tournament.TournamentInfos.Add(oTournamentInfo);

            oTournamentInfo = new TournamentInfo();
            oTournamentInfo.Name = "KOTARGET";
            oTournamentInfo.Value = oBigTournamentProperties.KoTarget.ToString();
            oTournamentInfo.TournamentID = Tournament.ID;
            Tournament.TournamentInfos.Add(oTournamentInfo);

            // Each list entry's Tag must hold a Tuple<DateTime, DateTime>; otherwise the as-cast
            // gives null and reading Item1 throws.
            foreach (ListBoxItem oListBoxItem in oBigTournamentProperties.lstParts.Items)
            {
                Tuple<DateTime, DateTime> date = oListBoxItem.Tag as Tuple<DateTime, DateTime>;
                TournamentPart oTournamentPart = new TournamentPart();
                oTournamentPart.DateFrom = date.Item1;
                oTournamentPart.DateTo = date.Item2;
                oTournamentPart.Description = oListBoxItem.Content.ToString();
                Tournament.TournamentParts.Add(oTournamentPart);
                Context.TournamentParts.InsertOnSubmit(oTournamentPart);
            }

            Tournament.Started = true;
        }

        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> oReturn = new List<TabItem>();

            TabItem oTabMatches = new TabItem();
            TabItem oTabResults = new TabItem();
            TabItem oTabInfo = new TabItem();

            // Part tabs come first, in the collection's order, each with its own empty canvas.
            foreach (TournamentPart oPart in Tournament.TournamentParts.ToList())
            {
                TabItem tab = new TabItem();
                tab.Content = this.GeneratePartContent(Context, Tournament, oPart);
                // The index is read after GeneratePartContent has appended its canvas to
                // DkoCanvas, so Count - 1 is that part's canvas.
                tab.Tag = "RefreshBigTPart(" + (base.DkoCanvas.Count - 1).ToString() + ")";
                tab.Header = oPart.Description.ToString();
                oReturn.Add(tab);
                tab = null;
            }

            TabItem tab2 = new TabItem();
            // Null until AdvanceToKo has created the final group, which gives an empty bracket
            // tab; more than one final group throws.
            TournamentGroup oFinalGroup = Tournament.TournamentGroups.Where(a => a.FinalGroup == true).SingleOrDefault();
            tab2.Content = this.GenerateFinalContent(Context, Tournament, oFinalGroup);
            // Index 0 matches GenerateFinalContent, which clears KoCanvas and adds only its own
            // canvas.
            tab2.Tag = "RefreshKo(0)";
            tab2.Header = Session.GetString("ST0000228");

            oTabMatches.Content = this.GenerateMatchesContent(Context, Tournament);
            oTabResults.Content = this.GenerateResultsContent();
            oTabInfo.Content = this.GenerateInfoContent();

            oTabMatches.Header = Session.GetString("ST0000225");
            oTabResults.Header = Session.GetString("ST0000226");
            oTabInfo.Header = Session.GetString("ST0000227");

            oTabMatches.Tag = "RefreshList";
            // Read after GenerateResultsContent has run, so it points at the last ResultCanvas
            // entry at that moment.
            oTabResults.Tag = "RefreshResults(" + (base.ResultCanvas.Count - 1).ToString() + ")";
            oTabInfo.Tag = "RefreshInfo";

            oReturn.Add(tab2);
            oReturn.Add(oTabMatches);
            oReturn.Add(oTabResults);
            oReturn.Add(oTabInfo);

            return oReturn;
        }

        /// <summary>
        /// Adds a single extra table to a part, using the same numbering base and player order as
        /// StartPart but a table count of 1.
        /// </summary>
        public void AddGroup(PoolTournamentDataContext Context, Tournament Tournament, Int64 TournamentPartID, List<Tuple<Player, Int32>> Players)
        {
            Int32 iPlayersInGroup = Convert.ToInt32(Tournament.TournamentInfos.Where(a => a.Name == "PLAYERSINGROUPS").Single().Value);
            Int16 iGroupTarget = Convert.ToInt16(Tournament.TournamentInfos.Where(a => a.Name == "GROUPTARGET").Single().Value);
            TournamentPart oPart = Tournament.TournamentParts.Where(a => a.ID == TournamentPartID).Single();
            Status oWaitingStatus = Context.Statuses.Where(a => a.Code == "W").Single();

            List<TournamentGroup> allgroups = Tournament.TournamentGroups.ToList();
            // Zero when the tournament has no groups yet, otherwise the highest existing group
            // number, which GenerateTable receives as its base.
            Int16 iNumber = Convert.ToInt16(allgroups.Count == 0 ? 0 : allgroups.Max(a => a.Number));

            // Players are ordered by their Item2 value ascending, so the lowest value is placed
            // first.
            List<Player> orderedPlayers = Players.OrderBy(a => a.Item2).Select(a => a.Item1).ToList();

            this.GenerateTable(Context, Tournament, 1, iNumber, 1, oWaitingStatus, oPart, iGroupTarget, orderedPlayers);
            Tournament.Closed = false;
            Context.SubmitChanges();
        }

        /// <summary>
        /// Splits the given players into group tables for one part and recalculates match order for
        /// the new groups.
        /// </summary>
        public void StartPart(PoolTournamentDataContext Context, Tournament Tournament, Int64 TournamentPartID, List<Tuple<Player, Int32>> Players)
        {
            Int32 iPlayersInGroup = Convert.ToInt32(Tournament.TournamentInfos.Where(a => a.Name == "PLAYERSINGROUPS").Single().Value);
            Int16 iGroupTarget = Convert.ToInt16(Tournament.TournamentInfos.Where(a => a.Name == "GROUPTARGET").Single().Value);
            TournamentPart oPart = Tournament.TournamentParts.Where(a => a.ID == TournamentPartID).Single();
            Status oWaitingStatus = Context.Statuses.Where(a => a.Code == "W").Single();

            List<TournamentGroup> allgroups = Tournament.TournamentGroups.ToList();
            Int16 iNumber = Convert.ToInt16(allgroups.Count == 0 ? 0 : allgroups.Max(a => a.Number));

            List<Player> orderedPlayers = Players.OrderBy(a => a.Item2).Select(a => a.Item1).ToList();

            // Proposes a table count by ceiling division: 10 players with 4 per group gives 10 % 4
            // = 2, so 10 / 4 + 1 = 3 tables.
            Int16 iTarget = 0;
            if (Players.Count % iPlayersInGroup == 0)
            {
                iTarget = Convert.ToInt16(Players.Count / iPlayersInGroup);
            }
            else
            {
                iTarget = Convert.ToInt16(Players.Count / iPlayersInGroup + 1);
            }
            NumberSelection oDialog = new NumberSelection(Session.GetString("ST0000103"), Session.GetString("ST0000103"), Session.GetString("ST0000103"), iTarget.ToString());
            oDialog.ShowDialog();
            // Closing the dialog without a number returns before anything is generated or
            // submitted.
            if (!oDialog.SelectedNumber.HasValue)
            {
                return;
            }

            // The count is parsed from the dialog's text box; non-numeric text makes
            // Convert.ToInt16 throw.
            iTarget = Convert.ToInt16(oDialog.txtTarget.Text);

            for (Int32 i = 1; i <= iTarget; i++)
            {
                // Each call receives the total table count, the numbering base and the 1-based
                // index of the table to build.
                this.GenerateTable(Context, Tournament, iTarget, iNumber, i, oWaitingStatus, oPart, iGroupTarget, orderedPlayers);
            }

            // The start position passed is the group count minus the tables just requested plus
            // one.
            this.RecalculateMatchOrderInGroups(Tournament, Tournament.TournamentGroups.Count - iTarget + 1);
            Tournament.Closed = false;
            Context.SubmitChanges();
        }

        /// <summary>
        /// Builds the knockout bracket as a new final group: first-round matches seeded from the
        /// draw, then each later round wired to the winners of pairs from the round before.
        /// </summary>
        public void AdvanceToKo(PoolTournamentDataContext Context, Tournament Tournament, List<Tuple<Player, Int32>> Players)
        {
            // iPower becomes the first-round match count, the smallest power of two (at least 2)
            // whose double reaches the player count: 5 players give 2 then 4, so 4 matches and 8
            // slots.
            Int32 iPower = 2;
            while (2 * iPower < Players.Count)
            {
                iPower = 2 * iPower;
            }

            // Max throws on an empty sequence, so at least one group must already exist.
            Int32 iNumber = Tournament.TournamentGroups.Select(a => a.Number).Max();
            Int16 iKoTraget = Convert.ToInt16(Tournament.TournamentInfos.Where(a => a.Name == "KOTARGET").Single().Value);
            Status oWStatus = Context.Statuses.Where(a => a.Code == "W").Single();
            // The draw lists, per first-round match, two 1-based positions into the ordered player
            // list.
            List<Tuple<Int32, Int32>> oFirstRoundDraw = DrawMatches.GetFirstRoundMatchesDraw(iPower);

            TournamentGroup oGroup = new TournamentGroup();
            List<Tuple<Player, Int32>> OrderedPlayers = Players.OrderBy(a => a.Item2).ToList();
            oGroup.FinalGroup = true;
            oGroup.Number = iNumber + 1;
            oGroup.Name = Session.GetString("ST0000001");
            Tournament.TournamentGroups.Add(oGroup);

            List<Match> oTournamentMatches = new List<Match>();

            for (Int32 i = 1; i <= iPower; i++)
            {
                Match oNewMatch = new Match();
                Player oP1 = null;
                Player oP2 = null;

                try
                {
                    // A draw position beyond the player count throws out of range and is caught,
                    // leaving that slot empty as a bye.
                    oP1 = OrderedPlayers[oFirstRoundDraw[i - 1].Item1 - 1].Item1;
                }
                catch
                {
                    oP1 = null;
                }
                try
                {
                    oP2 = OrderedPlayers[oFirstRoundDraw[i - 1].Item2 - 1].Item1;
                }
                catch
                {
                    oP2 = null;
                }

                Tournament.Matches.Add(oNewMatch);
                Context.Matches.InsertOnSubmit(oNewMatch);
                oTournamentMatches.Add(oNewMatch);

                oNewMatch.PlayerOne = oP1;
                oNewMatch.PlayerTwo = oP2;
                // An empty slot is flagged as missing so the opponent can be advanced.
                oNewMatch.PlayerOneMissing = oP1 == null ? true : false;
                oNewMatch.PlayerTwoMissing = oP2 == null ? true : false;
                oNewMatch.PlayerOneFromMatchID = null;
                oNewMatch.PlayerTwoFromMatchID = null;
                oNewMatch.PlayerOneResult = 0;
                oNewMatch.PlayerTwoResult = 0;
                oNewMatch.PlayerOneWinner = true;
                oNewMatch.PlayerTwoWinner = true;
                oNewMatch.AccessCode = "";
                oNewMatch.Draw = false;
                oNewMatch.DrawTarget = false;
                oNewMatch.MatchNumber = i; ;
                oNewMatch.Status = oWStatus;
                oNewMatch.TournamentGroup = oGroup;
                oNewMatch.Group = oGroup.Number;
                oNewMatch.Target = iKoTraget;
            }

            // One pass per later round, halving k until only the final is left.
            for (Int32 k = iPower; k > 1; k = k / 2)
            {
                // The k highest-numbered matches are the previous round, because each round is
                // numbered after the one before it. With iPower 4: matches 5 and 6 take winners of
                // 1-2 and 3-4, then match 7 takes 5 and 6, giving 2 * iPower - 1 matches in all.
                List<Match> lastround = oTournamentMatches.OrderByDescending(a => a.MatchNumber).Take(k).OrderBy(a => a.MatchNumber).ToList();
                for (Int32 i = 1; i <= k / 2; i++)
                {
                    // iPower is reused from here on as the running match number.
                    iPower++;
                    Match oNewMatch = new Match();
                    Tournament.Matches.Add(oNewMatch);
                    Context.Matches.InsertOnSubmit(oNewMatch);
                    oTournamentMatches.Add(oNewMatch);

                    oNewMatch.PlayerOne = null;
                    oNewMatch.PlayerTwo = null;
                    oNewMatch.PlayerOneMissing = false;
                    oNewMatch.PlayerTwoMissing = false;
                    oNewMatch.PlayerOneResult = 0;
                    oNewMatch.PlayerTwoResult = 0;
                    // Consecutive pairs of the previous round feed one new match, keeping the
                    // bracket halves apart.
                    oNewMatch.PlayerOneFromMatch = lastround[(i - 1) * 2]; ;
                    oNewMatch.PlayerTwoFromMatch = lastround[(i - 1) * 2 + 1]; ;
                    oNewMatch.PlayerOneWinner = true;
                    oNewMatch.PlayerTwoWinner = true;
                    oNewMatch.AccessCode = "";
                    oNewMatch.Draw = false;
                    oNewMatch.DrawTarget = false;
                    oNewMatch.MatchNumber = iPower;
                    oNewMatch.Status = oWStatus;
                    oNewMatch.TournamentGroup = oGroup;
                    oNewMatch.Group = oGroup.Number;
                    oNewMatch.Target = iKoTraget;
                }
            }

            Tournament.Closed = false;
            // The bracket is submitted first; FinishMatches then runs on the new group number and
            // its changes are submitted in turn.
            Context.SubmitChanges();

            this.FinishMatches(Context, Tournament, oGroup.Number);
            Context.SubmitChanges();
        }

        /// <summary>
        /// Only matches of the final group earn points; group-stage matches leave both values at
        /// zero.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref Int32 LooserPoints, ref Int32 WinnerPoints)
        {
            TournamentGroup oCurEventGroup = Match.TournamentGroup;
            LooserPoints = 0;
            WinnerPoints = 0;

            if (oCurEventGroup.FinalGroup == true)
            {
                // Counts the group's matches through the data context to number the bracket from
                // the end.
                Int32 iAllMatches = Context.Matches.Where(a => a.TournamentGroupID == Match.TournamentGroupID).ToList().Count;
                // iRMN is 1 for the highest-numbered match, the final. With 15 matches, match 15
                // gives 1, matches 13 and 14 give 3 and 2 (semifinals), and match 1 gives 15,
                // loser 14 points.
                Int32 iRMN = iAllMatches - Match.MatchNumber + 1;

                if (iRMN == 1)
                {
                    LooserPoints = 32;
                    // Only the final awards winner points; in every other round the winner gets
                    // nothing here.
                    WinnerPoints = 40;
                }
                else if (iRMN >= 2 && iRMN <= 3)
                {
                    LooserPoints = 25;
                }
                else if (iRMN >= 4 && iRMN <= 7)
                {
                    LooserPoints = 19;
                }
                else if (iRMN >= 8 && iRMN <= 15)
                {
                    LooserPoints = 14;
                }
                else if (iRMN >= 16 && iRMN <= 31)
                {
                    LooserPoints = 10;
                }
                else if (iRMN >= 32 && iRMN <= 63)
                {
                    LooserPoints = 7;
                }
                else if (iRMN >= 64 && iRMN <= 127)
                {
                    LooserPoints = 4;
                }
                else
                {
                    LooserPoints = 2;
                }
            }
        }

        /// <summary>
        /// Builds the list tab: every group's matches under a vertical group label, then the
        /// knockout matches under round labels, on a canvas stored as base.ListCanvas.
        /// </summary>
        public ScrollViewer GenerateMatchesContent(PoolTournamentDataContext Context, Tournament Tournament)
        {
            ScrollViewer oReturn = new ScrollViewer();
            this.SetMainScroll(oReturn);

            Canvas oListCanvas = new Canvas();
            base.ListCanvas = oListCanvas;

            List<MatchInfo> oMatchInfos = this.GetMatchInfosPart(Context, Tournament);

            oListCanvas.Width = 620;
            // x position of each row; iOffset is the running vertical position that becomes the
            // canvas height.
            Int64 iCanvasPosition = 25;
            Int64 iOffset = 0;

            foreach (Int32? GroupNumber in oMatchInfos
                                            .Where(a => a.FinalGroup == false)
                                            .OrderBy(a => a.GroupNumber)
                                            .Select(a => a.GroupNumber)
                                            .Distinct())
            {
                // The separator spans as many rows as the group has matches.
                CreateListSeparator(oListCanvas, Translate2Vertical(oMatchInfos.Where(a => a.GroupNumber == GroupNumber).First().GroupName), iOffset, oMatchInfos.Where(a => a.GroupNumber == GroupNumber).Count());
                iOffset += 7;

                foreach (MatchInfo oMatchInfo in oMatchInfos.Where(a => a.GroupNumber == GroupNumber).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayList oControl = new MatchDisplayList();
                    base.SetListControl(oListCanvas, oControl, oMatchInfo, iCanvasPosition, iOffset);
                    // Each match row is 33 px tall, with 7 px of padding before and after every
                    // block.
                    iOffset += 33;
                }
                iOffset += 7;
            }

            List<MatchInfo> oKoMatches = oMatchInfos.Where(a => a.FinalGroup == true).OrderBy(a => a.GroupNumber).ToList();
            // In a full bracket of 2n - 1 matches this is n, the first-round match count: 7
            // matches give 4.
            Int32 iLeftKoTreePart = (oKoMatches.Count + 1) / 2;
            if (oKoMatches.Count > 0)
            {
                Int32 iDescription = 1;
                Int32 iOrder = 0;
                // Labels are indexed by round from the final outward, so index 0 is for a
                // one-match round; seven labels cover up to 64 first-round matches.
                String[] sDescription = new String[] { Session.GetString("ST0000229"), Session.GetString("ST0000230"), Session.GetString("ST0000231"), Session.GetString("ST0000232"), Session.GetString("ST0000233"), Session.GetString("ST0000234"), Session.GetString("ST0000235") };

                // iOrder becomes the smallest exponent with 2^iOrder at least the first-round
                // count: 4 gives 2.
                while (iDescription < iLeftKoTreePart)
                {
                    iDescription *= 2;
                    iOrder++;
                }
                iDescription = 1;
                foreach (MatchInfo oMatchInfo in oKoMatches)
                {
                    if (iDescription == 1)
                    {
                        // Each new round opens with its label, and iOrder drops by one for the
                        // next, smaller round.
                        CreateListSeparator(oListCanvas, Translate2Vertical(sDescription[iOrder]), iOffset, iLeftKoTreePart);
                        iOrder--;
                        iOffset += 7;
                    }
                    MatchDisplayList oControl = new MatchDisplayList();
                    base.SetListControl(oListCanvas, oControl, oMatchInfo, iCanvasPosition, iOffset);
                    iOffset += 33;

                    iDescription++;
                    // After a round's rows the expected count halves: 4, then 2, then 1 for 7
                    // matches.
                    if (iDescription > iLeftKoTreePart)
                    {
                        iLeftKoTreePart = iLeftKoTreePart / 2;
                        iDescription = 1;
                        iOffset += 7;
                    }
                }
            }

            oListCanvas.Height = iOffset;
            oReturn.Content = oListCanvas;
            return oReturn;
        }

        /// <summary>
        /// Creates an empty canvas tagged with the part ID and registers it in DkoCanvas; GetUI
        /// derives the tab's refresh index from that list.
        /// </summary>
        private ScrollViewer GeneratePartContent(PoolTournamentDataContext Context, Tournament Tournament, TournamentPart Part)
        {
            ScrollViewer oReturn = new ScrollViewer();
            this.SetMainScroll(oReturn);

            Canvas oFinalCanvas = new Canvas();
            oFinalCanvas.Tag = Part.ID;
            base.DkoCanvas.Add(oFinalCanvas);

            oReturn.Content = oFinalCanvas;

            return oReturn;
        }

        /// <summary>
        /// Draws the knockout bracket in 200 px columns, one per round; with no group it returns an
        /// empty canvas tagged null.
        /// </summary>
        public ScrollViewer GenerateFinalContent(PoolTournamentDataContext Context, Tournament Tournament, TournamentGroup Group)
        {
            ScrollViewer oReturn = new ScrollViewer();
            this.SetMainScroll(oReturn);

            Canvas oFinalCanvas = new Canvas();
            oFinalCanvas.Tag = Group == null ? (Int64?)null : Group.ID;

            if (Group != null)
            {
                List<MatchInfo> oMatchInfos = this.GetMatchInfosGroup(Context, Tournament, Group);
                List<Tuple<Int32, string>> oRounds = DrawMatches.GetRoundDescriptionsByNumbers();
                // First-round match count, which also sets the height: 4 matches give 4 * 65 + 30
                // = 290.
                Int32 RoundMatchCount = (oMatchInfos.Count + 1) / 2;
                Int32 iN = 1;
                Int32 iR = 1;
                Int32 iRoundTop = 30;
                Int32 iCalcTop = 0;
                oFinalCanvas.Height = (RoundMatchCount * 65) + iRoundTop;

                while (RoundMatchCount > 0)
                {
                    // The round label is the description whose number equals the round's match
                    // count, and the target shown is that of the round's first match.
                    base.CreateDkoSeparator(oFinalCanvas, oRounds.Where(a => a.Item1 == RoundMatchCount).Single().Item2, (iR - 1) * 200, oMatchInfos[iN - 1].Target);
                    if (iR == 1)
                    {
                        iCalcTop = iRoundTop;
                    }
                    else
                    {
                        // Centres each match between its two feeders: round 2 starts at 30 +
                        // Math.Round(32.5) = 62 (round-half-to-even), round 3 at 30 +
                        // Math.Round(97.5) = 128.
                        iCalcTop = iRoundTop + (Convert.ToInt32(Math.Round((double)((double)(65) * ((double)((Math.Pow(2, (double)(iR - 1)))) - 1) / (double)(2)))));
                    }

                    for (Int32 i = 0; i < RoundMatchCount; i++)
                    {
                        MatchDisplayDko oControl = new MatchDisplayDko();
                        base.SetDkoControl(oFinalCanvas, oControl, oMatchInfos[iN - 1], (iR - 1) * 200 + 11, iCalcTop, false);
                        // Vertical spacing doubles each round: 65, 130, 260 px.
                        iCalcTop += 65 * (Convert.ToInt32(Math.Pow(2, (double)(iR - 1))));
                        iN++;
                    }

                    RoundMatchCount = RoundMatchCount / 2;
                    iR++;
                    if (RoundMatchCount == 0)
                    {
                        // iR has already moved past the last round, so three rounds give a width
                        // of 4 * 200 = 800.
                        oFinalCanvas.Width = iR * 200;
                    }

                }
            }

            // Only the latest bracket canvas is kept, which is why GetUI tags this tab with index
            // 0.
            base.KoCanvas.Clear();
            base.KoCanvas.Add(oFinalCanvas);
            oReturn.Content = oFinalCanvas;

            return oReturn;
        }
    }
}
