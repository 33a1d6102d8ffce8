/*
 * Flat record of a player's name together with club and country details.
 */
using System;

namespace PoolTournament2.Classes.Objects
{
    public class PlayerInfo
    {
        /// <summary>
        /// The IDs are nullable, so a player record can exist without an ID, a club or a country.
        /// </summary>
        public Int64? ID { get; set; }
        public String Name { get; set; }
        public String Surname { get; set; }
        public Int64? ClubID { get; set; }
        public Int64? CountryID { get; set; }
        public String ClubName { get; set; }
        public String CountryCode { get; set; }
        public String CountryName { get; set; }
    }
}
