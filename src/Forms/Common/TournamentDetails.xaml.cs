/*
 * Runs a dialog that creates or edits a tournament for the current hall: its name, system, season,
 * serie, discipline, dates and counter option, plus the lists of entry payments and prize money.
 * The constructor fills the combo boxes and lists from the data context. For a new tournament it
 * preselects values from the hall's most recent tournament. The double-click and "new" handlers
 * open detail dialogs and keep the list items in step. Each list item carries its state in its Tag
 * and Content, and Save reads those back to write the tournament, its payments and its prize money
 * in one SubmitChanges, either copied from the chosen template or taken from the lists.
 */
using PoolTournament2.Classes;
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
    /// <summary>
    /// Interaction logic for TournamentDetails.xaml
    /// </summary>
    public partial class TournamentDetails : MahApps.Metro.Controls.MetroWindow
    {
        #region Properties

        /// <summary>
        /// Null while the dialog works on a tournament not yet stored; it is set from the
        /// constructor argument in edit mode and to the generated key after a successful Save. A
        /// second Save after that updates the same row instead of inserting another one.
        /// </summary>
        public long? ID { get; set; }

        #endregion

        #region Constructor

        public TournamentDetails(long? ID)
        {
            InitializeComponent();

            #region Translation

            // Collects the controls whose captions are swapped for translated strings before any
            // data is loaded, so the texts written later (combo entries, list items) are not
            // overwritten.
            List<Visual> toTranslate = new List<Visual>();
            toTranslate.Add(button1);//OkButton
            toTranslate.Add(button2);//CancelButton
            toTranslate.Add(btnNewEntry);
            toTranslate.Add(btnNewWinning);
            toTranslate.Add(label2);//Name
            toTranslate.Add(label1);//Serie
            toTranslate.Add(label3);//Season
            toTranslate.Add(label4);//From
            toTranslate.Add(label5);//To
            toTranslate.Add(label6);//System
            toTranslate.Add(label7);//Discipline
            toTranslate.Add(label9);//Counters in counter mode
            toTranslate.Add(tabPayments);
            toTranslate.Add(tabTournament);
            toTranslate.Add(tabWinnings);

            toTranslate.Add(lstPayments);
            toTranslate.Add(lstWinnings);
            toTranslate.Add(chkUseCounters);
            Session.TranslateWindow(this, toTranslate);

            #endregion

            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                Tournament tournament = null;
                if (ID != null)
                {
                    // Edit mode: the stored tournament supplies name, dates and counter flag, and
                    // is kept in tournament so the combo loops below can select its season, serie,
                    // system and discipline. The template combo is disabled because a template
                    // only applies when payments and prize money are being built.
                    tournament = dc.Tournaments.Where(a => a.ID == ID.Value).FirstOrDefault();
                    txtName.Text = tournament.Name;
                    cmbTemplate.IsEnabled = false;
                    dtpFrom.SelectedDate = tournament.Date;
                    dtpTo.SelectedDate = tournament.DateTo;
                    chkUseCounters.IsChecked = tournament.UseCounters;
                    this.ID = ID;
                }

                //not in id mode
                var previousResult = dc.Tournaments.Where(a => a.HallID == Session.HallID).OrderByDescending(a => a.ID).FirstOrDefault();

                {
                    Sys system = null;
                    Serie serie = null;
                    Season season = null;
                    Discipline discipline = null;

                    // The newest tournament of the hall (highest ID) seeds the default selections
                    // for a new tournament; in edit mode these defaults are computed but the loops
                    // below give the stored tournament precedence.
                    if (previousResult != null)
                    {
                        //get last modified
                        system = previousResult.System;

                        //but a selectable node above
                        while (system.ParentSys != null && !system.Selectable)
                        {
                            // Climbs the system hierarchy until a selectable system is found,
                            // because only selectable systems appear in cmbSystem. For example a
                            // previous tournament on a non-selectable child whose parent is
                            // selectable preselects the parent.
                            system = system.ParentSys;
                        }

                        //no selectable node above -> break
                        if (!system.Selectable)
                        {
                            // The chain ended at a root that is still not selectable, so no system
                            // can be preselected from history and the first system in the list is
                            // used instead.
                            system = null;
                        }

                        serie = previousResult.Serie;
                        season = previousResult.Season;
                        discipline = previousResult.Discipline;
                    }

                    previousResult = null;

                    //CREATE DEFAULT TEMPLATE RECORD
                    ComboBoxItem defaultTemplateItem = new ComboBoxItem();

                    // The default entry has a null Tag; Save and cmbTemplate_SelectionChanged
                    // treat a null Tag as "no template", which means payments and prize money come
                    // from the two lists.
                    defaultTemplateItem.Content = Session.GetString("ST0000220");

                    defaultTemplateItem.Tag = null;

                    cmbTemplate.Items.Add(defaultTemplateItem);
                    cmbTemplate.SelectedItem = defaultTemplateItem;
                    defaultTemplateItem = null;

                    foreach (var template in dc.Templates.Where(a => a.HallID == Session.HallID).OrderBy(a => a.Name).ToList())
                    {
                        ComboBoxItem templateItem = new ComboBoxItem();
                        templateItem.Content = template.Name;

                        // The template's ID is stored in the Tag so Save can load the template by
                        // that key.
                        templateItem.Tag = template.ID;

                        cmbTemplate.Items.Add(templateItem);
                        templateItem = null;
                    }

                    //CREATE SEASON RECORDS
                    foreach (var _season in dc.Seasons.OrderBy(a => a.Name).ToList())
                    {
                        ComboBoxItem seasonItem = new ComboBoxItem();
                        seasonItem.Content = _season.Name;

                        seasonItem.Tag = _season.ID;

                        cmbSeason.Items.Add(seasonItem);
                        // Selection order for every combo below: the edited tournament's value
                        // wins, then the previous tournament's value, and only when neither exists
                        // the first item in list order. If the edited or previous value has no
                        // matching item, the combo is left without a selection and Save stops with
                        // an error for it.
                        if (tournament != null)
                        {
                            if (_season.ID == tournament.SeasonID)
                                cmbSeason.SelectedItem = seasonItem;
                        }
                        else if (season != null)
                        {
                            //tournament before
                            if (season.ID == _season.ID)
                                cmbSeason.SelectedItem = seasonItem;
                        }
                        else
                        {
                            // Only the first item of the loop passes this check, so with no
                            // history the alphabetically first season is selected.
                            if (cmbSeason.SelectedItem == null)
                                cmbSeason.SelectedItem = seasonItem;
                        }
                        seasonItem = null;
                    }

                    //CREATE SERIE RECORDS
                    foreach (var _serie in dc.Series.Where(a => a.HallID == Session.HallID).OrderBy(a => a.Name).ToList())
                    {
                        ComboBoxItem serieItem = new ComboBoxItem();
                        serieItem.Content = _serie.Name;

                        // Only series of the current hall are listed; the Tag carries the key that
                        // Save writes to SerieID.
                        serieItem.Tag = _serie.ID;

                        cmbSerie.Items.Add(serieItem);

                        if (tournament != null)
                        {
                            if (_serie.ID == tournament.SerieID)
                                cmbSerie.SelectedItem = serieItem;
                        }
                        else if (serie != null)
                        {
                            //tournament before
                            if (serie.ID == _serie.ID)
                                cmbSerie.SelectedItem = serieItem;
                        }
                        else
                        {
                            if (cmbSerie.SelectedItem == null)
                                cmbSerie.SelectedItem = serieItem;
                        }
                        serieItem = null;
                    }

                    // Only selectable systems are offered, which is why the previous tournament's
                    // system was walked up to a selectable ancestor.
                    foreach (var _system in dc.Systems.Where(a => a.Selectable == true).OrderBy(a => a.Name).ToList())
                    {
                        ComboBoxItem systemItem = new ComboBoxItem();
                        systemItem.Content = _system.Name;
                        // A translation key starting with "ST0" replaces the stored name with the
                        // localized string; any other or empty key keeps the name.
                        if (!string.IsNullOrEmpty(_system.TranslationString) && _system.TranslationString.StartsWith("ST0"))
                        {
                            systemItem.Content = Session.GetString(_system.TranslationString);
                        }
                        systemItem.Tag = _system.ID;

                        cmbSystem.Items.Add(systemItem);

                        if (tournament != null)
                        {
                            if (_system.ID == tournament.SystemID)
                                cmbSystem.SelectedItem = systemItem;
                        }
                        else if (system != null)
                        {
                            //tournament before
                            if (system.ID == _system.ID)
                                cmbSystem.SelectedItem = systemItem;
                        }
                        else
                        {
                            if (cmbSystem.SelectedItem == null)
                                cmbSystem.SelectedItem = systemItem;
                        }
                        systemItem = null;
                    }

                    // Disciplines are ordered by ID, not by name, so with no history the
                    // discipline with the lowest ID is the default.
                    foreach (var _discipline in dc.Disciplines.OrderBy(a => a.ID).ToList())
                    {
                        ComboBoxItem disciplineItem = new ComboBoxItem();
                        disciplineItem.Content = _discipline.Description;
                        if (!string.IsNullOrEmpty(_discipline.TranslationString) && _discipline.TranslationString.StartsWith("ST0"))
                        {
                            disciplineItem.Content = Session.GetString(_discipline.TranslationString);
                        }
                        disciplineItem.Tag = _discipline.ID;

                        cmbDiscipline.Items.Add(disciplineItem);

                        if (tournament != null)
                        {
                            if (_discipline.ID == tournament.DisciplineID)
                                cmbDiscipline.SelectedItem = disciplineItem;
                        }
                        else if (discipline != null)
                        {
                            //tournament before
                            if (discipline.ID == _discipline.ID)
                                cmbDiscipline.SelectedItem = disciplineItem;
                        }
                        else
                        {
                            if (cmbDiscipline.SelectedItem == null)
                                cmbDiscipline.SelectedItem = disciplineItem;
                        }
                    }

                    // Existing payments for the tournament are shown with their database ID in the
                    // Tag, which tells Save and the double-click handler to load and update the
                    // stored row.
                    var tournamentPaymentsForTournament = dc.TournamentPayments.Where(a => a.TournamentID == ID).ToList();

                    foreach (var tournamentPaymentForTournament in tournamentPaymentsForTournament)
                    {
                        CreatePaymentItem(tournamentPaymentForTournament.ID, tournamentPaymentForTournament.Name, tournamentPaymentForTournament.Amount);
                    }

                    var tournamentPrizeMoneysForTournament = dc.TournamentPrizeMoneys.Where(a => a.TournamentID == ID).ToList();

                    foreach (var tournamentPrizeMoneyForTournament in tournamentPrizeMoneysForTournament)
                    {
                        // The empty tag string is only a fallback: stored prize money has an ID,
                        // so CreatePrizeMoneyItem tags it as "ID:" plus that ID instead.
                        string tagString = string.Empty;
                        CreatePrizeMoneyItem(tournamentPrizeMoneyForTournament.ID, tagString, tournamentPrizeMoneyForTournament.Name);
                    }
                }
            }

            // A new tournament starts and ends today by default; in edit mode the stored dates set
            // above remain.
            if (ID == null)
            {
                dtpFrom.SelectedDate = DateTime.Now;
                dtpTo.SelectedDate = DateTime.Now;
            }
            txtName.Focus();
        }

        /// <summary>
        /// Adds a payment row. The Tag holds the stored payment ID, or null for a payment not yet
        /// written, and the Content has the form "Name (Amount" + currency + ")". That text is the
        /// only copy of name and amount in the list, so the double-click handler and Save parse it
        /// back.
        /// </summary>
        private void CreatePaymentItem(long? ID, string Name, int Amount)
        {
            ListViewItem playersListViewItem = new ListViewItem();
            // An ID of zero or less is treated like no ID, so the row is saved later as a new
            // payment.
            if (ID != null && ID.Value > 0)
            {
                playersListViewItem.Tag = ID;
            }
            else
            {
                playersListViewItem.Tag = null;
            }
            playersListViewItem.Content = Name + " (" + Amount.ToString() + Session.Currency + ")";
            playersListViewItem.MouseDoubleClick += new MouseButtonEventHandler(itemPayment_MouseDoubleClick);
            lstPayments.Items.Add(playersListViewItem);
            playersListViewItem = null;
        }

        /// <summary>
        /// Adds a prize money row. A stored row gets the Tag "ID:" plus its ID; an unsaved row
        /// keeps the tag string from the detail dialog, which encodes prize type, value type, name,
        /// value and place for Save to decode.
        /// </summary>
        private void CreatePrizeMoneyItem(long? ID, string TagString, string Name)
        {
            ListViewItem playersListViewItem = new ListViewItem();
            if (ID != null && ID.Value > 0)
            {
                playersListViewItem.Tag = "ID:" + ID;
            }
            else
            {
                playersListViewItem.Tag = TagString;
            }
            playersListViewItem.Content = Name;
            playersListViewItem.MouseDoubleClick += new MouseButtonEventHandler(itemPrizeMoney_MouseDoubleClick);
            lstWinnings.Items.Add(playersListViewItem);
            playersListViewItem = null;
        }

        /// <summary>
        /// Opens the payment detail dialog for a double-clicked row. A stored payment is loaded by
        /// its ID; an unsaved one is rebuilt from the row text.
        /// </summary>
        private void itemPayment_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            long? paymentID = null;

            try
            {
                // Convert.ToInt64 of a null Tag gives 0, which is mapped to null like a failed
                // conversion, so both mean "unsaved payment".
                paymentID = Convert.ToInt64((sender as ListViewItem).Tag);
                if (paymentID == 0)
                {
                    paymentID = null;
                }
            }
            catch
            {
                paymentID = null;
            }

            TournamentPaymentDetails tournamentPaymentDetailsWindow = new TournamentPaymentDetails();

            if (paymentID != null)
            {
                tournamentPaymentDetailsWindow.LoadData(paymentID.Value);
            }
            else
            {
                string listViewContent = (sender as ListViewItem).Content.ToString();
                string name = "";
                int amount = 0;
                // Parses "Name (Amount" + currency + ")": the last space precedes "(", the amount
                // starts two characters after it and ends where the currency text begins. For
                // "Entry fee (15" + currency + ")" the last space is at 9, the amount starts at
                // 11, the currency at 13, so the name is "Entry fee" and the amount "15". Spaces
                // inside the name are fine because only the last space counts.
                int lastSpacePosition = listViewContent.LastIndexOf(' ');
                int amountWords = listViewContent.LastIndexOf(Session.Currency + ")") - (lastSpacePosition + 2);
                name = listViewContent.Substring(0, lastSpacePosition);
                amount = Convert.ToInt32(listViewContent.Substring(lastSpacePosition + 2, amountWords));
                // Passes the tournament ID as well when the tournament already exists.
                if (ID != null)
                {
                    tournamentPaymentDetailsWindow.LoadData(ID.Value, name, amount);
                }
                else
                {
                    tournamentPaymentDetailsWindow.LoadData(name, amount);
                }
            }

            tournamentPaymentDetailsWindow.ShowDialog();
            // The updated text is written to the list's selected item rather than to sender, which
            // relies on the double-click having selected that row. The Tag is unchanged, so an
            // unsaved payment stays unsaved until Save.
            if (tournamentPaymentDetailsWindow.OKPressed)
            {
                (lstPayments.SelectedItem as ListViewItem).Content = tournamentPaymentDetailsWindow.txtName.Text + " (" + tournamentPaymentDetailsWindow.txtNumber.Text + Session.Currency + ")";
            }

            tournamentPaymentDetailsWindow = null;
        }

        private void itemPrizeMoney_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            long? prizeMoneyID = null;

            try
            {
                // Strips the "ID:" prefix from stored rows; an unsaved row's tag string fails to
                // convert and falls into the catch, leaving prizeMoneyID null.
                prizeMoneyID = Convert.ToInt64((sender as ListViewItem).Tag.ToString().Replace("ID:", ""));
                if (prizeMoneyID == 0)
                {
                    prizeMoneyID = null;
                }
            }
            catch
            {
                prizeMoneyID = null;
            }

            TournamentPrizeMoneyDetails tournamentPrizeMoneyDetailsWindow = new TournamentPrizeMoneyDetails();

            if (prizeMoneyID != null)
            {
                tournamentPrizeMoneyDetailsWindow.LoadData(prizeMoneyID.Value);
            }
            else
            {
                // An unsaved row is edited from its encoded tag string, since no database row
                // exists yet.
                tournamentPrizeMoneyDetailsWindow.LoadData((sender as ListViewItem).Tag.ToString());
            }

            tournamentPrizeMoneyDetailsWindow.ShowDialog();

            if (tournamentPrizeMoneyDetailsWindow.OKPressed)
            {
                (sender as ListViewItem).Content = tournamentPrizeMoneyDetailsWindow.txtName.Text;
                // Only unsaved rows get a fresh tag string, because Save reads name, value, place
                // and types from it; stored rows keep their "ID:" tag.
                if (prizeMoneyID == null)
                {
                    (sender as ListViewItem).Tag = tournamentPrizeMoneyDetailsWindow.GenerateTagString();
                }
            }

            tournamentPrizeMoneyDetailsWindow = null;
        }

        #endregion
        #region Save

        /// <summary>
        /// Returns false and shows lblError, or switches to a tab, whenever the dialog should stay
        /// open. The checks run in order: name, system, season, serie, discipline, dates, then the
        /// prompts for empty lists.
        /// </summary>
        private bool Save()
        {
            string name = null;

            name = txtName.Text;

            // An empty name stops the save with the field selected for retyping.
            if (name == null || name.Length == 0)
            {
                txtName.SelectAll();
                txtName.Focus();
                lblError.Content = PoolTournament2.Classes.Session.GetString("ST0000176");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            long systemID;
            long seasonID;
            long serieID;
            long disciplineID;
            DateTime from;
            DateTime to;

            try
            {
                // The catch fires when a combo has nothing selected, because the as-cast yields
                // null; each combo gets its own message and focus, and only the first failing one
                // is reported.
                systemID = Convert.ToInt64((cmbSystem.SelectedItem as ComboBoxItem).Tag);
            }
            catch
            {
                cmbSystem.Focus();
                lblError.Content = PoolTournament2.Classes.Session.GetString("ST0000113");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            try
            {
                seasonID = Convert.ToInt64((cmbSeason.SelectedItem as ComboBoxItem).Tag);
            }
            catch
            {
                cmbSeason.Focus();
                lblError.Content = PoolTournament2.Classes.Session.GetString("ST0000221");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            try
            {
                serieID = Convert.ToInt64((cmbSerie.SelectedItem as ComboBoxItem).Tag);
            }
            catch
            {
                cmbSerie.Focus();
                lblError.Content = PoolTournament2.Classes.Session.GetString("ST0000222");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            try
            {
                disciplineID = Convert.ToInt64((cmbDiscipline.SelectedItem as ComboBoxItem).Tag);
            }
            catch
            {
                cmbDiscipline.Focus();
                lblError.Content = PoolTournament2.Classes.Session.GetString("ST0000223");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            // Focuses whichever date picker is empty, the From picker first.
            if (dtpFrom.SelectedDate == null || dtpTo.SelectedDate == null)
            {
                (dtpFrom.SelectedDate == null ? dtpFrom : dtpTo).Focus();
                lblError.Content = PoolTournament2.Classes.Session.GetString("ST0000507");
                lblError.Visibility = Visibility.Visible;
                return false;
            }

            from = dtpFrom.SelectedDate.Value;
            to = dtpTo.SelectedDate.Value;

            // A null Tag on the selected template means the lists are used. Empty lists only
            // prompt: answering No jumps to the matching tab and keeps the dialog open, while Yes
            // continues the save with that list empty.
            if ((cmbTemplate.SelectedItem as ComboBoxItem).Tag == null)
            {
                //TEMPLATE MODE = 0
                //DEFAULT
                //NO TEMPLATE SELECTED

                //NO PAYMENT SPECIFIED
                if (lstPayments.Items.Count == 0)
                {
                    MessageBoxResult result = MessageBox.Show(PoolTournament2.Classes.Session.GetString("ST0000202"), PoolTournament2.Classes.Session.GetString("ST0000201"), MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.No)
                    {
                        tabContent.SelectedItem = tabPayments;
                        return false;
                    }
                }

                //NO WINNINGS SPECIFIED
                if (lstWinnings.Items.Count == 0)
                {
                    MessageBoxResult result = MessageBox.Show(PoolTournament2.Classes.Session.GetString("ST0000203"), PoolTournament2.Classes.Session.GetString("ST0000201"), MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.No)
                    {
                        tabContent.SelectedItem = tabWinnings;
                        return false;
                    }
                }
            }

            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                Tournament tournament;
                // Edit mode reloads the tournament in this new data context so the changes below
                // are tracked and written by SubmitChanges.
                if (ID != null && ID > 0)
                {
                    tournament = dc.Tournaments.Where(a => a.ID == ID).Single();
                }
                else
                {
                    tournament = new Tournament();
                }

                tournament.Name = name;
                tournament.SystemID = systemID;
                tournament.SeasonID = seasonID;
                tournament.SerieID = serieID;
                tournament.Date = from;
                tournament.DateTo = to;
                // Started and Closed are set to false on every save, for new and edited
                // tournaments alike.
                tournament.Started = false;
                tournament.Closed = false;
                tournament.HallID = Session.HallID;
                tournament.DisciplineID = disciplineID;
                tournament.UseCounters = chkUseCounters.IsChecked.Value;

                //TEMPLATES
                if ((cmbTemplate.SelectedItem as ComboBoxItem).Tag == null)
                {
                    //PAYMENTS
                    foreach (ListViewItem Item in lstPayments.Items)
                    {
                        // Same text parsing as in itemPayment_MouseDoubleClick: the row Content is
                        // the only source of name and amount, so its format must stay "Name
                        // (Amount" + currency + ")".
                        string listViewContent = Item.Content.ToString();
                        string name3 = "";
                        int amount = 0;
                        int lastSpacePosition = listViewContent.LastIndexOf(' ');
                        int amountWords = listViewContent.LastIndexOf(PoolTournament2.Classes.Session.Currency + ")") - (lastSpacePosition + 2);
                        name3 = listViewContent.Substring(0, lastSpacePosition);
                        amount = Convert.ToInt32(listViewContent.Substring(lastSpacePosition + 2, amountWords));

                        long? PaymentID = null;

                        try
                        {
                            // A null Tag converts to 0 and becomes null here, so that row is
                            // inserted as a new payment; a positive Tag loads the stored payment
                            // so its name and amount are updated in place.
                            PaymentID = Convert.ToInt64(Item.Tag);
                            if (PaymentID == 0)
                            {
                                PaymentID = null;
                            }
                        }
                        catch
                        {
                            PaymentID = null;
                        }

                        TournamentPayment tournamentPayment = null;
                        if (PaymentID != null)
                        {
                            tournamentPayment = dc.TournamentPayments.Where(a => a.ID == PaymentID.Value).Single();
                        }
                        else
                        {
                            tournamentPayment = new TournamentPayment();
                        }
                        tournamentPayment.Name = name3;
                        tournamentPayment.Amount = amount;
                        tournamentPayment.Tournament = tournament;
                        tournament.TournamentPayments.Add(tournamentPayment);
                        tournamentPayment = null;
                    }

                    //PRIZE MONEY
                    foreach (ListViewItem Item in lstWinnings.Items)
                    {
                        long? PrizeMoneyID = null;
                        try
                        {
                            PrizeMoneyID = Convert.ToInt64(Item.Tag.ToString().Replace("ID:", ""));
                            if (PrizeMoneyID == 0)
                            {
                                PrizeMoneyID = null;
                            }
                        }
                        catch
                        {
                            PrizeMoneyID = null;
                        }

                        // Stored prize money rows are skipped, so Save writes only rows that have
                        // no ID yet.
                        if (PrizeMoneyID != null)
                        {
                            continue;
                        }

                        TournamentPrizeMoney tournamentPrizeMoney = new TournamentPrizeMoney();
                        // Tag layout: character 0 is the prize type, character 1 is the value
                        // type, and the rest is "name|value", with "|place" added for a win. For
                        // example, a rest of "First|50|1" gives Name "First", Value 50 and Place 1.
                        string strTag = Item.Tag.ToString();
                        string oneTag = strTag.Substring(2);
                        string[] types = oneTag.Split('|');
                        tournamentPrizeMoney.Name = types[0];
                        tournamentPrizeMoney.Value = Convert.ToDouble(types[1]);
                        if (types.Length > 2) tournamentPrizeMoney.Place = Convert.ToInt32(types[2]);

                        // Prize type flags are exclusive: exactly one of StaysInClub, IsJackpot
                        // and Prize is set for a recognised type character; any other character
                        // leaves the new record's defaults.
                        if (strTag[0] == PoolTournament2.Classes.Types.PrizeType.StaysInClub)
                        {
                            tournamentPrizeMoney.StaysInClub = true;
                            tournamentPrizeMoney.IsJackpot = false;
                            tournamentPrizeMoney.Prize = false;
                        }
                        else if (strTag[0] == PoolTournament2.Classes.Types.PrizeType.Jackpot)
                        {
                            tournamentPrizeMoney.StaysInClub = false;
                            tournamentPrizeMoney.IsJackpot = true;
                            tournamentPrizeMoney.Prize = false;
                        }
                        else if (strTag[0] == PoolTournament2.Classes.Types.PrizeType.Win)
                        {
                            tournamentPrizeMoney.StaysInClub = false;
                            tournamentPrizeMoney.IsJackpot = false;
                            tournamentPrizeMoney.Prize = true;
                        }

                        // The value type character decides whether Value is taken off as an
                        // absolute amount or as a percentage; an unknown character leaves
                        // SubstractAbsolute at its default.
                        if (strTag[1] == PoolTournament2.Classes.Types.ValueType.Absolute)
                        {
                            tournamentPrizeMoney.SubstractAbsolute = true;
                        }
                        else if (strTag[1] == PoolTournament2.Classes.Types.ValueType.Percent)
                        {
                            tournamentPrizeMoney.SubstractAbsolute = false;
                        }

                        tournamentPrizeMoney.Tournament = tournament;
                        tournament.TournamentPrizeMoneys.Add(tournamentPrizeMoney);
                        tournamentPrizeMoney = null;
                    }

                }
                else
                {
                    //TEMPLATE MODE > tag is templateId
                    //INHERIT PAYMENTS AND WINNINGS FROM TEMPLATE
                    long TemplateID = Convert.ToInt64((cmbTemplate.SelectedItem as ComboBoxItem).Tag);
                    // Template mode: payments and prize money are copied field by field from the
                    // chosen template's rows, and the list contents are ignored; the tabs holding
                    // them are hidden in this mode.
                    Template template = dc.Templates.Where(a => a.ID == TemplateID).Single();
                    foreach (TemplatePayment item in template.TemplatePayments.ToList())
                    {
                        TournamentPayment tournamentPayment = new TournamentPayment();
                        tournamentPayment.Amount = item.Amount;
                        tournamentPayment.Name = item.Name;
                        tournament.TournamentPayments.Add(tournamentPayment);
                        tournamentPayment = null;
                    }

                    foreach (TemplatePrizeMoney item in template.TemplatePrizeMoneys.ToList())
                    {
                        TournamentPrizeMoney tournamentPrizeMoney = new TournamentPrizeMoney();
                        tournamentPrizeMoney.IsJackpot = item.IsJackpot;
                        tournamentPrizeMoney.Name = item.Name;
                        tournamentPrizeMoney.Place = item.Place;
                        tournamentPrizeMoney.Prize = item.Prize;
                        tournamentPrizeMoney.StaysInClub = item.StaysInClub;
                        tournamentPrizeMoney.SubstractAbsolute = item.SubstractAbsolute;
                        tournamentPrizeMoney.Value = item.Value;
                        tournament.TournamentPrizeMoneys.Add(tournamentPrizeMoney);
                        tournamentPrizeMoney = null;
                    }
                }

                //NEW
                if (ID == null)
                {
                    dc.Tournaments.InsertOnSubmit(tournament);
                }

                try
                {
                    // A failed submit shows the exception message and keeps the dialog open with
                    // the entered data.
                    dc.SubmitChanges();
                }
                catch (Exception ex)
                {
                    lblError.Content = ex.Message;
                    lblError.Visibility = Visibility.Visible;
                    return false;
                }

                // After submit the tournament has its generated key, so ID now marks the dialog as
                // editing an existing tournament.
                ID = tournament.ID;
            }
            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Closes the window only when Save succeeded; on any validation stop or error it stays
        /// open showing lblError or the relevant tab.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)//OK
        {
            if (Save())
            {
                this.Close();
            }
        }

        private void btnNewEntry_Click(object sender, RoutedEventArgs e)
        {
            TournamentPaymentDetails tournamentPaymentDetails = new TournamentPaymentDetails();
            if (ID != null)
            {
                // For an existing tournament the dialog receives the tournament ID; for a new one
                // it is opened without loading data.
                tournamentPaymentDetails.LoadData(null, ID.Value);
            }
            tournamentPaymentDetails.ShowDialog();
            if (tournamentPaymentDetails.OKPressed)
            {
                // If the dialog reports an ID greater than zero the row is tagged as stored;
                // otherwise its Tag is null and Save inserts it. The amount text must convert to
                // an int here.
                CreatePaymentItem(tournamentPaymentDetails.ID, tournamentPaymentDetails.txtName.Text, Convert.ToInt32(tournamentPaymentDetails.txtNumber.Text));
            }
            tournamentPaymentDetails = null;
        }

        private void btnNewWinning_Click(object sender, RoutedEventArgs e)
        {
            TournamentPrizeMoneyDetails tournamentPrizeMoneyDetails = new TournamentPrizeMoneyDetails();
            if (ID != null)
            {
                tournamentPrizeMoneyDetails.LoadData(null, ID.Value);
            }
            tournamentPrizeMoneyDetails.ShowDialog();
            if (tournamentPrizeMoneyDetails.OKPressed)
            {
                // The dialog's tag string is stored on the row so Save can later decode name,
                // value, place and types without reopening the dialog.
                CreatePrizeMoneyItem(tournamentPrizeMoneyDetails.ID, tournamentPrizeMoneyDetails.GenerateTagString(), tournamentPrizeMoneyDetails.txtName.Text);
            }
            tournamentPrizeMoneyDetails = null;
        }

        private void cmbTemplate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Shows the payment and prize money tabs only for the default entry, matching Save,
            // which reads those lists only when no template is selected.
            if((cmbTemplate.SelectedItem as ComboBoxItem).Tag == null)
            {
                //DEFAULT ITEM : ENABLE BOTH TABS
                tabPayments.Visibility = Visibility.Visible;
                tabWinnings.Visibility = Visibility.Visible;
            }
            else
            {
                tabPayments.Visibility = Visibility.Hidden;
                tabWinnings.Visibility = Visibility.Hidden;
            }
        }

        #endregion
    }
}
