/*
 * Carries the data of one match between two players: for each side an identity, name, club,
 * result, and winner and missing flags, plus table, group, discipline and timing details. It does
 * no work itself. Any member typed with ? may be null, while TournamentID, Target and the four
 * flags always hold a value.
 */
using System;
namespace PoolTournament2.Classes.Objects
{
    public class MatchInfo
    {
        public long TournamentID { get; set; }
        public long? PlayerOneID { get; set; }
        public string PlayerOneName { get; set; }
        public string PlayerOneClub { get; set; }
        public long? PlayerTwoID { get; set; }
        public string PlayerTwoName { get; set; }
        public string PlayerTwoClub { get; set; }
        public int? PlayerOneResult { get; set; }
        public int? PlayerTwoResult { get; set; }
        public long? MatchID { get; set; }
        public string StatusCode { get; set; }
        public int? TableNumber { get; set; }
        public int? GroupNumber { get; set; }
        public int? MatchNumber { get; set; }
        public bool PlayerOneMissing { get; set; }
        public bool PlayerTwoMissing { get; set; }
        public long? PlayerOneFromMatchID { get; set; }
        public long? PlayerTwoFromMatchID { get; set; }
        public bool PlayerOneWinner { get; set; }
        public bool PlayerTwoWinner { get; set; }
        public string DisciplineName { get; set; }
        public bool? FinalGroup { get; set; }
        public string GroupName { get; set; }
        public short Target { get; set; }
        public long? TeamMatchID { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? LoggedDate { get; set; }

    }
}
