/*
 * Handles a click that adds players attending the tournament to an existing group of a big
 * tournament. It reads the chosen group id from the combo box tagged "group" in the button's
 * parent grid. It refuses with a message once any match info is marked as a final group. Otherwise
 * it lets the user pick from all attending players and passes the picks, each with a start
 * position, to AddGroup on the same data context.
 */
using MahApps.Metro.Controls;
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
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Color = System.Windows.Media.Color;

namespace PoolTournament2.Handlers
{
    /// <summary>
    /// Basic Implementation of Tournaments
    /// </summary>
    public abstract partial class BaseTournamentSystem : ITournament
    {
        #region AddPlayerToGroup

        internal async void AddPlayerToGroup_Click(object sender, RoutedEventArgs e)
        {
            // Only tournaments that also implement IBigTournament react to this click; for any
            // other tournament the handler does nothing.
            if (this is IBigTournament)
            {
                long iSelectedGroup = 0;
                Grid gParent = (sender as Button).Parent as Grid;
                // Any failure while reading the combo boxes, such as a missing tag or no selected
                // item, is swallowed and leaves the group id at zero.
                try
                {
                    foreach (ComboBox cbComboBox in gParent.Children.OfType<ComboBox>())
                    {
                        if (cbComboBox.Tag.ToString() == "group")
                            iSelectedGroup = Convert.ToInt64((cbComboBox.SelectedItem as ComboBoxItem).Tag);
                    }
                }
                catch { }
                // A group id of zero means no group could be read, so nothing further happens.
                if (iSelectedGroup > 0)
                {
                    using (PoolTournamentDataContext ctx = new PoolTournamentDataContext())
                    {
                        Tournament to = ctx.Tournaments.Where(a => a.ID == this.TournamentID).Single();
                        List<Classes.Objects.MatchInfo> mi = GetMatchInfosPart(ctx, to); //Matchinfos
                        // Once a final group exists, no more players can be added to groups, so a
                        // localized notice is shown and the method returns before any changes.
                        if (mi.Where(a => a.FinalGroup == true).FirstOrDefault() != null)
                        {
                            await DialogManager.ShowMessageAsync(this.BoundWindow, "PoolTournament v2.0",
                            Classes.Session.GetString("ST0000264"), MessageDialogStyle.Affirmative,
                            new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
                            return;
                        }
                        // Candidates are the players with an attendance row for this tournament.
                        List<Player> lAllPlayers = ctx.Attendances.Join(ctx.Players, a => a.PlayerID, b => b.ID, (a, b) => new { a, b })
                            .Where(a => a.a.TournamentID == to.ID).Select(a => a.b)
                            .ToList();

                        List<Tuple<string, long, int?>> lMode1 = new List<Tuple<string, long, int?>>();
                        List<Tuple<Player, int>> lSelectedPlayers = new List<Tuple<Player, int>>();
                        // Single throws unless exactly one PLAYERSINGROUPS entry exists for the
                        // tournament; its value is handed to the dialog as the starting list
                        // position.
                        int iStartListPosition = Convert.ToInt32(to.TournamentInfos.Where(a => a.Name == "PLAYERSINGROUPS").Single().Value);
                        foreach (Player pl in lAllPlayers)
                        {
                            Tuple<string, long, int?> tup = Tuple.Create<string, long, int?>(pl.FullName, pl.ID.Value, null);
                            lMode1.Add(tup);
                        }

                        PlayerMultiSelection pmsDialog = new PlayerMultiSelection(ctx, lMode1, true, true, true, iStartListPosition);
                        // ShowDialog blocks until the dialog closes; Result then holds pairs of
                        // player id and position.
                        pmsDialog.ShowDialog();
                        Random random = new Random();
                        // If no players were picked, AddGroup is not called.
                        if (pmsDialog.Result.Count > 0)
                        {
                            foreach (Tuple<long, int> plToStart in pmsDialog.Result)
                            {
                                // A returned position of 0 is replaced by a random value from
                                // 100000 to 199999, so (12, 0) becomes player 12 with, for
                                // example, 153207.
                                lSelectedPlayers.Add(Tuple.Create<Player, int>(lAllPlayers.Where(a => a.ID == plToStart.Item1).Single(), plToStart.Item2 == 0 ? random.Next(100000, 200000) : plToStart.Item2));
                            }
                            (this as IBigTournament).AddGroup(ctx,to, iSelectedGroup, lSelectedPlayers);
                        }
                    }
                }

            }
        }
        #endregion
    }
}
