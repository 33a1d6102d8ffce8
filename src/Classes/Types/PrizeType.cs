/*
 * Single-letter codes for three prize types, each a read-only property returning a fixed char,
 * nested in Types.
 */
namespace PoolTournament2.Classes
{
    internal static partial class Types
    {
        internal static class PrizeType
        {
            public static char StaysInClub { get { return 'S'; } }
            public static char Win { get { return 'W'; } }
            public static char Jackpot { get { return 'J'; } }

        }
    }
}
