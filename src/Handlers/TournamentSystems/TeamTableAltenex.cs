/*
 * Sets up a team tournament in which teams meet in table groups and each team match is split into
 * nine individual games: three in discipline "8", three in "9" and three in "10". Starting asks
 * the user for a number of groups, has the base class build one team table per group, then adds
 * the individual games in the status with code "W". The interface has four tabs: a grid of team
 * matches for each group, a flat list split into rounds, results, and info. Double-clicks in the
 * grid and in the list both go to AltenexOverview_MouseDoubleClick, and right-clicks in the grid
 * go to RevertTeamMatchTable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using PoolTournament2.Classes;
using PoolTournament2.Controls;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Forms.Common;

namespace PoolTournament2.Handlers.TournamentSystems
{
    public class TeamTableAltenex : BaseTournamentSystem, ITeamCompetition
    {

        public TeamTableAltenex() : base() { }

        public override List<System.Windows.Controls.TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<System.Windows.Controls.TabItem> Result = new List<System.Windows.Controls.TabItem>();
            TabItem TableTab = new TabItem();
            TabItem ListTab = new TabItem();
            TabItem ResultTab = new TabItem();
            TabItem InfoTab = new TabItem();

            TableTab.Content = GenerateTableContent(Context, Tournament);
            TableTab.Tag = "RefreshTeamTable";
            TableTab.Header = Session.GetString("ST0000238");

            ListTab.Content = GenerateListContent(Context, Tournament);
            ListTab.Tag = "RefreshTeamList";
            ListTab.Header = Session.GetString("ST0000225");

            ResultTab.Content = GenerateResultsContent();
            ResultTab.Header = Session.GetString("ST0000241");
            // The tag reads ResultCanvas.Count only after GenerateResultsContent has run on the
            // line above, so these two lines must stay in this order; with three canvases at that
            // point the tag is "RefreshResults(2)".
            ResultTab.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";

            InfoTab.Content = GenerateInfoContent();
            InfoTab.Header = Session.GetString("ST0000227");
            InfoTab.Tag = "RefreshInfo";

            Result.Add(TableTab);
            Result.Add(ListTab);
            Result.Add(ResultTab);
            Result.Add(InfoTab);
            return Result;
        }

        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            NumberSelection Selection = new NumberSelection(Session.GetString("ST0000242"), Session.GetString("ST0000242"), Session.GetString("ST0000243"), "");
            Selection.ShowDialog();
            // A cancelled dialog (no value) or a number of zero or less throws a localized
            // exception, and Started stays false.
            if (Selection.SelectedNumber.HasValue && Selection.SelectedNumber.Value > 0)
            {
                GenerateMatchesTeamAltenex(Context, Tournament, Selection.SelectedNumber.Value);
                Selection = null;
                // Started is set only after every table and game has been queued for insertion.
                Tournament.Started = true;
            }
            else
            {
                throw new Exception(Session.GetString("ST0000244"));
            }
        }

        private void GenerateMatchesTeamAltenex(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Single throws unless exactly one status has code "W".
            Status StatusWarming = Context.Statuses.Where(a => a.Code == "W").Single();
            for (int i = 1; i <= Group; i++)
            {
                // All groups are generated before any individual games, because
                // GenerateAltenexMatches iterates over every TeamMatch the tables create.
                GenerateTeamTable(Context, Tournament, 1, i, StatusWarming, 0, true, Tournament.TeamMatches.Count);
            }
            // All generated games share the status looked up above.
            GenerateAltenexMatches(Context, Tournament, Group, StatusWarming);
        }

        private void GenerateAltenexMatches(PoolTournamentDataContext Context, Tournament Tournament, int Group, Status Status)
        {
            List<Discipline> Disciplines = Context.Disciplines.Select(a => a).ToList();
            // This loops over every TeamMatch in the tournament, so any team match that already
            // existed before this call also gets nine games.
            foreach (TeamMatch TM in Tournament.TeamMatches)
            {
                Discipline D = Disciplines.Where(a => a.Name == "8").Single();
                // A game's number is its team match number times ten plus its position: team match
                // 4 gives games 41 to 43 in "8", 44 to 46 in "9" and 47 to 49 in "10". Both
                // players are left null, and each Single throws unless exactly one discipline has
                // that name.
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 1, TM, D);
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 2, TM, D);
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 3, TM, D);
                D = Disciplines.Where(a => a.Name == "9").Single();
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 4, TM, D);
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 5, TM, D);
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 6, TM, D);
                D = Disciplines.Where(a => a.Name == "10").Single();
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 7, TM, D);
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 8, TM, D);
                CreateMatch(Context, Tournament, null, null, TM.Group, Status, TM.MatchNumber * 10 + 9, TM, D);
            }
        }

        /// <summary>
        /// The match is added both to the tournament's collection and to the context's pending
        /// inserts, so nothing is written until the context submits. Status.ID.Value throws if the
        /// status has no ID.
        /// </summary>
        private void CreateMatch(PoolTournamentDataContext Context, Tournament Tournament, long? PlayerOneID, long? PlayerTwoID, int Group, Status Status, int MatchNumber, TeamMatch TeamMatch, Discipline Discipline)
        {
            Match M = new Match();
            M.PlayerOneID = PlayerOneID;
            M.PlayerTwoID = PlayerTwoID;
            M.Group = Group;
            M.StatusID = Status.ID.Value;
            M.Draw = false;
            M.DrawTarget = false;
            M.MatchNumber = MatchNumber;
            M.PlayerOneMissing = false;
            M.PlayerTwoMissing = false;
            M.PlayerOneResult = 0;
            M.PlayerTwoResult = 0;
            M.Target = 0;
            M.TeamMatch = TeamMatch;
            M.Tournament = Tournament;
            M.Discipline = Discipline;
            Tournament.Matches.Add(M);
            Context.Matches.InsertOnSubmit(M);
        }

        private ScrollViewer GenerateTableContent(PoolTournamentDataContext Context, Tournament Tournament)
        {
            ScrollViewer MainScroll = new ScrollViewer();
            SetMainScroll(MainScroll);
            Canvas TeamBoxCanvas = new Canvas();
            List<TeamMatchInfo> TeamMatches = GetTeamMatchInfos(Context, Tournament, 0);
            // Max over nullable group numbers gives null for an empty list, so LastGroup is 0 and
            // no grid is built.
            int LastGroup = TeamMatches.Max(a => a.GroupNumber).GetValueOrDefault();
            for (int i = 1; i <= LastGroup; i++)
            {
                GridControl TeamContent = new GridControl();
                TeamContent.ShowCustomGridLines = true;
                TeamContent.GridLineThickness = 2;
                TeamContent.GridLineBrush = Brushes.DarkSlateGray;
                DkoCanvas.Add(TeamBoxCanvas);
                List<TeamMatchInfo> CurrentInfos = TeamMatches.Where(a => a.GroupNumber == i).ToList();
                TeamContent.TeamMatches = CurrentInfos;
                TeamContent.MatchDoubleClicked += AltenexOverview_MouseDoubleClick;
                TeamContent.MatchRightClicked += RevertTeamMatchTable;
                TeamBoxCanvas.Children.Add(TeamContent);
                // Groups are stacked vertically with a gap of 20, starting 10 units from the top.
                Canvas.SetTop(TeamContent, 10 + (i - 1) * (TeamContent.Height + 20));
                Canvas.SetLeft(TeamContent, 10);
                // Both sizes are reset on every pass, so after the last group the canvas fits all
                // grids. Three grids of height 200 give a height of 660, while the last grid ends
                // at 10 + 2 × 220 + 200 = 650.
                TeamBoxCanvas.Width = TeamContent.Width + 20;
                TeamBoxCanvas.Height = (TeamContent.Height + 20) * i;
            }
            MainScroll.Content = TeamBoxCanvas;
            return MainScroll;
        }

        protected ScrollViewer GenerateListContent(PoolTournamentDataContext Context, Tournament Tournament)
        {
            ScrollViewer Result = new ScrollViewer();
            SetMainScroll(Result);

            Canvas ExtArea = new Canvas();
            // The canvas is kept in the shared ListCanvas field as well as being returned inside
            // the scroll viewer.
            ListCanvas = ExtArea;
            List<TeamMatchInfo> TeamMatches = GetTeamMatchInfos(Context, Tournament, 0);
            // GetValueOrDefault turns a missing maximum into 0, so no round separator is drawn in
            // that case.
            int LastGroup = TeamMatches.Max(a => a.GroupNumber).GetValueOrDefault();
            // Count is rounds per group times groups. Each group has one round fewer than its
            // number of teams, or one round per team when the count is odd. Five or six teams both
            // give five rounds, so two groups give ten separators.
            int Count = (Tournament.TeamAttendances.Count - 1 + (Tournament.TeamAttendances.Count % 2 == 0 ? 0 : 1)) * LastGroup;
            // Integer division gives the matches in one round, so five teams give 2 and the team
            // left over sits out that round.
            int MatchesCount = Tournament.TeamAttendances.Count / 2;
            ExtArea.Width = 620;
            // Each match row takes 33 units and each round separator 14.
            ExtArea.Height = 33 * TeamMatches.Count + 14 * Count;
            for (int i = 0; i < Count; i++)
            {
                // Each round block is MatchesCount rows plus one 14-unit gap, so with 2 matches
                // per round the separators start at 0, 80, 160 and so on.
                CreateListSeparator(ExtArea, Translate2Vertical(string.Format(Session.GetString("ST0000245"), (i + 1).ToString())), i * (MatchesCount * 33 + 14), MatchesCount);
            }
            // Rows start 7 units down, half a separator gap, so that they sit inside their round's
            // block.
            int CurrentOffset = 7;
            int LineCounter = 1;
            foreach (TeamMatchInfo MatchInfo in TeamMatches)
            {
                MatchDisplayList Match = new MatchDisplayList();
                SetTeamListControl(ExtArea, Match, MatchInfo, 25, CurrentOffset, AltenexOverview_MouseDoubleClick);
                CurrentOffset += 33;
                // After every MatchesCount rows the offset jumps by 14, which keeps each round's
                // rows lined up with the separators drawn above. This assumes the team matches
                // arrive ordered by round.
                if (LineCounter % (MatchesCount) == 0)
                {
                    CurrentOffset += 14;
                }
                LineCounter++;
            }
            Result.Content = ExtArea;
            return Result;
        }

    }
}
