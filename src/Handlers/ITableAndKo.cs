/*
 * Contract for creating matches from a group count, the number of advancing players and target
 * values for the group and knockout rounds.
 */
using System;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    interface ITableAndKo
    {
        void GenerateMatches(PoolTournamentDataContext Context, Tournament Tournament, Int16 GroupCount, Int16 GroupTarget, Int16 AdvancePlayers, Int16 KoTarget, Int16 KoQfTarget, Int16 KoSfTarget, Int16 KoFTarget);
    }
}
