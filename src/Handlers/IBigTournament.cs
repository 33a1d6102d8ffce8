/*
 * Contract for a tournament format that is built from parts and groups. It adds groups, starts a
 * part with players, advances players to a knockout stage, and builds WPF scroll views for the
 * matches and for the final.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    interface IBigTournament
    {
        /// <summary>
        /// Players arrive paired with an integer in a Tuple, and every member receives the data
        /// context and tournament explicitly.
        /// </summary>
        void AddGroup(PoolTournamentDataContext Context, Tournament Tournament, long TournamentPartID, List<Tuple<Player, int>> Players);
        void StartPart(PoolTournamentDataContext Context, Tournament Tournament, long TournamentPartID, List<Tuple<Player, int>> Players);
        void AdvanceToKo(PoolTournamentDataContext Context, Tournament Tournament, List<Tuple<Player, int>> Players);
        ScrollViewer GenerateMatchesContent(PoolTournamentDataContext Context, Tournament Tournament);
        ScrollViewer GenerateFinalContent(PoolTournamentDataContext Context, Tournament Tournament, TournamentGroup TournamentGroup);
    }
}
