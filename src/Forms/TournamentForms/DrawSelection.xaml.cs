/*
 * Dialog that lists the given matches as "#number - player" entries, each tagged with its match
 * ID, and lets the user pick one by hand or at random. Either button closes the window only when
 * an item is selected, and in that case it sets OKPressed to true.
 */
#pragma warning disable 1591

namespace PoolTournament2.Forms.TournamentForms
{
    #region Using

    using PoolTournament2.Classes;
    using PoolTournament2.Data;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    #endregion Using

    /// <summary>
    /// Interaktionslogik für DrawSelection.xaml
    /// </summary>
    public partial class DrawSelection
    {
        /// <summary>
        /// Gets or sets a value indicating whether [ok pressed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ok pressed]; otherwise, <c>false</c>.
        /// </value>
        public bool OKPressed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawSelection"/> class.
        /// </summary>
        /// <param name="Matches">The matches.</param>
        public DrawSelection(List<Match> Matches)
        {
            InitializeComponent();

            foreach (Match m in Matches)
            {
                ListViewItem li = new ListViewItem();
                li.Content = "#" + m.MatchNumber.ToString() + " - ";

                // A match without a first player shows a localized placeholder instead of a name.
                if (m.PlayerOne != null)
                {
                    li.Content += m.PlayerOne.FullName;
                }
                else
                {
                    li.Content += Session.GetString("ST0000144");
                }

                // The Tag stores the match ID, not the Match object.
                li.Tag = m.ID;

                this.lstSelection.Items.Add(li);
            }

            Session.TranslateWindow(this, new List<Visual>()
            {
                this.btnCancel,
                this.btnOK,
                this.btnRandom,
                this.lstSelection,
                this.tabTable
            });

            OKPressed = false;
        }

        private void btnRandom_Click(object sender, RoutedEventArgs e)
        {
            // The seed is the current millisecond, so it ranges over 0 to 999.
            System.Random r = new System.Random(System.DateTime.Now.Millisecond);

            int Rand = r.Next(10000);
            // Next(10000) returns 0 to 9999, and the modulo reduces it to an item index: 4523 with
            // 3 items selects index 2. This needs at least one item, because with none the modulo
            // divides by zero and throws.
            int Pos = Rand % this.lstSelection.Items.Count;

            // Setting the selection before calling Save lets the random pick pass the same check
            // as a manual one.
            this.lstSelection.SelectedItem = this.lstSelection.Items[Pos];

            if (this.Save())
                this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Save())
                this.Close();
        }

        private bool Save()
        {
            // Without a selection nothing is saved and the window stays open.
            if (lstSelection.SelectedItem == null)
                return false;

            this.OKPressed = true;

            return true;
        }
    }
}
