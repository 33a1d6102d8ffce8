/*
 * Main window that lists one hall's tournaments, series and tables, plus players, teams, seasons
 * and templates, and, for admin accounts, web messages and user accounts, opening a detail form
 * for each row or new entry. Both constructors call FillItems, which opens one data context and,
 * for each grid, rebuilds its columns and reattaches its double-click handler; it also rebuilds
 * the tournament, season and series combo boxes. Every edit and create handler shows its form
 * modally and then calls FillItems again, so the grids match the database after each change. The
 * hall filter and the login line depend on Session.HallID and Session.AccountID, which must name
 * existing rows before the window is built. Other handlers move a tournament to the hall named
 * "Trash", pass the combo selections to Print for result PDFs, and import translations from an
 * Excel sheet into the language tables.
 */
using ExcelDataReader;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Forms.AdministrationForms;
using PoolTournament2.Forms.Common;
using PoolTournament2.Forms.TournamentForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PoolTournament2.Forms
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// MainWindow
        /// </summary>
        public MainWindow()
        {
            // Initialize
            InitializeComponent();

            // Any exception from loading or translating is shown in a message box and the window
            // is still created. An example is Single in FillItems finding no hall or account for
            // the session. The lists filled before the failure stay filled.
            try
            {
                // Fill items
                FillItems();

                // Translate window
                TranslateControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// MainWindow
        /// </summary>
        /// <param name="isAdmin"></param>
        public MainWindow(bool isAdmin)
        {
            // Initialize
            InitializeComponent();

            // The three tabs are removed from the tab control, not destroyed; their fields still
            // point to the TabItem objects, so TranslateControls can still pass them on. Whether
            // messages are loaded in FillItems depends on the account's IsAdmin flag in the
            // database, not on this argument.
            if (!isAdmin)
            {
                // Remove admin tab
                tabControl1.Items.Remove(tabAdministration);

                // Remove messagea tab
                tabControl1.Items.Remove(tabMessages);

                // Remove language tab
                tabControl1.Items.Remove(tabLoadLanguages);
            }

            // Same handling as the parameterless constructor: errors are reported and not
            // rethrown, so the caller always gets a window.
            try
            {
                // Fill items
                FillItems();

                // Translate window
                TranslateControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// TranslateControls
        /// </summary>
        private void TranslateControls()
        {
            // Collects the tab headers, buttons and group boxes that are passed to
            // Session.TranslateWindow together with the window itself. The admin tabs are listed
            // even when the constructor has removed them from the tab control.
            List<Visual> visuals = new List<Visual>();
            visuals.Add(tabAdministration);
            visuals.Add(tabEvaluation);
            visuals.Add(tabLoadLanguages);
            visuals.Add(tabPlayers);
            visuals.Add(tabSeasons);
            visuals.Add(tabSeries);
            visuals.Add(tabTables);
            visuals.Add(tabTeams);
            visuals.Add(tabTemplates);
            visuals.Add(tabTournaments);
            visuals.Add(tabMessages);
            visuals.Add(btnNewPlayer);
            visuals.Add(btnNewSeason);
            visuals.Add(btnNewSerie);
            visuals.Add(btnNewTable);
            visuals.Add(btnNewTeam);
            visuals.Add(btnNewTemplate);
            visuals.Add(btnNewTournament);
            visuals.Add(btnSmazat);
            visuals.Add(btnLanguage);
            visuals.Add(btnNewUser);
            visuals.Add(btnSmazat);
            visuals.Add(btnNewMessage);
            visuals.Add(groupBox1);
            visuals.Add(groupBox2);
            Session.TranslateWindow(this, visuals);
        }

        #region Load items
        /// <summary>
        /// Load tournaments of the current hall (a deleted tournament is moved to the Trash hall,
        /// so it is not listed)
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="result"></param>
        /// <param name="result2"></param>
        private void LoadTournaments(PoolTournamentDataContext dc, out List<BindingData> result, out List<ComboBoxItem> result2)
        {
            // Result
            result = new List<BindingData>();

            // Result combo
            result2 = new List<ComboBoxItem>();
            // Newest first, so the latest tournament is preselected for the tournament PDF.
            var item = from a in dc.Tournaments
                       join b in dc.Series on a.SerieID equals b.ID
                       join c in dc.Seasons on a.SeasonID equals c.ID
                       where a.HallID == Session.HallID
                       orderby a.Date descending, a.Name
                       select new { Name = a.Name, SerieName = b.Name, SeasonName = c.Name, ID = a.ID };
            // Each query row produces one grid entry and one combo item carrying the same ID, so
            // both outputs have the same length and order. The inner joins leave out any
            // tournament whose series or season row is missing.
            foreach (var i in item.ToList())
            {
                // Add item
                BindingData Item = new BindingData();
                // Header, Column2 and Column3 are the three columns FillItems binds for
                // tournaments: tournament name, series name and season name.
                Item.Header = i.Name;
                Item.Column2 = i.SerieName;
                Item.Column3 = i.SeasonName;
                Item.ID = i.ID;
                result.Add(Item);
                Item = null;

                // Add combo
                ComboBoxItem item2 = new ComboBoxItem();
                // Tag carries the tournament ID, which btnTournamentPDF_Click reads back with
                // Convert.ToInt64.
                item2.Content = i.Name;
                item2.Tag = i.ID;
                result2.Add(item2);
                item2 = null;
            }
        }

        /// <summary>
        /// Load players
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        private List<BindingData> LoadPlayers(PoolTournamentDataContext dc)
        {
            // Result
            List<BindingData> result = new List<BindingData>();

            // Players
            var item = from a in dc.Players
                       join b in dc.Clubs on a.ClubID equals b.ID
                       orderby a.Surname, a.Name, b.Name
                       select new { Name = a.Name, Surname = a.Surname, ClubName = b.Name, ID = a.ID };
            // The inner join with Clubs leaves out players without a matching club. Rows are
            // sorted by surname, then first name, then club name.
            foreach (var i in item.ToList())
            {
                // Add
                BindingData Item = new BindingData();
                Item.Header = i.Surname;
                Item.Column2 = i.Name;
                Item.Column3 = i.ClubName;
                // Players.ID is read through .Value, so the column is nullable here; a null ID
                // would throw and end FillItems at this point.
                Item.ID = i.ID.Value;
                result.Add(Item);
                Item = null;
            }

            // Result
            return result;
        }

        /// <summary>
        /// Load teams
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        private List<BindingData> LoadTeams(PoolTournamentDataContext dc)
        {
            // Result
            List<BindingData> result = new List<BindingData>();

            // Teams
            var item = from a in dc.Teams
                       join b in dc.Countries on a.CountryID equals b.ID
                       orderby a.Name, b.Code
                       select new { Name = a.Name, Country = b.Code, ID = a.ID };
            // Joins Countries and shows the country Code in the second column, so teams without a
            // matching country are not listed. Rows are sorted by team name, then country code.
            foreach (var i in item.ToList())
            {
                // Add
                BindingData Item = new BindingData();
                Item.Header = i.Name;
                Item.Column2 = i.Country;
                Item.ID = i.ID.Value;
                result.Add(Item);
                Item = null;
            }

            // Result
            return result;
        }

        /// <summary>
        /// Load seasons
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="result"></param>
        /// <param name="result2"></param>
        private void LoadSeasons(PoolTournamentDataContext dc, out List<BindingData> result, out List<ComboBoxItem> result2)
        {
            // Result
            result = new List<BindingData>();

            // Result combo
            result2 = new List<ComboBoxItem>();
            // Seasons are not filtered by hall and are sorted by Name descending. FillItems
            // selects the first combo item, so the season with the largest Name is preselected;
            // for example, names "A" and "B" put "B" first.
            foreach (var i in dc.Seasons.OrderByDescending(a => a.Name).ToList())
            {
                // Add item
                BindingData Item = new BindingData();
                Item.Header = i.Name.ToString();
                Item.ID = i.ID;
                result.Add(Item);
                Item = null;

                // Add combo
                ComboBoxItem item2 = new ComboBoxItem();
                item2.Content = i.Name.ToString();
                item2.Tag = i.ID;
                result2.Add(item2);
                item2 = null;
            }
        }

        /// <summary>
        /// Load series
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="result"></param>
        /// <param name="result2"></param>
        private void LoadSeries(PoolTournamentDataContext dc, out List<BindingData> result, out List<ComboBoxItem> result2)
        {
            // Result
            result = new List<BindingData>();

            // Result combo
            result2 = new List<ComboBoxItem>();
            // Tournaments, series, templates and tables are filtered to the current hall; players,
            // teams, seasons and messages are not filtered here.
            foreach (var i in dc.Series.Where(a => (a.HallID == Session.HallID)).OrderBy(a => a.Name).ToList())
            {
                // Add item
                BindingData Item = new BindingData();
                // The grid Header and the combo Content both show the series name, and the combo
                // Tag carries the ID that btnSeasonPDF_Click reads.
                Item.Header = i.Name.ToString();
                Item.ID = i.ID;
                result.Add(Item);
                Item = null;

                // Add combo
                ComboBoxItem item2 = new ComboBoxItem();
                item2.Content = i.Name.ToString();
                item2.Tag = i.ID;
                result2.Add(item2);
                item2 = null;
            }
        }

        /// <summary>
        /// LoadTemplates
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        private List<BindingData> LoadTemplates(PoolTournamentDataContext dc)
        {
            // Result
            List<BindingData> result = new List<BindingData>();
            // Only templates of the current hall are loaded, sorted by name. Only Header is
            // filled, which matches the single column FillItems defines for lstTemplates.
            foreach (var i in dc.Templates.Where(a => (a.HallID == Session.HallID)).OrderBy(a => a.Name).ToList())
            {
                // Add item
                BindingData Item = new BindingData();
                Item.Header = i.Name.ToString();
                Item.ID = i.ID;
                result.Add(Item);
                Item = null;
            }

            // Result
            return result;
        }

        /// <summary>
        /// LoadTables
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        private List<BindingData> LoadTables(PoolTournamentDataContext dc)
        {
            // Result
            List<BindingData> result = new List<BindingData>();
            // Only the current hall's tables are loaded, sorted by table number and then by name.
            // The number becomes Header, which FillItems shows under the "#" column.
            foreach (var i in dc.Tables.Where(a => (a.HallID == Session.HallID)).OrderBy(a => a.Number).ThenBy(a => a.Name).ToList())
            {
                // Add
                BindingData Item = new BindingData();
                Item.Header = i.Number.ToString();
                Item.Column2 = i.Name.ToString();
                Item.Column3 = i.Enabled.ToString();
                Item.ID = i.ID.Value;
                result.Add(Item);
                Item = null;
            }

            // Result
            return result;
        }

        /// <summary>
        /// LoadMessages
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        private List<BindingData> LoadMessages(PoolTournamentDataContext dc)
        {
            // Result
            List<BindingData> result = new List<BindingData>();
            // All web messages are loaded, highest ID first. Column2 holds DtCr converted with
            // ToString and shown in the second messages column.
            foreach (var i in dc.WebMessages.OrderByDescending(a => a.ID).ToList())
            {
                // Add
                BindingData Item = new BindingData();
                Item.Header = i.Header.ToString();
                Item.Column2 = i.DtCr.ToString();
                Item.ID = i.ID;
                result.Add(Item);
                Item = null;
            }

            // Result
            return result;
        }
        #endregion

        /// <summary>
        /// FillItems
        /// </summary>
        private void FillItems()
        {
            // Load data
            List<BindingData> Item = null;
            // Every loader uses the single context opened below. The loaders materialize their
            // results with ToList, so the grids keep their rows after the context is disposed at
            // the end of the using block.
            List<ComboBoxItem> Item2 = null;
            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                // Tournaments
                LoadTournaments(dc, out Item, out Item2);

                // Setup tournaments
                lstTournaments.AutoGenerateColumns = false;
                lstTournaments.IsReadOnly = true;
                lstTournaments.ItemsSource = Item;
                // Columns are cleared before being added again because FillItems runs after every
                // detail form closes; without Clear, each refresh would append another set of
                // columns.
                lstTournaments.Columns.Clear();
                lstTournaments.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000057"), Binding = new Binding("Header") });
                lstTournaments.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000055"), Binding = new Binding("Column2") });
                lstTournaments.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000056"), Binding = new Binding("Column3") });
                // Detaching before attaching keeps exactly one handler no matter how often
                // FillItems runs. Otherwise one double-click would open the detail form once for
                // every earlier call.
                lstTournaments.MouseDoubleClick -= itemTournament_MouseDoubleClick;
                lstTournaments.MouseDoubleClick += itemTournament_MouseDoubleClick;

                // Clearing the items also clears the selection. The loop below then selects the
                // first item, which, with the newest-first order of LoadTournaments, is the latest
                // tournament; any earlier user selection is lost on refresh.
                cmbTournament.Items.Clear();
                foreach (ComboBoxItem i in Item2)
                {
                    // Init combobox
                    cmbTournament.Items.Add(i);

                    // SelectedItem is null only until the first item is added, so only the first
                    // item gets selected.
                    if (cmbTournament.SelectedItem == null)
                    {
                        cmbTournament.SelectedItem = i;
                    }
                }
                Item = null;
                Item2 = null;

                // Players
                Item = LoadPlayers(dc);

                // Setup players
                lstPlayers.AutoGenerateColumns = false;
                lstPlayers.IsReadOnly = true;
                lstPlayers.ItemsSource = Item;
                lstPlayers.Columns.Clear();
                lstPlayers.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000058"), Binding = new Binding("Header") });
                lstPlayers.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000059"), Binding = new Binding("Column2") });
                lstPlayers.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000060"), Binding = new Binding("Column3") });
                lstPlayers.MouseDoubleClick -= itemPlayer_MouseDoubleClick;
                lstPlayers.MouseDoubleClick += itemPlayer_MouseDoubleClick;
                Item = null;

                // Seasons
                LoadSeasons(dc, out Item, out Item2);

                // Setup seasons
                lstSeasons.AutoGenerateColumns = false;
                lstSeasons.IsReadOnly = true;
                lstSeasons.ItemsSource = Item;
                lstSeasons.Columns.Clear();
                lstSeasons.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000056"), Binding = new Binding("Header") });
                lstSeasons.MouseDoubleClick -= itemSeason_MouseDoubleClick;
                lstSeasons.MouseDoubleClick += itemSeason_MouseDoubleClick;

                // Same pattern as the tournament combo: the first season in LoadSeasons order
                // becomes selected, and btnSeasonPDF_Click reads that selection.
                cmbSeason.Items.Clear();
                foreach (ComboBoxItem i in Item2)
                {
                    // Init combobox
                    cmbSeason.Items.Add(i);
                    if (cmbSeason.SelectedItem == null)
                    {
                        cmbSeason.SelectedItem = i;
                    }
                }
                Item = null;
                Item2 = null;

                // Series
                LoadSeries(dc, out Item, out Item2);

                // Setup series
                lstSeries.AutoGenerateColumns = false;
                lstSeries.IsReadOnly = true;
                lstSeries.ItemsSource = Item;
                lstSeries.Columns.Clear();
                lstSeries.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000055"), Binding = new Binding("Header") });
                lstSeries.MouseDoubleClick -= itemSerie_MouseDoubleClick;
                lstSeries.MouseDoubleClick += itemSerie_MouseDoubleClick;

                // The series combo is rebuilt the same way, with the first series by name
                // preselected for btnSeasonPDF_Click.
                cmbSerie.Items.Clear();
                foreach (ComboBoxItem i in Item2)
                {
                    // Init combobox
                    cmbSerie.Items.Add(i);
                    if (cmbSerie.SelectedItem == null)
                    {
                        cmbSerie.SelectedItem = i;
                    }
                }
                Item = null;

                // Tables
                Item = LoadTables(dc);

                // Setup tables
                lstTables.AutoGenerateColumns = false;
                lstTables.IsReadOnly = true;
                lstTables.ItemsSource = Item;
                lstTables.Columns.Clear();
                // The table number column gets a literal "#" header instead of a translated
                // string.
                lstTables.Columns.Add(new DataGridTextColumn() { Header = "#", Binding = new Binding("Header") });
                lstTables.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000061"), Binding = new Binding("Column2") });
                lstTables.MouseDoubleClick -= itemTable_MouseDoubleClick;
                lstTables.MouseDoubleClick += itemTable_MouseDoubleClick;
                Item = null;

                // Templates
                Item = LoadTemplates(dc);

                // Setup templates
                lstTemplates.AutoGenerateColumns = false;
                lstTemplates.IsReadOnly = true;
                lstTemplates.ItemsSource = Item;
                lstTemplates.Columns.Clear();
                lstTemplates.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000061"), Binding = new Binding("Header") });
                lstTemplates.MouseDoubleClick -= itemTemplate_MouseDoubleClick;
                lstTemplates.MouseDoubleClick += itemTemplate_MouseDoubleClick;
                Item = null;

                // Teams
                Item = LoadTeams(dc);

                // Setup teams
                lstTeams.AutoGenerateColumns = false;
                lstTeams.IsReadOnly = true;
                lstTeams.ItemsSource = Item;
                lstTeams.Columns.Clear();
                lstTeams.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000061"), Binding = new Binding("Header") });
                lstTeams.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000060"), Binding = new Binding("Column2") });
                lstTeams.MouseDoubleClick -= itemTeam_MouseDoubleClick;
                lstTeams.MouseDoubleClick += itemTeam_MouseDoubleClick;

                // Single throws unless exactly one hall and one account match the session IDs.
                // When called from a constructor, that exception is caught there and the login
                // info below is never set.
                var halls = (from a in dc.Halls where (a.ID == Session.HallID) select a).Single();
                var account = (from a in dc.Accounts where (a.ID == Session.AccountID) select a).Single();
                // Messages load only for an admin account. Otherwise lstMessages keeps its earlier
                // contents, and its tab may already have been removed by the constructor.
                if (account.IsAdmin)
                {
                    Item = LoadMessages(dc);

                    // Setup messages
                    lstMessages.AutoGenerateColumns = false;
                    lstMessages.IsReadOnly = true;
                    lstMessages.ItemsSource = Item;
                    lstMessages.Columns.Clear();
                    lstMessages.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000061"), Binding = new Binding("Header") });
                    lstMessages.Columns.Add(new DataGridTextColumn() { Header = "Datum", Binding = new Binding("Column2") });
                    lstMessages.MouseDoubleClick -= itemMessage_MouseDoubleClick;
                    lstMessages.MouseDoubleClick += itemMessage_MouseDoubleClick;
                }

                // Login info
                stiLoginInfo.Content = Session.GetString("ST0000062") + ": " + account.Surname + " " + account.Name + ", " + Session.GetString("ST0000060") + ": " + halls.Name;
            }
        }

        /// <summary>
        /// itemMessage_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemMessage_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long TableID = 0;
            // With no selected row, the as-cast yields null and reading .ID throws a
            // NullReferenceException. The catch turns that into 0, so nothing opens. The other
            // double-click handlers use the same pattern.
            try
            {
                TableID = (lstMessages.SelectedItem as BindingData).ID;
            }
            catch
            {
                TableID = 0;
            }

            // Open
            if (TableID > 0)
            {
                // Get form
                MessageDetails form = new MessageDetails();

                // Load
                form.LoadData(TableID);

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                // ShowDialog blocks until the message form closes, so this reload runs after any
                // save or delete made in it.
                FillItems();
            }
        }

        /// <summary>
        /// itemTable_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemTable_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long TableID = 0;
            try
            {
                // Reads the selected table's ID; a missing selection leaves 0 through the catch
                // below.
                TableID = (lstTables.SelectedItem as BindingData).ID;
            }
            catch
            {
                TableID = 0;
            }

            // Open
            if (TableID > 0)
            {
                // Get form
                TableDetails form = new TableDetails();

                // Load
                form.LoadData(TableID);
                // The edit header uses a different string code from the one btnNewTable_Click
                // sets, so the same form is labelled for editing or for creating.
                form.tabTable.Header = Session.GetString("ST0000063");

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                FillItems();
            }
        }

        /// <summary>
        /// btnNewTable_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewTable_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            TableDetails form = new TableDetails();
            // Unlike the double-click path, LoadData is not called, so no existing table is passed
            // to the form.
            form.tabTable.Header = Session.GetString("ST0000064");

            // Open
            form.ShowDialog();
            form = null;

            // The lists are reloaded whether or not the user saved anything in the form.
            FillItems();
        }

        /// <summary>
        /// itemSerie_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemSerie_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long SerieID = 0;
            try
            {
                // Reads the selected series ID; lstSeries only holds series of the current hall.
                SerieID = (lstSeries.SelectedItem as BindingData).ID;
            }
            catch
            {
                SerieID = 0;
            }

            // Open
            if (SerieID > 0)
            {
                // Get form
                SerieDetails form = new SerieDetails();

                // Load
                form.LoadData(SerieID);
                // Edit header for an existing series; btnNewSerie_Click sets a different one for a
                // new series.
                form.tabSerie.Header = Session.GetString("ST0000065");

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                FillItems();
            }
        }

        /// <summary>
        /// btnNewSerie_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewSerie_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            SerieDetails form = new SerieDetails();
            // No LoadData call here, which is what separates creating a series from editing one.
            form.tabSerie.Header = Session.GetString("ST0000066");

            // Open
            form.ShowDialog();
            form = null;

            FillItems();
        }

        /// <summary>
        /// itemSeason_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemSeason_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long SeasonID = 0;
            try
            {
                // Reads the selected season ID; seasons are not hall-specific, so any listed
                // season can be opened.
                SeasonID = (lstSeasons.SelectedItem as BindingData).ID;
            }
            catch
            {
                SeasonID = 0;
            }

            // Open
            if (SeasonID > 0)
            {
                // Get form
                SeasonDetails form = new SeasonDetails();

                // Load
                form.LoadData(SeasonID);
                // The edit header is set after LoadData and before the form is shown.
                form.tabSeason.Header = Session.GetString("ST0000067");

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                FillItems();
            }
        }

        /// <summary>
        /// btnNewSeason_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewSeason_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            SeasonDetails form = new SeasonDetails();
            // The create path calls neither LoadData nor any other loading method before
            // ShowDialog.
            form.tabSeason.Header = Session.GetString("ST0000068");

            // Open
            form.ShowDialog();
            form.Close();
            form = null;

            FillItems();
        }

        /// <summary>
        /// itemPlayer_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemPlayer_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long PlayerID = 0;
            try
            {
                // Reads the selected player ID; a missing selection leaves 0 and the form is
                // skipped.
                PlayerID = (lstPlayers.SelectedItem as BindingData).ID;
            }
            catch
            {
                PlayerID = 0;
            }

            // Open
            if (PlayerID > 0)
            {
                // Get form
                PlayerDetails form = new PlayerDetails();

                // Load
                form.LoadData(PlayerID);
                // Edit header for an existing player; btnNewPlayer_Click uses a different string
                // code.
                form.tabPlayer.Header = Session.GetString("ST0000069");

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                FillItems();
            }
        }

        /// <summary>
        /// btnNewPlayer_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewPlayer_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            PlayerDetails form = new PlayerDetails();
            // The create path skips LoadData, then reloads every list after the modal form closes.
            form.tabPlayer.Header = Session.GetString("ST0000070");

            // Open
            form.ShowDialog();
            form.Close();
            form = null;

            FillItems();
        }

        /// <summary>
        /// btnNewTournament_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewTournament_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            TournamentDetails form = new TournamentDetails(null);

            // Open
            form.ShowDialog();
            // ID is read from the form after the dialog has closed. Only a positive value leads on
            // to the tournament form and the reload; otherwise the handler ends without
            // refreshing.
            long? ID = form.ID;
            form = null;

            if ((ID != null) && (ID > 0))
            {
                // Get form
                TournamentForms.TournamentForm Window = new TournamentForms.TournamentForm((long)ID);

                // Open
                Window.ShowDialog();
                Window = null;

                // Fill items again
                FillItems();
            }
        }

        /// <summary>
        /// Reloads the lists, the tournament list among them
        /// </summary>
        public Task RefreshTournamentPanel()
        {
            // Runs synchronously and returns an already completed task, so a caller that awaits it
            // continues once all lists are rebuilt.
            FillItems();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the tournament selected in the list again
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnReloadTournament_Click(object sender, RoutedEventArgs e)
        {
            // Passes null for the event args; itemTournament_MouseDoubleClick never reads e, so
            // this opens whichever tournament is selected in lstTournaments.
            itemTournament_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// itemTournament_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void itemTournament_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long? _TournamentID = null;
            try
            {
                // The ID is nullable here, so a missing selection becomes null instead of 0, and
                // the test below checks both null and non-positive values.
                _TournamentID = (lstTournaments.SelectedItem as BindingData).ID;
            }
            catch
            {
                _TournamentID = null;
            }

            // Open
            if ((_TournamentID != null) && (_TournamentID > 0))
            {
                // The false argument makes the progress dialog non-cancelable. Because the handler
                // is async void, control returns to WPF at this await, and the rest runs once the
                // dialog is shown.
                ProgressDialogController dialogController = await DialogManager.ShowProgressAsync(this, Session.GetString("ST0000071"), "...", false, new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() { AnimateShow = true, AnimateHide = true });

                // Show dialog
                dialogController.SetIndeterminate();
                dialogController.SetMessage("...");
                Thread.Sleep(100);

                // Get form
                TournamentForms.TournamentForm form = new TournamentForms.TournamentForm(((long)_TournamentID));

                Thread.Sleep(100);

                // Hide waiting dialog
                await dialogController.CloseAsync();

                // Open
                form.Show();
                // Show is non-modal, so several tournament windows can be open at once, and the
                // main lists are not reloaded here when one closes.
                form = null;
            }
        }

        /// <summary>
        /// btnNewTemplate_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            TemplateDetails form = new TemplateDetails(null);

            // Open
            form.ShowDialog();
            // The lists reload only when the closed dialog leaves a non-null ID; unlike the
            // tournament path, a zero ID still triggers a reload.
            long? ID = form.ID;

            if (ID != null)
            {
                // Fill items again
                FillItems();
            }
        }

        /// <summary>
        /// itemTemplate_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemTemplate_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long _TemplateID = 0;
            try
            {
                // Reads the selected template ID from lstTemplates, which holds only templates of
                // the current hall.
                _TemplateID = (lstTemplates.SelectedItem as BindingData).ID;
            }
            catch
            {
                _TemplateID = 0;
            }

            // Open
            if (_TemplateID > 0)
            {
                // Get form
                TemplateDetails form = new TemplateDetails(_TemplateID);
                // TemplateDetails gets the ID through its constructor instead of LoadData, and the
                // header is set once the form exists.
                form.tabTemplate.Header = Session.GetString("ST0000188");

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                FillItems();
            }
        }

        /// <summary>
        /// btnNewTeam_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewTeam_Click(object sender, RoutedEventArgs e)
        {
            // Get form
            TeamDetails form = new TeamDetails();
            form.tabTeam.Header = Session.GetString("ST0000185");
            // Passing null is what separates this create path from itemTeam_MouseDoubleClick,
            // which passes the selected team ID.
            form.LoadData(null);

            // Open
            form.ShowDialog();
            form.Close();
            form = null;

            FillItems();
        }

        /// <summary>
        /// itemTeam_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemTeam_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Get ID
            long _TeamID = 0;
            try
            {
                // Reads the selected team ID; a missing selection leaves 0 and nothing opens.
                _TeamID = (lstTeams.SelectedItem as BindingData).ID;
            }
            catch
            {
                _TeamID = 0;
            }

            // Open
            if (_TeamID > 0)
            {
                // Get form
                TeamDetails form = new TeamDetails();

                // Load
                form.LoadData(_TeamID);
                // The edit header is set after LoadData, the same order the other edit handlers
                // use.
                form.tabTeam.Header = Session.GetString("ST0000189");

                // Open
                form.ShowDialog();
                form.Close();
                form = null;

                FillItems();
            }
        }
        
        /// <summary>
        /// tabAdministration_Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabAdministration_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires once; the user forms reload the list when they close.
            RefreshUsers();
        }

        /// <summary>
        /// RefreshUsers
        /// </summary>
        private void RefreshUsers()
        {
            // Setup users
            lstUsers.AutoGenerateColumns = false;
            // The users list is not part of FillItems. It has its own context inside LoadUsers and
            // is rebuilt only here, after each user form closes.
            lstUsers.IsReadOnly = true;
            lstUsers.ItemsSource = LoadUsers();
            lstUsers.Columns.Clear();
            lstUsers.Columns.Add(new DataGridTextColumn() { Header = Session.GetString("ST0000061"), Binding = new Binding("Header") });
            // Detach-then-attach keeps a single handler, since RefreshUsers runs after every user
            // form.
            lstUsers.MouseDoubleClick -= userItem_MouseDoubleClick;
            lstUsers.MouseDoubleClick += userItem_MouseDoubleClick;
        }

        /// <summary>
        /// LoadUsers
        /// </summary>
        /// <returns></returns>
        private List<BindingData> LoadUsers()
        {
            // Result
            List<BindingData> Result = new List<BindingData>();

            // Loads all accounts with no hall filter, sorted by first name. Header joins login and
            // full name; for example, login "L", name "N" and surname "S" give "L - N S".
            using (var dc = new PoolTournamentDataContext())
            {
                // Load
                foreach (var i in dc.Accounts.OrderBy(a => a.Name).ToList())
                {
                    var Item = new BindingData();
                    Item.Header = i.Login + " - " + i.Name.ToString() + " " + i.Surname;
                    Item.ID = i.ID;

                    // Add item
                    Result.Add(Item);
                }
            }

            // Result
            return Result;
        }

        /// <summary>
        /// NewUserButtonClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewUserButtonClick(object sender, RoutedEventArgs e)
        {
            // Get the form
            UserDetails form = new UserDetails();

            // Show form
            form.ShowDialog();

            // Refresh
            RefreshUsers();
        }

        /// <summary>
        /// userItem_MouseDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            long ID = 0;
            try
            {
                // Reads the account ID of the selected row; with no row selected it ends up as 0,
                // and no form opens.
                ID = (lstUsers.SelectedItem as BindingData).ID;
            }
            catch
            {
                ID = 0;
            }

            // RefreshUsers below runs even when no form opened, so a double-click on empty space
            // still rebuilds the list.
            if (ID > 0)
            {
                // Get the form
                UserDetails form = new UserDetails(ID);

                // Show form
                form.ShowDialog();
            }

            // Refresh
            RefreshUsers();
        }

        /// <summary>
        /// btnTournamentPDF_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTournamentPDF_Click(object sender, RoutedEventArgs e)
        {
            long TournamentID = 0;

            try
            {
                // Convert.ToInt64 accepts whichever numeric type LoadTournaments stored in Tag.
                // With no selection, the as-cast gives null, and the exception leaves 0, so Print
                // is not called.
                TournamentID = System.Convert.ToInt64((cmbTournament.SelectedItem as ComboBoxItem).Tag);
            }
            catch
            {
                TournamentID = 0;
            }

            if (TournamentID > 0)
            {
                Print print = new Print();
                print.PdfTournamentResult(TournamentID);
            }
        }

        /// <summary>
        /// btnSeasonPDF_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSeasonPDF_Click(object sender, RoutedEventArgs e)
        {
            long SerieID = 0;
            long SeasonID = 0;

            try
            {
                // Both combos need a selection. If either read fails, both IDs are reset to 0 and
                // nothing is printed, even if the other combo was valid.
                SerieID = System.Convert.ToInt64((cmbSerie.SelectedItem as ComboBoxItem).Tag);
                SeasonID = System.Convert.ToInt64((cmbSeason.SelectedItem as ComboBoxItem).Tag);
            }
            catch
            {
                SerieID = 0;
                SeasonID = 0;
            }

            if ((SerieID > 0) && (SeasonID > 0))
            {
                Print print = new Print();
                // The series from cmbSerie and the season from cmbSeason are passed together to
                // one Print call.
                print.PdfSerieResult(SerieID, SeasonID);
            }
        }

        /// <summary>
        /// btnSmazat_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnSmazat_Click(object sender, RoutedEventArgs e)
        {
            // Controll
            if (sender is Button)
            {
                // Delete
                if ((sender as Button).Name == "btnSmazat")
                {
                    // Check
                    if (lstTournaments.SelectedItem != null)
                    {
                        // The handler acts only when the sender is the Button named btnSmazat,
                        // checked by its Name above.
                        long? TournamentID = null;
                        try
                        {
                            TournamentID = (lstTournaments.SelectedItem as BindingData).ID;
                        }
                        catch
                        {
                            TournamentID = null;
                        }

                        // Ask user
                        MessageDialogResult result = await DialogManager.ShowMessageAsync(this, Session.GetString("ST0000190"), Session.GetString("ST0000097"), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings() { AnimateHide = true, AnimateShow = true, AffirmativeButtonText = Session.GetString("ST0000199"), NegativeButtonText = Session.GetString("ST0000200") });
                        // Only the affirmative answer continues; the negative answer leaves the
                        // tournament untouched.
                        if (result == MessageDialogResult.Affirmative)
                        {
                            if (TournamentID != null)
                            {
                                // Move to trash
                                try
                                {
                                    using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
                                    {
                                        // Failures here are swallowed by the empty catch below,
                                        // and SubmitChanges is skipped, so the tournament stays
                                        // unchanged and listed. Single throws if the ID no longer
                                        // exists or if the hall named "Trash" is missing or not
                                        // unique. FirstOrDefault gives null when that hall has no
                                        // series, so serie.ID throws.
                                        var tournament = dc.Tournaments.Single(a => a.ID == TournamentID);
                                        var hall = dc.Halls.Single(a => a.Name == "Trash");
                                        var serie = hall.Series.FirstOrDefault();
                                        // Both the hall and the series are switched to those of
                                        // the Trash hall before SubmitChanges writes the change.
                                        tournament.HallID = hall.ID;
                                        tournament.SerieID = serie.ID;
                                        dc.SubmitChanges();

                                        // Remove from the list
                                        (lstTournaments.ItemsSource as List<BindingData>).Remove(lstTournaments.SelectedItem as BindingData);
                                        // Removing from the bound List raises no change
                                        // notification, so Items.Refresh is needed for the grid to
                                        // drop the row without a full FillItems. cmbTournament
                                        // still shows the tournament until the next FillItems.
                                        lstTournaments.Items.Refresh();

                                        // Clean
                                        tournament = null;
                                        hall = null;
                                        serie = null;
                                    }
                                }
                                catch { }
                            }
                        }

                        TournamentID = null;
                    }
                    else
                    {
                        // Nothing selected
                        MessageDialogResult result = await DialogManager.ShowMessageAsync(this, "PoolTournament v2.0", Session.GetString("ST0000191"), MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
                    }
                }
            }
        }

        #region Load languages
        /// <summary>
        /// button_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = ".xlsx";
            // Only .xlsx files are offered, and the sheet is read with the OpenXml reader below.
            dialog.Filter = "Excel Files (.xlsx)|*.xlsx";
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    DataSet result;
                    using (FileStream streem = File.Open(dialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(streem);
                        result = excelReader.AsDataSet(true);

                        // Only the first sheet is used. It must have at least one row and at least
                        // three columns; otherwise nothing is imported.
                        if ((result.Tables[0].Rows.Count >= 1) && (!(result.Tables[0].Columns.Count < 3)))
                        {
                            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
                            {
                                // Languages
                                List<Language> _Languages = dc.Languages.ToList();
                                // Languages, string codes and translations are each read once into
                                // memory and looked up there. The inserts and updates are written
                                // only by the single SubmitChanges after the loops, so an
                                // exception before it saves none of them.
                                List<StringCode> _StringCodes = dc.StringCodes.ToList();
                                List<LanguageString> _LanguageStrings = dc.LanguageStrings.ToList();

                                // Check languages in the table
                                foreach (DataColumn Column in result.Tables[0].Columns)
                                {
                                    // Code and Meaning are not language
                                    if (!((Column.Caption.ToUpper().StartsWith("CODE")) || (Column.Caption.ToUpper().StartsWith("MEANING"))))
                                    {
                                        // A column whose caption does not start with CODE or
                                        // MEANING, ignoring case, is a language column written as
                                        // code/description. For example, "de/Deutsch" creates a
                                        // Language with code "de" and description "Deutsch" if
                                        // none exists. A caption without '/' makes index 1 throw,
                                        // and the outer catch reports it.
                                        if (_Languages.Where(a => a.Code == Column.Caption.Split('/')[0]).SingleOrDefault() == null)
                                        {
                                            // We have to add new language
                                            Language Language = new Language();
                                            Language.Code = Column.Caption.Split('/')[0];
                                            Language.Description = Column.Caption.Split('/')[1];
                                            dc.Languages.InsertOnSubmit(Language);
                                            // The new language is appended to the in-memory list
                                            // so that the row loop below finds it by code before
                                            // it has been saved.
                                            _Languages.Add(Language);
                                        }
                                    }
                                }

                                foreach (DataRow Row in result.Tables[0].Rows)
                                {
                                    // Rows with an empty third cell are skipped. Column 0 gives
                                    // the code, and a code not yet stored becomes a new StringCode
                                    // with the third cell as its default string.
                                    if (Row[2].ToString() != string.Empty)
                                    {
                                        // New code
                                        StringCode StringCode = _StringCodes.Where(a => a.Code == Row[0].ToString()).SingleOrDefault();

                                        if (StringCode == null)
                                        {
                                            StringCode = new StringCode();
                                            StringCode.Code = Row[0].ToString();
                                            StringCode.DefaultString = Row[2].ToString();
                                            dc.StringCodes.InsertOnSubmit(StringCode);
                                        }

                                        // Check languages in the table
                                        for (int i = 2; i < result.Tables[0].Columns.Count; i++)
                                        {
                                            // Each non-empty cell from index 2 on needs a language
                                            // whose code equals the part of its column caption
                                            // before '/'. Otherwise Single throws, and the import
                                            // stops through the outer catch.
                                            if (!string.IsNullOrEmpty(Row[i].ToString()))
                                            {
                                                // Add translation
                                                var Lang = _Languages.Where(a => a.Code == result.Tables[0].Columns[i].Caption.Split('/')[0].ToString()).Single();
                                                // Rows created in this run still have ID 0, so when
                                                // either ID is 0 a new translation is inserted
                                                // without searching. Only when both IDs exist is an
                                                // existing pair looked up and, if found, its
                                                // Translation overwritten. For example, language 3
                                                // with a new code inserts; language 3 with code 17
                                                // already translated updates.
                                                if (!((Lang.ID != 0) && (StringCode.ID != 0)) || (_LanguageStrings.Where(a => (a.LanguageID == Lang.ID) && (a.StringCodeID == StringCode.ID)).SingleOrDefault() == null))
                                                {
                                                    // New string translation
                                                    LanguageString LanguageString = new LanguageString();
                                                    // Setting the navigation properties instead of the
                                                    // ID columns lets LINQ to SQL link this translation
                                                    // to a language or code inserted in the same
                                                    // SubmitChanges.
                                                    LanguageString.Language = Lang;
                                                    LanguageString.StringCode = StringCode;
                                                    LanguageString.Translation = Row[i].ToString();
                                                    dc.LanguageStrings.InsertOnSubmit(LanguageString);
                                                }
                                                else
                                                {
                                                    // Replace string translation
                                                    var LanguageString = _LanguageStrings.Where(a => (a.LanguageID == Lang.ID) && (a.StringCodeID == StringCode.ID)).SingleOrDefault();
                                                    LanguageString.Translation = Row[i].ToString();
                                                }
                                            }
                                        }
                                    }
                                }

                                // Save all
                                dc.SubmitChanges();

                                // Close
                                excelReader.Close();
                                // Once everything is saved, the reader and stream are closed, and
                                // the active Session.Language is reloaded through
                                // Session.LoadLanguage.
                                streem.Close();

                                // Refresh
                                Session.LoadLanguage(Session.Language);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // ShowMessageAsync is not awaited, and the return stops the success message
                    // below from also appearing after an error.
                    DialogManager.ShowMessageAsync(this, "PoolTournament v2.0", Session.GetString("ST0000038") + ": " + ex.Message, MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
                    return;
                }
                // This message also appears when the sheet failed the row and column check and
                // nothing was imported.
                DialogManager.ShowMessageAsync(this, "PoolTournament v2.0", Session.GetString("ST0000037"), MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
            }
        }
        #endregion

        #region Messages
        /// <summary>
        /// btnNewMessage_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewMessage_Click(object sender, RoutedEventArgs e)
        {
            // Send message
            MessageDetails form = new MessageDetails();
            // The form is shown without loading an existing message. FillItems then reloads every
            // list, including messages when the account is an admin.
            form.ShowDialog();

            // Refresh
            FillItems();
        }
        #endregion
    }
}
