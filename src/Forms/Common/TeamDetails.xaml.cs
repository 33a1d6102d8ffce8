/*
 * Edits a team's name, country and member list and saves them, keeping member lists as separate
 * versions instead of changing an existing list's members. The caller creates the window and then
 * calls LoadData with a team ID, or null for a new team, and TeamID keeps that choice for Save.
 * Players are added through the PlayerSelection dialog, and each list item holds the player ID in
 * Tag. Save switches off every list of the team and then activates either its newest list, when
 * that list has the same players, or a new list built from the current items.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    public partial class TeamDetails : MetroWindow
    {
        public long? TeamID { get; set; }

        public TeamDetails()
        {
            InitializeComponent();

            // translate
            List<Visual> v = new List<Visual>();
            v.Add(btnOK);
            v.Add(btnCancel);
            v.Add(label2);
            v.Add(tabTeam);
            v.Add(label1);
            v.Add(btnAddPlayer);
            v.Add(btnRemovePlayer);
            v.Add(lstPlayers);
            Session.TranslateWindow(this, v);
        }

        /// <summary>
        /// Fills the name, the countries and the members of the team's active list. Null
        /// prepares a new team with the session's country.
        /// </summary>
        public void LoadData(long? TeamID)
        {
            this.TeamID = TeamID;
            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                // Single throws when the ID matches no team; a null ID means a new team, with the
                // session's country preselected.
                Team Team = TeamID.HasValue ? context.Teams.Where(a => a.ID == TeamID.Value).Single() : null;
                long CountryID = Team != null ? Team.CountryID : Session.CountryID;

                foreach (Country Country in (from a in context.Countries orderby a.Description select a).ToList())
                {
                    ComboBoxItem Item = new ComboBoxItem();
                    Item.Content = Country.Code + " - " + Country.Description;
                    Item.Tag = Country.ID;
                    comboBox1.Items.Add(Item);
                    // Only the matching country is preselected; if none matches, nothing is
                    // selected and Save refuses until the user chooses one.
                    if (Country.ID == CountryID)
                    {
                        comboBox1.SelectedItem = Item;
                    }
                }

                if (Team != null)
                {
                    txtName.Text = Team.Name;
                    // Only the first active list is shown, and a team without one opens with an
                    // empty member list.
                    TeamList TeamList = Team.TeamLists.Where(a => a.Active).FirstOrDefault();
                    if (TeamList != null)
                    {
                        foreach (TeamListMember Member in TeamList.TeamListMembers.ToList())
                        {
                            ListViewItem item = new ListViewItem();
                            item.Tag = Member.PlayerID.Value;
                            item.Content = Member.Player.Surname + " " + Member.Player.Name + " (" + Member.Player.Club.Name + ")";
                            lstPlayers.Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog is modal, so SelectedPlayer is read only after it closes; null means nothing
        /// was chosen.
        /// </summary>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            PlayerSelection dialog = new PlayerSelection();
            dialog.ShowDialog();
            if (dialog.SelectedPlayer != null)
            {
                bool exists = false;
                foreach (ListViewItem item in lstPlayers.Items)
                {
                    // Compares IDs instead of list items, so picking a player already in the list
                    // adds nothing.
                    if (dialog.SelectedPlayer.ID == Convert.ToInt64(item.Tag))
                    {
                        exists = true;
                    }
                }

                if (!exists)
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = dialog.SelectedPlayer.ID;
                    item.Content = dialog.SelectedPlayer.Surname + " " + dialog.SelectedPlayer.Name + " (" + dialog.SelectedPlayer.ClubName + ")";
                    lstPlayers.Items.Add(item);
                }
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            { 
                this.Close();
            }
        }

        private bool Save()
        {
            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                // Both checks run before any change, so a rejected save leaves the database
                // untouched and the window open.
                if (lstPlayers.Items.Count == 0)
                {
                    lblError.Visibility = Visibility.Visible;
                    lblError.Content = Session.GetString("ST0000346");
                    return false;
                }

                if (comboBox1.SelectedItem == null)
                {
                    lblError.Visibility = Visibility.Visible;
                    lblError.Content = Session.GetString("ST0000347");
                    return false;
                }

                // Team
                Team Team = null;
                if (TeamID.HasValue)
                {
                    Team = context.Teams.Where(a => a.ID == TeamID.Value).Single();
                }
                else
                {
                    Team = new Team();
                    context.Teams.InsertOnSubmit(Team);
                }

                Team.CountryID = ((comboBox1.SelectedItem as ComboBoxItem).Tag as long?).Value;
                Team.Name = txtName.Text;

                // Every existing list is switched off first; the list chosen below is switched
                // back on, so after saving only that list is active.
                foreach (TeamList OldList in Team.TeamLists.ToList())
                {
                    OldList.Active = false;
                }

                // TeamList
                TeamList TeamList = Team.TeamLists.OrderByDescending(a => a.ID).FirstOrDefault();

                // TeamListMembers, distinct
                List<long> TeamListMembers = new List<long>();
                foreach (ListViewItem item in lstPlayers.Items)
                {
                    TeamListMembers.Add((item.Tag as long?).Value);
                }
                // Distinct removes repeated IDs from the list items before the comparison and the
                // inserts.
                TeamListMembers = TeamListMembers.Distinct().ToList();

                bool Exists = true;
                if (TeamList == null)
                {
                    TeamList = new TeamList();
                    Team.TeamLists.Add(TeamList);
                    context.TeamLists.InsertOnSubmit(TeamList);
                    Exists = false;
                }
                else
                {
                    List<long> TeamListMembersOld = new List<long>();
                    foreach (TeamListMember TeamListMember in TeamList.TeamListMembers.ToList())
                    {
                        TeamListMembersOld.Add(TeamListMember.PlayerID.Value);
                    }

                    // The member sets are compared as sorted ID lists. Old 3,7 and new 7,3 both
                    // sort to 3,7, so the newest list is reused; adding player 9 makes the counts
                    // 2 and 3, so a new list is created.
                    if (TeamListMembers.Count != TeamListMembersOld.Count)
                    {
                        Exists = false;
                    }
                    else
                    {
                        TeamListMembers.Sort();
                        TeamListMembersOld.Sort();
                        for (int i = 0; i < TeamListMembers.Count; i++)
                        {
                            if (TeamListMembers[i] != TeamListMembersOld[i])
                            {
                                Exists = false;
                            }
                        }
                    }

                    if (!Exists)
                    {
                        TeamList = new TeamList();
                        Team.TeamLists.Add(TeamList);
                        context.TeamLists.InsertOnSubmit(TeamList);
                    }
                }

                // Members are written only for a new list, and a reused list keeps its existing
                // rows.
                if (!Exists)
                {
                    foreach (long item in TeamListMembers)
                    {
                        TeamListMember member = new TeamListMember();
                        member.PlayerID = item;
                        TeamList.TeamListMembers.Add(member);
                        context.TeamListMembers.InsertOnSubmit(member);
                    }
                }

                TeamList.Active = true;

                try
                {
                    // All inserts and updates go in one submit. On failure the message is shown,
                    // and returning false keeps the window open.
                    context.SubmitChanges();
                }
                catch (Exception ex)
                {
                    lblError.Visibility = Visibility.Visible;
                    lblError.Content = ex.Message;
                    return false;
                }
            }

            return true;
        }

        private void btnRemovePlayer_Click(object sender, RoutedEventArgs e)
        {
            if (lstPlayers.SelectedItem != null)
            {
                // Removal only changes the window's list; the database changes only when Save
                // runs.
                lstPlayers.Items.Remove(lstPlayers.SelectedItem);
            }
        }
    }
}
