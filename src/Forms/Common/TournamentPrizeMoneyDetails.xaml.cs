/*
 * A dialog for one prize-money entry. It holds a name and a numeric value, a kind chosen by three
 * radio buttons (win with a place, jackpot, or stays in club), and whether the value is an
 * absolute amount in Session.Currency or a percent. Fields are filled either from a stored row by
 * ID or from a compact tag string, and GenerateTagString writes that same layout back. The OK
 * handler runs Save, which checks the input and persists only when TournamentID is set; otherwise
 * it returns true without writing. The rbtWin handlers enable txtPlace only while win is selected.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    public partial class TournamentPrizeMoneyDetails : MetroWindow
    {
        public TournamentPrizeMoneyDetails()
        {
            InitializeComponent();
            // Checked in code: from the XAML it fires before txtPlace exists.
            rbtWin.IsChecked = true;

            List<Visual> LstVisual = new List<Visual>();
            LstVisual.Add(button1);
            LstVisual.Add(button2);
            LstVisual.Add(rbtWin);
            LstVisual.Add(rbtJackpot);
            LstVisual.Add(rbtStays);
            LstVisual.Add(label1);
            LstVisual.Add(label2);
            LstVisual.Add(label3);
            LstVisual.Add(tabPrizeMoney);
            Session.TranslateWindow(this, LstVisual);

            rbtAbsolute.Content = Session.Currency;

            txtName.Focus();

            OKPressed = false;
        }

        public long? ID { get; set; }
        public long? TournamentID { get; set; }
        public bool OKPressed { get; set; }

        /// <summary>
        /// Radio buttons follow the stored flags in this order: IsJackpot is checked before
        /// StaysInClub. Only a win entry fills txtPlace, and only when Place is not null.
        /// </summary>
        public void LoadData(long ID)
        {
            this.ID = ID;

            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                TournamentPrizeMoney p = context.TournamentPrizeMoneys.Single(x => x.ID == ID);
                this.TournamentID = p.TournamentID;
                txtName.Text = p.Name;
                txtValue.Text = p.Value.ToString();
                if (p.IsJackpot) { rbtJackpot.IsChecked = true; }
                else if (p.StaysInClub) { rbtStays.IsChecked = true; }
                else { rbtWin.IsChecked = true; if (p.Place != null) { txtPlace.Text = p.Place.ToString(); } }
                if (p.SubstractAbsolute) { rbtAbsolute.IsChecked = true; }
                else { rbtPercent.IsChecked = true; }
            }
        }

        /// <summary>
        /// Expected layout: one prize-type character, one value-type character, then name|value,
        /// plus |place for a win. For example, the win and absolute characters followed by
        /// "First|100|1" give name First, value 100 and place 1. A string shorter than two
        /// characters makes Substring throw, and one with no '|' makes cTemp[1] throw.
        /// </summary>
        public void LoadData(string StringToDeploy)
        {
            string[] cTemp;
            string cTemp2 = StringToDeploy.Substring(2);
            cTemp = cTemp2.Split('|');
            txtName.Text = cTemp[0];
            txtValue.Text = cTemp[1];
            // If the first character matches no prize type, no radio button is changed. The win
            // branch reads cTemp[2], so a win string with only two parts throws.
            if (StringToDeploy[0] == Types.PrizeType.StaysInClub) { rbtStays.IsChecked = true; }
            else if (StringToDeploy[0] == Types.PrizeType.Jackpot) { rbtJackpot.IsChecked = true; }
            else if (StringToDeploy[0] == Types.PrizeType.Win) { rbtWin.IsChecked = true; txtPlace.Text = cTemp[2]; }
            if (StringToDeploy[1] == Types.ValueType.Absolute) { rbtAbsolute.IsChecked = true; }
            else if (StringToDeploy[1] == Types.ValueType.Percent) { rbtPercent.IsChecked = true; }
        }

        /// <summary>
        /// TournamentID is set before parsing, so Save can persist the parsed entry.
        /// </summary>
        public void LoadData(long TournamentID, string StringToDeploy)
        {
            this.TournamentID = TournamentID;
            LoadData(StringToDeploy);
        }

        public void LoadData(long? ID, long TournamentID)
        {
            this.ID = ID;
            this.TournamentID = TournamentID;
        }

        /// <summary>
        /// Keeps txtPlace editable only for win entries, because only they carry a place.
        /// </summary>
        private void rbtWin_Checked(object sender, RoutedEventArgs e)
        {
            txtPlace.IsEnabled = true;
        }

        private void rbtWin_Unchecked(object sender, RoutedEventArgs e)
        {
            txtPlace.IsEnabled = false;
        }

        /// <summary>
        /// The prize kind is tested in order: stays in club, then jackpot, else win. The place is
        /// appended only for win and is taken as typed, with no check on the text.
        /// </summary>
        public string GenerateTagString()
        {
            string _tag = "";
            _tag = rbtStays.IsChecked.Value ? Types.PrizeType.StaysInClub.ToString() : rbtJackpot.IsChecked.Value ? Types.PrizeType.Jackpot.ToString() : Types.PrizeType.Win.ToString();
            _tag += rbtAbsolute.IsChecked.Value ? Types.ValueType.Absolute.ToString() : Types.ValueType.Percent.ToString();
            _tag = _tag + txtName.Text + "|" + txtValue.Text + (rbtWin.IsChecked.Value ? "|" + txtPlace.Text : "");

            return _tag;
        }

        private bool Save()
        {
            double dValue;
            try { dValue = Convert.ToDouble(txtValue.Text); }
            catch { lblError.Content = Session.GetString("ST0000213"); txtValue.SelectAll(); txtValue.Focus(); lblError.Visibility = Visibility.Visible; return false; }
            string cName = txtName.Text.ToString();
            if (cName == null || cName.Length == 0) { lblError.Content = Session.GetString("ST0000176"); txtName.SelectAll(); txtName.Focus(); lblError.Visibility = Visibility.Visible; return false; }
            int? iPlace = null;
            // Place is parsed and required only for win entries; for the other kinds iPlace stays
            // null.
            if (rbtWin.IsChecked.Value)
            {
                try { iPlace = Convert.ToInt32(txtPlace.Text); }
                catch { lblError.Content = Session.GetString("ST0000214"); txtPlace.SelectAll(); txtPlace.Focus(); lblError.Visibility = Visibility.Visible; return false; }
            }

            if (TournamentID != null)
            {
                using (PoolTournamentDataContext context = new PoolTournamentDataContext())
                {

                    TournamentPrizeMoney p;
                    if (ID != null && ID > 0)
                    {
                        p = context.TournamentPrizeMoneys.Single(x => x.ID == ID);
                    }
                    else
                    {
                        p = new TournamentPrizeMoney();
                    }
                    p.Name = cName;
                    p.Value = dValue;
                    p.TournamentID = (long)TournamentID;
                    // Exactly one of StaysInClub, IsJackpot and Prize ends up true. Place is
                    // assigned only in the win branch, so turning a stored win row into a jackpot
                    // leaves its earlier Place value in the row.
                    if (rbtStays.IsChecked.Value)
                    {
                        p.StaysInClub = true;
                        p.IsJackpot = false;
                        p.Prize = false;
                    }
                    else if (rbtJackpot.IsChecked.Value)
                    {
                        p.StaysInClub = false;
                        p.IsJackpot = true;
                        p.Prize = false;
                    }
                    else
                    {
                        p.Place = iPlace;
                        p.StaysInClub = false;
                        p.IsJackpot = false;
                        p.Prize = true;
                    }
                    // Only rbtAbsolute is read here; any other state is stored as percent.
                    if (rbtAbsolute.IsChecked.Value)
                    {
                        p.SubstractAbsolute = true;
                    }
                    else
                    {
                        p.SubstractAbsolute = false;
                    }
                    // Only a new entity (ID null or 0) is queued for insert; a loaded row is
                    // tracked by the context and updated on submit.
                    if (ID == null || ID == 0)
                    {
                        context.TournamentPrizeMoneys.InsertOnSubmit(p);
                    }
                    try
                    {
                        context.SubmitChanges();
                        // ID receives the key of the saved row, so the caller can read it after
                        // the window closes.
                        ID = p.ID;
                    }
                    catch (Exception ex)
                    {
                        // A submit failure shows the exception text and keeps the window open.
                        lblError.Content = ex.Message;
                        lblError.Visibility = Visibility.Visible;
                        return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// OKPressed is set, and the window closed, only after Save succeeds; a failure leaves both
        /// unchanged.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                OKPressed = true;
                this.Close();
            }
        }
    }
}
