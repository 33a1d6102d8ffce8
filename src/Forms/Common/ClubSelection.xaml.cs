/*
 * Lets the user pick a stored club or create a new one under a chosen country, and returns the
 * choice in the public ClubID and ClubName fields. The constructor translates the listed controls,
 * then LoadData fills the club list and country combo. The existing-club button reads the selected
 * row's Tag and text, while the new-club button runs Save, which validates, rejects a duplicate,
 * inserts the club and records it. Both fields stay null until one of these succeeds and closes
 * the window.
 */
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
    /// <summary>
    /// Interaction logic for ClubSelection.xaml
    /// </summary>
    public partial class ClubSelection : MahApps.Metro.Controls.MetroWindow
    {
        public long? ClubID;
        public string ClubName;

        /// <summary>
        /// The ClubID parameter only picks which list row starts selected; it shadows the public
        /// field, which this constructor leaves null.
        /// </summary>
        public ClubSelection(Data.PoolTournamentDataContext Context, long? ClubID)
        {
            InitializeComponent();

            List<Visual> Controls = new List<Visual>();

            Controls.Add(this.btnCancel);
            Controls.Add(this.btnCancelNew);
            Controls.Add(this.btnOK);
            Controls.Add(this.btnOKNew);
            Controls.Add(this.lstSelection);
            Controls.Add(this.label1);
            Controls.Add(this.label2);
            Controls.Add(this.tabNewClub);
            Controls.Add(this.tabExisting);

            Classes.Session.TranslateWindow(this, Controls);

            this.LoadData(Context, ClubID);           
        }

        /// <summary>
        /// When Context is null a new one is created here and disposed at the end, so a context
        /// passed in by the caller is never disposed by this method.
        /// </summary>
        private void LoadData(Data.PoolTournamentDataContext Context, long? ClubID)
        {
            bool Singleton = false;

            if (Context == null)
            {
                Context = new Data.PoolTournamentDataContext();
                Singleton = true;
            }

            // Sorting by name, then country code, keeps clubs of the same name together.
            List<Data.Club> Clubs = (from a in Context.Clubs orderby a.Name, a.Country.Code select a).ToList();

            foreach (Data.Club Item in Clubs)
            {
                ListViewItem item = new ListViewItem();

                item.Content = Item.Name + " (" + Item.Country.Code + ")";
                item.Tag = Item.ID;

                this.lstSelection.Items.Add(item);

                // Comparing a null ClubID with an ID is false, so no row is preselected when none
                // was given.
                if (ClubID == Item.ID)
                {
                    this.lstSelection.SelectedItem = item;
                }
            }

            List<Data.Country> Countries = (from a in Context.Countries orderby a.Description select a).ToList();

            foreach (Data.Country Country in Countries)
            {
                ComboBoxItem Item = new ComboBoxItem();

                Item.Content = Country.Code + " - " + Country.Description;
                Item.Tag = Country.ID;

                this.cmbCountry.Items.Add(Item);

                // The session's country is preselected so a new club defaults to it; if no country
                // matches, the combo starts empty and Save asks for one.
                if (Country.ID == Classes.Session.CountryID)
                {
                    this.cmbCountry.SelectedItem = Item;
                }
            }

            if (Singleton)
            {
                Context.Dispose();
                Context = null;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the click does nothing and the window stays open.
            if (this.lstSelection.SelectedItem != null)
            {
                this.ClubID = Convert.ToInt64((this.lstSelection.SelectedItem as ListViewItem).Tag);
                this.ClubName = (this.lstSelection.SelectedItem as ListViewItem).Content.ToString();
                // Removes the " (code)" suffix added in LoadData. For "Cue Club (NL)" this gives
                // "Cue Club". A name that itself contains " (" keeps it, since the cut is at the
                // last occurrence.
                this.ClubName = this.ClubName.Substring(0, ClubName.LastIndexOf(" ("));

                this.Close();
            }
        }

        private void btnOKNew_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }

        /// <summary>
        /// Checks run in order country, then name, and each failure focuses the field, shows a
        /// translated message in lblError and returns false so the window stays open. Only an empty
        /// name is refused; a name of spaces passes.
        /// </summary>
        private bool Save()
        {
            if (this.cmbCountry.SelectedItem == null)
            {
                this.cmbCountry.Focus();
                lblError.Content = Classes.Session.GetString("ST0000167");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            if (this.txtName.Text == string.Empty)
            {
                this.txtName.Focus();
                lblError.Content = Classes.Session.GetString("ST0000168");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            using (Data.PoolTournamentDataContext Context = new Data.PoolTournamentDataContext())
            {
                // A club counts as a duplicate only when both the name and the country match, so
                // the same name may exist once per country.
                Data.Club NewClub = Context.Clubs.SingleOrDefault(a => a.Name == this.txtName.Text && a.CountryID == Convert.ToInt64((this.cmbCountry.SelectedItem as ComboBoxItem).Tag));

                if (NewClub != null)
                {
                    this.txtName.Focus();

                    lblError.Content = Classes.Session.GetString("ST0000169");
                    lblError.Visibility = Visibility.Visible;

                    return false;
                }

                NewClub = new Data.Club();

                NewClub.Name = this.txtName.Text;
                NewClub.CountryID = Convert.ToInt64((this.cmbCountry.SelectedItem as ComboBoxItem).Tag);

                try
                {
                    Context.Clubs.InsertOnSubmit(NewClub);
                    Context.SubmitChanges();
                }
                catch (Exception ex)
                {
                    this.txtName.Focus();

                    lblError.Content = ex.Message;
                    lblError.Visibility = Visibility.Visible;
                    return false;
                }

                this.ClubID = NewClub.ID;
                this.ClubName = NewClub.Name;
            }

            return true;
        }
    }
}
