using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Handlers;

namespace PoolTournament2.Forms.TournamentForms
{
    /// <summary>
    /// Interaction logic for TournamentForm.xaml. The first two tabs belong to the window; the tabs
    /// of the tournament system follow them once the tournament is started.
    /// </summary>
    public partial class TournamentForm : MetroWindow
    {
        private long TournamentID;

        /// <summary>
        /// The system whose tabs are shown; null while the tournament is not started.
        /// </summary>
        public BaseTournamentSystem TournamentSystem { get; private set; }

        public TournamentForm(long TournamentID)
        {
            InitializeComponent();

            List<Visual> Controls = new List<Visual>();
            Controls.Add(tabStart);
            Controls.Add(tabPlayers);
            Controls.Add(btnStart);
            Controls.Add(btnEdit);
            Controls.Add(btnAddEntrant);
            Controls.Add(btnRemoveEntrant);
            Controls.Add(btnDraw);
            Controls.Add(btnDrawStandings);
            Session.TranslateWindow(this, Controls);

            this.TournamentID = TournamentID;
            LoadTournament();
        }

        /// <summary>
        /// Reads the tournament, sets the header and replaces the system tabs: a started tournament
        /// gets the tabs of a new system object, a tournament that is not started gets none.
        /// </summary>
        public void LoadTournament()
        {
            tabTournament.SelectedIndex = 0;
            while (tabTournament.Items.Count > 2)
                tabTournament.Items.RemoveAt(2);
            TournamentSystem = null;

            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                grpTournament.Header = Tournament.Name + " (Série: " + Tournament.Serie.Name + ", Sezona: " + Tournament.Season.Name + ")";

                if (Tournament.Started)
                {
                    TournamentSystem = CreateSystem(Tournament);
                    foreach (TabItem Tab in TournamentSystem.GetUI(Context, Tournament))
                        tabTournament.Items.Add(Tab);
                    // Selecting the first system tab refreshes it through the selection handler.
                    tabTournament.SelectedIndex = 2;
                }
            }

            LoadEntrants();
        }

        /// <summary>
        /// Creates the system object from the class name of the tournament's system (a fully
        /// qualified type name of this assembly) and binds it to this window and the tournament.
        /// </summary>
        private BaseTournamentSystem CreateSystem(Tournament Tournament)
        {
            BaseTournamentSystem Handler = (BaseTournamentSystem)Activator.CreateInstance(null, Tournament.System.ClassName).Unwrap();
            Handler.BoundWindow = this;
            Handler.SetTournament(Tournament);
            return Handler;
        }

        /// <summary>
        /// Starts a tournament that is not started yet and shows its tabs. Systems cancel by
        /// throwing: "CANCEL" shows nothing, any other message is shown and nothing is saved.
        /// </summary>
        private async void btnStart_Click(object sender, RoutedEventArgs e)
        {
            string Error = null;
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                if (!Tournament.Started)
                {
                    try
                    {
                        // A family without a class of its own (the double KO sizes) starts as the
                        // child whose player range holds the entrants.
                        if (string.IsNullOrEmpty(Tournament.System.ClassName))
                        {
                            int Entrants = Tournament.Attendances.Count;
                            List<Sys> Sizes = Tournament.System.ChildSystems.Where(a => (a.MinPlayers ?? 0) <= Entrants && Entrants <= (a.MaxPlayers ?? int.MaxValue)).OrderBy(a => a.MaxPlayers).ToList();
                            if (Sizes.Count == 0)
                                throw new Exception(string.Format(Session.GetString("ST0000506"), Entrants));
                            SystemSelection Selection = new SystemSelection(Sizes);
                            Selection.ShowDialog();
                            if (Selection.Selected == null)
                                throw new Exception("CANCEL");
                            Tournament.System = Selection.Selected;
                        }
                        CreateSystem(Tournament).StartTournament(Context, Tournament);
                        Tournament.Started = true;
                        Context.SubmitChanges();
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;
                    }
                }
            }

            if (Error == null)
                LoadTournament();
            else if (Error != "CANCEL")
                await this.ShowMessageAsync("PoolTournament v2.0", Error, MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
        }

