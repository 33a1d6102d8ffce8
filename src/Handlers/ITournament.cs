/*
 * Contract for a tournament format: it supplies attendances and matches, builds its tab pages,
 * takes and starts a tournament, and refreshes its views.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    interface ITournament
    {
        List<Attendance> GetPlayers();
        List<Match> GetMatches();

        List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament);

        void SetTournament(Tournament Tournament);
        void StartTournament(PoolTournamentDataContext Context, Tournament Tournament);

        /// <summary>
        /// The double-KO and results refreshes take a canvas index, while the list refresh takes
        /// none.
        /// </summary>
        void RefreshDko(Int32 CanvasIndex);
        void RefreshList();
        void RefreshResults(Int32 CanvasIndex);
    }
}
