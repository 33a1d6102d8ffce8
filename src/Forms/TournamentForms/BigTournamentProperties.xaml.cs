/*
 * Dialog that collects a tournament's group and knockout settings and its list of date parts. The
 * constructor truncates the given dates to midnight and fills lstParts with one item covering the
 * whole range. After the user confirms, button1_Click can replace that item with one item per day
 * or two per day, each tagged with a Tuple of start and end time. Save parses the four number
 * boxes in order and stops at the first bad one. It sets OKPressed only when all four pass, so a
 * caller should check OKPressed before reading the int? properties.
 */
#pragma warning disable 1591

namespace PoolTournament2.Forms.TournamentForms
{
    #region Using

    using PoolTournament2.Classes;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    #endregion Using

    /// <summary>
    /// Interaction logic for BigTournamentProperties.xaml
    /// </summary>
    public partial class BigTournamentProperties
    {
        /// <summary>
        /// Gets or sets the players in groups.
        /// </summary>
        /// <value>
        /// The players in groups.
        /// </value>
        public int? PlayersInGroups { get; set; }

        /// <summary>
        /// Gets or sets the group target.
        /// </summary>
        /// <value>
        /// The group target.
        /// </value>
        public int? GroupTarget { get; set; }

        /// <summary>
        /// Gets or sets the ko target.
        /// </summary>
        /// <value>
        /// The ko target.
        /// </value>
        public int? KoTarget { get; set; }

