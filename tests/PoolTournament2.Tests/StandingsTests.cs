using PoolTournament2.Classes.Objects;
using Xunit;

namespace PoolTournament2.Tests
{
    public class StandingsTests
    {
        /// <summary>
        /// The ratio that breaks ties in the standings: wins over losses, 0 without a win, and a
        /// cap above any real ratio for a player who never lost.
        /// </summary>
        [Fact]
        public void SerieRatioBreaksTies()
        {
            Assert.Equal(1.5, new SerieResult { Wins = 6, Loses = 4 }.Ratio);
            Assert.Equal(0, new SerieResult { Wins = 0, Loses = 4 }.Ratio);
            Assert.Equal(99.99, new SerieResult { Wins = 3, Loses = 0 }.Ratio);
            Assert.Equal("1.50", new SerieResult { Wins = 6, Loses = 4 }.RatioFormatted.Replace(',', '.'));
        }

        /// <summary>
        /// In a group table, frames decide the ratio; a player who lost no frame sorts above any
        /// player who did.
        /// </summary>
        [Fact]
        public void GroupRatioCountsFrames()
        {
            Assert.Equal(2.0, new TableResult { Wins = 1, Loses = 1, WinFrames = 10, LooseFrames = 5 }.Ratio);
            Assert.True(new TableResult { WinFrames = 1, LooseFrames = 0 }.Ratio > new TableResult { WinFrames = 90, LooseFrames = 1 }.Ratio);
        }
    }
}
