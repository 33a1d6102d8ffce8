/*
 * Event handlers for the tournament window: toolbar buttons, double-clicks and right-clicks on
 * match displays, national-league export, and printing. Most handlers open a short-lived
 * PoolTournamentDataContext, load the tournament or match from the ID stored in the clicked
 * control's Tag, and pass it to the shared processing or refresh methods of BaseTournamentSystem.
 * Right-click handlers build a context menu whose items carry the match ID (and, for single
 * matches, the clicked control and its enclosing tab) in their Tag, so the menu's click handlers
 * can act without another lookup. Repository calls return an error text, where empty means
 * success, and the window is reloaded or refreshed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using PoolTournament2.Forms;
using PoolTournament2.Forms.Common;
using MahApps.Metro.Controls;
using System.IO;
using MahApps.Metro.Controls.Dialogs;
using PoolTournament2.Classes;
using PoolTournament2.Classes.FormsRepository;
using System.Data.Linq;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament 
    {
        private async void btnUnstartTournament_Click(object sender, RoutedEventArgs e)
        {
            // RemoveTournament returns an error text; null or empty means the tournament was
            // unstarted.
            string result = await FormRepository.RemoveTournament(sender, e, null, BoundWindow);
            if (!string.IsNullOrEmpty(result))
            {
				await BoundWindow.ShowMessageAsync(Session.GetString("ST0000232"), result);
            }
            else
            {
                // The main panel is refreshed before the current tournament is reloaded, so the
                // reload sees the new state. If BoundWindow is not a MainWindow, nothing is
                // refreshed after success.
                MainWindow Main = BoundWindow as MainWindow;
                if (Main != null)
                {
                    await Main.RefreshTournamentPanel();
                    Main.btnReloadTournament_Click(sender, e); //перезагружаем текущий турнир
                }
            }
            
        }

        private async void btnSaveTournament_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as unstarting: a non-empty result is shown as an error, otherwise the main
            // window refreshes its panel and reloads the tournament.
            string result = await FormRepository.SaveTournament(sender, e, null, BoundWindow);
            if (!string.IsNullOrEmpty(result))
            {
				await BoundWindow.ShowMessageAsync(Session.GetString("ST0000008"), result);
            }
            else
            {
                MainWindow Main = BoundWindow as MainWindow;
                if (Main != null)
                {
                    await Main.RefreshTournamentPanel();
                    Main.btnReloadTournament_Click(sender, e); //перезагружаем текущий турнир
                }
			}
        }

        protected void MatchTeamDoubleClicked(object sender, RoutedEventArgs e)
        {
            using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
            {
                // The sender's Tag holds the match ID; Single throws if no match or more than one
                // has that ID.
                long MatchID = Convert.ToInt64((sender as Control).Tag);
                Match SelectedMatch = dataContext.Matches.Where(a => a.ID == MatchID).Single();
                // The tournament is found through the match's team match instead of the
                // TournamentID field, so the match is processed within the tournament it actually
                // belongs to.
                Tournament tournament = (from a in dataContext.Tournaments
                                         join b in dataContext.TeamMatches on a.ID equals b.TournamentID
                                         where b.ID == SelectedMatch.TeamMatchID
                                         select a).Single();
                ProcessMatchTeam(dataContext, tournament, SelectedMatch);
            }
        }

        protected void RevertMatchEvent(object sender, MouseButtonEventArgs e)
        {
            long MatchID;
            try
            {
                // A Tag that is missing or not numeric ends the handler without a menu.
                MatchID = Convert.ToInt64((sender as Control).Tag);
            }
            catch
            {
                return;
            }
            if (MatchID > 0)
            {
                using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
                {
                    Match SelectedMatch = dataContext.Matches.Where(a => a.ID == MatchID).Single();
                    // Status code "P" gets a menu to free the table; any other status gets a menu
                    // to revert the match. Both menus also offer printing the match protocol.
                    if (SelectedMatch.Status.Code == "P")
                    {
                        ContextMenu cm = new ContextMenu();
                        MenuItem cmi = new MenuItem();
                        cmi.Header = Session.GetString("ST0000127"); //Освободить стол
                        Type t = sender.GetType();
                        // The handler is picked from the sender's type name: names containing
                        // "Dko" or "Label" get the bracket handler, names containing "List" get
                        // the list handler, and the bracket check runs first.
                        if (t.Name.Contains("Dko") || t.Name.Contains("Label"))
                        {
                            cmi.Click += FreeTableDko;
                        }
                        else if (t.Name.Contains("List"))
                        {
                            cmi.Click += FreeTableList;
                        }
                        TabControl tabControl = null;
                        TabItem tabItem = null;
                        object o = sender;
                        // Walks up the logical Parent chain to the root. Each TabControl or
                        // TabItem found overwrites the previous one, so the outermost of each is
                        // kept: a display inside TabItem A inside TabControl B inside TabItem C
                        // ends with C and B.
                        while (o != null)
                        {
                            if (o is TabControl)
                            {
                                tabControl = o as TabControl;
                            }
                            if (o is TabItem)
                            {
                                tabItem = o as TabItem;
                            }
                            o = (o as FrameworkElement).Parent;
                        }
                        // The tuple (control, tab control, tab item, match ID) is read back item
                        // by item in FreeTableDko and FreeTableList.
                        cmi.Tag = Tuple.Create(sender as Control, tabControl, tabItem, SelectedMatch.ID.Value);
                        cm.Items.Add(cmi);
                        cmi = new MenuItem();
                        cmi.Header = Session.GetString("ST0000263"); //Распечатать
                        // The print item carries the ID as a boxed long; PrintProtocol unboxes it
                        // as long?.
                        cmi.Tag = SelectedMatch.ID.Value;
                        cmi.Click += PrintProtocol;
                        cm.Items.Add(cmi);
                        // Setting IsOpen shows the menu at once, without attaching it to the
                        // control.
                        cm.IsOpen = true;
                    }
                    else
                    {
                        ContextMenu cm = new ContextMenu();
                        MenuItem cmi = new MenuItem();
                        cmi.Header = Session.GetString("ST0000128"); //Отменить матч
                        // Same type-name dispatch as the free-table branch, but to the revert
                        // handlers.
                        Type t = sender.GetType();
                        if (t.Name.Contains("Dko") || t.Name.Contains("Label"))
                        {
                            cmi.Click += RevertMatchDko;
                        }
                        else if (t.Name.Contains("List"))
                        {
                            cmi.Click += RevertMatchList;
                        }
                        TabControl tabControl = null;
                        TabItem tabItem = null;
                        object o = sender;
                        while (o != null)
                        {
                            if (o is TabControl)
                            {
                                tabControl = o as TabControl;
                            }
                            if (o is TabItem)
                            {
                                tabItem = o as TabItem;
                            }
                            o = (o as FrameworkElement).Parent;
                        }
                        // Read back by RevertMatchDko and RevertMatchList.
                        cmi.Tag = Tuple.Create(sender as Control, tabControl, tabItem, SelectedMatch.ID.Value);
                        cm.Items.Add(cmi);
                        cmi = new MenuItem();
                        cmi.Header = Session.GetString("ST0000263");
                        cmi.Tag = SelectedMatch.ID.Value;
                        cmi.Click += PrintProtocol;
                        cm.Items.Add(cmi);
                        cm.IsOpen = true;
                    }
                }
            }
        }

        protected void RevertTeamMatchTable(object sender, MouseButtonEventArgs e)
        {
            long MatchID;
            try
            {
                // Here the Tag holds a team match ID, not a single match ID.
                MatchID = Convert.ToInt64((sender as Control).Tag);
            }
            catch
            {
                return;
            }
            if (MatchID > 0)
            {
                using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
                {
                    TeamMatch SelectedMatch = dataContext.TeamMatches.Where(a => a.ID == MatchID).Single();
                    // Any team match whose status code is not "W" can be reverted; for "W" no menu
                    // appears.
                    if (SelectedMatch.Status.Code != "W")
                    {
                        ContextMenu cm = new ContextMenu();
                        MenuItem cmi = new MenuItem();
                        cmi.Header = Session.GetString("ST0000128"); //Отменить матч
                        // Dispatch here is by actual type: a Label goes to the table view handler,
                        // a MatchDisplayList to the list view handler.
                        if (sender is System.Windows.Controls.Label)
                        {
                            cmi.Click += RevertTeamTableMatch;
                        }
                        else if (sender is MatchDisplayList)
                        {
                            cmi.Click += RevertTeamTableMatchList;
                        }
                        // Only the team match ID is passed; the team handlers reload their whole
                        // view instead of a single control.
                        cmi.Tag = SelectedMatch.ID;
                        cm.Items.Add(cmi);
                        cm.IsOpen = true;
                    }
                }
            }
        }

        protected void DkoControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
            {
                // The match must belong to the tournament in TournamentID; Single throws if it is
                // not in tournament.Matches.
                Tournament tournament = dataContext.Tournaments.Where(a => a.ID == TournamentID).Single();
                long MatchID = Convert.ToInt64((sender as Control).Tag);
                Match SelectedMatch = tournament.Matches.Where(a => a.ID == MatchID).Single();
                ProcessMatch(dataContext, tournament, SelectedMatch);

                // A MatchDisplayDko lies directly on a Canvas; any other sender is assumed to sit
                // in a Canvas inside a GridControl inside an outer Canvas, and that outer Canvas
                // is what gets redrawn.
                MatchDisplayDko display = sender as MatchDisplayDko;
                // For an IBigTournament the whole part is redrawn; otherwise only the table of the
                // match's group is.
                if ((this is IBigTournament) && (display == null))
                {
                    RefreshPart(dataContext, tournament, (((sender as Control).Parent as Canvas).Parent as GridControl).Parent as Canvas);
                }
                else if (display == null)
                {
                    RefreshTableControl(dataContext, tournament, (((sender as Control).Parent as Canvas).Parent as GridControl).Parent as Canvas, SelectedMatch.Group);
                }
                else
                {
                    RefreshDkoControls(dataContext, tournament, (sender as Control).Parent as Canvas);
                }
            }
        }

        private void ListControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
            {
                Tournament tournament = dataContext.Tournaments.Where(a => a.ID == TournamentID).Single();
                // The cast to MatchDisplayList means this handler only reads the Tag of list
                // displays.
                long MatchID = Convert.ToInt64((sender as MatchDisplayList).Tag);
                Match SelectedMatch = tournament.Matches.Where(a => a.ID == MatchID).Single();
                ProcessMatch(dataContext, tournament, SelectedMatch);
                // After processing, all list controls on ListCanvas are rebuilt from the same data
                // context.
                RefreshListControls(dataContext, tournament, ListCanvas); //Обновляем элементы управления
            }
        }

        private void TeamListControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
            {
                Tournament tournament = dataContext.Tournaments.Where(a => a.ID == TournamentID).Single();
                // The team match is looked up inside the current tournament, so an ID from another
                // tournament makes Single throw.
                long MatchID = Convert.ToInt64((sender as MatchDisplayList).Tag);
                TeamMatch SelectedMatch = tournament.TeamMatches.Where(a => a.ID == MatchID).Single();
                // The list is redrawn with the same data context used for the lookup.
                RefreshTeamListControls(dataContext, tournament, ListCanvas); //Обновляем элементы управления
            }
        }

        private void RevertMatchDko(object sender, RoutedEventArgs e)
        {
            // The Tag is the tuple built in RevertMatchEvent; Item4 is the match ID and Items 1 to
            // 3 are the control, tab control and tab item.
            long MatchID = Convert.ToInt64((((sender as MenuItem).Tag) as Tuple<Control, TabControl, TabItem, long>).Item4);
            RevertMatch(MatchID, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item1, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item2, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item3);
        }

        private void RevertMatchList(object sender, RoutedEventArgs e)
        {
            long MatchID = Convert.ToInt64((((sender as MenuItem).Tag) as Tuple<Control, TabControl, TabItem, long>).Item4);
            RevertMatch(MatchID, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item1, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item2, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item3);
            // After the revert, the list view is redrawn.
            RefreshList();
        }

        private void RevertTeamTableMatch(object sender, RoutedEventArgs e)
        {
            // The Tag is the team match ID set in RevertTeamMatchTable.
            long MatchID = Convert.ToInt64((sender as MenuItem).Tag);
            //Спросим пароль
            PasswordInput pInput = new PasswordInput("<admin-password>", "");
            pInput.ShowDialog();
            // Cancel leaves without a message; a wrong password shows a stop box and changes
            // nothing.
            if (pInput.Cancel) return;
            if (!pInput.Match)
            {
                MessageBox.Show(Session.GetString("ST0000129"), "PoolTournament v2.0", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            else
            {
                // The team match is unstarted first, then the team table is redrawn from the new
                // state.
                UnstartTeamMatchTable(MatchID);
                RefreshTeamTable();
            }
        }

        private void RevertTeamTableMatchList(object sender, RoutedEventArgs e)
        {
            // Same password check as the table variant; only the view redrawn afterwards differs.
            long MatchID = Convert.ToInt64((sender as MenuItem).Tag);
            //Спросим пароль
            PasswordInput pInput = new PasswordInput("<admin-password>", "");
            pInput.ShowDialog();
            if (pInput.Cancel) return;
            if (!pInput.Match)
            {
                MessageBox.Show(Session.GetString("ST0000129"), "PoolTournament v2.0", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            else
            {
                UnstartTeamMatchTable(MatchID);
                // Redraws the team list instead of the team table.
                RefreshTeamList();
            }
        }

        private void FreeTableDko(object sender, RoutedEventArgs e)
        {
            // Item4 of the tuple from RevertMatchEvent is the match ID.
            long MatchID = Convert.ToInt64((((sender as MenuItem).Tag) as Tuple<Control, TabControl, TabItem, long>).Item4);
            FreeTable(MatchID, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item1, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item2, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item3);
            // After the table is freed, the bracket view is redrawn.
            RefreshDko(0);
        }

        private void FreeTableList(object sender, RoutedEventArgs e)
        {
            long MatchID = Convert.ToInt64((((sender as MenuItem).Tag) as Tuple<Control, TabControl, TabItem, long>).Item4);
            // Same call as FreeTableDko, followed by a list redraw.
            FreeTable(MatchID, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item1, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item2, ((sender as MenuItem).Tag as Tuple<Control, TabControl, TabItem, long>).Item3);
            RefreshList();
        }

        private async void btnAddPart(object sender, RoutedEventArgs e)
        {
            // The dialog starts empty; a null or empty value, including a closed dialog, adds
            // nothing and skips the reload.
            TextInput inp = new TextInput(string.Empty);
            inp.ShowDialog();
            if (!string.IsNullOrEmpty(inp.Value))
            {
                //Добавляем подгруппу в текущий турнир
                string result = await FormRepository.AddPart(sender, e, null, inp.Value, TournamentID, BoundWindow);
                if (!string.IsNullOrEmpty(result))
                {
                    await BoundWindow.ShowMessageAsync(Session.GetString("ST0000212"), result);
                }
                // The window is reloaded even after an error, so it shows what the database now
                // holds.
                InitializeTournament();
            }
        }

        private async void btnAddGroup(object sender, RoutedEventArgs e)
        {
            TextInput inp = new TextInput(string.Empty);
            inp.ShowDialog();
            if (!string.IsNullOrEmpty(inp.Value))
            {
                //Добавляем подгруппу в текущий турнир
                string result = await FormRepository.AddGroup(sender, e, null, inp.Value, TournamentID, BoundWindow);
                if (!string.IsNullOrEmpty(result))
                {
                    await BoundWindow.ShowMessageAsync(Session.GetString("ST0000212"), result);
                }
                InitializeTournament();
            }
        }

        private async void btnAdvanceGroups(object sender, RoutedEventArgs e)
        {
            // No input is asked; on error the message is shown, and the window is reloaded in both
            // cases.
            string result = await FormRepository.AdvanceGroups(sender, e, null, TournamentID, BoundWindow);
            if (!string.IsNullOrEmpty(result))
            {
                await BoundWindow.ShowMessageAsync(Session.GetString("ST0000034"), result);
            }
            InitializeTournament();
        }

        /// <summary>
        /// Rebuilds the tabs of the tournament window from the saved tournament, with a new system
        /// object.
        /// </summary>
        protected void InitializeTournament()
        {
            (BoundWindow as Forms.TournamentForms.TournamentForm).LoadTournament();
        }

        private void WriteResultButton_Click(object sender, RoutedEventArgs e)
        {
            // The label starts empty and red; only success turns it black.
            ErrLabel.Content = string.Empty;
            ErrLabel.Foreground = new SolidColorBrush(Colors.Red);
            try
            {
                using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
                {
                    // FirstOrDefault gives null for an unknown ID, which falls into the same
                    // branch as an open tournament.
                    Tournament tournament = dataContext.Tournaments.Where(a => a.ID == TournamentID).FirstOrDefault();
                    // Results are only written for a closed tournament; otherwise the thrown
                    // exception's message is shown through the outer catch.
                    if ((tournament != null) && (tournament.Closed == true))
                    {
                        try
                        {
                            // The selected combo item's Tag holds the national league ID; with no
                            // selection the cast gives null and the inner catch shows the generic
                            // failure text.
                            long nationalLeagueId = Convert.ToInt64((cmdNationalLeague.SelectedItem as ComboBoxItem).Tag);
                            NationalLeague nl = dataContext.NationalLeague.Where(a => a.ID == nationalLeagueId).SingleOrDefault();
                            // The procedure receives the action name, the tournament ID and the
                            // league ID as name–value pairs.
                            List<Tuple<string, string>> parameters = new List<Tuple<string, string>>();
                            parameters.Add(Tuple.Create("type", "WriteResult"));
                            parameters.Add(Tuple.Create("tournamentId", TournamentID.ToString()));
                            parameters.Add(Tuple.Create("nationalLeagueId", nationalLeagueId.ToString()));
                            //Вызываем процедуру
                            dataContext.CallProcedure(nl.Method, parameters);
                            ErrLabel.Content = Session.GetString("ST0000267");
                            ErrLabel.Foreground = new SolidColorBrush(Colors.Black);
                            // Buttons are only updated after a successful call.
                            SetActiveButton();
                        }
                        catch (Exception)
                        {
                            // Any failure in lookup or procedure call shows the same generic
                            // message; the details are dropped.
                            ErrLabel.Content = Session.GetString("ST0000268");
                        }
                    }
                    else
                    {
                        throw new Exception(Session.GetString("ST0000009"));
                    }
                }
            }
            catch(Exception exc)
            {
                // Reached for the open-tournament case and for errors outside the inner try, such
                // as opening the data context.
                ErrLabel.Content = exc.Message;
            }
        }

        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            ErrLabel.Content = string.Empty;
            ErrLabel.Foreground = new SolidColorBrush(Colors.Red);
            try
            {
                // Unlike writing results, removal does not check that the tournament is closed.
                long nationalLeagueId = Convert.ToInt64((cmdNationalLeague.SelectedItem as ComboBoxItem).Tag);
                using (PoolTournamentDataContext dataContext = new PoolTournamentDataContext())
                {
                    NationalLeague nl = dataContext.NationalLeague.Where(a => a.ID == nationalLeagueId).SingleOrDefault();
                    List<Tuple<string, string>> parameters = new List<Tuple<string, string>>();
                    // Removal sends only the action name and tournament ID, not the league ID.
                    parameters.Add(Tuple.Create("type", "RemoveTournament"));
                    parameters.Add(Tuple.Create("tournamentId", TournamentID.ToString()));
                    //Вызываем процедуру
                    dataContext.CallProcedure(nl.Method, parameters);
                    ErrLabel.Content = Session.GetString("ST0000269");
                    ErrLabel.Foreground = new SolidColorBrush(Colors.Black);
                }
                // Runs after the context is disposed and only when the procedure call did not
                // throw.
                SetActiveButton();
            }
            catch (Exception)
            {
                ErrLabel.Content = Session.GetString("ST0000268");
            }
        }

        private async void BtnPrintGroupClick(object sender, RoutedEventArgs e)
        {
            ProgressDialogController ctrl = null;
            // The progress dialog is cancelable and stays open while the PDF is built.
            ctrl = await BoundWindow.ShowProgressAsync(Session.GetString("ST0000102"), Session.GetString("ST0000170"), true);
            Print pr = new Print();
            // PdfTournamentRecord returns an empty string on success and a message otherwise.
            string result = pr.PdfTournamentRecord(TournamentID, false);
            // The progress dialog is closed before any message, so both are never shown together.
            await ctrl.CloseAsync();
            if (result != string.Empty)
            {
                await BoundWindow.ShowMessageAsync("PoolTournament v2.0", result);
            }
        }

        private void PrintProtocol(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Tag is the boxed match ID set on the print item; any other Tag makes .Value
                // throw, and the catch ends the handler silently.
                long matchId = ((sender as Control).Tag as long?).Value;
                Print pr = new Print();
                // An empty result means the PDF was made; any other text is shown to the user.
                string result = pr.PdfMatchRecord(matchId);
                pr = null;
                if (result != string.Empty)
                {
                    if (BoundWindow != null)
                    {
                        // The message call is not awaited, so the handler returns while the dialog
                        // is still open.
                        BoundWindow.ShowMessageAsync("PoolTournament v2.0", result, MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateHide = true, AnimateShow = true });
                    }
                }
            }
            catch
            {
                // Any exception in printing or in showing the message ends the handler without a
                // report.
                return;
            }
        }
    }
}
