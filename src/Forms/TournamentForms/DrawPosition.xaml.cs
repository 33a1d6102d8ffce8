/*
 * Lets the user choose a source of standings, either a serie season or a past tournament, and
 * turns it into DrawPositions, a map from player ID to finishing place. Each select button opens
 * DrawSelectionStandings and copies the chosen row's Tag and text onto a label; Save reads the Tag
 * back from the label for the checked radio button. DrawPositions stays null unless Save finds at
 * least one standing, and the window closes only then.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace PoolTournament2.Forms.TournamentForms
{
    /// <summary>
    /// Interaction logic for DrawPosition.xaml
    /// </summary>
    public partial class DrawPosition : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Null until a successful Save, so it is also null after Cancel.
        /// </summary>
        public Dictionary<long, int> DrawPositions = null;
        private long TournamentID;

        /// <summary>
        /// Asks for the standings (a season of a serie, or one tournament) that give the draw
        /// positions of the tournament's players.
        /// </summary>
        public DrawPosition(long TournamentID)
        {
            InitializeComponent();

            this.TournamentID = TournamentID;

            Classes.Session.TranslateWindow(this, new List<System.Windows.Media.Visual>()
            {
                this.tabPlayer,
                this.rbtSeason,
                this.rbtTournament,
                this.btnOK,
                this.btnCancel
            });
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool Save()
        {
            if (rbtSeason.IsChecked.Value)
            {
                // The season label's Tag must hold a pair of IDs, passed in order to
                // EvaluateSerieSeason; if nothing was picked, the cast yields null and Save fails.
                Tuple<long, long> Key = lblSeason.Tag as Tuple<long, long>;

                if (Key == null)
                    return false;

                List<Classes.Objects.SerieResult> Standings = Classes.Session.EvaluateSerieSeason(Key.Item1, Key.Item2);

                if (Standings.Count > 0)
                {
                    DrawPositions = new Dictionary<long, int>();

                    foreach (Classes.Objects.SerieResult Standing in Standings)
                    {
                        // Add throws on a repeated key, so each player may appear only once in the
                        // standings.
                        DrawPositions.Add(Standing.PlayerID, Standing.Place);
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            else if (rbtTournament.IsChecked.Value)
            {
                // The tournament label's Tag holds a boxed long, which the cast to long? unwraps;
                // an unset Tag gives null.
                long? Key = lblTournament.Tag as long?;

                if (Key == null)
                    return false;

                List<Classes.Objects.SerieResult> Standings = Classes.Session.EvaluateTournament(Key.Value);               

                if (Standings.Count > 0)
                {
                    DrawPositions = new Dictionary<long, int>();

                    foreach (Classes.Objects.SerieResult Standing in Standings)
                    {
                        DrawPositions.Add(Standing.PlayerID, Standing.Place);
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        private void btnSelectSeason_Click(object sender, RoutedEventArgs e)
        {
            Forms.TournamentForms.DrawSelectionStandings ctlDraw = new Forms.TournamentForms.DrawSelectionStandings(TournamentID, true);

            ctlDraw.ShowDialog();

            if (ctlDraw.Selected != null)
            {
                // The dialog's list is still readable after ShowDialog returns, so its selected
                // row's Tag and text are copied onto the label for Save to read.
                lblSeason.Tag = (ctlDraw.lstSelection.SelectedItem as ListViewItem).Tag;
                lblSeason.Content = (ctlDraw.lstSelection.SelectedItem as ListViewItem).Content;
            }

            ctlDraw = null;
        }

        private void btnSelectTournament_Click(object sender, RoutedEventArgs e)
        {
            Forms.TournamentForms.DrawSelectionStandings ctlDraw = new Forms.TournamentForms.DrawSelectionStandings(TournamentID, false);

            ctlDraw.ShowDialog();

            // Only a confirmed choice in the dialog replaces the earlier tournament label.
            if (ctlDraw.Selected != null)
            {
                lblTournament.Tag = (ctlDraw.lstSelection.SelectedItem as ListViewItem).Tag;
                lblTournament.Content = (ctlDraw.lstSelection.SelectedItem as ListViewItem).Content;
            }

            ctlDraw = null;
        }
    }
}
