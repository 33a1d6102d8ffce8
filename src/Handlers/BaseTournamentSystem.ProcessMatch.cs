using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using PoolTournament2.Data;
using PoolTournament2.Forms.TournamentForms;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// Handles one click on a singles match, like ProcessMatchTeam: a waiting match ("W") with
        /// both players gets a table and starts, a match in play ("P") gets its scores. A finished
        /// match books its points, sends winner and loser on, settles byes through FinishMatches
        /// and closes the tournament after its last match. Any other status does nothing.
        /// </summary>
        private void ProcessMatch(PoolTournamentDataContext Context, Tournament Tournament, Match SelectedMatch)
        {
            if (SelectedMatch.Status.Code == "W")
            {
                if (SelectedMatch.PlayerOne != null && SelectedMatch.PlayerTwo != null)
                {
                    TableSelection SelectionForm = new TableSelection(Context, Tournament);
                    SelectionForm.ShowDialog();

                    // No TableID means the table dialog was closed without a choice.
                    if (SelectionForm.TableID.HasValue)
                    {
                        SelectedMatch.Table = Context.Tables.Where(a => a.ID == SelectionForm.TableID.Value).Single();
                        SelectedMatch.Status = Context.Statuses.Where(a => a.Code == "P").Single();
                        SelectedMatch.StartDate = DateTime.Now;
                        // With counters in use, LoggedDate is left for the counter to stamp.
                        if (!Tournament.UseCounters)
                            SelectedMatch.LoggedDate = DateTime.Now;
                        SelectedMatch.AccessCode = String.Empty;
                        Context.SubmitChanges();
                    }
                }
            }
            else if (SelectedMatch.Status.Code == "P")
            {
                SetResult SetResultForm = new SetResult(SelectedMatch);
                SetResultForm.ShowDialog();

                if (SetResultForm.OKPressed)
                {
                    SelectedMatch.PlayerOneResult = Convert.ToInt32(SetResultForm.txtResultOne.Text);
                    SelectedMatch.PlayerTwoResult = Convert.ToInt32(SetResultForm.txtResultTwo.Text);

                    // Unticked, the scores are saved and the match stays in play.
                    if (SetResultForm.checkBox1.IsChecked.Value == true)
                    {
                        SelectedMatch.Status = Context.Statuses.Where(a => a.Code == "D").Single();
                        SelectedMatch.EndDate = DateTime.Now;
                        SetResult(Context, SelectedMatch);

                        // As in SetResult, only a strictly higher score makes player one the
                        // winner.
                        bool OneWins = SelectedMatch.PlayerOneResult > SelectedMatch.PlayerTwoResult;
                        Player Winner = OneWins ? SelectedMatch.PlayerOne : SelectedMatch.PlayerTwo;
                        Player Looser = OneWins ? SelectedMatch.PlayerTwo : SelectedMatch.PlayerOne;
                        foreach (Match Next in Tournament.Matches.Where(a => a.PlayerOneFromMatchID == SelectedMatch.ID).ToList())
                            Next.PlayerOne = Next.PlayerOneWinner ? Winner : Looser;
                        foreach (Match Next in Tournament.Matches.Where(a => a.PlayerTwoFromMatchID == SelectedMatch.ID).ToList())
                            Next.PlayerTwo = Next.PlayerTwoWinner ? Winner : Looser;

                        // The winner of a Draw match goes by draw into the open second slot of
                        // one DrawTarget match of the group, whose race is then set. Cancelling
                        // the draw saves nothing.
                        List<Match> DrawTargets = SelectedMatch.Draw ? Tournament.Matches.Where(a => a.Group == SelectedMatch.Group && a.DrawTarget && a.PlayerTwo == null).OrderBy(a => a.MatchNumber).ToList() : new List<Match>();
                        if (DrawTargets.Count > 0)
                        {
                            DrawSelection DrawForm = new DrawSelection(DrawTargets);
                            DrawForm.ShowDialog();
                            if (!DrawForm.OKPressed) return;
                            long TargetID = Convert.ToInt64((DrawForm.lstSelection.SelectedItem as ListViewItem).Tag);
                            Match DrawTarget = DrawTargets.Single(a => a.ID == TargetID);
                            DrawTarget.PlayerTwo = Winner;

                            SetTarget TargetForm = new SetTarget(DrawTarget.Target);
                            TargetForm.ShowDialog();
                            if (TargetForm.OKPressed)
                                DrawTarget.Target = Convert.ToInt16(TargetForm.txtTarget.Text);
                        }

                        FinishMatches(Context, Tournament, SelectedMatch.Group);

                        // A big tournament is over only once its final group exists and is done.
                        if (Tournament.Matches.All(a => a.Status.Code == "D") &&
                            (!(this is IBigTournament) || Tournament.TournamentGroups.Any(a => a.FinalGroup)))
                            Tournament.Closed = true;
                    }

                    Context.SubmitChanges();
                }
            }
        }
    }
}
