/*
 * Holds one player's tallies in a group table, with a frame ratio derived from the won and lost
 * frames.
 */
using System;

namespace PoolTournament2.Classes.Objects
{
    public class TableResult
    {
        public Int64 PlayerID { get; set; }
        public int Group { get; set; }
        public int Wins { get; set; }
        public int WinFrames { get; set; }
        public int Loses { get; set; }
        public int LooseFrames { get; set; }
        public double Ratio
        {
            get
            {
                // No lost frames pins the ratio at 99.999999 rather than dividing; otherwise 12
                // won and 8 lost frames give 1.5.
                return LooseFrames == 0 ? 99.999999 : (double)((double)WinFrames / (double)LooseFrames);
            }
        }
        public int Place { get; set; }
    }
}
