/*
 * Resets a tournament's draw after the user confirms, ranks team results into places, and stacks a
 * string's characters vertically. DeleteDraw queues every result, match, group, part and info row
 * tied to TournamentID for deletion, resets the tournament's flags, and writes everything in one
 * SubmitChanges call. On success it trims the hosting TabControl back to its first two tabs and
 * calls InitializeTournament. EvaluateTeamTable sorts by points, then match ratio, then frame
 * ratio, and gives tied rows the same place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PoolTournament2.Data;
using System.Windows;
using System.Windows.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Controls;
using PoolTournament2.Classes.Objects;
using MahApps.Metro.Controls.Dialogs;

namespace PoolTournament2.Handlers
{
    #region Base TournamentSystem definition .

    public abstract partial class BaseTournamentSystem : ITournament
    {
        private List <Canvas> _dkoCanvas = new List<System.Windows.Controls.Canvas>();
        private List <Canvas> _koCanvas = new List<System.Windows.Controls.Canvas>();
        private List <Canvas> _resultCanvas = new List<System.Windows.Controls.Canvas>();

        private ComboBox cmdNationalLeague = null;

        private Button writeResultsButton = null;
        private Button removeResultsButton = null;

        private Label ErrLabel = null;

        private List<Tuple<Player, int>> Attendants = new List<Tuple<Player, int>>();
        #region Base button event handlers.

        /// <summary>
        /// Button click handler, declared async void. A failed database write is shown in a dialog
        /// and leaves the tabs untouched.
        /// </summary>
        protected internal async void DeleteDraw(object sender, RoutedEventArgs e)
        {
            // Deletion proceeds only on the affirmative answer; any other result returns without
            // changes.
            MessageDialogResult result = await BoundWindow.ShowMessageAsync("PoolTournament v2.0",
                Session.GetString("ST0000260"), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings() { AnimateHide = true, AnimateShow = true, AffirmativeButtonText = Session.GetString("ST0000199"), NegativeButtonText = Session.GetString("ST0000200") });

            if (result == MessageDialogResult.Affirmative)
            {
                // The context is disposed when the using block ends, so every query, deletion and
                // submit must happen inside it.
                using (PoolTournamentDataContext PoolTournamentData = new PoolTournamentDataContext())
                {
                    // DeleteAllOnSubmit only queues rows; nothing reaches the database until
                    // SubmitChanges, so all deletions and the tournament update are sent together.
                    PoolTournamentData.Results.DeleteAllOnSubmit (PoolTournamentData.Results.Where(a => a.TournamentID == TournamentID).ToList());
                    PoolTournamentData.GroupResults.DeleteAllOnSubmit (PoolTournamentData.GroupResults.Where(a => a.TournamentID == TournamentID).ToList());

                    PoolTournamentData.Matches.DeleteAllOnSubmit (PoolTournamentData.Matches.Where(a => a.TournamentID == TournamentID).ToList());
                    PoolTournamentData.TeamMatches.DeleteAllOnSubmit (PoolTournamentData.TeamMatches.Where(a => a.TournamentID == TournamentID).ToList());
                    PoolTournamentData.DoublesMatches.DeleteAllOnSubmit (PoolTournamentData.DoublesMatches.Where(a => a.TournamentID == TournamentID).ToList());
                    PoolTournamentData.TeamResults.DeleteAllOnSubmit (PoolTournamentData.TeamResults.Where(a => a.TournamentID == TournamentID).ToList());

                    PoolTournamentData.TournamentGroups.DeleteAllOnSubmit (PoolTournamentData.TournamentGroups.Where(a => a.TournamentID == TournamentID).ToList());
                    PoolTournamentData.TournamentParts.DeleteAllOnSubmit (PoolTournamentData.TournamentParts.Where(a => a.TournamentID == TournamentID).ToList());
                    PoolTournamentData.TournamentInfos.DeleteAllOnSubmit (PoolTournamentData.TournamentInfos.Where(a => a.TournamentID == TournamentID).ToList());


                    // Single throws if no tournament row, or more than one, has this ID.
                    Tournament Tournament = PoolTournamentData.Tournaments.Where(a => a.ID == TournamentID).Single();

                    Tournament.Started = false;
                    Tournament.Closed = false;

                    // A system that cannot be selected is swapped for its parent before saving.
                    if (!Tournament.System.Selectable)
                        Tournament.System = Tournament.System.ParentSys;

                    // Any exception from the submit is kept here, and its message is shown to the
                    // user after the try block.
                    Exception Ex = null;

                    try
                    {
                        PoolTournamentData.SubmitChanges();
                    }
                    catch (Exception e2)
                    {
                        Ex = e2;
                    }

                    if (Ex != null)
                    {
                        await BoundWindow.ShowMessageAsync("PoolTournament v2.0", 
                            Session.GetString("ST0000261" ) + ": " + Ex.Message.ToString(), MessageDialogStyle.Affirmative , new MetroDialogSettings() { AnimateHide = true, AnimateShow = true });
                    }
                    else
                    {
                        // Walks up the visual tree from the clicked button: Grid, GroupBox,
                        // Canvas, ScrollViewer, TabItem, then TabControl. This depends on the
                        // button sitting in exactly that layout.
                        TabControl Tab = (((((sender as Button).Parent as Grid).Parent as GroupBox).Parent as Canvas).Parent as ScrollViewer).Parent as TabItem == null ? null : ((((((sender as Button).Parent as Grid).Parent as GroupBox).Parent as Canvas).Parent as ScrollViewer).Parent as TabItem).Parent as TabControl;
                        // Removes index 2 until two tabs remain, selecting the first tab before
                        // each removal. For example, with five tabs it removes three times.
                        while (Tab.Items.Count > 2)
                        {
                            Tab.SelectedItem = Tab.Items[0];
                            Tab.Items.Remove(Tab.Items[2]);
                        }

                        Tournament = null;
                        Tab = null;
                        InitializeTournament();
                    }
                }
            }
        }

        #endregion

        #region Base helper functions.

        /// <summary>
        /// Assigns places in the team table in memory, setting only Place on the tournament's
        /// TeamResults entities; persisting them is left to the caller.
        /// </summary>
        protected void EvaluateTeamTable(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Projects each team result into a TableTeamResult; all rows get Group 1.
            List<TableTeamResult> results = Tournament.TeamResults.Select(a => new TableTeamResult {ID = a.ID, Group = 1, Wins = a.Wins, WinFrames = a.WinFrames, WinMatches = a.WinMatches, Loses = a.Loses, LooseFrames = a.LooseFrames, LooseMatches = a.LooseMatches, TeamListID = a.TeamListID, Points = a.Points, Place = a.Place}).ToList();

            // Descending sort keys: points first, then RatioMatches, then RatioFrames as
            // tiebreakers.
            results = results.OrderByDescending(a => a.Points).ThenByDescending(a => a.RatioMatches).ThenByDescending(a => a.RatioFrames).ToList();

            for (int i = 0; i < results.Count; i++)
            {
                // Ties share a place, and the next distinct row takes its index plus one. For
                // example, points 6, 6 and 3 with equal ratios give places 1, 1 and 3.
                if (i != 0)
                {
                    if (results[i].Points == results[i -1].Points &&
                        results[i].RatioMatches == results[i - 1].RatioMatches &&
                        results[i].RatioFrames == results[i -1].RatioFrames)
                    {
                        results[i].Place = results[i - 1].Place;
                    }
                    else
                    {
                        results[i].Place = i + 1;
                    }                   
                } else
                {
                    results[i].Place = i + 1;
                }

                // Copies the computed place back to the entity with the same ID; Single throws if
                // that ID is missing or duplicated.
                Tournament.TeamResults.Where(a => a.ID == results[i].ID).Single().Place = results[i].Place;
            }
        }

        #endregion


        protected bool UseCounters = false;
        // simply translate a string "vertically"
        protected string Translate2Vertical(string InData)
        {
            string OutData = string.Empty;

            // Puts a newline between characters, with none at the end. For example, "ABC" becomes
            // "A\nB\nC", and an empty input returns an empty string.
            for (int i = 0; i < InData.Length; i++)
            {
                if (i > 0) OutData = OutData + "\n";
                OutData = OutData + InData[i];
            }

            return OutData;
        }
    }

    #endregion

}
