/*
 * Dialog that lets the user choose earlier standings from the tournament's hall and hands the
 * choice back through the public Selected field. The constructor builds the list inside one data
 * context. Save copies the chosen item's Tag into Selected, so the value's type depends on the
 * Seasons flag: a Tuple of serie and season IDs, or a tournament ID. Selected stays null until a
 * save succeeds, which is how a caller can tell that the dialog was cancelled.
 */
#pragma warning disable 1591

namespace PoolTournament2.Forms.TournamentForms
{
    #region Using

    using PoolTournament2.Data;
    using MahApps.Metro.Controls;
    using PoolTournament2.Classes;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    #endregion Using

    /// <summary>
    /// Interaction logic for DrawSelectionStandings.xaml
    /// </summary>
    public partial class DrawSelectionStandings
    {
        public object Selected;
        /// <summary>
        /// This field is read only in the constructor, to choose between the two ways of filling
        /// the list.
        /// </summary>
        private bool _seasons = false;

        /// <summary>
        /// Lists the standings that can seed the tournament's draw, from closed tournaments of its
        /// hall: serie and season pairs (Tag Tuple&lt;SerieID, SeasonID&gt;) when Seasons is true,
        /// otherwise the other tournaments (Tag boxed long ID), newest first.
        /// </summary>
        public DrawSelectionStandings(long TournamentID, bool Seasons)
        {
            InitializeComponent();

            _seasons = Seasons;

            using (PoolTournamentDataContext db = new PoolTournamentDataContext())
            {
                // Single throws if no tournament has this ID, so the dialog needs an existing
                // tournament.
                Tournament T = db.Tournaments.Where(a => a.ID == TournamentID).Single();
                // The descending date order set here also decides the order of the grouped list
                // below.
                List<Tournament> Closed = db.Tournaments.Where(a => a.HallID == T.HallID && a.Closed == true && a.ID != TournamentID).OrderByDescending(a => a.Date).ToList();

                if (_seasons)
                {
                    // GroupBy keeps keys in the order they first appear, and First takes the
                    // earliest element of each group. So each serie and season pair appears once,
                    // represented by its newest closed tournament, with pairs ordered newest
                    // first.
                    foreach (Tournament t in Closed.GroupBy(a => new { a.SerieID, a.SeasonID }).Select(a => a.First()))
                    {
                        ListViewItem li = new ListViewItem();
                        li.Content = t.Serie.Name + " / " + t.Season.Name;
                        li.Tag = new Tuple<long, long>(t.SerieID, t.SeasonID);
                        lstSelection.Items.Add(li);
                    }
                }
                else
                {
                    foreach (Tournament t in Closed)
                    {
                        ListViewItem li = new ListViewItem();
                        li.Content = t.Name + " (" + t.Date.ToShortDateString() + ")";
                        li.Tag = t.ID;
                        lstSelection.Items.Add(li);
                    }
                }
            }

            Session.TranslateWindow(this, new List<Visual>()
            {
                this.btnCancel,
                this.btnOK,
                this.lstSelection,
                this.tabTable
            });
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        private bool Save()
        {
            // An item whose Tag is null counts as no selection: Selected stays unchanged and the
            // window stays open.
            if (lstSelection.SelectedItem != null && (lstSelection.SelectedItem as ListViewItem).Tag != null)
            {
                this.Selected = (lstSelection.SelectedItem as ListViewItem).Tag;
                return true;
            }

            return false;
        }
    }
}
