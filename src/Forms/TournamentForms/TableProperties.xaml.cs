/*
 * Shows a dialog where the user enters table-group and knockout settings for a tournament and
 * picks a knockout system from those under the tournament's system. The constructor translates the
 * listed controls and fills the system combo box. Choosing a system pre-fills the advance count
 * with that system's maximum. OK runs Save, which parses each box in turn into the public fields,
 * and the window closes only when every value passes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PoolTournament2.Data;
using PoolTournament2.Classes;

namespace PoolTournament2.Forms.TournamentForms
{
    /// <summary>
    /// Interaction logic for TableProperties.xaml
    /// </summary>
    public partial class TableProperties : MahApps.Metro.Controls.MetroWindow
    {
        #region VARIABLES

        /// <summary>
        /// These public fields hold the dialog's results and stay null until Save reaches them;
        /// when Save fails partway, fields parsed before the failing box keep their new values.
        /// </summary>
        public short? _tableGroupsCount = null;
        public short? _tableGroupsTarget = null;

        public Sys _koSystem = null;
        public short? _advancePlayers = null;
        public short? _koTarget = null;
        public short? _koQfTarget = null;
        public short? _koSfTarget = null;
        public short? _koFTarget = null;
        #endregion

        public TableProperties(PoolTournament2.Data.PoolTournamentDataContext Context, Tournament Tournament)
        {
            this.InitializeComponent();

            // These controls are handed to Session.TranslateWindow together with the window; the
            // input boxes and the combo box are not in the list.
            var _Controls = new System.Collections.Generic.List<System.Windows.Media.Visual>();
            _Controls.Add(tabPlayer);
            _Controls.Add(label1);
            _Controls.Add(label2);
            _Controls.Add(label3);
            _Controls.Add(label4);
            _Controls.Add(label5);
            _Controls.Add(label6);
            _Controls.Add(label7);
            _Controls.Add(label8);
            _Controls.Add(btnCancel);
            _Controls.Add(btnOK);
            Classes.Session.TranslateWindow(this, _Controls);

            this.LoadData(Context, Tournament);
        }

        private void LoadData(PoolTournament2.Data.PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Only systems whose ParentSysID equals the tournament's SystemID are offered, sorted
            // by ClassName; the Sys object is stored in each item's Tag so the selection handler
            // and Save can read it back.
            var _list = Context.Systems.Where(a => a.ParentSysID == Tournament.SystemID).OrderBy(a => a.ClassName).ToList();
            foreach (var _item in _list)
            {
                var _comboboxitem = new ComboBoxItem();
                _comboboxitem.Content = _item.Name;
                _comboboxitem.Tag = _item;
                this.cmbSystem.Items.Add(_comboboxitem);

                // The first item added becomes the selection, so a non-empty list always starts
                // with a system chosen; an empty list leaves nothing selected.
                if (this.cmbSystem.SelectedItem == null) { this.cmbSystem.SelectedItem = _comboboxitem; }
                _comboboxitem = null;
            }
            _list = null;
        }

        private void cmbSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sets the advance count to the chosen system's MaxPlayers as a default on every
            // selection change, overwriting any value the user typed.
            txtAdvancePlayers.Text = ((cmbSystem.SelectedItem as ComboBoxItem).Tag as Sys).MaxPlayers.ToString();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // A failed Save leaves the window open with the error label visible and focus on the
            // offending box.
            if (this.Save())
            {
                this.Close();
            }
        }

        /// <summary>
        /// Validates the boxes top to bottom and stops at the first bad one. Convert.ToInt16 throws
        /// on non-numeric text or on values outside -32768..32767, and each range check throws by
        /// hand. Both kinds of failure land in the same catch, which selects and focuses the box,
        /// shows a message and returns false.
        /// </summary>
        private bool Save()
        {
            try
            {
                _tableGroupsCount = Convert.ToInt16(txtGroupCount.Text);
                // The group count must be at least 1: "0" is rejected and "3" is accepted.
                if (_tableGroupsCount <= 0) { throw new Exception(); }
            }
            catch
            {
                txtGroupCount.SelectAll();
                txtGroupCount.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé číslo větší než 0.";
                return false;
            }
            try
            {
                _tableGroupsTarget = Convert.ToInt16(txtGroupTarget.Text);
                // This target and the knockout targets below may be 0; only negative numbers are
                // rejected.
                if (_tableGroupsTarget < 0) { throw new Exception(); }
            }
            catch
            {
                txtGroupTarget.SelectAll();
                txtGroupTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé kladné číslo.";
                return false;
            }

            try
            {
                _koSystem = (cmbSystem.SelectedItem as ComboBoxItem).Tag as Sys;
                if (_koSystem == null) { throw new Exception(); }
            }
            catch
            {
                txtGroupCount.SelectAll();
                txtGroupCount.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vyberte systém ze seznamu.";
                return false;
            }

            try
            {
                // The count is accepted only within the selected system's MinPlayers..MaxPlayers,
                // both ends included; with bounds 4 and 16, "16" passes and "20" fails, and the
                // message names both bounds.
                _advancePlayers = Convert.ToInt16(txtAdvancePlayers.Text);
                if ((_advancePlayers < ((cmbSystem.SelectedItem as ComboBoxItem).Tag as Sys).MinPlayers) || (_advancePlayers > ((cmbSystem.SelectedItem as ComboBoxItem).Tag as Sys).MaxPlayers)) { throw new Exception(); }
            }
            catch
            {
                txtAdvancePlayers.SelectAll();
                txtAdvancePlayers.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé číslo mezi " + ((cmbSystem.SelectedItem as ComboBoxItem).Tag as Sys).MinPlayers + " a " + ((cmbSystem.SelectedItem as ComboBoxItem).Tag as Sys).MaxPlayers + ".";
                return false;
            }
            try
            {
                _koTarget = Convert.ToInt16(txtKoTarget.Text);
                if (_koTarget < 0) { throw new Exception(); }
            }
            catch
            {
                txtKoTarget.SelectAll();
                txtKoTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé kladné číslo.";
                return false;
            }
            try
            {
                _koQfTarget = Convert.ToInt16(txtQfTarget.Text);
                if (_koQfTarget < 0) { throw new Exception(); }
            }
            catch
            {
                txtQfTarget.SelectAll();
                txtQfTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé kladné číslo.";
                return false;
            }
            try
            {
                _koSfTarget = Convert.ToInt16(txtSfTarget.Text);
                if (_koSfTarget < 0) { throw new Exception(); }
            }
            catch
            {
                txtSfTarget.SelectAll();
                txtSfTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé kladné číslo.";
                return false;
            }
            try
            {
                _koFTarget = Convert.ToInt16(txtFTarget.Text);
                if (_koFTarget < 0) { throw new Exception(); }
            }
            catch
            {
                txtFTarget.SelectAll();
                txtFTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = "Vepište celé kladné číslo.";
                return false;
            }
            // Reached only when all eight result fields have been set and every check passed.
            return true;
        }
    }
}