        /// <summary>
        /// Gets or sets the advance from groups.
        /// </summary>
        /// <value>
        /// The advance from groups.
        /// </value>
        public int? AdvanceFromGroups { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BigTournamentProperties"/> is ok pressed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if ok pressed; otherwise, <c>false</c>.
        /// </value>
        public bool OKPressed { get; set; }

        /// <summary>
        /// Both fields hold midnight values, set from .Date in the constructor, so the splitting
        /// loop in button1_Click starts every part on a day boundary.
        /// </summary>
        private DateTime DateFrom;
        private DateTime DateTo;

        /// <summary>
        /// Initializes a new instance of the <see cref="BigTournamentProperties"/> class.
        /// </summary>
        /// <param name="DateFrom">The date from.</param>
        /// <param name="DateTo">The date to.</param>
        /// <param name="TournamentName">Name of the tournament.</param>
        public BigTournamentProperties(DateTime DateFrom, DateTime DateTo, string TournamentName)
        {
            InitializeComponent();

            // The results stay null and OKPressed stays false unless Save succeeds, so a caller
            // can tell a cancelled dialog from a confirmed one.
            this.PlayersInGroups = null;
            this.GroupTarget = null;
            this.KoTarget = null;
            this.OKPressed = false;

            this.DateFrom = DateFrom.Date;
            this.DateTo = DateTo.Date;

            ListBoxItem completeTournament = new ListBoxItem();
            // The Tag of the whole-range item runs from midnight of the first day to midnight of
            // the last day, unlike the split parts, which each end one second before the next part
            // starts.
            completeTournament.Tag = Tuple.Create(this.DateFrom, this.DateTo);
            completeTournament.Content = TournamentName;
            this.lstParts.Items.Add(completeTournament);

            Session.TranslateWindow(this, new System.Collections.Generic.List<Visual>()
            {
                this.btnCancel,
                this.btnOK,
                this.button1,
                this.button2,
                this.label2,
                this.label3,
                this.label5,
                this.label6,
                this.tabPlayer,
                this.label1
            });
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when Save succeeds; otherwise it stays open with the error
            // label showing.
            if (this.Save())
                this.Close();
        }

        private bool Save()
        {
            // Each block below follows the same pattern: Convert.ToInt32 throws on empty,
            // non-numeric or overflowing text, and a value out of bounds is turned into a throw as
            // well; the catch then selects and focuses that box, shows a localized error and
            // returns false.
            try
            {
                // At least two players per group are required: "1" parses but fails the check,
                // while "abc" already fails inside Convert.ToInt32.
                this.PlayersInGroups = Convert.ToInt32(this.txtGroupPlayerCount.Text);
                if (this.PlayersInGroups < 2)
                    throw new Exception();
            }
            catch
            {
                this.txtGroupPlayerCount.SelectAll();
                this.txtGroupPlayerCount.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = Session.GetString("ST0000154");
                return false;
            }

            // The checks run in order, so properties parsed before a failing field keep their new
            // values.
            try
            {
                // At least one player has to advance from each group.
                this.AdvanceFromGroups = Convert.ToInt32(this.txtAdvance.Text);
                if (this.AdvanceFromGroups < 1)
                    throw new Exception();
            }
            catch
            {
                this.txtAdvance.SelectAll();
                this.txtAdvance.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = Session.GetString("ST0000155");
                return false;
            }

            try
            {
                // Zero is accepted for both targets; only negative values are rejected.
                this.GroupTarget = Convert.ToInt32(this.txtGroupTarget.Text);
                if (this.GroupTarget < 0)
                    throw new Exception();
            }
            catch
            {
                this.txtGroupTarget.SelectAll();
                this.txtGroupTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = Session.GetString("ST0000155");
                return false;
            }

            try
            {
                this.KoTarget = Convert.ToInt32(this.txtKoTarget.Text);
                if (this.KoTarget < 0)
                    throw new Exception();
            }
            catch
            {
                this.txtKoTarget.SelectAll();
                this.txtKoTarget.Focus();
                lblError.Visibility = System.Windows.Visibility.Visible;
                lblError.Content = Session.GetString("ST0000155");
                return false;
            }

            // This line is reached only after all four fields pass, so OKPressed being true means
            // every int? property holds a checked value.
            this.OKPressed = true;
            return true;
        }

        /// <summary>
        /// The split mode comes from the sender's Tag: 0 splits the range into whole days, and 1
        /// splits it into half days.
        /// </summary>
        private async void button1_Click(object sender, RoutedEventArgs e)
        {
            int Diff = Convert.ToInt32((sender as Button).Tag);

            DateTime CurrentDate = DateFrom;

            String Title = "PoolTournament v2.0";
            String Message = Session.GetString("ST0000156");
            var mySettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
            {
                AnimateHide = true,
                AnimateShow = true,
                AffirmativeButtonText = Session.GetString("ST0000199"),
                NegativeButtonText = Session.GetString("ST0000200")
            };

            // The list is rebuilt only if the user confirms the message dialog; otherwise it keeps
            // its current items.
            var Result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(this, Title, Message, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, mySettings);

            if (Result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
            {
                // Clearing removes the whole-range item added by the constructor, so afterwards
                // the list holds only the split parts.
                lstParts.Items.Clear();

                int Counter = 1;
                // DateTo is midnight of the last day, so that day is still included: a range from
                // the 1st to the 3rd yields three daily parts or six half-day parts.
                while (CurrentDate <= DateTo)
                {
                    if (Diff == 0)
                    {
                        DateTime TournamentTo = CurrentDate;
                        // A daily part ends one second before the next midnight, running from
                        // 00:00:00 to 23:59:59.
                        TournamentTo = TournamentTo.AddDays(1).AddSeconds(-1);

                        ListBoxItem li = new ListBoxItem();
                        li.Tag = Tuple.Create(CurrentDate, TournamentTo);
                        li.Content = Session.GetString("ST0000157") + " " + Counter.ToString();
                        this.lstParts.Items.Add(li);

                        CurrentDate = CurrentDate.AddDays(1);
                    }
                    else if (Diff == 1)
                    {
                        DateTime TournamentTo = CurrentDate;
                        // The two half-day parts run from 00:00:00 to 11:59:59 and from 12:00:00
                        // to 23:59:59; they share the same Counter number and differ only by the
                        // suffix string.
                        TournamentTo = TournamentTo.AddDays(0.5).AddSeconds(-1);

                        ListBoxItem li = new ListBoxItem();
                        li.Tag = Tuple.Create(CurrentDate, TournamentTo);
                        li.Content = Session.GetString("ST0000157") + " #" + Counter.ToString() + " - " + Session.GetString("ST0000158");
                        this.lstParts.Items.Add(li);

                        CurrentDate = CurrentDate.AddDays(0.5);

                        DateTime TournamentTo2 = CurrentDate;
                        TournamentTo2 = TournamentTo2.AddDays(0.5).AddSeconds(-1);

                        ListBoxItem li2 = new ListBoxItem();
                        li2.Tag = Tuple.Create(CurrentDate, TournamentTo2);
                        li2.Content = Session.GetString("ST0000157") + " #" + Counter.ToString() + " - " + Session.GetString("ST0000159");
                        this.lstParts.Items.Add(li2);

                        CurrentDate = CurrentDate.AddDays(0.5);
                    }

                    // Counter counts days rather than items, so it rises once per loop pass in
                    // both modes.
                    Counter++;
                }
            }
        }
    }
}
