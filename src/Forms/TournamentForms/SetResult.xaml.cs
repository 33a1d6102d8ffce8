using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;

using PoolTournament2.Data;
using PoolTournament2.Classes;

namespace PoolTournament2.Forms.TournamentForms {
    /// <summary>Entering match results</summary>
    public partial class SetResult : MetroWindow {
        /// <summary>Whether Save was pressed or not</summary>
        public bool OKPressed { get; set; }

        /// <summary>Instantiates new single SetResult window</summary>
        /// <param name="Match">The match in question</param>
        public SetResult(Match Match) {
            InitializeComponent();

            // The four constructors repeat this setup, so a control added to translation must be
            // added in each.
            List<Visual> Translate = new List<Visual>();
            Translate.Add(btnOK);
            Translate.Add(btnCancel);
            Translate.Add(tabResult);
            Translate.Add(checkBox1);
            Session.TranslateWindow(this, Translate);

            lblPlayerOne.Content = Match.PlayerOne.ShortName;
            lblPlayerOneClub.Content = Match.PlayerOne.Club.Name;
            lblPlayerTwo.Content = Match.PlayerTwo.ShortName;
            lblPlayerTwoClub.Content = Match.PlayerTwo.Club.Name;
            // A missing result is shown as "0", so confirming an unplayed match unchanged passes
            // validation as 0 to 0.
            txtResultOne.Text = Match.PlayerOneResult.HasValue ? Match.PlayerOneResult.ToString() : "0";
            txtResultTwo.Text = Match.PlayerTwoResult.HasValue ? Match.PlayerTwoResult.ToString() : "0";
            txtResultOne.Focus();
        }

        /// <summary>Instantiates new team SetResult window</summary>
        /// <param name="Match">The match in question</param>
        public SetResult(TeamMatch Match) {
            InitializeComponent();

            List<Visual> Translate = new List<Visual>();
            Translate.Add(btnOK);
            Translate.Add(btnCancel);
            Translate.Add(tabResult);
            Translate.Add(checkBox1);
            Session.TranslateWindow(this, Translate);

            lblPlayerOne.Content = Match.TeamListOne.Team.Name;
            // For teams the club line shows the country code.
            lblPlayerOneClub.Content = Match.TeamListOne.Team.Country.Code;
            lblPlayerTwo.Content = Match.TeamListTwo.Team.Name;
            lblPlayerTwoClub.Content = Match.TeamListTwo.Team.Country.Code;
            txtResultOne.Text = Match.TeamListOneResult.HasValue ? Match.TeamListOneResult.ToString() : "0";
            txtResultTwo.Text = Match.TeamListTwoResult.HasValue ? Match.TeamListTwoResult.ToString() : "0";
            txtResultOne.Focus();
        }
        /// <summary>Instantiates new Doubles SetResult window</summary>
        /// <param name="Match">The match in question</param>
        public SetResult(DoublesMatch Match) {
            InitializeComponent();

            List<Visual> Translate = new List<Visual>();
            Translate.Add(btnOK);
            Translate.Add(btnCancel);
            Translate.Add(tabResult);
            Translate.Add(checkBox1);
            Session.TranslateWindow(this, Translate);

            lblPlayerOne.Content = Match.PlayerOne1.Surname + " - " + Match.PlayerOne2.Surname;
            // Only the first player of each pair supplies the country code shown.
            lblPlayerOneClub.Content = Match.PlayerOne1.Club.Country.Code;
            lblPlayerTwo.Content = Match.PlayerTwo1.Surname + " - " + Match.PlayerTwo2.Surname;
            lblPlayerTwoClub.Content = Match.PlayerTwo1.Club.Country.Code;
            txtResultOne.Text = Match.PlayerOneResult.HasValue ? Match.PlayerOneResult.ToString() : "0";
            txtResultTwo.Text = Match.PlayerTwoResult.HasValue ? Match.PlayerTwoResult.ToString() : "0";
            txtResultOne.Focus();
        }
        /// <summary>Instantiates new SetResult window</summary>
        /// <param name="PlayerOne">The PlayerOne's name or nation</param>
        /// <param name="PlayerTwo">The PlayerTwo's name or nation</param>
        /// <param name="ClubOne">The PlayerOne's club name or nation</param>
        /// <param name="ClubTwo">The PlayerTwo's club name or nation</param>
        /// <param name="ResultOne">PlayerOne's result, or null</param>
        /// <param name="ResultTwo">PlayerTwo's result, or null</param>
        public SetResult(string PlayerOne, string PlayerTwo, string ClubOne, string ClubTwo, int? ResultOne, int? ResultTwo) {
            InitializeComponent();

            List<Visual> Translate = new List<Visual>();
            Translate.Add(btnOK);
            Translate.Add(btnCancel);
            Translate.Add(tabResult);
            Translate.Add(checkBox1);
            Session.TranslateWindow(this, Translate);

            lblPlayerOne.Content = PlayerOne;
            lblPlayerOneClub.Content = ClubOne;
            lblPlayerTwo.Content = PlayerTwo;
            lblPlayerTwoClub.Content = ClubTwo;
            txtResultOne.Text = ResultOne.HasValue ? ResultOne.ToString() : "0";
            txtResultTwo.Text = ResultTwo.HasValue ? ResultTwo.ToString() : "0";
            txtResultOne.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {
            // The window stays open while either score fails validation.
            if (Save()) { Close(); }
        }
        private bool Save() {
            int v = 0;
            // Convert.ToInt32 throws on non-numbers, blanks and values outside the int range, and
            // the box then takes focus. A negative score is refused without moving focus. The
            // parsed value is discarded: this only validates, and the scores stay in the text
            // boxes.
            try { v = Convert.ToInt32(txtResultOne.Text); if (v < 0) { return false; } } catch { txtResultOne.Focus(); return false; }
            try { v = Convert.ToInt32(txtResultTwo.Text); if (v < 0) { return false; } } catch { txtResultTwo.Focus(); return false; }

            // OKPressed is set only here, so a window closed by any other path leaves it false.
            OKPressed = true;
            return true;
        }

        /// <summary>
        /// Selecting all on focus lets a typed score replace the previous one instead of appending
        /// to it.
        /// </summary>
        private void txtResultOne_GotFocus(object sender, RoutedEventArgs e) {
            txtResultOne.SelectAll();
        }
        private void txtResultTwo_GotFocus(object sender, RoutedEventArgs e) {
            txtResultTwo.SelectAll();
        }

    }
}
