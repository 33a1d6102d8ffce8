namespace PoolTournament2.Handlers
{
    /// <summary>
    /// Marks team formats whose competitors are teams, not single players.
    /// </summary>
    interface ITeamCompetition
    {
    }
}
