/*
 * Carries a method name, a Type and an ITournament instance together as one object.
 */
using System;
using PoolTournament2.Handlers;

namespace PoolTournament2.Classes.Objects
{
    class GoParams
    {
        public String MethodName { get; set; }
        public Type Type { get; set; }
        public ITournament TournamentSystem { get; set; }
    }
}
