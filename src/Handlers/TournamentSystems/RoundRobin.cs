using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PoolTournament2.Data;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using System.Windows.Controls;
using PoolTournament2.Controls;
using System.Windows;
using PoolTournament2.Handlers.TournamentSystems;
using System.Windows.Media;
using PoolTournament2.Forms.TournamentForms;
using System.Windows.Input;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Tournament system that seats every player in a single table (group 1) and derives ranking
    /// points from the finishing place.
    /// </summary>
    class RoundRobin : BaseTournamentSystem
    {
        public RoundRobin()
            : base()
        {
            // Marks this system as table based, so the base class treats its matches as table
            // matches.
            TableSystem = true;
        }

        /// <summary>
        /// Builds one table for group 1 containing all players and marks the tournament as started;
        /// the status with code "W" must exist exactly once or Single throws.
        /// </summary>
        public override void StartTournament(Data.PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Get the status object with the code "W"
            Status Done = Context.Statuses.Where(a => a.Code == "W").Single();

            // One large table with all players
            GenerateTable(Context, Tournament, 1, 0, 1, Done, null, 0);

            // Tournament started!
            Tournament.Started = true;
        }

        public override List<TabItem> GetUI(Data.PoolTournamentDataContext Context, Data.Tournament Tournament)
        {
            List<TabItem> TabItems = new List<TabItem>();

            // All tabitems
            TabItem Matches = new TabItem();
            TabItem Results = new TabItem();
            TabItem Infos = new TabItem();
            TabItem TableTab = new TabItem();

            TableTab.Content = GenerateTableContent(Context, Tournament, 1);
            TableTab.Tag = "RefreshTable(0)";
            TableTab.Header = Session.GetString("ST0000238");

            // Initialize the matches list
            Matches.Content = GenerateMatchesContent(Context, Tournament);
            Matches.Tag = "RefreshList";
            Matches.Header = Session.GetString("ST0000225");

            // Initialize the results
            Results.Content = GenerateResultsContent();
            Results.Tag = "RefreshResults(0)";
            Results.Header = Session.GetString("ST0000226");

            // Initialize the infos
            Infos.Content = GenerateInfoContent();
            Infos.Tag = "RefreshInfo";
            Infos.Header = Session.GetString("ST0000227");

            // Add all to the list
            TabItems.Add(TableTab);
            TabItems.Add(Matches);
            TabItems.Add(Results);
            TabItems.Add(Infos);

            // Return the list
            return TabItems;
        }

        /// <summary>
        /// WinnerPoints carries the finishing place in, and LooserPoints receives the ranking
        /// points for that place: place 1 gives 40, place 6 gives 19, place 20 gives 7, place 100
        /// gives 1.
        /// </summary>
        protected override void GetPoints(Data.PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            // Places of zero or below match no band and keep 0 points.
            LooserPoints = 0;

            if (WinnerPoints == 1)
            {
                LooserPoints = 40;
            }
            else if (WinnerPoints == 2)
            {
                LooserPoints = 32;
            }
            else if (WinnerPoints >= 3 && WinnerPoints <= 4)
            {
                LooserPoints = 25;
            }
            else if (WinnerPoints >= 5 && WinnerPoints <= 8)
            {
                LooserPoints = 19;
            }
            else if (WinnerPoints >= 9 && WinnerPoints <= 12)
            {
                LooserPoints = 14;
            }
            else if (WinnerPoints >= 13 && WinnerPoints <= 16)
            {
                LooserPoints = 10;
            }
            else if (WinnerPoints >= 17 && WinnerPoints <= 24)
            {
                LooserPoints = 7;
            }
            else if (WinnerPoints >= 25 && WinnerPoints <= 32)
            {
                LooserPoints = 4;
            }
            else if (WinnerPoints >= 33 && WinnerPoints <= 64)
            {
                LooserPoints = 2;
            }
            else if (WinnerPoints >= 65)
            {
                LooserPoints = 1;
            }
        }

        /// <summary>
        /// Round robin has no knockout stage, so nothing advances from the table.
        /// </summary>
        protected override void AdvanceToDko(Data.PoolTournamentDataContext Context, Tournament Tournament, List<TableResult> Results, int FinalGroup, int AdvancePlayers)
        {
            throw new NotImplementedException();
        }

        private ScrollViewer GenerateTableContent(Data.PoolTournamentDataContext Context, Tournament Tournament, int GroupNumber)
        {
            // Scroll
            ScrollViewer MainScrollViewer = new ScrollViewer();
            SetMainScroll(MainScrollViewer);

            // Create a canvas
            Canvas DkoCanvas = new Canvas();

            // Control for the actual table
            GridControl Grid = new GridControl();
            // Grid lines separate the cells of the cross table so results per pairing stay
            // readable.
            Grid.ShowCustomGridLines = true;
            Grid.GridLineThickness = 2;
            Grid.GridLineBrush = Brushes.DarkSlateGray;

            // Add the canvas to the list
            this.DkoCanvas.Add(DkoCanvas);

            // Get the match infos
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, GroupNumber);

            // Inform the Grid
            Grid.Matches = MatchInfos;

            // Events
            Grid.MatchDoubleClicked += new MouseButtonEventHandler(DkoControl_MouseDoubleClick);
            // A right click on a match reverts its result through the base class handler.
            Grid.MatchRightClicked += new MouseButtonEventHandler(RevertMatchEvent);

            // Add the grid to the canvas
            DkoCanvas.Children.Add(Grid);

            // Position the grid
            Canvas.SetTop(Grid, 0);
            Canvas.SetLeft(Grid, 0);

            // Set the size of the canvas (scrollable area)
            DkoCanvas.Width = Grid.Width;
            // The canvas takes the grid's size so the scroll viewer can scroll over the whole
            // table.
            DkoCanvas.Height = Grid.Height;

            // Set the groupnumber tag
            DkoCanvas.Tag = GroupNumber;

            // Set the canvas as the content of the scrollviewer
            MainScrollViewer.Content = DkoCanvas;

            // Return the scrollviewer
            return MainScrollViewer;
        }

        /// <summary>
        /// Lists every match of the tournament (group -1 requests all groups) as rows 33 units
        /// apart.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Scroll
            ScrollViewer MainScrollViewer = new ScrollViewer();
            SetMainScroll(MainScrollViewer);

            // Draw the matches
            Canvas Match = new Canvas();
            // Kept in ListCanvas so the list can be redrawn on refresh.
            ListCanvas = Match;

            // Get the match info
            List<MatchInfo> LInfos = GetMatchInfos(Context, Tournament, -1);

            // Set size of the display
            Match.Width = 620;
            // 33 units per row plus 14 of padding; 10 matches give a height of 344.
            Match.Height = (LInfos.Count() * 33) + 14;

            // Draw the separator
            CreateListSeparator(Match, Translate2Vertical(Session.GetString("ST0000238")), 0, LInfos.Count());

            // Offset for drawing the controls
            long Offset = 25;
            // The first row is drawn 7 units down, with 25 units left for the separator column.
            long Index = 7;

            // Loop and draw
            foreach (MatchInfo Info in LInfos.OrderBy((a) => a.MatchNumber).ThenBy((a)=> a.GroupNumber).ToList())
            {
                // Create the control
                MatchDisplayList Display = new MatchDisplayList();

                // Add and place the control
                SetListControl(Match, Display, Info, Offset, Index);

                // Increment index
                Index += 33;
            }

            // Scrollviewer content property is now the canvas containing all controls
            MainScrollViewer.Content = Match;

            // Return the scrollviewer
            return MainScrollViewer;
        }
    }
}
