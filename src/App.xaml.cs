/*
 * Application startup: reads the interface language from the registry (default "EN"), runs a
 * version check only when no debugger is attached, shows any message the check returns, and then
 * either shuts down or opens the login window.
 */
using System;
using System.Data;
using System.Windows;
using PoolTournament2.Classes;
using PoolTournament2.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Net.Mail;

namespace PoolTournament2
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            string strTmp = string.Empty;
            bool blnContinue = true;

            Classes.Session.Language = Classes.Session.ReadFromRegistry("Environment", "Language", "EN");
            Classes.Session.LoadLanguage(Classes.Session.Language);

            if (Debugger.IsAttached == false) // Skip while in debug mode
                blnContinue = Classes.Session.CheckVersion(out strTmp);

            // Information icon if the check allowed continuing, Error if not; under a debugger
            // strTmp stays empty, so no message appears.
            if (strTmp.Length > 0) MessageBox.Show(strTmp, "PoolTournament v2.0 - " + Session.GetString("ST0000026"), MessageBoxButton.OK, blnContinue ? MessageBoxImage.Information : MessageBoxImage.Error);
            if (blnContinue == false)

                Shutdown();
            else
            {
                LoginForm frmLogin = new LoginForm();
                frmLogin.Show();
            }
        }
    }
}
