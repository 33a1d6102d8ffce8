using System.Linq;
using PoolTournament2.Classes.Objects;
using Xunit;

namespace PoolTournament2.Tests
{
    public class DrawMatchesTests
    {
        /// <summary>
        /// Each seed plays once, its opponent is the mirrored seed, and seeds 1 and 2 can only
        /// meet in the final.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        [InlineData(8)]
        [InlineData(16)]
        [InlineData(32)]
        [InlineData(64)]
        public void FirstRoundPairsSeedsForTheBracket(int matches)
        {
            var draw = DrawMatches.GetFirstRoundMatchesDraw(matches);

            Assert.Equal(matches, draw.Count);
            Assert.Equal(Enumerable.Range(1, 2 * matches), draw.SelectMany(a => new[] { a.Item1, a.Item2 }).OrderBy(a => a));
            Assert.All(draw, a => Assert.Equal(2 * matches + 1, a.Item1 + a.Item2));
            Assert.Equal(1, draw.First().Item1);
            Assert.Equal(2, draw.Last().Item2);
        }
    }
}
