/*
 * Moves a large tournament from its group stage into the knockout stage. It first checks that no
 * final-group match exists and that every match has status "D". It then reads the advancing-place
 * cutoff from the tournament settings and splits the group results into qualifiers and eliminated
 * players. The qualifiers are shown in a selection dialog, numbered by rank. If the user selects
 * any, the eliminated players get final Result rows, and the chosen players with their numbers are
 * handed to the IBigTournament implementation through the same data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using PoolTournament2.Data;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Media.Animation;
using PoolTournament2.Classes;
using MahApps.Metro.Controls;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Forms.Common;
using PoolTournament2.Forms;

namespace PoolTournament2.Handlers
{
    /// <summary>
    /// Base tournament system implementation
    /// </summary>
    public abstract partial class BaseTournamentSystem : ITournament 
    {
        /// <summary>
        /// Advances the to ko.
        /// </summary>
        public async void AdvanceToKo()
        {
            // Only tournaments that also implement IBigTournament are handled; for any other type
            // the method does nothing.
            if (this is IBigTournament)
            {
                using (PoolTournamentDataContext context = new PoolTournamentDataContext())
                {
                    Tournament t = context.Tournaments.Single(a => a.ID == TournamentID);
                    List<MatchInfo> matches = GetMatchInfosPart(context, t);

                    // A match flagged as a final group means the knockout stage is already in
                    // place, so the user is told and nothing changes.
                    if (matches.Where(a => a.FinalGroup == true).FirstOrDefault() != null)
                    {
                        await DialogManager.ShowMessageAsync(this.BoundWindow, "PoolTournament v2.0", Session.GetString("ST0000265"), MessageDialogStyle.Affirmative, new MetroDialogSettings { AnimateShow = true, AnimateHide = true });
                        return;
                    }
                    // Every match must have status "D" before advancing; a single match with any
                    // other status stops the process.
                    if (matches.Where(a => a.StatusCode != "D").FirstOrDefault() != null)
                    {
                        await DialogManager.ShowMessageAsync(this.BoundWindow, "PoolTournament v2.0", Session.GetString("ST0000266"), MessageDialogStyle.Affirmative, new MetroDialogSettings { AnimateShow = true, AnimateHide = true });
                        return;
                    }
                    List<Tuple<string, long, int?>> plForSelection = new List<Tuple<string, long, int?>>();
                    List<Tuple<Player, int>> prtsList = new List<Tuple<Player, int>>();
                    // p is the last group place that still advances. For example, with p = 2,
                    // places 1 and 2 qualify and place 3 and below are eliminated. Single throws
                    // if the setting is missing or duplicated.
                    int p = Convert.ToInt16(t.TournamentInfos.Where(a=>a.Name=="ADVANCEFROMGROUPS").Single().Value);
                    var resu1 = (from a in context.GroupResults
                                 join b in context.Players on a.PlayerID equals b.ID
                                 select new { a, b } into c
                                 where c.a.TournamentID == t.ID && c.a.Place <= p
                                 select new { Player = c.b, GroupResult = c.a }).ToList();
                    var resu2 = (from a in context.GroupResults
                                 join b in context.Players on a.PlayerID equals b.ID
                                 select new { a, b } into c
                                 where c.a.TournamentID == t.ID && c.a.Place > p
                                 select new { Player = c.b, GroupResult = c.a }).ToList();
                    // Qualifiers are ranked by group place first, then by higher ratio, so all
                    // group winners come before all runners-up.
                    List<Player> players = resu1.OrderBy(a => a.GroupResult.Place).ThenByDescending(a => a.GroupResult.Ratio).Select(a => a.Player).ToList();
                    // Players below the cut who did not qualify elsewhere get the final places
                    // after the advancing ranks.
                    var toCompeat = resu2.Where(a => !players.Contains(a.Player)).OrderBy(a => a.GroupResult.Place).ThenByDescending(a => a.GroupResult.Ratio).ToList();
                    // Each qualifier is offered with its 1-based rank as the preset number; with 8
                    // qualifiers the numbers run from 1 to 8.
                    for (int i = 0; i < players.Count; i++)
                    {
                        Tuple<string, long, int?> item = Tuple.Create(players[i].FullName, players[i].ID.Value, (int?)(i+1));
                        plForSelection.Add(item);
                    }

                    // ShowDialog blocks until the dialog closes. An empty Result means nothing was
                    // selected, and nothing is written.
                    PlayerMultiSelection pms = new PlayerMultiSelection(context, plForSelection, false, false,true);
                    pms.ShowDialog();
                    Random r = new Random();
                    if (pms.Result.Count > 0)
                    {
                        List<long> added = new List<long>();
                        // Eliminated places continue after the qualifiers: with 8 qualifiers the
                        // best eliminated player gets place 9, the next gets 10, and so on.
                        int place = players.Count+1;
                        foreach (var item in toCompeat)
                        {
                            // The added list keeps a player who appears in several group results
                            // from getting more than one Result row.
                            if (!added.Contains(item.Player.ID.Value))
                            {
                                added.Add(item.Player.ID.Value);
                                Result res = new Result();
                                res.PlayerID = item.Player.ID.Value;
                                res.Wins = item.GroupResult.WinsFrames;
                                res.Loses = item.GroupResult.LosesFrames;
                                res.Matches = item.GroupResult.Wins + item.GroupResult.Loses;
                                res.TournamentID = t.ID;
                                res.Points = 1;
                                res.Place = place;
                                context.Results.InsertOnSubmit(res);
                                ++place;
                            }
                        }
                        foreach (var item in pms.Result)
                        {
                            // Each selected ID must match exactly one qualifier, or Single throws.
                            // A number of 0 is replaced with a random value from 100000 to 199999.
                            prtsList.Add(Tuple.Create(players.Where(a => a.ID == item.Item1).Single(), item.Item2 == 0 ? r.Next(100000, 200000) : item.Item2));
                        }
                        (this as IBigTournament).AdvanceToKo(context, t, prtsList);
                    }
                }
            }
        }
    }
}
