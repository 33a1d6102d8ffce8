/*
 * Asks for one whole number under a caller-given title, tab header and prompt, and hands it back
 * in SelectedNumber, which stays null if the window closes without a valid entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    /// <summary>
    /// Interaction logic for NumberSelection.xaml
    /// </summary>
    public partial class NumberSelection : MahApps.Metro.Controls.MetroWindow
    {
        public int? SelectedNumber { get; set; }

        public NumberSelection(string Title, string TabTitle, string Prompt, string Default = "")
        {
            InitializeComponent();

            List<Visual> Controls = new List<Visual>();

            Controls.Add(this.btnCancel);
            Controls.Add(this.btnOK);            

            Classes.Session.TranslateWindow(this, Controls);

            this.Title = Title;
            this.tabContent.Header = TabTitle;
            this.lblPrompt.Content = Prompt;
            // A null Default gives an empty box rather than failing.
            this.txtTarget.Text = Default == null ? string.Empty : Default;

            this.SelectedNumber = null;
        }

        /// <summary>
        /// Text that Convert.ToInt32 cannot read, such as an empty box, letters or a value beyond
        /// int range, leaves SelectedNumber null and the window open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SelectedNumber = Convert.ToInt32(txtTarget.Text);
                this.Close();
            }
            catch
            {
                this.SelectedNumber = null;
            }
        }
    }
}
