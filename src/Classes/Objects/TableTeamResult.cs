/*
 * Holds a team's group tallies of wins, frames, matches and points. It derives separate frame and
 * match ratios from these counts, and its Place is nullable so it can stay unset.
 */
using System;

namespace PoolTournament2.Classes.Objects
{
    public class TableTeamResult
    {
        public Int64 ID { get; set; }
        public Int64 TeamListID { get; set; }
        public int Group { get; set; }
        public int Wins { get; set; }
        public int WinFrames { get; set; }
        public int WinMatches { get; set; }
        public int Loses { get; set; }
        public int LooseFrames { get; set; }
        public int LooseMatches { get; set; }
        public int Points { get; set; }
        public double RatioFrames
        {
            get
            {
                // A lost count of zero pins the ratio at 99.999999 instead of dividing; for
                // example, 9 won and 3 lost frames give 3.0.
                return LooseFrames == 0 ? 99.999999 : (double)((double)WinFrames / (double)LooseFrames);
            }
        }
        public double RatioMatches
        {
            get
            {
                // Uses the same rule as the frame ratio but works on match counts and is
                // independent of it.
                return LooseMatches == 0 ? 99.999999 : (double)((double)WinMatches / (double)LooseMatches);
            }
        }
        public int? Place { get; set; }
    }
}
