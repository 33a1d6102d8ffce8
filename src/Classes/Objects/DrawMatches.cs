/*
 * Supplies the first-round pairings of a knockout draw and the translated names that go with
 * counts of 1 to 64. GetFirstRoundMatchesDraw returns a fixed table of numbered pairs for 2, 4, 8,
 * 16, 32 or 64 matches. GetRoundDescriptionsByNumbers reads its texts through Session.GetString,
 * so Session.LoadLanguage must have run first.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PoolTournament2.Classes.Objects
{
 /// <summary>
 /// Stateless; each call builds a new list, so callers may change the result freely.
 /// </summary>
 public   static  class DrawMatches
    {
        /// <summary>
        /// Returns NumberOfMatches pairs that together use every number from 1 to 2 ×
        /// NumberOfMatches exactly once. Each pair sums to 2 × NumberOfMatches + 1 and lists its
        /// odd number first. Example: 4 gives (1,8), (5,4), (3,6), (7,2), all summing to 9.
        /// </summary>
        public static List<Tuple<int, int>> GetFirstRoundMatchesDraw(int NumberOfMatches)
        {
            List<Tuple<int, int>> L = new List<Tuple<int, int>>();
            // Each table is the previous one with every number s, read left to right, replaced by
            // the pair of s and 2N + 1 − s, odd one first. Example: the 2-match list 1, 4, 3, 2
            // becomes (1,8), (5,4), (3,6), (7,2) for 4 matches. So if the lower number of every
            // pair wins, pairing winners of neighbouring matches gives back the table for half as
            // many matches. Numbers 1 and 2 sit at opposite ends, in different halves.
            switch (NumberOfMatches)
            {
                // Smallest table: 1 plays 4 and 3 plays 2, both pairs summing to 5.
                case 2:
                    L.Add(Tuple.Create(1, 4));
                    L.Add(Tuple.Create(3, 2));
                    break;
                case 4:
                    L.Add(Tuple.Create(1, 8));
                    L.Add(Tuple.Create(5, 4));
                    L.Add(Tuple.Create(3, 6));
                    L.Add(Tuple.Create(7, 2));
                    break;
                // Built from the 4-match list 1, 8, 5, 4, 3, 6, 7, 2; for example 8 becomes (9,8)
                // because 17 − 8 = 9, and every pair here sums to 17.
                case 8:
                    L.Add(Tuple.Create(1, 16));
                    L.Add(Tuple.Create(9, 8));
                    L.Add(Tuple.Create(5, 12));
                    L.Add(Tuple.Create(13, 4));
                    L.Add(Tuple.Create(3, 14));
                    L.Add(Tuple.Create(11, 6));
                    L.Add(Tuple.Create(7, 10));
                    L.Add(Tuple.Create(15, 2));
                    break;
                case 16:
                    L.Add(Tuple.Create(1, 32));
                    L.Add(Tuple.Create(17, 16));
                    L.Add(Tuple.Create(9, 24));
                    L.Add(Tuple.Create(25, 8));
                    L.Add(Tuple.Create(5, 28));
                    L.Add(Tuple.Create(21, 12));
                    L.Add(Tuple.Create(13, 20));
                    L.Add(Tuple.Create(29, 4));
                    L.Add(Tuple.Create(3, 30));
                    L.Add(Tuple.Create(19, 14));
                    L.Add(Tuple.Create(11, 22));
                    L.Add(Tuple.Create(27, 6));
                    L.Add(Tuple.Create(7, 26));
                    L.Add(Tuple.Create(23, 10));
                    L.Add(Tuple.Create(15, 18));
                    L.Add(Tuple.Create(31, 2));
                    break;
                case 32:
                    L.Add(Tuple.Create(1, 64));
                    L.Add(Tuple.Create(33, 32));
                    L.Add(Tuple.Create(17, 48));
                    L.Add(Tuple.Create(49, 16));
                    L.Add(Tuple.Create(9, 56));
                    L.Add(Tuple.Create(41, 24));
                    L.Add(Tuple.Create(25, 40));
                    L.Add(Tuple.Create(57, 8));
                    L.Add(Tuple.Create(5, 60));
                    L.Add(Tuple.Create(37, 28));
                    L.Add(Tuple.Create(21, 44));
                    L.Add(Tuple.Create(53, 12));
                    L.Add(Tuple.Create(13, 52));
                    L.Add(Tuple.Create(45, 20));
                    L.Add(Tuple.Create(29, 36));
                    L.Add(Tuple.Create(61, 4));
                    L.Add(Tuple.Create(3, 62));
                    L.Add(Tuple.Create(35, 30));
                    L.Add(Tuple.Create(19, 46));
                    L.Add(Tuple.Create(51, 14));
                    L.Add(Tuple.Create(11, 54));
                    L.Add(Tuple.Create(43, 22));
                    L.Add(Tuple.Create(27, 38));
                    L.Add(Tuple.Create(59, 6));
                    L.Add(Tuple.Create(7, 58));
                    L.Add(Tuple.Create(39, 26));
                    L.Add(Tuple.Create(23, 42));
                    L.Add(Tuple.Create(55, 10));
                    L.Add(Tuple.Create(15, 50));
                    L.Add(Tuple.Create(47, 18));
                    L.Add(Tuple.Create(31, 34));
                    L.Add(Tuple.Create(63, 2));
                    break;
                // Largest supported size: 128 numbers, every pair summing to 129, with 1 in the
                // first match and 2 in the last.
                case 64:
                    L.Add(Tuple.Create(1, 128));
                    L.Add(Tuple.Create(65, 64));
                    L.Add(Tuple.Create(33, 96));
                    L.Add(Tuple.Create(97, 32));
                    L.Add(Tuple.Create(17, 112));
                    L.Add(Tuple.Create(81, 48));
                    L.Add(Tuple.Create(49, 80));
                    L.Add(Tuple.Create(113, 16));
                    L.Add(Tuple.Create(9, 120));
                    L.Add(Tuple.Create(73, 56));
                    L.Add(Tuple.Create(41, 88));
                    L.Add(Tuple.Create(105, 24));
                    L.Add(Tuple.Create(25, 104));
                    L.Add(Tuple.Create(89, 40));
                    L.Add(Tuple.Create(57, 72));
                    L.Add(Tuple.Create(121, 8));
                    L.Add(Tuple.Create(5, 124));
                    L.Add(Tuple.Create(69, 60));
                    L.Add(Tuple.Create(37, 92));
                    L.Add(Tuple.Create(101, 28));
                    L.Add(Tuple.Create(21, 108));
                    L.Add(Tuple.Create(85, 44));
                    L.Add(Tuple.Create(53, 76));
                    L.Add(Tuple.Create(117, 12));
                    L.Add(Tuple.Create(13, 116));
                    L.Add(Tuple.Create(77, 52));
                    L.Add(Tuple.Create(45, 84));
                    L.Add(Tuple.Create(109, 20));
                    L.Add(Tuple.Create(29, 100));
                    L.Add(Tuple.Create(93, 36));
                    L.Add(Tuple.Create(61, 68));
                    L.Add(Tuple.Create(125, 4));
                    L.Add(Tuple.Create(3, 126));
                    L.Add(Tuple.Create(67, 62));
                    L.Add(Tuple.Create(35, 94));
                    L.Add(Tuple.Create(99, 30));
                    L.Add(Tuple.Create(19, 110));
                    L.Add(Tuple.Create(83, 46));
                    L.Add(Tuple.Create(51, 78));
                    L.Add(Tuple.Create(115, 14));
                    L.Add(Tuple.Create(11, 118));
                    L.Add(Tuple.Create(75, 54));
                    L.Add(Tuple.Create(43, 86));
                    L.Add(Tuple.Create(107, 22));
                    L.Add(Tuple.Create(27, 102));
                    L.Add(Tuple.Create(91, 38));
                    L.Add(Tuple.Create(59, 70));
                    L.Add(Tuple.Create(123, 6));
                    L.Add(Tuple.Create(7, 122));
                    L.Add(Tuple.Create(71, 58));
                    L.Add(Tuple.Create(39, 90));
                    L.Add(Tuple.Create(103, 26));
                    L.Add(Tuple.Create(23, 106));
                    L.Add(Tuple.Create(87, 42));
                    L.Add(Tuple.Create(55, 74));
                    L.Add(Tuple.Create(119, 10));
                    L.Add(Tuple.Create(15, 114));
                    L.Add(Tuple.Create(79, 50));
                    L.Add(Tuple.Create(47, 82));
                    L.Add(Tuple.Create(111, 18));
                    L.Add(Tuple.Create(31, 98));
                    L.Add(Tuple.Create(95, 34));
                    L.Add(Tuple.Create(63, 66));
                    L.Add(Tuple.Create(127, 2));
                    break;
                // Any other count, such as 0, 3 or 128, has no table and fails with a plain
                // Exception instead of returning an empty list.
                default:
                    throw new Exception("Invalid number of Matches.");
            }
            return L;
        }
        /// <summary>
        /// Pairs the counts 1, 2, 4 … 64 in ascending order with their texts; the counts are the
        /// sizes GetFirstRoundMatchesDraw accepts, plus 1. A code with no text in the table comes
        /// back as the code itself.
        /// </summary>
        public static List<Tuple<int, string>> GetRoundDescriptionsByNumbers()
        {
            List<Tuple<int, string>> L = new List<Tuple<int, string>>();
            // Texts are looked up on each call, so they follow whichever language LoadLanguage
            // loaded last.
            L.Add(Tuple.Create(1, Classes.Session.GetString("ST0000001")));
            L.Add(Tuple.Create(2, Classes.Session.GetString("ST0000002")));
            L.Add(Tuple.Create(4, Classes.Session.GetString("ST0000003")));
            L.Add(Tuple.Create(8, Classes.Session.GetString("ST0000005")));
            L.Add(Tuple.Create(16, Classes.Session.GetString("ST0000006")));
            L.Add(Tuple.Create(32, Classes.Session.GetString("ST0000007")));
            L.Add(Tuple.Create(64, Classes.Session.GetString("ST0000008")));
            return L;
        }

    }
}
