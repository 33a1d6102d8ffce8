/*
 * Edits a single player's name, surname and club in a window, and either creates a new player or
 * updates the one loaded by LoadData. The club is not typed in but picked through the
 * ClubSelection dialog, which puts its name in txtClub.Text and its key in txtClub.Tag; Save reads
 * only the tag. ID is the state the methods share: null or zero means Save inserts, a positive
 * value means it updates, and after a successful insert it holds the new key. The OK button runs
 * Save and closes the window only when Save returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Data.Linq;
using PoolTournament2.Classes;
using PoolTournament2.Data;

namespace PoolTournament2.Forms.Common
{
    public partial class PlayerDetails : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Null until LoadData runs or an insert succeeds; Save treats null and zero alike as a new
        /// player.
        /// </summary>
        public long? ID { get; set; }

        public PlayerDetails()
        {
            InitializeComponent();

            // Only the controls listed here are handed to Session.TranslateWindow together with
            // the window itself.
            List<Visual> Translatables = new List<Visual>();
            Translatables.Add(this.label1);
            Translatables.Add(this.label2);
            Translatables.Add(this.label3);
            Translatables.Add(this.button1);
            Translatables.Add(this.button2);
            Translatables.Add(this.tabPlayer);
            Session.TranslateWindow(this, Translatables);

            this.txtName.Focus();
        }

        /// <summary>
        /// The owner calls this after construction, since the constructor loads nothing. Single
        /// throws if no player has this ID, and the player must have a club because its Name and ID
        /// are read without a null check.
        /// </summary>
        public void LoadData(long ID)
        {
            this.ID = ID;

            using (PoolTournamentDataContext analyser = new PoolTournamentDataContext())
            {
                Player player = analyser.Players.Where(x => x.ID == ID).Single();

                this.txtName.Text = player.Name;
                this.txtSurname.Text = player.Surname;
                this.txtClub.Text = player.Club.Name.ToString();
                // The club key kept in the tag is what Save later checks and looks up; the text is
                // only for display.
                this.txtClub.Tag = player.Club.ID;
            }
        }
        
        private bool Save()
        {
            string Name = this.txtName.Text.ToString();
            if (Name == null || Name.Length == 0)
            {
                this.lblError.Content = Session.GetString("ST0000170");
                this.txtName.SelectAll();
                this.txtName.Focus();
                this.lblError.Visibility = Visibility.Visible;

                return false;
            }

            string Surname = this.txtSurname.Text.ToString();
            if (Surname == null || Surname.Length == 0)
            {
                this.lblError.Content = Session.GetString("ST0000171");
                this.txtSurname.SelectAll();
                this.txtSurname.Focus();
                this.lblError.Visibility = Visibility.Visible;

                return false;
            }

            // Convert.ToInt64 turns a null tag into 0, so a player with no club chosen fails here
            // before any database work.
            long ClubID = Convert.ToInt64(this.txtClub.Tag);
            if (ClubID == 0)
            {
                this.lblError.Content = Session.GetString("ST0000172");
                this.btnClub.Focus();
                this.lblError.Visibility = Visibility.Visible;

                return false;
            }

            using (PoolTournamentDataContext analyser = new PoolTournamentDataContext())
            {
                Player player;
                
                if (this.ID.HasValue && this.ID > 0)
                {
                    player = analyser.Players.Where(x => x.ID == this.ID).Single();
                }
                else
                {
                    player = new Player();
                }

                // The club is fetched again through this same context, so the entity assigned to
                // the player belongs to it. A club deleted since it was picked gives null and
                // shows the same message as having none.
                Club Club = analyser.Clubs.Where(x => x.ID == ClubID).SingleOrDefault<Club>();
                if (Club == null)
                {
                    this.lblError.Content = Session.GetString("ST0000172");
                    this.btnClub.Focus();
                    this.lblError.Visibility = Visibility.Visible;

                    return false;
                }
                
                player.Name = Name;
                player.Surname = Surname;
                player.Club = Club;
             
                // Only new players are queued for insert; a loaded player is already tracked by
                // the context, so SubmitChanges writes its changes.
                if (this.ID == null || this.ID.Value == 0)
                {
                    analyser.Players.InsertOnSubmit(player);
                }
                
                try
                {
                    analyser.SubmitChanges(ConflictMode.FailOnFirstConflict);
                    // After an insert the generated key is read back into ID, so a later Save from
                    // the same window updates instead of inserting again.
                    this.ID = player.ID;
                }
                catch (Exception ex)
                {
                    // Any database error is shown in the window and Save returns false, which
                    // keeps the window open with its input intact.
                    this.lblError.Content = ex.Message;
                    this.lblError.Visibility = Visibility.Visible;

                    return false;
                }
            }

            return true;
        }
        
        #region Eventos
        
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save()) { this.Close(); }
        }
        
        private void btnClub_Click(object sender, RoutedEventArgs e)
        {
            // The current club ID is passed in. A club chosen in the selection form overwrites
            // both text and tag; after Cancel (ClubID null) the current club stays.
            ClubSelection form = new ClubSelection(null, Convert.ToInt64(this.txtClub.Tag));
            form.ShowDialog();

            if (form.ClubID != null)
            {
                this.txtClub.Text = form.ClubName;
                this.txtClub.Tag = form.ClubID;
            }

            form = null;
        }
        
        #endregion
    }
}
