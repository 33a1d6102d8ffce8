/*
 * Lets the user pick one Sys from a supplied list. Each entry is shown with its player range and
 * tagged with its ID. On OK or on a double-click, the tag of the selected item is mapped back to
 * the matching object in the original list, and that object is exposed through Selected before the
 * window closes. Selected stays null if the window closes without a successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;
using PoolTournament2.Data;
using PoolTournament2.Classes;

namespace PoolTournament2.Forms.TournamentForms
{
    /// <summary>
    /// Interaction logic for SystemSelection.xaml
    /// </summary>
    public partial class SystemSelection : MetroWindow
    {
        /// <summary>
        /// Kept so that Save can resolve the selected item's ID tag back to its object.
        /// </summary>
        private List<Sys> FullList = null;
        public Sys Selected { get; set; }
        public SystemSelection(List<Sys> SystemList)
        {
            InitializeComponent();
            FullList = SystemList;
            List<System.Windows.Media.Visual> vList = new List<Visual>();
            vList.Add(tabSystem);
            vList.Add(lstSelection);
            vList.Add(btnCancel);
            vList.Add(btnOK);
            Session.TranslateWindow(this, vList);
            foreach (Sys s in SystemList)
            {
                ListViewItem item = new ListViewItem();
                // For example, a Sys named "Swiss" with 4 and 16 players shows as "Swiss(4 - 16 "
                // followed by the translated string and ")".
                item.Content = s.Name + "(" + s.MinPlayers.ToString() + " - " + s.MaxPlayers.ToString() + " " + Session.GetString("ST0000111") + ")";
                item.Tag = s.ID;
                item.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);
                lstSelection.Items.Add(item);
                item = null;
            }

            Selected = null;
        }

        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click goes through the OK handler, so the same checks apply and the window
            // closes only on a successful save.
            btnOK_Click(null, null);
        }

        private bool Save()
        {
            // With nothing selected, the save fails and the dialog stays open.
            if (lstSelection.SelectedItem == null)
                return false;
            try
            {
                long ID = Convert.ToInt64((lstSelection.SelectedItem as ListViewItem).Tag);
                // Single throws when no entry, or more than one entry, has this ID; the catch
                // turns that into a failed save.
                Selected = (from sys in FullList where sys.ID == ID select sys).Single();
            }
            catch
            {
                return false;
            }
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }
    }
}
