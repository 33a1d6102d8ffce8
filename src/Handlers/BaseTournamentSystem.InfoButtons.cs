/*
 * Two button handlers for the tournament window. The first reads a name and a series and season
 * choice from the controls next to the button, writes them to the current tournament row, and
 * retitles the enclosing group box. The second works only for tournaments implementing
 * IBigTournament. It reads the chosen part, stops if the part's match infos already contain a
 * final group, and otherwise lets the user pick attending players. It then assigns each picked
 * player a number and passes the list to StartPart.
 */
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Forms.Common;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem:ITournament
    {
        #region  IKNG form events
        /// <summary>
        /// The clicked button must sit directly in the grid that holds the name text box and the
        /// two tagged combo boxes.
        /// </summary>
        public async void SaveNameSerieSeason_Click(object sender, RoutedEventArgs e)//Save sezona/serija
        {
            try
            {
                var grid = (sender as Button).Parent as Grid;

                string Name = string.Empty;
                string Sery = string.Empty;
                string Season = string.Empty;
                long IDSerie = 0;
                long IDSeason = 0;
                // If the grid holds several text boxes, the last one read supplies the name.
                foreach (var item in grid.Children)
                {
                    if (item is TextBox)
                        Name = (item as TextBox).Text;
                    if (item is ComboBox)
                    {
                        // A combo box's Tag tells series from seasons, and combo boxes with any
                        // other tag are ignored.
                        if ((item as ComboBox).Tag.ToString()=="series")
                        {
                            // The selected item's Tag must be a boxed long ID. Otherwise the cast
                            // yields null, Value throws, and the catch below reports it.
                            IDSerie = (((item as ComboBox).SelectedItem as ComboBoxItem).Tag as long?).Value;
                            Sery = ((item as ComboBox).SelectedItem as ComboBoxItem).Content.ToString();
                        }
                        else if ((item as ComboBox).Tag.ToString()=="seasons")
                        {
                            IDSeason = (((item as ComboBox).SelectedItem as ComboBoxItem).Tag as long?).Value;
                            Season = ((item as ComboBox).SelectedItem as ComboBoxItem).Content.ToString();
                        }
                    }

                }

                using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
                {
                    // Single throws if the tournament ID matches no row or several rows, which
                    // also ends in the error message.
                    Data.Tournament tour = dataContext.Tournaments.Where(a => a.ID == this.TournamentID).Single();
                    tour.Name = Name;
                    tour.SerieID = IDSerie;
                    tour.SeasonID = IDSeason;
                    // Changes are submitted before the confirmation, so the message only appears
                    // once the row is saved, and the header is only retitled after that.
                    dataContext.SubmitChanges();

                    await this.BoundWindow.ShowMessageAsync("PoolTournament v2.0", Session.GetString("ST0000262"), MessageDialogStyle.Affirmative, new MetroDialogSettings
                    {
                        AnimateShow = true,
                        AnimateHide = true
                    });
                }
                (((((((grid.Parent as GroupBox).Parent as Canvas).Parent as ScrollViewer).Parent as TabItem).Parent as TabControl).Parent as Grid).Parent as GroupBox).Header = Name + " (Série: " + Sery + ", Sezona: "+Season+")";


            }
            catch (Exception ex)
            {
                // Any failure in reading the controls, loading the row or saving lands here and
                // shows the exception text after a localized prefix.
                await this.BoundWindow.ShowMessageAsync("PoolTournament v2.0", Session.GetString("ST0000261")+": "+ex.Message, MessageDialogStyle.Affirmative, new MetroDialogSettings
                {
                    AnimateShow = true,
                    AnimateHide = true
                });
            }
        }


        #endregion IKNG form events

        #region Custom form events
        public async void StartPart_Click(object sender, RoutedEventArgs e)//NAČÍST PARTII
        {
            // Tournaments that do not implement IBigTournament ignore the click.
            if (this is IBigTournament)
            {
                long Part = 0;

                var grid = (sender as Button).Parent as Grid;
                IEnumerable<ComboBox> controls = grid.Children.OfType<ComboBox>();

                // Parse errors are swallowed. Part stays at its last value, 0 if no "part" box was
                // read, and 0 skips the start below.
                try
                {
                    foreach (ComboBox box in controls)
                    {
                        if (box.Tag.ToString() == "part")
                        {
                            Part = Convert.ToInt64((box.SelectedItem as ComboBoxItem).Tag);
                        }
                    }
                }
                catch
                {
                }

                if (Part > 0)
                {
                    using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
                    {
                        Data.Tournament tour = dataContext.Tournaments.Where(a => a.ID == this.TournamentID).Single();//--závod, nastavení

                        var parts=this.GetMatchInfosPart(dataContext, tour, null);
                        // A part info flagged FinalGroup blocks starting a part and shows a
                        // message instead.
                        if (parts.Where(a => a.FinalGroup == true).FirstOrDefault() != null)
                        {
                            await this.BoundWindow.ShowMessageAsync("PoolTournament v2.0", Session.GetString("ST0000264"), MessageDialogStyle.Affirmative, new MetroDialogSettings
                            {
                                AnimateShow = true,
                                AnimateHide = true
                            });
                        }
                        else
                        {
                            // Joins this tournament's attendances to their players, giving the
                            // list of players offered for selection.
                            var atts = dataContext.Attendances.Join(dataContext.Players,
                                                            a => a.PlayerID,
                                                            b => b.ID,
                                                            (a, b) => new { a, b }).Where(a => a.a.TournamentID == tour.ID).Select(b => b.b).ToList();

                            

                            List<Tuple<string, long, int?>> items = new List<Tuple<string, long, int?>>();

                            List<Tuple<Data.Player, int>> plToStart = new List<Tuple<Data.Player, int>>();
                            foreach (Player pl in atts)
                            {
                                // Each offered entry is the player's full name, ID and an empty
                                // number.
                                Tuple<string, long, int?> tp = Tuple.Create(pl.FullName, pl.ID.Value, new int?());
                                
                                items.Add(tp);
                            }

                            PlayerMultiSelection myForm = new PlayerMultiSelection(dataContext, items, true, true, true,0);

                            // Modal, so Result is read only after the dialog closes.
                            myForm.ShowDialog();

                            Random random = new Random();

                            // An empty Result, for example when nothing was picked, starts
                            // nothing.
                            if (myForm.Result.Count > 0)
                            {
                                foreach (Tuple<long,int> PlToStart in myForm.Result)
                                {
                                    // A returned number of 0 is replaced by a random value from
                                    // 100000 to 199999. For example, (ID 7, 0) might become
                                    // (player 7, 154312), while (ID 7, 3) keeps 3.
                                    plToStart.Add(Tuple.Create(atts.Where(a => a.ID == PlToStart.Item1).Single(), ((PlToStart.Item2 == 0) ? random.Next(100000, 200000) : PlToStart.Item2)));
                                }

                                (this as IBigTournament).StartPart(dataContext, tour, Part, plToStart);
                            }


                        }
                    }
                }
            }
        }

       
        #endregion Custom form events
    }
}
