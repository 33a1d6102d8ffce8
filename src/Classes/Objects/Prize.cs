/*
 * Describes one prize by its value, several treatment flags, an optional place and a name.
 */
using System;

namespace PoolTournament2.Classes.Objects
{
    public class Prize
    {
        public double Value { get; set; }
        public bool SubstractAbsolute { get; set; }
        public bool StaysInClub { get; set; }
        public bool IsJackpot { get; set; }
        public bool PrizeMoney { get; set; }
        public int? Place { get; set; }
        public String Name { get; set; }

        /// <summary>
        /// Stored separately from Value and computed nowhere here, so whoever uses Value to work it
        /// out must set it.
        /// </summary>
        public double FinalValue { get; set; }
    }
}
