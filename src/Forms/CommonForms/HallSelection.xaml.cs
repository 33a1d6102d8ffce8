/*
 * Shows the caller's list of halls, with the first preselected, and returns the chosen hall's ID
 * in HallID. OK or a double-click on a row both run Save, which reads the ID from the selected
 * row's Tag and closes the window. HallID is null when the window closes any other way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PoolTournament2.Forms.CommonForms
{
    /// <summary>
    /// Interaction logic for HallSelection.xaml
    /// </summary>
    public partial class HallSelection : MahApps.Metro.Controls.MetroWindow
    {
        public long? HallID { get; set; }

        public HallSelection(Data.PoolTournamentDataContext Context, List<Data.Hall> Halls)
        {
            InitializeComponent();

            LoadData(Context, Halls);

            List<Visual> Controls = new List<Visual>();

            Controls.Add(this.btnCancel);
            Controls.Add(this.btnOK);
            Controls.Add(this.tabTable);
            Controls.Add(this.lstSelection);

            Classes.Session.TranslateWindow(this, Controls);
            // Reset after LoadData so that HallID reflects only a confirmed choice.
            HallID = null;
        }

        private void LoadData(Data.PoolTournamentDataContext Context, List<Data.Hall> Halls)
        {
            foreach (Data.Hall Hall in Halls)
            {
                ListViewItem item = new ListViewItem();

                item.Tag = Hall.ID;
                item.Content = Hall.Name.ToString();                
                item.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);

                this.lstSelection.Items.Add(item);

                // Only the first hall added is selected, so the list starts with a selection
                // whenever halls were given.
                if (this.lstSelection.SelectedItem == null)
                {
                    this.lstSelection.SelectedItem = item;
                }
            }
        }

        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Passes null sender and args, which btnOK_Click does not use.
            btnOK_Click(null, null);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        private bool Save()
        {
            if (this.lstSelection.SelectedItem == null)
                return false;

            this.HallID = Convert.ToInt64((this.lstSelection.SelectedItem as ListViewItem).Tag);

            return true;
        }
    }
}
