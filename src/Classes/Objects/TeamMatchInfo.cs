/*
 * Flat view of one team match. It holds each side's ID, name, country, result, missing and winner
 * flags, and the match each side came from, along with the match's status code, table, group and
 * match number.
 */
using System;

namespace PoolTournament2.Classes.Objects
{
    public class TeamMatchInfo
    {
        public Int64 TournamentID { get; set ;}
        /// <summary>
        /// Apart from TournamentID and the flags, the values are nullable, so a side, a result or a
        /// match number can be left unset.
        /// </summary>
        public Int64? TeamListOneID { get; set; }
        public String TeamListOneName { get; set; }
        public String TeamListOneCountry { get; set; }
        public Int64? TeamListTwoID { get; set; }
        public String TeamListTwoName { get; set; }
        public String TeamListTwoCountry { get; set; }
        public int? TeamListOneResult { get; set; }
        public int? TeamListTwoResult { get; set; }
        public Int64? MatchID { get; set; }
        public String StatusCode { get; set; }
        public int? TableNumber { get; set; }
        public int? GroupNumber { get; set; }
        public int? MatchNumber { get; set; }
        public bool TeamListOneMissing { get; set; }
        public bool TeamListTwoMissing { get; set; }
        public Int64? TeamListOneFromMatchID { get; set; }
        public Int64? TeamListTwoFromMatchID { get; set; }
        public bool TeamListOneWinner { get; set; }
        public bool TeamListTwoWinner { get; set; }
    }
}
