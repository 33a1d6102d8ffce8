/*
 * Lets the user pick a free, enabled table in a hall and returns its ID in TableID. LoadData lists
 * the hall's enabled tables minus those used by the tournament's matches with status code "P". OK
 * or a double-click runs Save, which closes the window only when a row is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Collections.Generic;
using PoolTournament2.Data;
using PoolTournament2.Classes;

namespace PoolTournament2.Forms.TournamentForms
{
    /// <summary>
    /// Interaction logic for TableSelection.xaml
    /// </summary>
    public partial class TableSelection : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Stays null until Save succeeds; afterwards it holds the ID of the chosen table.
        /// </summary>
        public Nullable<Int64> TableID { set; get; }

        public TableSelection(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament)
        {
            this.InitializeComponent();

            var _Controls = new System.Collections.Generic.List<System.Windows.Media.Visual>();
            _Controls.Add(tabTable);
            _Controls.Add(lstSelection);
            _Controls.Add(btnCancel);
            _Controls.Add(btnOK);
            Classes.Session.TranslateWindow(this, _Controls);

            // This constructor uses the session's current hall and translates the window; the
            // overload below takes the hall explicitly and skips translation.
            this.LoadData(Context, Tournament, Session.HallID);

            this.TableID = null;
        }

        public TableSelection(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament, long HallID)
        {
            this.InitializeComponent();

            this.LoadData(Context, Tournament, HallID);

            this.TableID = null;
        }

        private void LoadData(PoolTournament2.Data.PoolTournamentDataContext Context, Tournament Tournament, long HallID)
        {
            // Matches with status code "P" mark their tables as taken for this tournament.
            var _occupiedTables = Tournament.Matches.Where(a => a.Status.Code == "P").ToList();

            var _tablesList = Context.Tables.Where(a => a.HallID == HallID && a.Enabled == true).ToList();
            foreach (PoolTournament2.Data.Table _table in _tablesList)
            {
                var _isok = true;
                foreach (Match _occupiedTable in _occupiedTables)
                {
                    // A table used by any such match is left out; the inner loop stops at the
                    // first match found.
                    if (_occupiedTable.Table == _table) { _isok = false; break; }
                }

                if (_isok)
                {
                    var _item = new ListViewItem();
                    // The Tag holds only the ID, which Save converts back to Int64; for example,
                    // table 5 named Left is shown as "#5 - Left".
                    _item.Tag = _table.ID;
                    _item.Content = "#" + _table.Number.ToString() + " - " + _table.Name;
                    _item.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);
                    this.lstSelection.Items.Add(_item);

                    if (this.lstSelection.SelectedItem == null)
                    {
                        this.lstSelection.SelectedItem = _item;
                    }
                }
            }
        }

        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a row goes through the same Save-and-close path as the OK button.
            btnOK_Click(null, null);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Save())
            {
                this.Close();
            }
        }

        private bool Save()
        {
            // With no free tables nothing is selected, so Save returns false and the window stays
            // open with TableID still null.
            if (this.lstSelection.SelectedItem == null) { return false; }
            else
            {
                this.TableID = Convert.ToInt64((lstSelection.SelectedItem as ListViewItem).Tag);
                return true;
            }
        }
    }
}
