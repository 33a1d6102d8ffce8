/*
 * Asks for a password and compares it with the one passed to the constructor, then reports the
 * outcome through public fields after the window closes. Cancel starts true, so closing the window
 * by any route other than the confirm button reads as a cancelled prompt.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    public partial class PasswordInput : MetroWindow
    {
        public bool Match = false;
        public bool Cancel = true;
        string Password = "";

        public PasswordInput(string Password, string Prompt = "")
        {
            InitializeComponent();

            // translate
            List<Visual> v = new List<Visual>();
            v.Add(button1);
            v.Add(button2);
            v.Add(label2);
            v.Add(tabItem1);
            Session.TranslateWindow(this, v);

            // A non-empty prompt replaces the translated label text, which is why it is set after
            // the translation call.
            if (Prompt.Length > 0) // override
            {
                label2.Content = Prompt;
            }
            this.Password = Password;
            txtPassword.Focus();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.Match = false;
            this.Cancel = true;
            this.Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.Match = txtPassword.Password == Password;
            this.Cancel = false;
            this.Close();
        }
    }
}
