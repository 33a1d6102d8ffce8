/*
 * Orders group matches so that players get rest between games, sets two buttons from whether
 * national league results exist, draws the final results table on a canvas, and ranks group
 * players with head-to-head tie-breaking. Match ordering works only on the in-memory Tournament
 * passed in and rewrites MatchNumber for groups from a given number upward. The button state and
 * the results table each open their own PoolTournamentDataContext, read rows by the TournamentID
 * member and write only to WPF controls. Ranking is pure computation over MatchInfo lists: it
 * builds a mini-table for a set of players and then calls itself on each run of tied players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PoolTournament2.Data;
using System.Windows;
using System.Windows.Controls;
using PoolTournament2.Classes;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows.Media;
using System.Data.Linq.SqlClient;
using Microsoft.Win32;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        #region Основни методи за управление участниците в турнира

        /// <summary>
        /// Renumbers the matches in every group whose Number is at least GroupStart. Each group is
        /// numbered greedily: the next match is the unnumbered one whose two players have the
        /// lowest sum of their last assigned match numbers, so players who just played wait.
        /// Numbers are spread over 1..maxCount, where maxCount is the largest match count among the
        /// affected groups, so a smaller group's numbers span the same range as the largest group.
        /// </summary>
        protected void RecalculateMatchOrderInGroups(Tournament Tournament, Int32 GroupStart)
        {
            var maxCount = 0;
            // The first pass clears every number, which the while loop below needs to find the
            // matches still to place. It also records the largest group size.
            foreach (TournamentGroup tournamentGroup in Tournament.TournamentGroups.Where(a => a.Number >= GroupStart))
            {
                foreach (Match match in tournamentGroup.Matches)
                {
                    match.MatchNumber = 0;
                }

                if (maxCount < tournamentGroup.Matches.Count)
                {
                    maxCount = tournamentGroup.Matches.Count;
                }
            }

            foreach (TournamentGroup tournamentGroup in Tournament.TournamentGroups.Where(a => a.Number >= GroupStart))
            {
                // Holds the last match number given to each player in this group, with 0 meaning
                // not yet scheduled. Only this group's players are keys, so each group starts
                // fresh.
                Dictionary<long, int> PlayerPlay = new Dictionary<long, int>();

                foreach (Match match in tournamentGroup.Matches)
                {
                    if (match.PlayerOneID.HasValue && !PlayerPlay.ContainsKey(match.PlayerOneID.Value))
                    {
                        PlayerPlay.Add(match.PlayerOneID.Value, 0);
                    }
                    if (match.PlayerTwoID.HasValue && !PlayerPlay.ContainsKey(match.PlayerTwoID.Value))
                    {
                        PlayerPlay.Add(match.PlayerTwoID.Value, 0);
                    }
                }

                int i = 1;
                // Each pass numbers exactly one match, and every assigned number is at least 1, so
                // the loop runs once per match in the group.
                while (tournamentGroup.Matches.Where(a => a.MatchNumber == 0).Any())
                {
                    List<Tuple<Match, Int32>> matches = new List<Tuple<Match, Int32>>();

                    foreach (Match match in tournamentGroup.Matches.Where(a => a.MatchNumber == 0))
                    {
                        // The score is the sum of both players' last numbers. Both IDs are read
                        // with Value and no check, so every match here must have both players set.
                        matches.Add(Tuple.Create<Match, Int32>(match, PlayerPlay[match.PlayerOneID.Value] + PlayerPlay[match.PlayerTwoID.Value]));
                    }

                    // OrderBy is stable, so on equal scores the match earliest in Matches is
                    // chosen. Example with matches AB, AC, BC in a 3-match group and maxCount 3:
                    // all score 0, so AB gets 1. AC and BC then both score 1, so AC gets 2. BC
                    // then scores 1+2=3 and gets 3.
                    Tuple<Match, Int32> nextMatch = matches.OrderBy(a => a.Item2).FirstOrDefault();

                    if (nextMatch != null)
                    {
                        // Maps the pick order i onto 1..maxCount. Example: maxCount 10 and a
                        // 6-match group give (9/5)*(i-1) rounded, plus 1, which is 1, 3, 5, 6, 8,
                        // 10. Math.Round on decimal rounds halves to even, so 3.5 becomes 4 and
                        // 4.5 becomes 4. A group's only match gets number 1.
                        nextMatch.Item1.MatchNumber = tournamentGroup.Matches.Count == 1 ? 1 : (Convert.ToInt32(Math.Round(((decimal)(maxCount - 1) / (decimal)(tournamentGroup.Matches.Count - 1)) * (i - 1))) + 1);

                        // Both players now carry this match's number, which raises the score of
                        // their remaining matches so that other pairings go first.
                        PlayerPlay[nextMatch.Item1.PlayerOneID.Value] = nextMatch.Item1.MatchNumber;
                        PlayerPlay[nextMatch.Item1.PlayerTwoID.Value] = nextMatch.Item1.MatchNumber;
                    }

                    i++;
                }
            }
        }

        #endregion

        #region Импорт резултати в НТ

        /// <summary>
        /// Enables exactly one of the two buttons: remove when at least one NationalLeagueResult
        /// row has this TournamentID, write otherwise.
        /// </summary>
        private void SetActiveButton()
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Boolean publishResults = Context.NationalLeagueResult.Where(a => a.TournamentID == TournamentID).FirstOrDefault() != null;

                removeResultsButton.IsEnabled = publishResults;
                writeResultsButton.IsEnabled = !publishResults;
            }
        }

        #endregion

        #region Изчисляване на резултати

        /// <summary>
        /// Rebuilds the standings table from the Results rows of the tournament whose ID is
        /// TournamentID. Single requires exactly one such tournament. With no results the canvas is
        /// only cleared and its size is left unchanged.
        /// </summary>
        private void CreateResults(Canvas ResultContent)
        {
            ResultContent.Children.Clear();

            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                List<Result> results = Context.Tournaments.Where(a => a.ID == TournamentID).Single().Results.ToList();

                if (results.Count > 0)
                {
                    // The header row with localized captions is placed at top 30. Data rows start
                    // at 58, so the 30-high header and the first row overlap by 2 pixels.
                    ResultDisplayTournament ResultDisplay = new ResultDisplayTournament();
                    ResultDisplay.Height = 30;
                    ResultDisplay.Width = 504;
                    ResultDisplay.BorderThickness = new Thickness(2);
                    ResultDisplay.Place = "#";
                    ResultDisplay.PlayerName = Session.GetString("ST0000074");
                    ResultDisplay.Matches = Session.GetString("ST0000017");
                    ResultDisplay.Wins = Session.GetString("ST0000016");
                    ResultDisplay.Loses = Session.GetString("ST0000015");
                    ResultDisplay.Ratio = Session.GetString("ST0000271");
                    ResultDisplay.Points = Session.GetString("ST0000014");

                    ResultContent.Children.Add(ResultDisplay);
                    Canvas.SetLeft(ResultDisplay, 0);
                    Canvas.SetTop(ResultDisplay, 30);

                    int i = 0;

                    // Rows sort by Place ascending. With the default comparer for nullable ints a
                    // null Place sorts first, and it shows as "?". Equal places fall back to more
                    // points, better ratio, more wins, then name.
                    foreach (var result in results.OrderBy(a => a.Place).ThenByDescending(a => a.Points).ThenByDescending(a => a.Ratio).ThenByDescending(a => a.Wins).ThenBy(a => a.Player.FullName))
                    {
                        i++;

                        ResultDisplayTournament ResultRow = new ResultDisplayTournament();
                        ResultRow.Height = 30;
                        ResultRow.Width = 504;
                        ResultRow.BorderThickness = new Thickness(2);
                        ResultRow.Place = (result.Place.HasValue ? result.Place.Value.ToString() : "?");
                        ResultRow.PlayerName = result.Player.FullName;
                        ResultRow.Matches = result.Matches.ToString();
                        ResultRow.Wins = result.Wins.ToString();
                        ResultRow.Loses = result.Loses.ToString();
                        ResultRow.Ratio = result.RatioFormatted;
                        ResultRow.Points = result.Points.ToString();

                        ResultContent.Children.Add(ResultRow);
                        Canvas.SetLeft(ResultRow, 0);
                        // Rows are 30 high but 28 apart, so neighbouring borders overlap. For
                        // example, the third row sits at 58 + 28*2 = 114.
                        Canvas.SetTop(ResultRow, 58 + 28 * (i - 1));
                    }

                    // Example: 3 results give a height of 58 + 3*28 = 142.
                    ResultContent.Height = 58 + results.Count * 28;
                    ResultContent.Width = 504;
                }
            }
        }

        /// <summary>
        /// Makes the scroll viewer fill its parent with no margin and show scroll bars only when
        /// its content overflows.
        /// </summary>
        protected void SetMainScroll(ScrollViewer Scroll)
        {
            Scroll.Margin = new Thickness(0);
            Scroll.VerticalAlignment = VerticalAlignment.Stretch;
            Scroll.HorizontalAlignment = HorizontalAlignment.Stretch;
            Scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            Scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        #endregion

        #region Метод за подрегиране в случай на равен брой точки между двама или повече участници

        /// <summary>
        /// Ranks the players of one group from finished matches among themselves and assigns places
        /// starting at StartWithPlace. With null Players, every player appearing in the group's
        /// matches is used. Players tied on Wins are ranked again by a recursive call limited to
        /// that tied set, so only their matches against each other count. When all players have
        /// equal Wins, ties on Ratio are handled the same way. An empty Players list returns an
        /// empty list.
        /// </summary>
        private List<TableResult> EvaluateTable(List<MatchInfo> Matches, Int32 Group, List<long> Players, int StartWithPlace)
        {
            List<TableResult> results = new List<TableResult>();

            if (Players == null)
            {
                Players = Matches
                    .Where(a => a.GroupNumber == Group)
                    .Select(a => a.PlayerOneID.Value)
                    .Union(Matches
                        .Where(a => a.GroupNumber == Group)
                        .Select(a => a.PlayerTwoID.Value))
                    .Distinct()
                    .ToList();
            }

            foreach (var PlayerID in Players)
            {
                // Only matches with StatusCode "D" where both players are in the current set
                // count. GroupNumber is not checked here, only the player set. Equal results add
                // to neither Wins nor Loses.
                var M = Matches
                    .Where(a =>
                        a.StatusCode == "D"
                        && ((a.PlayerOneID == PlayerID && Players.Contains(a.PlayerTwoID.Value))
                        || (a.PlayerTwoID == PlayerID && Players.Contains(a.PlayerOneID.Value))));

                TableResult result = new TableResult();
                result.PlayerID = PlayerID;
                result.Group = Group;
                result.Loses = M.Where(a => a.PlayerOneID == PlayerID && a.PlayerOneResult < a.PlayerTwoResult && Players.Contains(a.PlayerTwoID.Value)).Count()
                    + M.Where(a => a.PlayerTwoID == PlayerID && a.PlayerOneResult > a.PlayerTwoResult && Players.Contains(a.PlayerOneID.Value)).Count();
                result.Wins = M.Where(a => a.PlayerOneID == PlayerID && a.PlayerOneResult > a.PlayerTwoResult && Players.Contains(a.PlayerTwoID.Value)).Count()
                    + M.Where(a => a.PlayerTwoID == PlayerID && a.PlayerOneResult < a.PlayerTwoResult && Players.Contains(a.PlayerOneID.Value)).Count();
                // Sum over nullable values skips nulls and gives 0 when there are no matches, so
                // Value always has a number.
                result.LooseFrames = M.Where(a => a.PlayerOneID == PlayerID && Players.Contains(a.PlayerTwoID.Value)).Sum(a => a.PlayerTwoResult).Value
                    + M.Where(a => a.PlayerTwoID == PlayerID && Players.Contains(a.PlayerOneID.Value)).Sum(a => a.PlayerOneResult).Value;
                result.WinFrames = M.Where(a => a.PlayerOneID == PlayerID && Players.Contains(a.PlayerTwoID.Value)).Sum(a => a.PlayerOneResult).Value
                    + M.Where(a => a.PlayerTwoID == PlayerID && Players.Contains(a.PlayerOneID.Value)).Sum(a => a.PlayerTwoResult).Value;

                results.Add(result);
            }

            // Ordering by Wins and then Ratio sets the starting places; the branches below only
            // change the places within runs of tied players.
            results = results.OrderByDescending(a => a.Wins).ThenByDescending(a => a.Ratio).ToList();

            // When all Wins are equal, ties are broken by Ratio, and if Ratio is also equal
            // everyone shares StartWithPlace. That shared case is also where the recursion ends,
            // for example on a one-player set.
            if (results.Select(a => a.Wins).Distinct().Count() == 1)
            {
                if (results.Select(a => a.Ratio).Distinct().Count() == 1)
                {
                    for (int i = 0; i < results.Count; i++)
                    {
                        results[i].Place = StartWithPlace;
                    }
                }
                else
                {
                    // SamePlaces collects the current run of players with equal Ratio, and a run
                    // closes when the value changes or the list ends. Not all Ratio values are
                    // equal here, so each run is a proper subset, each recursive call works on
                    // fewer players, and the recursion ends.
                    List<long> SamePlaces = new List<long>();

                    for (int i = 0; i < results.Count; i++)
                    {
                        results[i].Place = i + StartWithPlace;

                        if (i > 0 && results[i - 1].Ratio != results[i].Ratio && SamePlaces.Count > 1)
                        {
                            // The run ended at i-1. Its first member sits at i minus the run
                            // length, and that member's place is the run's starting place. Places
                            // from the recursive result are written back by PlayerID.
                            var rslt = EvaluateTable(Matches, Group, SamePlaces, results[i - SamePlaces.Count].Place);
                            foreach (var res in rslt)
                            {
                                results.Where(a => a.PlayerID == res.PlayerID).Single().Place = res.Place;
                            }
                            SamePlaces.Clear();
                            SamePlaces.Add(results[i].PlayerID);
                        }
                        else if (i > 0 && results[i - 1].Ratio != results[i].Ratio && SamePlaces.Count == 1)
                        {
                            SamePlaces.Clear();
                            SamePlaces.Add(results[i].PlayerID);
                        }
                        else
                        {
                            SamePlaces.Add(results[i].PlayerID);
                        }

                        // The final run has no later change to close it, so it is re-ranked here.
                        if (i == results.Count - 1 && SamePlaces.Count > 1)
                        {
                            var rslt = EvaluateTable(Matches, Group, SamePlaces, results[i + 1 - SamePlaces.Count].Place);
                            foreach (var res in rslt)
                            {
                                results.Where(a => a.PlayerID == res.PlayerID).Single().Place = res.Place;
                            }
                        }
                    }
                }
            }
            else
            {
                // This is the same run walk as above, keyed on Wins. Example: Wins 3, 2, 2, 1 from
                // place 1 give places 1 to 4. At i = 3 the run of the two 2-win players closes and
                // is re-ranked from place results[1].Place = 2 on their head-to-head matches,
                // giving 2 and 3 or both 2.
                List<long> SamePlaces = new List<long>();

                for (int i = 0; i < results.Count; i++)
                {
                    results[i].Place = i + StartWithPlace;

                    if (i > 0 && results[i - 1].Wins != results[i].Wins && SamePlaces.Count > 1)
                    {
                        var rslt = EvaluateTable(Matches, Group, SamePlaces, results[i - SamePlaces.Count].Place);
                        foreach (var res in rslt)
                        {
                            results.Where(a => a.PlayerID == res.PlayerID).Single().Place = res.Place;
                        }
                        SamePlaces.Clear();
                        SamePlaces.Add(results[i].PlayerID);
                    }
                    else if (i > 0 && results[i - 1].Wins != results[i].Wins && SamePlaces.Count == 1)
                    {
                        SamePlaces.Clear();
                        SamePlaces.Add(results[i].PlayerID);
                    }
                    else
                    {
                        SamePlaces.Add(results[i].PlayerID);
                    }

                    if (i == results.Count - 1 && SamePlaces.Count > 1)
                    {
                        var rslt = EvaluateTable(Matches, Group, SamePlaces, results[i + 1 - SamePlaces.Count].Place);
                        foreach (var res in rslt)
                        {
                            results.Where(a => a.PlayerID == res.PlayerID).Single().Place = res.Place;
                        }
                    }
                }
            }

            // Places repeat only for full ties. The list keeps its Wins/Ratio order and is not
            // re-sorted after places change.
            return results;
        }

        #endregion
    }
}
