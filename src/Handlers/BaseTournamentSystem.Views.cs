using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PoolTournament2.Classes;
using PoolTournament2.Controls;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// Rebuilds the round-robin table of one group on its canvas, the same way the systems
        /// first draw it. The canvas Tag, which holds the group number, is left as it is.
        /// </summary>
        protected void RefreshTableControl(PoolTournamentDataContext Context, Tournament Tournament, Canvas Canvas, int Group)
        {
            Canvas.Children.Clear();
            GridControl Grid = new GridControl();
            Grid.ShowCustomGridLines = true;
            Grid.GridLineThickness = 2;
            Grid.GridLineBrush = Brushes.DarkSlateGray;
            Grid.Matches = GetMatchInfos(Context, Tournament, Group);
            Grid.MatchDoubleClicked += DkoControl_MouseDoubleClick;
            Grid.MatchRightClicked += RevertMatchEvent;
            Canvas.Children.Add(Grid);
            Canvas.SetTop(Grid, 0);
            Canvas.SetLeft(Grid, 0);
            Canvas.Width = Grid.Width;
            Canvas.Height = Grid.Height;
        }

        /// <summary>
        /// Rebuilds the standings of one group from its GroupResults, in the layout of
        /// CreateResults. With no rows the canvas is left empty and keeps its old size.
        /// </summary>
        private void CreateGroupResults(Canvas ResultContent, int Group)
        {
            ResultContent.Children.Clear();

            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                var results = Context.GroupResults.Where(a => a.TournamentID == TournamentID && a.GroupNumber == Group).ToList();

                if (results.Count > 0)
                {
                    ResultGroupDisplayTournament ResultDisplay = new ResultGroupDisplayTournament();
                    ResultDisplay.BorderThickness = new Thickness(2);
                    ResultDisplay.Place = "#";
                    ResultDisplay.PlayerName = Session.GetString("ST0000074");
                    ResultDisplay.Wins = Session.GetString("ST0000023");
                    ResultDisplay.Loses = Session.GetString("ST0000022");
                    ResultDisplay.WinsFrames = Session.GetString("ST0000019");
                    ResultDisplay.LosesFrames = Session.GetString("ST0000018");
                    ResultDisplay.Ratio = Session.GetString("ST0000271");

                    ResultContent.Children.Add(ResultDisplay);
                    Canvas.SetLeft(ResultDisplay, 0);
                    Canvas.SetTop(ResultDisplay, 30);

                    int i = 0;

                    // Same order as EvaluateTables gives the group: place, then ratio.
                    foreach (var result in results.OrderBy(a => a.Place).ThenByDescending(a => a.Ratio))
                    {
                        i++;

                        ResultGroupDisplayTournament ResultRow = new ResultGroupDisplayTournament();
                        ResultRow.BorderThickness = new Thickness(2);
                        ResultRow.Place = result.Place.ToString();
                        ResultRow.PlayerName = result.Player.FullName;
                        ResultRow.Wins = result.Wins.ToString();
                        ResultRow.Loses = result.Loses.ToString();
                        ResultRow.WinsFrames = result.WinsFrames.ToString();
                        ResultRow.LosesFrames = result.LosesFrames.ToString();
                        ResultRow.Ratio = result.RatioFormatted;

                        ResultContent.Children.Add(ResultRow);
                        Canvas.SetLeft(ResultRow, 0);
                        Canvas.SetTop(ResultRow, 58 + 28 * (i - 1));
                    }

                    ResultContent.Height = 58 + results.Count * 28;
                    ResultContent.Width = ResultDisplay.Width;
                }
            }
        }
    }
}
