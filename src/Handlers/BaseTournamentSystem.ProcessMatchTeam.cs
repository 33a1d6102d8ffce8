/*
 * Advances one player match inside a team match according to its status code, using modal dialogs
 * for input and saving through the data context. A waiting match ("W") with both players set gets
 * a table from a dialog limited to the team match's hall, and it and its team match are then
 * marked playing ("P"). A playing match gets its scores from a result dialog. When the result is
 * marked final, the match is set to done ("D") and the winning side's team score goes up by one.
 * The in-memory match info list is then updated and handed to SetResultTeam, followed by
 * EvaluateTeamTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Forms.TournamentForms;
using System.Windows;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        private void ProcessMatchTeam(PoolTournamentDataContext Context, Tournament Tournament, Match SelectedMatch)
        {
            // Only the "W" and "P" codes are handled; a match with any other status is left
            // unchanged.
            if (SelectedMatch.Status.Code == "W")
            {
                // If either player is still unassigned, no dialog opens and nothing is saved.
                if (SelectedMatch.PlayerOne != null && SelectedMatch.PlayerTwo != null)
                {
                    TableSelection SelectionForm = new TableSelection(Context, Tournament, SelectedMatch.TeamMatch.HallID.Value);
                    SelectionForm.ShowDialog();

                    // A null TableID means the dialog closed without a table being picked, so the
                    // match stays waiting.
                    if (SelectionForm.TableID.HasValue)
                    {
                        var Table = Context.Tables.Where(a => a.ID == SelectionForm.TableID.Value).Single();
                        var Status = Context.Statuses.Where(a => a.Code == "P").Single();

                        SelectedMatch.Table = Table;
                        SelectedMatch.Status = Status;
                        SelectedMatch.StartDate = DateTime.Now;

                        // With counters in use, LoggedDate stays unset here.
                        if (!Tournament.UseCounters)
                            SelectedMatch.LoggedDate = DateTime.Now;

                        SelectedMatch.AccessCode = String.Empty;
                        
                        //Also set the teams match status to playing
                        SelectedMatch.TeamMatch.Status = Context.Statuses.Where(a => a.Code == "P").Single();
                        Context.SubmitChanges();
                    }

                    SelectionForm = null;
                }
            }
            else if (SelectedMatch.Status.Code == "P")
            {
                SetResult SetResultForm = new SetResult(SelectedMatch);
                SetResultForm.ShowDialog();

                if (SetResultForm.OKPressed)
                {
                    // Convert.ToInt32 throws on text that is not a whole number, so this relies on
                    // the dialog's input.
                    SelectedMatch.PlayerOneResult = Convert.ToInt32(SetResultForm.txtResultOne.Text);
                    SelectedMatch.PlayerTwoResult = Convert.ToInt32(SetResultForm.txtResultTwo.Text);

                    // If the box is unchecked, only the interim scores are saved; status, team
                    // score and standings stay as they were.
                    if (SetResultForm.checkBox1.IsChecked.Value == true)
                    {
                        SelectedMatch.Status = Context.Statuses.Where(a => a.Code == "D").Single();
                        SelectedMatch.EndDate = DateTime.Now;
                        
                        // Each query below uses Single, so the list must hold exactly one entry
                        // for this match.
                        List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, 0);

                        //Increase the winning team member with 1 game point
                        if (SelectedMatch.PlayerOneResult > SelectedMatch.PlayerTwoResult)
                            SelectedMatch.TeamMatch.TeamListOneResult++;
                        else
                            SelectedMatch.TeamMatch.TeamListTwoResult++;

                        //Also update the children
                        (from a in MatchInfos
                         where a.MatchID == SelectedMatch.ID
                         select a).Single().PlayerOneResult = SelectedMatch.PlayerOneResult;

                        (from a in MatchInfos
                         where a.MatchID == SelectedMatch.ID
                         select a).Single().PlayerTwoResult = SelectedMatch.PlayerTwoResult;

                        (from a in MatchInfos
                         where a.MatchID == SelectedMatch.ID
                         select a).Single().StatusCode = "D";

                        // Runs after the list edits, so SetResultTeam sees this match as done with
                        // its final scores.
                        SetResultTeam(Context, Tournament, MatchInfos, SelectedMatch.TeamMatch);


                        EvaluateTeamTable(Context, Tournament);

                        //Close the tournament if all the matches are finished
                        if (Tournament.Matches.Where(a => a.Status.Code != "D").FirstOrDefault() == null)
                            Tournament.Closed = true;
                    }

                    // Reached whenever OK was pressed, so scores are saved whether or not the
                    // match was finished.
                    Context.SubmitChanges();
                }
                SetResultForm = null;
            }
        }
    }
}
