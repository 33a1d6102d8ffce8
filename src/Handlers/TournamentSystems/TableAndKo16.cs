/*
 * Builds and lays out a tournament made of round-robin group tables followed by a sixteen-slot
 * single-elimination bracket. GenerateMatches creates the table matches through GenerateTables,
 * then adds fifteen knockout matches in one extra group numbered GroupCount + 1, so the highest
 * group number always marks the bracket. AdvanceToDko fills the first knockout round from the
 * ranked table results and queues Result rows for everyone eliminated. GetPoints scores only
 * bracket matches. GetUI and its helpers turn the same match data into WPF tabs: one table tab and
 * one group-results tab per group, then the bracket, the match list, the results and the info.
 */
namespace PoolTournament2.Handlers.TournamentSystems
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using PoolTournament2.Classes.Objects;
    using PoolTournament2.Controls;
    using PoolTournament2.Data;
    using PoolTournament2.Classes;

    /// <summary>
    /// The bracket layout, point table and seeding arrays below all assume knockout match numbers
    /// 1–8, 9–12, 13–14 and 15 in the highest group, as created by GenerateMatches.
    /// </summary>
    public class TableAndKo16 : BaseTournamentSystem, ITableAndKo
    {
        public TableAndKo16()
        {
            this.TableSystem = true;
            this.AdvancePlayers = true;
        }

        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Tab order is the group tabs in pairs, then the bracket, matches, results and info tabs;
        /// each Tag names a refresh action and the index of the canvas it refreshes.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> Tabs = new List<TabItem>();
            TabItem MatchesTab = new TabItem();
            TabItem ResultsTab = new TabItem();
            TabItem InfoTab = new TabItem();

            TabItem TableTab;
            // The highest group is the knockout group, so the strict < visits only the table
            // groups; with 4 groups the bracket is group 5 and i runs 1 to 4.
            for (int i = 1; i < Tournament.Matches.Max(a => a.Group); i++)
            {
                TableTab = new TabItem();
                TableTab.Content = this.GenerateTableContent(Context, Tournament, i);
                // GenerateTableContent appends each table canvas to DkoCanvas in turn, so the
                // index i - 1 in this tag counts on table i's canvas sitting at that position in
                // the list.
                TableTab.Tag = "RefreshTable(" + (i - 1) + ")";
                TableTab.Header = string.Format("{0} #" + i, Session.GetString("ST0000240"));
                Tabs.Add(TableTab);

                TableTab = new TabItem();
                TableTab.Content = this.GenerateGroupResultContent(Context, Tournament, i);
                TableTab.Tag = "RefreshGroupResults(" + (i - 1) + ")";
                TableTab.Header = string.Format("{0} #" + i + " - " + Session.GetString("ST0000226"), Session.GetString("ST0000240"));
                Tabs.Add(TableTab);

                TableTab = null;
            }

            TabItem DkoTab = new TabItem();
            // The bracket canvas is appended after the table canvases, which is why its tag uses
            // the highest group number minus one as its index.
            DkoTab.Content = this.GenerateSkoContent16(Context, Tournament, Tournament.Matches.Max(a => a.Group));
            DkoTab.Tag = "RefreshDko(" + (Tournament.Matches.Max(a => a.Group) - 1) + ")";
            DkoTab.Header = Session.GetString("ST0000228");

            MatchesTab.Content = this.GenerateMatchesContent(Context, Tournament);
            ResultsTab.Content = this.GenerateResultsContent();
            InfoTab.Content = this.GenerateInfoContent();

            MatchesTab.Header = Session.GetString("ST0000225");
            ResultsTab.Header = Session.GetString("ST0000226");
            InfoTab.Header = Session.GetString("ST0000227");

            MatchesTab.Tag = "RefreshList";
            ResultsTab.Tag = "RefreshResults(" + (this.ResultCanvas.Count - 1) + ")";
            InfoTab.Tag = "RefreshInfo";

            Tabs.Add(DkoTab);

            Tabs.Add(MatchesTab);
            Tabs.Add(ResultsTab);
            Tabs.Add(InfoTab);

            return Tabs;
        }

        /// <summary>
        /// Creates the table matches and then the bracket in round order; each later round looks up
        /// its source matches in Tournament.Matches, so the first round must be added before the
        /// quarter-finals, and so on.
        /// </summary>
        public void GenerateMatches(PoolTournamentDataContext Context, Tournament Tournament, short GroupCount, short GroupTarget, short AdvancePlayers, short KoTarget, short KoQfTarget, short KoSfTarget, short KoFTarget)
        {
            // Single throws unless exactly one status has code "W"; every new match gets this
            // status.
            Status NormalStatus = Context.Statuses.Where(a => a.Code == "W").Single();

            this.GenerateTables(Context, Tournament, GroupCount, GroupTarget, NormalStatus);

            int pre = 0;

            // First-round matches 1–8 have no source matches; their players are set later by
            // AdvanceToDko.
            for (int i = 1; i <= 8; i++)
            {
                Match tMatch = new Match();
                tMatch.MatchNumber = pre + i;
                tMatch.Status = NormalStatus;
                tMatch.Group = GroupCount + 1;
                tMatch.Target = KoTarget;

                tMatch.PlayerOneFromMatch = null;
                tMatch.PlayerTwoFromMatch = null;

                tMatch.PlayerOneWinner = true;
                tMatch.PlayerTwoWinner = true;

                tMatch.PlayerOneResult = 0;
                tMatch.PlayerTwoResult = 0;

                tMatch.PlayerOneMissing = false;
                tMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(tMatch);

                tMatch = null;
            }

            pre = 8;

            for (int i = 1; i <= 4; i++)
            {
                Match qfMatch = new Match();
                qfMatch.MatchNumber = pre + i;
                qfMatch.Status = NormalStatus;
                qfMatch.Group = GroupCount + 1;
                qfMatch.Target = KoQfTarget;

                // Quarter-final i takes matches 2i-1 and 2i: match 9 is fed by 1 and 2, match 12
                // by 7 and 8.
                qfMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) - 1 && a.Group == GroupCount + 1).Single();
                qfMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) && a.Group == GroupCount + 1).Single();

                qfMatch.PlayerOneWinner = true;
                qfMatch.PlayerTwoWinner = true;

                qfMatch.PlayerOneResult = 0;
                qfMatch.PlayerTwoResult = 0;

                qfMatch.PlayerOneMissing = false;
                qfMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(qfMatch);

                qfMatch = null;
            }

            pre = 12;

            for (int i = 1; i <= 2; i++)
            {
                Match sfMatch = new Match();
                sfMatch.MatchNumber = pre + i;
                sfMatch.Status = NormalStatus;
                sfMatch.Group = GroupCount + 1;
                sfMatch.Target = KoSfTarget;

                // Semi-final i takes matches 2i+7 and 2i+8: match 13 is fed by 9 and 10, match 14
                // by 11 and 12.
                sfMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 7 && a.Group == GroupCount + 1).Single();
                sfMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 8 && a.Group == GroupCount + 1).Single();

                sfMatch.PlayerOneWinner = true;
                sfMatch.PlayerTwoWinner = true;

                sfMatch.PlayerOneResult = 0;
                sfMatch.PlayerTwoResult = 0;

                sfMatch.PlayerOneMissing = false;
                sfMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(sfMatch);

                sfMatch = null;
            }

            pre = 14;

            for (int i = 1; i <= 1; i++)
            {
                Match fMatch = new Match();
                fMatch.MatchNumber = pre + i;
                fMatch.Status = NormalStatus;
                fMatch.Group = GroupCount + 1;
                fMatch.Target = KoFTarget;

                // The final, match 15, is fed by the two semi-finals.
                fMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 13 && a.Group == GroupCount + 1).Single();
                fMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 14 && a.Group == GroupCount + 1).Single();

                fMatch.PlayerOneWinner = true;
                fMatch.PlayerTwoWinner = true;

                fMatch.PlayerOneResult = 0;
                fMatch.PlayerTwoResult = 0;

                fMatch.PlayerOneMissing = false;
                fMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(fMatch);

                fMatch = null;
            }
        }

        /// <summary>
        /// Table matches give no points. In the bracket every round before the final pays the loser
        /// by round: 14 after the first round, 19 after a quarter-final, 25 after a semi-final.
        /// Only the final pays its winner, 40 against 32 for the loser.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            // The bracket is found as the highest group number among this match's tournament
            // matches, matching how GenerateMatches numbers it.
            int FinalGroup = Match.Tournament.Matches.Max(a => a.Group);

            LooserPoints = 0;
            WinnerPoints = 0;

            if (Match.Group == FinalGroup)
            {
                if (Match.MatchNumber >= 1 && Match.MatchNumber <= 8)
                {
                    LooserPoints = 14;
                    WinnerPoints = 0;
                }
                else if (Match.MatchNumber >= 9 && Match.MatchNumber <= 12)
                {
                    LooserPoints = 19;
                    WinnerPoints = 0;
                }
                else if (Match.MatchNumber >= 13 && Match.MatchNumber <= 14)
                {
                    LooserPoints = 25;
                    WinnerPoints = 0;
                }
                else if (Match.MatchNumber == 15)
                {
                    LooserPoints = 32;
                    WinnerPoints = 40;
                }
            }
        }

        /// <summary>
        /// Builds one group's table: a GridControl for that group's matches on a canvas sized to
        /// the control, with double-click and right-click wired to the shared match and revert
        /// handlers.
        /// </summary>
        private ScrollViewer GenerateTableContent(PoolTournamentDataContext Context, Tournament Tournament, Int32 GroupNumber)
        {
            ScrollViewer ScrollViewer = new ScrollViewer();
            SetMainScroll(ScrollViewer);
           
            Canvas TableCanvas = new Canvas();
 
            GridControl TableControl = new GridControl();

            TableControl.ShowCustomGridLines = true;
            TableControl.GridLineThickness = 2;
            TableControl.GridLineBrush = Brushes.DarkSlateGray;

            this.DkoCanvas.Add(TableCanvas);
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, GroupNumber);

            TableControl.Matches = MatchInfos;
            TableControl.MatchDoubleClicked += this.DkoControl_MouseDoubleClick;
            TableControl.MatchRightClicked += this.RevertMatchEvent;

            TableCanvas.Children.Add(TableControl);

            Canvas.SetTop(TableControl, 0);
            Canvas.SetLeft(TableControl, 0);

            // The canvas takes the control's size so the surrounding ScrollViewer can scroll
            // across the whole grid.
            TableCanvas.Width = TableControl.Width;
            TableCanvas.Height = TableControl.Height;

            // The group number is kept in the canvas Tag so the canvas can be matched back to its
            // group.
            TableCanvas.Tag = GroupNumber;

            ScrollViewer.Content = TableCanvas;

            return ScrollViewer;
        }

        /// <summary>
        /// Draws the bracket on a fixed 800 by 557 canvas as four columns 200 units apart, one per
        /// round, with each later match placed halfway between its two source matches.
        /// </summary>
        protected ScrollViewer GenerateSkoContent16(PoolTournamentDataContext Context, Tournament Tournament, Int32 Group)
        {
            ScrollViewer ScrollViewer = new ScrollViewer();
            SetMainScroll(ScrollViewer);

            Canvas DkoCanvas = new Canvas();
            this.DkoCanvas.Add(DkoCanvas);

            DkoCanvas.Width = 800;
            DkoCanvas.Height = 557;
            
            // -1 is passed here and the list is then filtered by the group number given to this
            // method.
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
           
            // Each column header shows the target of that round's first match; Single throws if
            // match 1, 9, 13 or 15 is missing from the group.
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000004"), 0, ((Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target)));
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000003"), 200, ((Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 9).Single().Target)));
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000002"), 400, ((Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 13).Single().Target)));
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000001"), 600, ((Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 15).Single().Target)));

            Int64 X = 11;
            Int64 Y = 30;

            // First-round matches stack 65 apart from y 30, so match 1 sits at 30 and match 2 at
            // 95. Only this column passes false as SetDkoControl's last argument; the later
            // columns keep its default.
            foreach (MatchInfo DkoMatch in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 8).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko DkoControl = new MatchDisplayDko();
                this.SetDkoControl(DkoCanvas, DkoControl, DkoMatch, X, Y, false);
                Y += 65;
            }

            X = 211;
            // A quarter-final starts at 63, halfway between 30 and 95; the step of 130 covers two
            // first-round rows.
            Y = 63;

            foreach (MatchInfo DkoMatch in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 9 && a.MatchNumber <= 12).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko DkoControl = new MatchDisplayDko();
                this.SetDkoControl(DkoCanvas, DkoControl, DkoMatch, X, Y);
                Y += 130;
            }

            X = 411;
            // Semi-finals at 128 and 388 sit midway between quarter-finals at 63 and 193, and at
            // 323 and 453.
            Y = 128;

            foreach (MatchInfo DkoMatch in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 13 && a.MatchNumber <= 14).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko DkoControl = new MatchDisplayDko();
                this.SetDkoControl(DkoCanvas, DkoControl, DkoMatch, X, Y);
                Y += 260;
            }

            X = 611;
            // The final at 258 sits halfway between the semi-finals at 128 and 388; the step after
            // it is never used because only match 15 is drawn.
            Y = 258;

            foreach (MatchInfo DkoMatch in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber == 15).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko DkoControl = new MatchDisplayDko();
                this.SetDkoControl(DkoCanvas, DkoControl, DkoMatch, X, Y);
                Y += 520;
            }

            ScrollViewer.Content = DkoCanvas;

            return ScrollViewer;
        }

        
        /// <summary>
        /// Lists every match in one column: all table matches first, then each knockout round. Each
        /// row is 33 high and blocks are separated by a 14-unit gap, and the separator positions
        /// are computed with that same spacing.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent(PoolTournamentDataContext Context, Tournament Tournament)
        {
            ScrollViewer ContentViewer = new ScrollViewer();
            SetMainScroll(ContentViewer);

            Canvas ListCanvas = new Canvas();
            this.ListCanvas = ListCanvas;

            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
            int? LastGroup = MatchInfos.Max(a => a.GroupNumber);

            // Top is where the first-round block begins. With 12 table matches, 12 × 33 + 14 =
            // 410, and the first knockout row is drawn at Top + 7 because rows start at y 7.
            int Top = (MatchInfos.Where(a => a.GroupNumber != LastGroup).Count()) * 33 + 14;

            ListCanvas.Width = 620;
            ListCanvas.Height = Top + 554;

            CreateListSeparator(ListCanvas, this.Translate2Vertical(Session.GetString("ST0000238")), 0, MatchInfos.Where(a => a.GroupNumber != LastGroup).Count());
            CreateListSeparator(ListCanvas, this.Translate2Vertical(Session.GetString("ST0000232")), Top, 8);
            // Block offsets follow from the rows above: quarter-finals at 8 × 33 + 14 = 278,
            // semi-finals at 278 + 4 × 33 + 14 = 424, and the final at 424 + 2 × 33 + 14 = 504.
            CreateListSeparator(ListCanvas, this.Translate2Vertical(Session.GetString("ST0000231")), Top + 278, 4);
            CreateListSeparator(ListCanvas, this.Translate2Vertical(Session.GetString("ST0000230")), Top + 424, 2);
            CreateListSeparator(ListCanvas, this.Translate2Vertical(Session.GetString("ST0000229")), Top + 504, 1);

            Int64 X = 25;
            Int64 Y = 7;

            // Ordering by match number first interleaves the groups, so the list runs group 1
            // match 1, group 2 match 1, then group 1 match 2, and so on.
            foreach (MatchInfo ListMatch in MatchInfos.ToList().Where(a => a.GroupNumber != LastGroup).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                MatchDisplayList ListControl = new MatchDisplayList();
                this.SetListControl(ListCanvas, ListControl, ListMatch, X, Y);
                Y += 33;
            }

            // Each 14-unit gap matches the +14 spacing used for Top and the separator offsets,
            // keeping each separator level with its block.
            Y += 14;

            foreach (MatchInfo ListMatch in MatchInfos.ToList().Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 1 && a.MatchNumber <= 8).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                MatchDisplayList ListControl = new MatchDisplayList();
                this.SetListControl(ListCanvas, ListControl, ListMatch, X, Y);
                Y += 33;
            }

            Y += 14;

            foreach (MatchInfo ListMatch in MatchInfos.ToList().Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 9 && a.MatchNumber <= 12).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                MatchDisplayList ListControl = new MatchDisplayList();
                this.SetListControl(ListCanvas, ListControl, ListMatch, X, Y);
                Y += 33;
            }

            Y += 14;

            foreach (MatchInfo ListMatch in MatchInfos.ToList().Where(a => a.GroupNumber == LastGroup && a.MatchNumber >= 13 && a.MatchNumber <= 14).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                MatchDisplayList ListControl = new MatchDisplayList();
                this.SetListControl(ListCanvas, ListControl, ListMatch, X, Y);
                Y += 33;
            }

            Y += 14;

            // Y is not advanced here because the final is the last row drawn.
            foreach (MatchInfo ListMatch in MatchInfos.ToList().Where(a => a.GroupNumber == LastGroup && a.MatchNumber == 15).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
            {
                MatchDisplayList ListControl = new MatchDisplayList();
                this.SetListControl(ListCanvas, ListControl, ListMatch, X, Y);
            }

            ContentViewer.Content = ListCanvas;
            return ContentViewer;

        }

        /// <summary>
        /// Seeds the first knockout round from the ranked table results and records a final Result
        /// for each player who did not advance.
        /// </summary>
        protected override void AdvanceToDko(PoolTournamentDataContext Context, Tournament Tournament, List<TableResult> Results, Int32 FinalGroup, Int32 AdvancePlayers)
        {
            // These arrays give the 1-based seed for player one and player two of matches 1–8;
            // each pair adds up to 17, so seed 1 meets 16 in match 1 and seed 2 meets 15 in match
            // 8. Seeds 1 and 2 can meet only in the final.
            Int32[] FinalTable = { 1, 9, 5, 13, 3, 11, 7, 15 };
            Int32[] FinalTable2 = { 16, 8, 12, 4, 14, 6, 10, 2 };

            // The advancing players are the first AdvancePlayers entries in the order the caller
            // supplies, and they are then re-sorted by place and then group. With four groups of
            // four this puts the four group winners first as seeds 1–4, followed by the runners-up
            // as seeds 5–8.
            List<TableResult> TakenOvers = Results.Take(AdvancePlayers).OrderBy(a => a.Place).ThenBy(a => a.Group).ToList();
            List<Match> FinalMatches = Tournament.Matches.Where(a => a.Group == FinalGroup && a.MatchNumber >= 1 && a.MatchNumber <= 8).ToList();

            foreach (Match FinalMatch in FinalMatches)
            {
                // With fewer than sixteen seeds the list index goes out of range and the catch
                // marks the slot as missing. With 12 seeds, seeds 13–16 are absent, so seeds 1–4
                // in matches 1, 8, 5 and 4 face a missing opponent.
                try
                {
                    FinalMatch.PlayerOneID = TakenOvers[FinalTable[FinalMatch.MatchNumber - 1] - 1].PlayerID;
                }
                catch
                {
                    FinalMatch.PlayerOneMissing = true;
                }

                try
                {
                    FinalMatch.PlayerTwoID = TakenOvers[FinalTable2[FinalMatch.MatchNumber - 1] - 1].PlayerID;
                }
                catch
                {
                    FinalMatch.PlayerTwoMissing = true;
                }
            }

            // Eliminated players keep their order in Results, not the re-sorted seed order, and
            // are placed from AdvancePlayers + 1 on; with 16 advancing, Results[16] becomes place
            // 17.
            for (Int32 i = AdvancePlayers; i < Results.Count; i++)
            {
                Result TableResult = new Result();

                TableResult.PlayerID = Results[i].PlayerID;
                TableResult.TournamentID = Tournament.ID;
                // Matches counts won and lost games, while Wins and Loses take the frame totals.
                TableResult.Matches = Results[i].Wins + Results[i].Loses;
                TableResult.Wins = Results[i].WinFrames;
                TableResult.Loses = Results[i].LooseFrames;
                TableResult.Points = 1;
                TableResult.Place = i + 1;

                // InsertOnSubmit only queues the row on the LINQ to SQL context; nothing is
                // written until SubmitChanges is called on that context.
                Context.Results.InsertOnSubmit(TableResult);
            }
        }
    }
}
