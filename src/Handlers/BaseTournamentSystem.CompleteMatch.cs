/*
 * Reopens a finished match by putting it back into the W status, clearing its access code and
 * scores, and marking its tournament as not closed, all in one data context that is saved with
 * SubmitChanges. The deleteResults flag picks the reset. For a big tournament outside the final
 * group, or a table system that advances players from a group other than the last, only the match
 * is reset and FinishMatches evaluates its group again, unless the later stage is already filled.
 * Otherwise the later matches are checked: if none that is under way or played shares a player,
 * those players are taken out of the later matches, their tournament results are deleted, and
 * emptied byes go back to W. A refusal shows a localized dialog and returns before anything is
 * saved, and the tab selection is set again at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MahApps.Metro.Controls.Dialogs;
using PoolTournament2.Classes;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// Because the method is async void, the caller regains control at the first await and
        /// cannot await the reset or catch exceptions raised after that point.
        /// </summary>
        protected virtual async void CompleteMatch(long MatchID, System.Windows.Controls.TabControl Main, System.Windows.Controls.TabItem Selected)
        {
            using (var dc = new PoolTournamentDataContext())
            {
                // Single throws if no row or more than one row matches, so both the match ID and a
                // unique W status code are preconditions.
                var Match = dc.Matches.Single(a => a.ID == MatchID);
                var Tournament = Match.Tournament;
                var Status = dc.Statuses.Single(a => a.Code == "W");

                // The tournament's matches are loaded once, and all later filtering runs in memory
                // over this list.
                var Matches = Tournament.Matches.ToList();

                // The highest group number, used to tell the last group from earlier ones.
                var lastGroup = Matches.Select(a => a.Group).Max();

                bool deleteResults = false;

                // Example: a table system with advancing players, a match in group 1 and lastGroup
                // 3 sets deleteResults; a match in group 3 does not, so it takes the later-match
                // path.
                if (this is IBigTournament)
                {
                    if (!Match.TournamentGroup.FinalGroup)
                    {
                        deleteResults = true;
                    }
                }
                else
                {
                    if (TableSystem == true && AdvancePlayers == true && Match.Group != lastGroup)
                    {
                        deleteResults = true;
                    }
                }

                if (deleteResults == true)
                {
                    if (this is IBigTournament)
                    {
                        // Only the first group flagged FinalGroup is checked; if there is none,
                        // the reset goes ahead without any check.
                        var finalGroup = Tournament.TournamentGroups.Where(a => a.FinalGroup == true).FirstOrDefault();

                        if (finalGroup != null)
                        {
                            // Any final-group match in the W status refuses the reopen.
                            var fgMatches = finalGroup.Matches.Where(a => a.StatusID == Status.ID).ToList();

                            if (fgMatches.Count > 0)
                            {
                                // The dialog is awaited, and the return after it leaves the
                                // context without calling SubmitChanges, so nothing changes.
                                await BoundWindow.ShowMessageAsync(
                                        "PoolTournament v2.0", Session.GetString("ST0000272"),
                                        MessageDialogStyle.Affirmative,
                                        new MetroDialogSettings()
                                        {
                                            AnimateHide = true,
                                            AnimateShow = true,
                                        });
                                return;
                            }

                            fgMatches = null;
                        }

                        finalGroup = null;
                    }
                    else
                    {
                        // Table groups hold their players from the start; a knockout match that
                        // already holds a player means the knockout has been filled. Reopening is
                        // refused in that case.
                        var groupMatches = Matches.Where(a => a.Group == lastGroup && (a.PlayerOneID != null || a.PlayerTwoID != null)).ToList();

                        if (groupMatches.Count > 0)
                        {
                            await BoundWindow.ShowMessageAsync(
                                 "PoolTournament v2.0", Session.GetString("ST0000272"),
                                 MessageDialogStyle.Affirmative,
                                 new MetroDialogSettings()
                                 {
                                     AnimateHide = true,
                                     AnimateShow = true,
                                 });
                            return;
                        }

                        groupMatches = null;
                    }

                    // These four assignments form the same reset that the other branch applies.
                    Match.Status = Status;
                    Match.AccessCode = null;
                    Match.PlayerOneResult = 0;
                    Match.PlayerTwoResult = 0;
                    Tournament.Closed = false;

                    // In this branch only the match itself is reset, and its group is evaluated
                    // again without it. No later pairings are touched.
                    FinishMatches(dc, Tournament, Match.Group);
                    // One commit saves the reset together with whatever FinishMatches changed in
                    // the same context.
                    dc.SubmitChanges();
                }
                else
                {
                    // The later matches: every match of a later group, and those with a higher
                    // number in this group. This query is deferred and runs again on each foreach
                    // below, over the in-memory list.
                    var availableMatches = Matches.Where(a => a.Group > Match.Group || (a.Group == Match.Group && a.MatchNumber > Match.MatchNumber));

                    // This stays true when there are no later matches, for example for the
                    // highest-numbered match of the last group.
                    bool allEnded = true;

                    foreach (var a in availableMatches)
                    {
                        // A match settled as a bye (done, one side empty) is not a played one.
                        if (a.StatusID != Status.ID && !(a.Status.Code == "D" && (a.PlayerOneID == null || a.PlayerTwoID == null)))
                        {
                            // Any later match already under way or played that shares a player
                            // blocks the reset. Waiting ones and byes only lose the players sent
                            // on below.
                            if (a.PlayerOneID == Match.PlayerOneID || a.PlayerOneID == Match.PlayerTwoID || a.PlayerTwoID == Match.PlayerOneID || a.PlayerTwoID == Match.PlayerTwoID)
                            {
                                allEnded = false;
                                // The first blocking match is enough to refuse, so the scan stops
                                // there.
                                break;
                            }
                        }
                    }

                    if (allEnded)
                    {
                        var matches = new List<Match>();

                        // Each slot holding either player of the reopened match is cleared, and
                        // that player's result row for this tournament is deleted; SingleOrDefault
                        // throws if a player has two result rows for the tournament.
                        foreach (var PCMatch in availableMatches)
                        {
                            if (PCMatch.PlayerOneID == Match.PlayerOneID || PCMatch.PlayerOneID == Match.PlayerTwoID)
                            {
                                var result = dc.Results.SingleOrDefault(a => a.TournamentID == Match.TournamentID && a.PlayerID == PCMatch.PlayerOneID);

                                if (result != null)
                                {
                                    dc.Results.DeleteOnSubmit(result);
                                }

                                // The match is fetched again by ID from the context and changed
                                // there. A match cleared on both sides is added to matches twice,
                                // once per pass.
                                matches.Add(dc.Matches.Single(a => a.ID == PCMatch.ID));
                                matches[matches.Count - 1].PlayerOne = null;
                                matches[matches.Count - 1].PlayerOneID = null;

                                result = null;
                            }
                        }

                        // Second pass, for the player-two side, run as its own enumeration of the
                        // deferred query.
                        foreach (var PCMatch in availableMatches)
                        {
                            if (PCMatch.PlayerTwoID == Match.PlayerOneID || PCMatch.PlayerTwoID == Match.PlayerTwoID)
                            {
                                var result = dc.Results.SingleOrDefault(a => a.TournamentID == Match.TournamentID && a.PlayerID == PCMatch.PlayerTwoID);

                                if (result != null)
                                {
                                    dc.Results.DeleteOnSubmit(result);
                                }

                                matches.Add(dc.Matches.Single(a => a.ID == PCMatch.ID));
                                matches[matches.Count - 1].PlayerTwo = null;
                                matches[matches.Count - 1].PlayerTwoID = null;

                                result = null;
                            }
                        }

                        // A bye that lost its player goes back to waiting, so that FinishMatches
                        // settles it again after the replay.
                        foreach (var bye in matches.Where(a => a.StatusID != Status.ID))
                        {
                            bye.Status = Status;
                            bye.PlayerOneResult = 0;
                            bye.PlayerTwoResult = 0;
                        }

                        // The reopened match's own players lose their result rows as well, since
                        // the replay will decide their standing again.
                        var tResult = dc.Results.SingleOrDefault(a => a.TournamentID == Match.TournamentID && a.PlayerID == Match.PlayerOneID);

                        if (tResult != null)
                        {
                            dc.Results.DeleteOnSubmit(tResult);
                        }

                        tResult = dc.Results.SingleOrDefault(a => a.TournamentID == Match.TournamentID && a.PlayerID == Match.PlayerTwoID);

                        if (tResult != null)
                        {
                            dc.Results.DeleteOnSubmit(tResult);
                        }


                        Match.Status = Status;
                        Match.AccessCode = null;
                        Match.PlayerOneResult = 0;
                        Match.PlayerTwoResult = 0;
                        Tournament.Closed = false;

                        // A single commit saves the deleted results, the cleared slots, the reset
                        // byes and the reopened match together.
                        dc.SubmitChanges();
                        matches = null;
                        tResult = null;
                    }
                    else
                    {
                        availableMatches = null;

                        // Refused because a later match that is under way or played shares a
                        // player; nothing was submitted.
                        await BoundWindow.ShowMessageAsync(
                       "PoolTournament v2.0", Session.GetString("ST0000272"),
                       MessageDialogStyle.Affirmative,
                       new MetroDialogSettings()
                       {
                           AnimateHide = true,
                           AnimateShow = true,
                       });
                        return;
                    }

                    availableMatches = null;
                }

                // Setting the selection to null and then to Selected raises a selection change
                // even if Selected was already selected, which rebuilds that tab. Exceptions from
                // those handlers are swallowed.
                try
                {
                    Main.SelectedItem = null;
                    Main.SelectedItem = Selected;
                }
                catch { }

                Match = null;
                Tournament = null;
                Matches = null;
            }
        }
    }
}
