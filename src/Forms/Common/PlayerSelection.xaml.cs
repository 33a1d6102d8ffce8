/*
 * Lets the user pick one player from all players in the database, narrowed by country and club
 * filters and located by typing search words. LoadData reads the players once into PlayerList.
 * FilterItems rebuilds the list view from it whenever a filter changes, while the text box only
 * moves the selection within what is shown. Each list item keeps its PlayerInfo in Tag, which Save
 * copies to SelectedPlayer; the caller reads that field after the dialog closes and treats null as
 * no choice.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    public partial class PlayerSelection : MetroWindow
    {
        List<PlayerInfo> PlayerList;

        public PlayerInfo SelectedPlayer = null;

        public PlayerSelection()
        {
            InitializeComponent();
            LoadData();
            txtWrite.Focus();

            // translate
            List<Visual> v = new List<Visual>();
            v.Add(tabPlayer);
            v.Add(btnCancel);
            v.Add(btnOK);
            v.Add(label1);
            v.Add(label2);
            v.Add(label3);
            v.Add(lstSelection);
            Session.TranslateWindow(this, v);
        }

        /// <summary>
        /// Loads every player with club and country, and fills both filters with a first item
        /// that does not filter (null Tag) followed by one item per country or club.
        /// </summary>
        private void LoadData()
        {
            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                // ToList runs the query inside the using block, so PlayerList stays usable after
                // the context is disposed.
                PlayerList = (from a in context.Players
                              orderby a.Surname, a.Name
                              select new PlayerInfo { ID = a.ID, Name = a.Name, Surname = a.Surname, ClubID = a.ClubID, ClubName = a.Club.Name, CountryID = a.Club.CountryID, CountryCode = a.Club.Country.Code, CountryName = a.Club.Country.Description }).ToList();

                cmbCountry.Items.Add(new ComboBoxItem() { Content = "*", Tag = null });
                foreach (Country Country in (from a in context.Countries orderby a.Description select a).ToList())
                {
                    cmbCountry.Items.Add(new ComboBoxItem() { Content = Country.Code + " - " + Country.Description, Tag = Country.ID });
                }

                cmbClub.Items.Add(new ComboBoxItem() { Content = "*", Tag = null });
                foreach (Club Club in (from a in context.Clubs orderby a.Name select a).ToList())
                {
                    cmbClub.Items.Add(new ComboBoxItem() { Content = Club.Name + " (" + Club.Country.Code + ")", Tag = Club.ID });
                }
            }
            // The selections are set before the handlers are attached. Otherwise, setting the
            // country index would run FilterItems while the club box still has no selected item,
            // and its Tag lookup would fail on null.
            cmbCountry.SelectedIndex = 0;
            cmbClub.SelectedIndex = 0;
            cmbCountry.SelectionChanged += cmb_SelectionChanged;
            cmbClub.SelectionChanged += cmb_SelectionChanged;
            FilterItems();
        }

        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Reuses the OK path with null arguments, which works because that handler does not
            // read them.
            btnOK_Click(null, null);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                this.Close();
            }
        }

        private bool Save()
        {
            // With nothing selected, the dialog stays open and SelectedPlayer keeps its previous
            // value.
            if (lstSelection.SelectedItem != null)
            {
                SelectedPlayer = (lstSelection.SelectedItem as ListViewItem).Tag as PlayerInfo;
                return true;
            }
            return false;
        }

        private void cmb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterItems();
        }

        private void FilterItems()
        {
            lstSelection.Items.Clear();
            foreach (PlayerInfo info in PlayerList)
            {
                // A null Tag is the "*" entry and lets every player through; otherwise the
                // player's club ID and country ID must equal the chosen entries.
                if (((cmbClub.SelectedItem as ComboBoxItem).Tag == null || ((cmbClub.SelectedItem as ComboBoxItem).Tag as long?).Value == info.ClubID) &&
                    ((cmbCountry.SelectedItem as ComboBoxItem).Tag == null || ((cmbCountry.SelectedItem as ComboBoxItem).Tag as long?).Value == info.CountryID))
                {
                    ListViewItem item = new ListViewItem();
                    // This text is what txtWrite_TextChanged searches, so club names match as well
                    // as player names.
                    item.Content = info.Surname + " " + info.Name + " (" + info.ClubName + ")";
                    item.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);
                    item.Tag = info;
                    lstSelection.Items.Add(item);
                }
            }
        }

        private void txtWrite_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing first leaves nothing selected when no item matches.
            lstSelection.SelectedItem = null;

            // Every space-separated word must occur in the item text, ignoring case, so "smi jo"
            // selects "Smith John (Club)". An empty box yields one empty word, which every item
            // contains, so the first item is selected.
            string[] Searches = (sender as TextBox).Text.Split(' ');
            foreach (ListViewItem item in lstSelection.Items)
            {
                bool Match = true;
                foreach (string Search in Searches)
                {
                    if (!item.Content.ToString().ToUpper().Contains(Search.ToUpper()))
                    {
                        Match = false;
                    }
                }

                if (Match)
                {
                    lstSelection.SelectedItem = item;
                    lstSelection.ScrollIntoView(item);
                    // Only the first match in display order is selected.
                    break;
                }
            }
        }
    }
}