        /// <summary>
        /// Federal and TeamTableAltenex take teams (TeamAttendance rows); every other system takes
        /// players (Attendance rows).
        /// </summary>
        private bool IsTeamSystem(Sys System)
        {
            Type SystemType = string.IsNullOrEmpty(System.ClassName) ? null : Type.GetType(System.ClassName);
            return typeof(ITeamConfigurable).IsAssignableFrom(SystemType) || typeof(ITeamCompetition).IsAssignableFrom(SystemType);
        }

        /// <summary>
        /// Fills the entry fee choice and the entrants in draw order. Entrants, draw and the
        /// tournament's details can be changed only while the tournament is not started.
        /// </summary>
        private void LoadEntrants()
        {
            cmbPayment.Items.Clear();
            lstEntrants.Items.Clear();
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                pnlEntrants.IsEnabled = btnEdit.IsEnabled = !Tournament.Started;
                // Standings are kept per player, so teams are drawn at random only.
                btnDrawStandings.IsEnabled = !IsTeamSystem(Tournament.System);

                foreach (TournamentPayment Payment in Tournament.TournamentPayments.OrderBy(a => a.ID))
                    cmbPayment.Items.Add(new ComboBoxItem() { Content = Payment.Name + " (" + Payment.Amount.ToString() + Session.Currency + ")", Tag = Payment.ID });
                if (cmbPayment.Items.Count > 0)
                    cmbPayment.SelectedIndex = 0;

                if (IsTeamSystem(Tournament.System))
                    foreach (TeamAttendance Entrant in Tournament.TeamAttendances.OrderBy(a => a.Draw))
                        lstEntrants.Items.Add(new ListViewItem() { Content = Entrant.Draw.ToString() + ". " + Entrant.TeamList.Team.Name + " (" + Entrant.TournamentPayment.Name + ")", Tag = Entrant.ID });
                else
                    foreach (Attendance Entrant in Tournament.Attendances.OrderBy(a => a.Draw))
                        lstEntrants.Items.Add(new ListViewItem() { Content = Entrant.Draw.ToString() + ". " + Entrant.Player.FullName + " (" + Entrant.TournamentPayment.Name + ")", Tag = Entrant.ID });
            }
        }

        /// <summary>
        /// Enters a player (Common.PlayerSelection), or in a team system the active team lists
        /// picked in PlayerMultiSelection, with the chosen entry fee and the next draw number.
        /// </summary>
        private async void btnAddEntrant_Click(object sender, RoutedEventArgs e)
        {
            if (cmbPayment.SelectedItem == null)
            {
                await this.ShowMessageAsync("PoolTournament v2.0", Session.GetString("ST0000505"), MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
                return;
            }
            long PaymentID = (long)(cmbPayment.SelectedItem as ComboBoxItem).Tag;

            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                if (IsTeamSystem(Tournament.System))
                {
                    List<Tuple<string, long, int?>> Teams = Context.TeamLists.Where(a => a.Active).ToList().Where(a => !Tournament.TeamAttendances.Any(b => b.TeamListID == a.ID)).Select(a => Tuple.Create(a.Team.Name, a.ID.Value, (int?)null)).ToList();
                    Common.PlayerMultiSelection Selection = new Common.PlayerMultiSelection(Context, Teams, true, true, false);
                    Selection.ShowDialog();
                    int Draw = Tournament.TeamAttendances.Count;
                    foreach (Tuple<long, int> Team in Selection.Result)
                        Context.GetTable<TeamAttendance>().InsertOnSubmit(new TeamAttendance() { TeamListID = Team.Item1, TournamentID = TournamentID, TournamentPaymentID = PaymentID, Draw = ++Draw });
                }
                else
                {
                    Common.PlayerSelection Selection = new Common.PlayerSelection();
                    Selection.ShowDialog();
                    if (Selection.SelectedPlayer != null && !Tournament.Attendances.Any(a => a.PlayerID == Selection.SelectedPlayer.ID))
                        Context.Attendances.InsertOnSubmit(new Attendance() { PlayerID = Selection.SelectedPlayer.ID.Value, TournamentID = TournamentID, TournamentPaymentID = PaymentID, Draw = Tournament.Attendances.Count + 1 });
                }
                Context.SubmitChanges();
            }
            LoadEntrants();
        }

        /// <summary>
        /// Removes the selected entrant; the entrants after it move up one draw number, so the
        /// numbers stay 1 to n.
        /// </summary>
        private void btnRemoveEntrant_Click(object sender, RoutedEventArgs e)
        {
            if (lstEntrants.SelectedItem == null)
                return;
            long ID = (long)(lstEntrants.SelectedItem as ListViewItem).Tag;

            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                if (IsTeamSystem(Tournament.System))
                {
                    TeamAttendance Entrant = Tournament.TeamAttendances.Single(a => a.ID == ID);
                    foreach (TeamAttendance Other in Tournament.TeamAttendances.Where(a => a.Draw > Entrant.Draw))
                        Other.Draw--;
                    Context.GetTable<TeamAttendance>().DeleteOnSubmit(Entrant);
                }
                else
                {
                    Attendance Entrant = Tournament.Attendances.Single(a => a.ID == ID);
                    foreach (Attendance Other in Tournament.Attendances.Where(a => a.Draw > Entrant.Draw))
                        Other.Draw--;
                    Context.Attendances.DeleteOnSubmit(Entrant);
                }
                Context.SubmitChanges();
            }
            LoadEntrants();
        }

        /// <summary>
        /// Gives the entrants (players or teams) the draw numbers 1 to n in random order.
        /// </summary>
        private void btnDraw_Click(object sender, RoutedEventArgs e)
        {
            Random Rnd = new Random();
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                int Draw = 0;
                foreach (Attendance Entrant in Tournament.Attendances.OrderBy(a => Rnd.Next()).ToList())
                    Entrant.Draw = ++Draw;
                Draw = 0;
                foreach (TeamAttendance Entrant in Tournament.TeamAttendances.OrderBy(a => Rnd.Next()).ToList())
                    Entrant.Draw = ++Draw;
                Context.SubmitChanges();
            }
            LoadEntrants();
        }

        /// <summary>
        /// Gives the players the draw numbers 1 to n by their place in the standings chosen in
        /// DrawPosition; players without a place follow in random order.
        /// </summary>
        private void btnDrawStandings_Click(object sender, RoutedEventArgs e)
        {
            DrawPosition Position = new DrawPosition(TournamentID);
            Position.ShowDialog();
            if (Position.DrawPositions == null)
                return;

            Random Rnd = new Random();
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament Tournament = Context.Tournaments.Single(a => a.ID == TournamentID);
                int Draw = 0;
                foreach (Attendance Entrant in Tournament.Attendances.OrderBy(a => Position.DrawPositions.ContainsKey(a.PlayerID) ? Position.DrawPositions[a.PlayerID] : int.MaxValue).ThenBy(a => Rnd.Next()).ToList())
                    Entrant.Draw = ++Draw;
                Context.SubmitChanges();
            }
            LoadEntrants();
        }

        /// <summary>
        /// Opens the tournament's details (fees, prizes, settings) for editing, then reloads.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            Common.TournamentDetails Details = new Common.TournamentDetails(TournamentID);
            Details.ShowDialog();
            LoadTournament();
        }

        /// <summary>
        /// Refreshes the selected system tab by the method named in its Tag. SelectionChanged also
        /// bubbles up from lists and combos inside the tabs, so only the tab control's own event
        /// counts.
        /// </summary>
        private void tabTournament_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem Tab = tabTournament.SelectedItem as TabItem;
            if (e.OriginalSource != tabTournament || TournamentSystem == null || Tab == null || !(Tab.Tag is string))
                return;

            // GoRefresh overwrites MethodName, so every call gets a new GoParams.
            Session.GoRefresh(new GoParams { MethodName = (string)Tab.Tag, Type = TournamentSystem.GetType(), TournamentSystem = TournamentSystem });
        }
    }
}
