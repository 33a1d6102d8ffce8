/*
 * Contract for WPF event handlers for a configure button and a match double-click.
 */
using System.Windows;
using System.Windows.Input;

namespace PoolTournament2.Handlers
{
    interface ITeamConfigurable
    {
        void btnConfigure(object sender, RoutedEventArgs e);
        void matchDblClick(object sender, MouseButtonEventArgs e);
    }
}
