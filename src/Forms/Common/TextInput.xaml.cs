using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    /// <summary>
    /// Interaction logic for TextInput.xaml
    /// </summary>
    public partial class TextInput : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// The text confirmed with OK; Cancel leaves it null.
        /// </summary>
        public string Value { get; set; }

        public TextInput(string InitialValue)
        {
            InitializeComponent();

            List<Visual> Controls = new List<Visual>();

            Controls.Add(this.tabContent);
            Controls.Add(this.btnCancel);
            Controls.Add(this.btnOK);

            Classes.Session.TranslateWindow(this, Controls);

            // A null InitialValue counts as empty.
            this.txtValue.Text = InitialValue == null ? string.Empty : InitialValue;

            this.Value = null;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Value = txtValue.Text;
            this.Close();
        }
    }
}
