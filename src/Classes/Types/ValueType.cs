/*
 * Single-letter codes telling a percentage from an absolute value, nested in the partial Types
 * class.
 */
namespace PoolTournament2.Classes
{
    internal static partial class Types
    {
        internal static class ValueType
        {
            public static char Percent { get { return 'P'; } }
            public static char Absolute { get { return 'A'; } }

        }
    }
}
