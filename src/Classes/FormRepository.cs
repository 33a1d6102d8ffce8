using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using PoolTournament2.Data;
using PoolTournament2.Forms.TournamentForms;
using PoolTournament2.Handlers;

namespace PoolTournament2.Classes.FormsRepository
{
    /// <summary>
    /// Info-tab actions for the tournament shown in a TournamentForm. Each one hands the clicked
    /// button to the matching handler of the window's tournament system, which reads its inputs
    /// from the button's grid and shows its own messages. The result is "" on success, otherwise
    /// an error text. The data context parameter is not used (callers pass null).
    /// </summary>
    public static class FormRepository
    {
        private static BaseTournamentSystem GetSystem(MetroWindow Window)
        {
            return (Window as TournamentForm).TournamentSystem;
        }

        /// <summary>
        /// Undoes the draw (DeleteDraw).
        /// </summary>
        public static Task<string> RemoveTournament(object sender, RoutedEventArgs e, PoolTournamentDataContext Context, MetroWindow Window)
        {
            GetSystem(Window).DeleteDraw(sender, e);
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Saves name, serie and season (SaveNameSerieSeason_Click).
        /// </summary>
        public static Task<string> SaveTournament(object sender, RoutedEventArgs e, PoolTournamentDataContext Context, MetroWindow Window)
        {
            GetSystem(Window).SaveNameSerieSeason_Click(sender, e);
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Draws the part chosen in the Info tab (StartPart_Click); the part is the one selected
        /// there, so Name is not used.
        /// </summary>
        public static Task<string> AddPart(object sender, RoutedEventArgs e, PoolTournamentDataContext Context, string Name, long TournamentID, MetroWindow Window)
        {
            GetSystem(Window).StartPart_Click(sender, e);
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Adds a group to the part chosen in the Info tab (AddPlayerToGroup_Click); Name is not used.
        /// </summary>
        public static Task<string> AddGroup(object sender, RoutedEventArgs e, PoolTournamentDataContext Context, string Name, long TournamentID, MetroWindow Window)
        {
            GetSystem(Window).AddPlayerToGroup_Click(sender, e);
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Advances the group players to the KO (AdvanceToKo).
        /// </summary>
        public static Task<string> AdvanceGroups(object sender, RoutedEventArgs e, PoolTournamentDataContext Context, long TournamentID, MetroWindow Window)
        {
            GetSystem(Window).AdvanceToKo();
            return Task.FromResult(string.Empty);
        }
    }
}
