/*
 * Edits one prize-money entry of a template in a dialog: a name, a numeric value, a kind (a win
 * for a given place, a jackpot, or money that stays in the club) and whether the value is an
 * absolute amount or a percent. The entry comes either from a stored row loaded by ID, or from a
 * compact tag string that GenerateTagString produces and LoadData(string) reads back. Pressing
 * button1 runs Save, which checks the value, the name and, for wins, the place. Save writes to the
 * database only when TemplateID is set, updating when ID is positive and inserting when ID is null
 * or zero. The rbtWin handlers keep the place box usable only for wins.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using static PoolTournament2.Classes.Types;

namespace PoolTournament2.Forms.Common
{
    public partial class TemplatePrizeMoneyDetails : MetroWindow
    {
        public long? ID { get; set; }
        public long? TemplateID { get; set; }
        public bool OKPressed { get; set; }

        public TemplatePrizeMoneyDetails()
        {
            InitializeComponent();
            // Checked in code: from the XAML it fires before txtPlace exists.
            rbtWin.IsChecked = true;
            List<Visual> Visuals = new List<Visual>();
            Visuals.Add(button1);
            Visuals.Add(button2);
            Visuals.Add(rbtWin);
            Visuals.Add(rbtJackpot);
            Visuals.Add(rbtStays);
            Visuals.Add(label1);
            Visuals.Add(label2);
            Visuals.Add(label3);
            Visuals.Add(tabPrizeMoney);
            Session.TranslateWindow(this, Visuals);
            // The absolute-value option is labelled with Session.Currency, set after the
            // translation call.
            rbtAbsolute.Content = Session.Currency;
            txtName.Focus();
            OKPressed = false;
        }

        public void LoadData(long ID)
        {
            this.ID = ID;
            using (PoolTournamentDataContext dx = new PoolTournamentDataContext())
            {
                TemplatePrizeMoney PrizeMoneyTemplate = dx.TemplatePrizeMoneys.Where(a => a.ID == ID).Single();
                TemplateID = PrizeMoneyTemplate.TemplateID;
                txtName.Text = PrizeMoneyTemplate.Name;
                txtValue.Text = PrizeMoneyTemplate.Value.ToString();
                // A row with IsJackpot set shows as a jackpot even if StaysInClub is also set; the
                // place box is filled only for a win, and only when a place is stored.
                if (PrizeMoneyTemplate.IsJackpot) rbtJackpot.IsChecked = true;
                else if (PrizeMoneyTemplate.StaysInClub) rbtStays.IsChecked = true;
                else { rbtWin.IsChecked = true; if (PrizeMoneyTemplate.Place != null) txtPlace.Text = PrizeMoneyTemplate.Place.ToString(); }
                if (PrizeMoneyTemplate.SubstractAbsolute) rbtAbsolute.IsChecked = true;
                else rbtPercent.IsChecked = true;
            }
        }

        /// <summary>
        /// The tag holds the kind code at index 0, the value-type code at index 1, and from index 2
        /// the fields name|value, plus |place for a win; for example, a win of 50 for place 1 named
        /// First reads as the two codes followed by "First|50|1".
        /// </summary>
        public void LoadData(string StringToDeploy)
        {
            string Tag = StringToDeploy.Substring(2);
            string[] TagArray = Tag.Split('|');
            txtName.Text = TagArray[0];
            txtValue.Text = TagArray[1];
            // A kind code matching none of the three leaves the kind radio buttons as they were.
            if (StringToDeploy[0] == Types.PrizeType.StaysInClub) rbtStays.IsChecked = true;
            else if (StringToDeploy[0] == Types.PrizeType.Jackpot) rbtJackpot.IsChecked = true;
            else if (StringToDeploy[0] == Types.PrizeType.Win)
            {
                rbtWin.IsChecked = true;
                // txtPlace is filled after rbtWin is checked; a win tag must carry the third field
                // or this index throws.
                txtPlace.Text = TagArray[2];
            }
            if (StringToDeploy[1] == Types.ValueType.Absolute) rbtAbsolute.IsChecked = true;
            else if (StringToDeploy[1] == Types.ValueType.Percent) rbtPercent.IsChecked = true;
        }

        /// <summary>
        /// Sets the template and then parses the tag; ID keeps its current value, so a save with no
        /// ID inserts.
        /// </summary>
        public void LoadData(long TemplateID, string StringToDeploy)
        {
            this.TemplateID = TemplateID;
            LoadData(StringToDeploy);
        }

        public void LoadData(long? ID, long TemplateID)
        {
            this.ID = ID;
            this.TemplateID = TemplateID;
        }

        private void rbtWin_Checked(object sender, RoutedEventArgs e)
        {
            txtPlace.IsEnabled = true;
        }

        private void rbtWin_Unchecked(object sender, RoutedEventArgs e)
        {
            txtPlace.IsEnabled = false;
        }

        /// <summary>
        /// Builds the same format that LoadData(string) parses, so a tag survives the round trip as
        /// long as the name holds no '|', which would split it into extra fields.
        /// </summary>
        public string GenerateTagString()
        {
            string Result = "";
            if (rbtStays.IsChecked.Value) Result = Types.PrizeType.StaysInClub.ToString();
            else if (rbtJackpot.IsChecked.Value) Result = Types.PrizeType.Jackpot.ToString();
            else Result = Types.PrizeType.Win.ToString();
            if (rbtAbsolute.IsChecked.Value) Result += Types.ValueType.Absolute.ToString();
            else Result += Types.ValueType.Percent.ToString();
            Result += txtName.Text + "|" + txtValue.Text + (rbtWin.IsChecked.Value ? "|" + txtPlace.Text : "");
            return Result;
        }

        private bool Save()
        {
            double Value;
            int? Place = null;
            try
            {
                Value = Convert.ToDouble(txtValue.Text);
            }
            catch
            {
                lblError.Content = Session.GetString("ST0000213");
                txtValue.SelectAll();
                txtValue.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }
            string Name = txtName.Text.ToString();
            if (Name == null || Name.Length == 0)
            {
                lblError.Content = Session.GetString("ST0000176");
                txtName.SelectAll();
                txtName.Focus();
                lblError.Visibility = Visibility.Visible;
                return false;
            }
            // The place is parsed only for a win; for jackpot or stays-in-club entries, Place
            // stays null and txtPlace is ignored.
            if (rbtWin.IsChecked.Value)
                try
                {
                    Place = Convert.ToInt32(txtPlace.Text);
                }
                catch
                {
                    lblError.Content = Session.GetString("ST0000214");
                    txtPlace.SelectAll();
                    txtPlace.Focus();
                    lblError.Visibility = Visibility.Visible;
                    return false;
                }
            if (TemplateID != null)
            {
                using (PoolTournamentDataContext dx = new PoolTournamentDataContext())
                {
                    Data.TemplatePrizeMoney TemplatePrizeMoney;
                    if (ID != null && ID > 0)
                    {
                        TemplatePrizeMoney = dx.TemplatePrizeMoneys.Where(a => a.ID == ID).Single();
                    }
                    else TemplatePrizeMoney = new Data.TemplatePrizeMoney();
                    TemplatePrizeMoney.Name = Name;
                    TemplatePrizeMoney.Value = Value;
                    TemplatePrizeMoney.TemplateID = (long)TemplateID;
                    // Exactly one of StaysInClub, IsJackpot and Prize ends up true. Place is
                    // written only in the win branch, so an updated row turned into a jackpot
                    // keeps its old Place value.
                    if (rbtStays.IsChecked.Value)
                    {
                        TemplatePrizeMoney.StaysInClub = true;
                        TemplatePrizeMoney.IsJackpot = false;
                        TemplatePrizeMoney.Prize = false;
                    }
                    else if (rbtJackpot.IsChecked.Value)
                    {
                        TemplatePrizeMoney.StaysInClub = false;
                        TemplatePrizeMoney.IsJackpot = true;
                        TemplatePrizeMoney.Prize = false;
                    }
                    else
                    {
                        TemplatePrizeMoney.Place = Place;
                        TemplatePrizeMoney.StaysInClub = false;
                        TemplatePrizeMoney.IsJackpot = false;
                        TemplatePrizeMoney.Prize = true;
                    }
                    // SubstractAbsolute true means the value is an absolute amount and false means
                    // a percent, matching how LoadData reads it back.
                    if (rbtAbsolute.IsChecked.Value)
                    {
                        TemplatePrizeMoney.SubstractAbsolute = true;
                    }
                    else
                    {
                        TemplatePrizeMoney.SubstractAbsolute = false;
                    }
                    if (ID == null || ID == 0)
                    {
                        dx.TemplatePrizeMoneys.InsertOnSubmit(TemplatePrizeMoney);
                    }
                    try
                    {
                        dx.SubmitChanges(ConflictMode.FailOnFirstConflict);
                        // The new key goes back into ID, as in the payment dialog; a failure below
                        // keeps the dialog open.
                        ID = TemplatePrizeMoney.ID;
                    }
                    catch (Exception e)
                    {
                        lblError.Content = e.Message;
                        lblError.Visibility = Visibility.Visible;
                        return false;
                    }
                }
            }
            return true;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                // OKPressed is set only after a successful save; closing any other way leaves it
                // false from the constructor.
                OKPressed = true;
                this.Close();
            }
        }
    }
}
