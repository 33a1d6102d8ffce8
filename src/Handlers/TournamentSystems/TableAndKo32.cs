/*
 * Runs a pool tournament in two stages: group tables followed by a 32-slot single-elimination
 * bracket. GenerateMatches creates the group tables and then the 31 knockout matches in the group
 * after the last table group. AdvanceToDko later fills the 16 first-round matches from the table
 * standings and records final places for those who do not advance. GetPoints awards ranking points
 * only for knockout matches, by the round lost. The UI generators build WPF tabs: a grid per table
 * group, a bracket canvas laid out column by column, and a scrolling list of every match, with the
 * canvases registered in DkoCanvas or ListCanvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PoolTournament2.Controls;
using System.Windows.Media;
using System.Windows;
using PoolTournament2.Data;
using System.Windows.Controls;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Classes;
using System.Windows.Input;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// The knockout group number is one more than the number of table groups, so the code finds it
    /// as the highest Group among the tournament's matches.
    /// </summary>
    public class TableAndKo32 : BaseTournamentSystem, ITableAndKo
    {
        #region ::  Constructor  ::
        public TableAndKo32()
        {
            this.TableSystem = true;
            this.AdvancePlayers = true;
        }
        #endregion

        #region :: Override ::
        /// <summary>
        /// Not used: TableAndKo starts the tournament and calls GenerateMatches.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a list of TabItems to render to the user.
        /// Usually this method is overridden to return custom TabItems depending on the tournament
        /// </summary>
        /// <returns></returns>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            var Tabs = new List<TabItem>();
            var MatchList = new TabItem();
            var ResultList = new TabItem();
            var Info = new TabItem();

            // Table tabs appear only when the highest group exceeds 1, and the loop stops below
            // that highest group because it is the knockout group. Example: with 4 table groups
            // the knockout group is 5, giving two tabs each for groups 1 to 4.
            if (Tournament.Matches.Max(a => a.Group) > 1)
            {
                for (int i = 1; i < Tournament.Matches.Max(a => a.Group); i++)
                {
                    // Each table group gets its match grid and its standings. Tags carry the group
                    // number minus one; GenerateTableContent appends the group's canvas to
                    // DkoCanvas as it runs, in group order.
                    var Table = new TabItem();
                    Table.Content = GenerateTableContent(Context, Tournament, i);
                    Table.Tag = "RefreshTable(" + (i - 1) + ")";
                    Table.Header = Session.GetString("ST0000240") + " #" + (i);
                    Tabs.Add(Table);

                    var GroupResults = new TabItem();
                    GroupResults.Content = GenerateGroupResultContent(Context, Tournament, i);
                    GroupResults.Tag = "RefreshGroupResults(" + (i - 1) + ")";
                    GroupResults.Header = Session.GetString("ST0000240") + " #" + (i) + " - " + Session.GetString("ST0000226");
                    Tabs.Add(GroupResults);
                }
            }

            // The bracket shows the highest group, and its tag uses that group minus one,
            // following the same numbering as the table tabs.
            var KoList = new TabItem();
            KoList.Content = GenerateSkoContent32(Context, Tournament, Tournament.Matches.Max(a => a.Group));
            KoList.Tag = "RefreshDko(" + (Tournament.Matches.Max(a => a.Group)-1) + ")";
            KoList.Header = Session.GetString("ST0000228");
            MatchList.Content = GenerateMatchesContent(Context, Tournament);
            ResultList.Content = GenerateResultsContent();
            Info.Content = GenerateInfoContent();

            MatchList.Header = Session.GetString("ST0000225");
            ResultList.Header = Session.GetString("ST0000226");
            Info.Header = Session.GetString("ST0000227");

            MatchList.Tag = "RefreshList";
            // Read after GenerateResultsContent has run, so the tag carries the index of the last
            // ResultCanvas entry at that point.
            ResultList.Tag = "RefreshResults(" + (ResultCanvas.Count-1) + ")";
            Info.Tag = "RefreshInfo";

            // Tab order is table tabs first, then bracket, match list, results and info.
            Tabs.Add(KoList);
            Tabs.Add(MatchList);
            Tabs.Add(ResultList);
            Tabs.Add(Info);

            return Tabs;
        }
        //Get the points based on position
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            // Only matches in the knockout group earn points; table matches leave both values at
            // zero. Outside the final only the loser scores, by the round they fell in: 10 for
            // matches 1-16, 14 for 17-24, 19 for 25-28 and 25 for 29-30. The final gives 32 to the
            // loser and 40 to the winner. Example: the loser of match 26 gets 19.
            var BiggestDKO = Match.Tournament.Matches.Max(a => a.Group);
            LooserPoints = 0;
            WinnerPoints = 0;
            if (Match.Group == BiggestDKO)
            {
                if (Match.MatchNumber >= 1 && Match.MatchNumber <= 16)
                {
                    LooserPoints = 10;
                    WinnerPoints = 0;
                }
                if (Match.MatchNumber >= 17 && Match.MatchNumber <= 24)
                {
                    LooserPoints = 14;
                    WinnerPoints = 0;
                }
                if (Match.MatchNumber >= 25 && Match.MatchNumber <= 28)
                {
                    LooserPoints = 19;
                    WinnerPoints = 0;
                }
                if (Match.MatchNumber >= 29 && Match.MatchNumber <= 30)
                {
                    LooserPoints = 25;
                    WinnerPoints = 0;
                }
                if (Match.MatchNumber == 31)
                {
                    LooserPoints = 32;
                    WinnerPoints = 40;
                }
            }
        }
        protected override void AdvanceToDko(PoolTournamentDataContext Context, Tournament Tournament, List<TableResult> Results, int FinalGroup, int AdvancePlayers)
        {
            // Home slots of matches 1 to 16 take seeds 1 to 16 in bracket order, so seed 1 (match
            // 1) and seed 2 (match 16) sit in opposite halves and can meet only in the final,
            // match 31.
            var StarProgress = new int[] { 1, 16, 3, 14, 5, 12, 7, 10, 9, 8, 11, 6, 13, 4, 15, 2 };
            // Away slots take seeds 17 to 32: an odd seed k meets seed k + 17 and an even seed k
            // meets seed k + 15. Match 1 is seed 1 against seed 18, and match 16 is seed 2 against
            // 17, so with 16 groups of two a group winner meets the runner-up of a neighbour group.
            var StarProgress2 = new int[] { 18, 31, 20, 29, 22, 27, 24, 25, 26, 23, 28, 21, 30, 19, 32, 17 };
            // Take runs before OrderBy, so the advancing players are the first AdvancePlayers
            // entries of Results in the caller's order; they are then ranked by place and, within
            // a place, by group. List index plus one is the seed: with 16 groups, seeds 1-16 are
            // the first-placed players of groups 1-16 and seeds 17-32 the second-placed.
            var Players = Results.Take(AdvancePlayers).OrderBy(a=>a.Place).ThenBy(a=>a.Group).ToList();

            // Only the first knockout round is seated here; later rounds get their players through
            // feeder matches.
            var Matches = Tournament.Matches.Where(a => a.Group == FinalGroup && a.MatchNumber >= 1 && a.MatchNumber <= 16).ToList();
            foreach (var Match in Matches)
            {
                // A seed beyond the number of advancing players throws an out-of-range exception,
                // which is caught and marks that slot missing. Example: with 24 advancing players,
                // seeds 25 to 32 do not exist, so matches 2, 4, 6, 8, 9, 11, 13 and 15 get
                // PlayerTwoMissing, while every home slot is filled.
                try
                {
                    Match.PlayerOneID = Players[StarProgress[Match.MatchNumber - 1] - 1].PlayerID;

                }
                catch
                {
                    Match.PlayerOneMissing = true;
                }
                try
                {
                    Match.PlayerTwoID = Players[StarProgress2[Match.MatchNumber - 1] - 1].PlayerID;
                }
                catch
                {
                    Match.PlayerTwoMissing = true;

                }
            }
            // Everyone after the advancing block gets a final result now: Place is the 1-based
            // position in Results and Points is 1. Example: with 32 advancing and 40 results,
            // indices 32 to 39 get places 33 to 40. Rows are queued with InsertOnSubmit and
            // written only when the context's changes are submitted.
            for (int i = AdvancePlayers; i < Results.Count; i++)
            {
                var PlayerResult = new Result();
                PlayerResult.PlayerID = Results[i].PlayerID;
                PlayerResult.TournamentID = Tournament.ID;
                PlayerResult.Matches = Results[i].Wins + Results[i].Loses;
                // Wins and Loses hold frame counts here, while Matches counts won plus lost
                // matches.
                PlayerResult.Wins = Results[i].WinFrames;
                PlayerResult.Loses = Results[i].LooseFrames;
                PlayerResult.Points = 1;
                PlayerResult.Place = (i + 1);
                Context.Results.InsertOnSubmit(PlayerResult);
            }
        }
        #endregion

        #region :: Creating Matches ::
        /// <summary>
        /// Method needed to define parameters and generate table
        /// </summary>
        /// <param name="Context"></param>
        /// <param name="Tournament"></param>
        /// <param name="GroupCount"></param>
        /// <param name="AdvancePlayers"></param>
        public void GenerateMatches(PoolTournamentDataContext Context, Tournament Tournament, short GroupCount, short GroupTarget, short AdvancePlayers, short KoTarget, short KoQfTarget, short KoSfTarget, short KoFTarget)
        {
            // Single requires exactly one status with code W and throws otherwise; every knockout
            // match created below starts in this status.
            var WaitingToPlayStatus = Context.Statuses.Where(a => a.Code == "W").Single();
            // Table matches are generated first, so the knockout matches are appended after them
            // in Tournament.Matches.
            GenerateTables(Context, Tournament, GroupCount, GroupTarget, WaitingToPlayStatus);

            //Dko Round
            int Offset = 0; //We need the current count of matches in the tournament to be able to add the new matches with the updated properties

            //create each match
            for (int i = 1; i <= 16; i++)
            {
                // First knockout round: matches 1 to 16 in group GroupCount + 1. They have no
                // feeder matches because AdvanceToDko seats their players from the tables.
                var Match = new Match();
                Match.MatchNumber = Offset + (i);
                Match.Status = WaitingToPlayStatus;
                Match.Group = GroupCount + 1;
                // The first two rounds share KoTarget; quarter-finals, semi-finals and the final
                // have their own targets.
                Match.Target = KoTarget;

                //bye's
                Match.PlayerOneFromMatch = null;
                Match.PlayerTwoFromMatch = null;

                //Mandatory
                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
            }

            //1/8 Mathches
            Offset = 16;
            // Last 16: match 16 + i is fed by matches 2i - 1 and 2i, e.g. match 17 by 1 and 2,
            // match 24 by 15 and 16. Feeders must already be in Tournament.Matches, and Single
            // throws if the knockout group holds none or more than one match with that number, so
            // the rounds must be built in this order.
            for (int i = 1; i <= 8; i++)
            {
                var Match = new Match();
                Match.MatchNumber = Offset + (i);
                Match.Status = WaitingToPlayStatus;
                Match.Group = GroupCount + 1;
                Match.Target = KoTarget;

                //bye's
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) - 1 && a.Group == GroupCount + 1).Single(); ;
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) && a.Group == GroupCount + 1).Single();

                //Mandatory
                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
            }
            //1/4 Mathches
            Offset = 24;
            // Quarter-finals: match 24 + i is fed by 2i + 15 and 2i + 16, e.g. match 25 by 17 and
            // 18, match 28 by 23 and 24.
            for (int i = 1; i <= 4; i++)
            {
                var Match = new Match();
                Match.MatchNumber = Offset + (i);
                Match.Status = WaitingToPlayStatus;
                Match.Group = GroupCount + 1;
                Match.Target = KoQfTarget;

                //bye's
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 15 && a.Group == GroupCount + 1).Single(); ;
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 16 && a.Group == GroupCount + 1).Single();

                //Mandatory
                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
            }

            //S1/2 Mathches
            Offset = 28;
            // Semi-finals: match 28 + i is fed by 2i + 23 and 2i + 24, so match 29 takes matches
            // 25 and 26, and match 30 takes 27 and 28.
            for (int i = 1; i <= 2; i++)
            {
                var Match = new Match();
                Match.MatchNumber = Offset + (i);
                Match.Status = WaitingToPlayStatus;
                Match.Group = GroupCount + 1;
                Match.Target = KoSfTarget;

                //bye's
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 23 && a.Group == GroupCount + 1).Single(); ;
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 24 && a.Group == GroupCount + 1).Single();

                //Mandatory
                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
            }
            //F Mathches
            Offset = 30;
            // The final, match 31, joins the two semi-finals; the loop runs once.
            for (int i = 1; i <= 1; i++)
            {

                var Match = new Match();
                Match.MatchNumber = Offset + (i);
                Match.Status = WaitingToPlayStatus;
                Match.Group = GroupCount + 1;
                Match.Target = KoFTarget;

                //bye's
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 29 && a.Group == GroupCount + 1).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 30 && a.Group == GroupCount + 1).Single();

                //Mandatory
                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
            }
        }
        #endregion

        #region :: UI generators ::

        private ScrollViewer GenerateTableContent(PoolTournamentDataContext Context, Tournament Tournament, int GroupNumber)
        {
            // Builds one table group's grid as a GridControl on a canvas inside a scroll viewer.
            // Each call appends its canvas to DkoCanvas, and the canvas Tag holds the group
            // number.
            var Table = new ScrollViewer();
            SetMainScroll(Table);
            var DkoPanel = new Canvas();
            var DkoC = new GridControl();
            DkoC.ShowCustomGridLines = true;
            DkoC.GridLineThickness = 2;
            DkoC.GridLineBrush = Brushes.DarkSlateGray;

            DkoCanvas.Add(DkoPanel);

            // Only this group's matches are requested, unlike the list and the bracket, which pass
            // -1 and filter afterwards.
            var DkoDisplays = GetMatchInfos(Context, Tournament, GroupNumber);


            DkoC.Matches = DkoDisplays;
            DkoC.MatchDoubleClicked += new MouseButtonEventHandler(DkoControl_MouseDoubleClick);
            DkoC.MatchRightClicked += new MouseButtonEventHandler(RevertMatchEvent);

            DkoPanel.Children.Add(DkoC);
            Canvas.SetTop(DkoC, 0);
            Canvas.SetLeft(DkoC, 0);

            // A Canvas does not size itself to its children, so it takes the grid's size after the
            // matches are assigned; otherwise the scroll viewer would have nothing to scroll.
            DkoPanel.Width = DkoC.Width;
            DkoPanel.Height = DkoC.Height;

            DkoPanel.Tag = GroupNumber;
            Table.Content = DkoPanel;

            return Table;
        }//Creates match control
        /// <summary>
        /// Method to need specific generation of ko match list
        /// </summary>
        /// <param name="Context"></param>
        /// <param name="Tournament"></param>
        /// <returns></returns>
        protected ScrollViewer GenerateMatchesContent(PoolTournamentDataContext Context, Tournament Tournament)
        {
            var MatchList = new ScrollViewer();
            SetMainScroll(MatchList);
            var listCanvas = new Canvas();
            // The canvas is stored in ListCanvas before it is filled.
            ListCanvas = listCanvas;


            var DkoDisplays = GetMatchInfos(Context, Tournament, -1);


            // The highest group is the knockout group; all other matches are table matches. Rows
            // are 33 units tall with a 14-unit gap after each section, so offset is where the
            // knockout part starts. With 40 table matches, offset = 40 * 33 + 14 = 1334.
            var LastGroup = DkoDisplays.Max(a => a.GroupNumber);
            var offset = (DkoDisplays.Where(a => a.GroupNumber != LastGroup).Count()) * 33 + 14;
            listCanvas.Width = 620;
            listCanvas.Height = 1096 + (offset);

            CreateListSeparator(listCanvas, Translate2Vertical(Session.GetString("ST0000238")), 0, DkoDisplays.Where(a => a.GroupNumber != LastGroup).Count());

            // Knockout separators sit at cumulative section heights: 16 * 33 + 14 = 542, then 542
            // + 8 * 33 + 14 = 820, 820 + 4 * 33 + 14 = 966 and 966 + 2 * 33 + 14 = 1046. The final
            // row fits within the fixed 1096.
            CreateListSeparator(listCanvas, Translate2Vertical(Session.GetString("ST0000233")), offset, 16);
            CreateListSeparator(listCanvas, Translate2Vertical(Session.GetString("ST0000232")), offset + 542, 8);
            CreateListSeparator(listCanvas, Translate2Vertical(Session.GetString("ST0000231")), offset + 820, 4);
            CreateListSeparator(listCanvas, Translate2Vertical(Session.GetString("ST0000230")), offset + 966, 2);
            CreateListSeparator(listCanvas, Translate2Vertical(Session.GetString("ST0000229")), offset + 1046, 1);

            long X = 25;
            long Y = 7;


            // Table matches are ordered by match number first and group second, so match 1 of
            // every group comes before match 2 of any group.
            foreach (var Match in DkoDisplays.Where(a=> a.GroupNumber != LastGroup).OrderBy(a=>a.MatchNumber).ThenBy(a=> a.GroupNumber).ToList())
            {
                var pe = new MatchDisplayList();
                SetListControl(listCanvas, pe, Match, X, Y);
                Y += 33;
            }


            // Each Y += 14 leaves the gap that the separator offsets above assume. The knockout
            // rounds follow in the number ranges 1-16, 17-24, 25-28, 29-30 and 31.
            Y += 14;
            foreach (var Match in DkoDisplays.Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 1 && a.MatchNumber <= 16).OrderBy(a=>a.MatchNumber).ThenBy(a=>a.GroupNumber).ToList())
            {
                var pe = new MatchDisplayList();
                SetListControl(listCanvas, pe, Match, X, Y);

                Y += 33;
            }
            Y += 14;
            foreach (var Match in DkoDisplays.Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 17 && a.MatchNumber <= 24).OrderBy(a=>a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                var pe = new MatchDisplayList();
                SetListControl(listCanvas, pe, Match, X, Y);

                Y += 33;
            }
            Y += 14;
            foreach (var Match in DkoDisplays.Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 25 && a.MatchNumber <= 28).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                var pe = new MatchDisplayList();
                SetListControl(listCanvas, pe, Match, X, Y);

                Y += 33;
            }
            Y += 14;
            foreach (var Match in DkoDisplays.Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 29 && a.MatchNumber <= 30).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                var pe = new MatchDisplayList();
                SetListControl(listCanvas, pe, Match, X, Y);

                Y += 33;
            }
            Y += 14;
            foreach (var Match in DkoDisplays.Where(a => a.GroupNumber == LastGroup && a.MatchNumber == 31).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                var pe = new MatchDisplayList();
                SetListControl(listCanvas, pe, Match, X, Y);

            }
            
            MatchList.Content = listCanvas;
            return MatchList;
        }

        /// <summary>
        /// Method to generate the 32 player ko bracket
        /// </summary>
        /// <param name="Context"></param>
        /// <param name="Tournament"></param>
        /// <param name="Group"></param>
        /// <returns></returns>
        protected ScrollViewer GenerateSkoContent32(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            var SKo = new ScrollViewer();
            SetMainScroll(SKo);
            // Lays out the bracket in five 200-unit columns, one per round. Each column's
            // separator shows that round's target, read from its first match; Single requires that
            // match to exist once in the group.
            var DkoPanel = new Canvas();
            DkoCanvas.Add(DkoPanel);
            DkoPanel.Width = 1000; //<1000x1080>
            DkoPanel.Height = 1080;

            CreateDkoSeparator(DkoPanel, Session.GetString("ST0000006"), 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(DkoPanel, Session.GetString("ST0000004"), 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 17).Single().Target);
            CreateDkoSeparator(DkoPanel, Session.GetString("ST0000003"), 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 25).Single().Target);
            CreateDkoSeparator(DkoPanel, Session.GetString("ST0000002"), 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 29).Single().Target);
            CreateDkoSeparator(DkoPanel, Session.GetString("ST0000001"), 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 31).Single().Target);

            // Each later column starts midway between its first two feeders and doubles the
            // spacing. Round one is at Y 30 with step 65, the last 16 at 63 with step 130 (between
            // 30 and 95), quarter-finals at 128 with step 260, and semi-finals at 258 with step
            // 520. The final is at 518, midway between 258 and 778. The last first-round match
            // lands at 30 + 15 * 65 = 1005, inside the 1080 height.
            long X = 11;
            long Y = 30;

            //Get matches in a list of MatchInfo
            var Matches = GetMatchInfos(Context, Tournament, -1);

            //Create all match controls based on our new list
            foreach (var Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 16).OrderBy(a => a.MatchNumber).ToList())
            {
                // Only Group's first-round matches 1 to 16 are drawn in this column, top to bottom
                // by match number; the -1 fetch above returns matches across groups, which each
                // loop filters to Group.
                var tc = new MatchDisplayDko();
                SetDkoControl(DkoPanel, tc, Match, X, Y); //setting it to draw on our canvas at the specific position

                Y += 65; //Increment in Y axis
            }
            X = 211;
            Y = 63;
            //1/8 Finale List
            foreach (var Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24).OrderBy(a => a.MatchNumber).ToList())
            {
                var tc = new MatchDisplayDko();
                SetDkoControl(DkoPanel, tc, Match, X, Y, true);

                Y += 130;
            }
            X = 411;
            Y = 128;
            //1/4 
            foreach (var Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 28).OrderBy(a => a.MatchNumber).ToList())
            {
                var tc = new MatchDisplayDko();
                SetDkoControl(DkoPanel, tc, Match, X, Y, true);

                Y += 260;
            }
            X = 611;
            Y = 258;
            //1/2
            foreach (var Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 29 && a.MatchNumber <= 30).OrderBy(a => a.MatchNumber).ToList())
            {
                var tc = new MatchDisplayDko();
                SetDkoControl(DkoPanel, tc, Match, X, Y, true);

                Y += 520;
            }
            X = 811;
            Y = 518;
            //Finale
            foreach (var Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber == 31).OrderBy(a => a.MatchNumber).ToList())
            {
                var tc = new MatchDisplayDko();
                SetDkoControl(DkoPanel, tc, Match, X, Y, true);

            }


            SKo.Content = DkoPanel;
            return SKo;
        }
        #endregion
    }
}
