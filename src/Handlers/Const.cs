namespace PoolTournament2.Handlers.Tournaments
{
    /// <summary>
    /// Names of TournamentInfo settings shared by the tournament systems.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// TournamentInfo name; the value "YES" stops FinishMatches from evaluating the group
        /// tables.
        /// </summary>
        public const string TOURNAMENT_TABLE_MATCH = "TABLEMATCH";
    }
}
