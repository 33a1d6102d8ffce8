/*
 * Shows a numeric target in a dialog with the text preselected for overwriting. OK closes the
 * window only when the text converts to a 16-bit integer, and records that confirmation in
 * OKPressed for the caller to check afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace PoolTournament2.Forms.TournamentForms
{
    /// <summary>
    /// Interaction logic for SetTarget.xaml
    /// </summary>
    public partial class SetTarget : MetroWindow
    {
        /// <summary>
        /// Becomes true only when Save succeeds, so a window closed any other way reads as not
        /// confirmed.
        /// </summary>
        public bool OKPressed
        {
            get;
            set;
        }
        public SetTarget(int Target)
        {
            InitializeComponent();

            List<System.Windows.Media.Visual> vList = new List<Visual>();
            vList.Add(tabTarget);
            vList.Add(label1);
            vList.Add(btnCancel);
            vList.Add(btnOK);
            Classes.Session.TranslateWindow(this, vList);

            txtTarget.Text = Target.ToString();
            // Focus followed by SelectAll lets the first keystroke replace the shown value.
            txtTarget.Focus();
            txtTarget.SelectAll();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
                this.Close();
        }
        private bool Save()
        {
            short target = -1;
            try
            {
                // Convert.ToInt16 throws on non-numeric text or on values outside -32768..32767,
                // such as "40000"; the catch then keeps the dialog open.
                target = Convert.ToInt16(txtTarget.Text);
            }
            catch
            {
                return false;
            }
            OKPressed = true;
            return true;
        }
    }
}
