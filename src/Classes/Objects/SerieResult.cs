/*
 * Holds one player's totals across a series and derives a win ratio and per-match and
 * per-tournament point averages from them. Each derived figure also has a two-decimal string form
 * built on demand, so nothing is cached and the values change as soon as the counts do.
 */
using System;

namespace PoolTournament2.Classes.Objects
{
    public class SerieResult
    {
        public long PlayerID { get; set; }
        public int Place { get; set; }
        public String Name { get; set; }
        public int Tournaments { get; set; }
        public int Matches { get; set; }
        public int Wins { get; set; }
        public int Loses { get; set; }
        public int Points { get; set; }
        public int Lowest { get; set; }

        /// <summary>
        /// Wins per loss: no wins gives 0, and wins without losses are capped at 99.99; for
        /// example, 6 wins and 4 losses give 1.5.
        /// </summary>
        public double Ratio
        {
            get
            {
                if (Wins == 0)
                {
                    return 0;
                }
                else
                {
                    if (Loses == 0)
                    {
                        return 99.99;
                    }
                    else
                    {
                        return (double)Wins / (double)Loses;
                    }
                }
            }
        }

        public String RatioFormatted
        {
            get
            {
                // Uses the current culture's decimal separator, so 1.5 prints as "1.50" or "1,50",
                // and the cap prints as "99.99".
                return String.Format("{0:0.00}", this.Ratio);
            }
        }

        public double PointsPerMatch
        {
            get
            {
                // Double division does not throw, so with Matches at 0 this gives NaN when Points
                // is also 0 and infinity otherwise.
                return (double)Points / (double)Matches;
            }
        }

        public String PointsPerMatchFormatted
        {
            get
            {
                return String.Format("{0:0.00}", this.PointsPerMatch);
            }
        }
        
        public double PointsPerTournament
        {
            get
            {
                // Tournaments at 0 behaves the same way, giving NaN or infinity instead of an
                // exception.
                return (double)Points / (double)Tournaments;
            }
        }

        public String PointsPerTournamentFormatted
        {
            get
            {
                return String.Format("{0:0.00}", this.PointsPerTournament);
            }
        }
    }
}
