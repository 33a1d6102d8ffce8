/*
 * Builds a 64-entrant tournament and its screens. Entrants are split into two parallel
 * double-elimination brackets (groups 1 and 2), and each bracket is cut down to eight qualifiers.
 * Those sixteen players meet in a fifteen-match single-elimination bracket (group 3).
 * GenerateMatchesTwoDkoOneSko64_16 creates every match up front and links each one to the matches
 * that feed it, with flags saying whether a winner or a loser moves on. The canvas builders, the
 * match list and GetPoints all find matches by the pair (Group, MatchNumber), so the numbering
 * chosen in the generator is shared by every method here. GetUI creates the canvases in a fixed
 * order, because its tab tags refer to them by their position in the base-class canvas lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Numbering within groups 1 and 2: 1–32 first round, 33–48 winners A1, 49–64 B1a, 65–80 B1b,
    /// 81–88 A2, 89–96 B2a, 97–104 B2b, 105–108 A3, 109–112 B3a, 113–116 B3b. Group 3 uses 1–8,
    /// then 9–12, then 13–14, then the final 15. Because group 3 also starts at 1, every lookup
    /// must filter on Group as well as MatchNumber.
    /// </summary>
    class TwoDkoOneSko64_16 : BaseTournamentSystem
    {
        /// <summary>
        /// base() runs before this body, so the two values set here replace anything the base
        /// constructor assigned.
        /// </summary>
        public TwoDkoOneSko64_16()
            : base()
        {
            MaxPlayers = 64;
            FinalGroup = 8;
        }
        /// <summary>
        /// Started is set only after generation returns. If a Single() lookup in the generator
        /// throws, the tournament is not marked as started.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            GenerateMatchesTwoDkoOneSko64_16(Context, Tournament);
            Tournament.Started = true;
        }

        /// <summary>
        /// Builds the six tabs in display order: two double-elimination brackets, the group-3
        /// bracket, the flat match list, results and info. The order of the Generate calls matters,
        /// because each one appends its canvas to a base-class list that the tab tags index into.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> tabs = new List<TabItem>();

            TabItem dko64_1 = new TabItem();
            TabItem dko64_2 = new TabItem();
            TabItem dko8 = new TabItem();
            TabItem matches = new TabItem();
            TabItem tmpResults = new TabItem();
            TabItem info = new TabItem();

            // Group 1 is generated first, so its canvas lands at index 0 of DkoCanvas and group
            // 2's at index 1. This matches the tags RefreshDko(0) and RefreshDko(1) below.
            dko64_1.Content = GenerateDkoContent64_Best8(Context, Tournament, 1);
            dko64_2.Content = GenerateDkoContent64_Best8(Context, Tournament, 2);
            // Group 3 is the final single-elimination bracket. Its canvas is the first entry added
            // to KoCanvas here, which matches the tag RefreshKo(0).
            dko8.Content = GenerateSkoContent16(Context, Tournament, 3);
            matches.Content = GenerateMatchesContentTwoDkoOneSko64_16(Context, Tournament);
            tmpResults.Content = GenerateResultsContent();
            info.Content = GenerateInfoContent();
            
            // The two bracket headers are fixed text, while the other headers come from
            // Session.GetString keys.
            dko64_1.Header = "DKO 64 (#1)";
            dko64_2.Header = "DKO 64 (#2)";
            dko8.Header = Session.GetString("ST0000228");
            matches.Header = Session.GetString("ST0000225");
            tmpResults.Header = Session.GetString("ST0000226");
            info.Header = Session.GetString("ST0000227");
            
            // Tags are strings naming a refresh action and a canvas index. Swapping the Generate
            // calls above without updating these would point a tab at the wrong canvas.
            dko64_1.Tag = "RefreshDko(0)";
            dko64_2.Tag = "RefreshDko(1)";
            dko8.Tag = "RefreshKo(0)";
            matches.Tag = "RefreshList";
            // The tag is computed after GenerateResultsContent has run, so it names the last
            // ResultCanvas entry at that moment. For example, with one entry in the list the tag
            // becomes RefreshResults(0).
            tmpResults.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";
            info.Tag = "RefreshInfo";
            
            tabs.Add(dko64_1);
            tabs.Add(dko64_2);
            tabs.Add(dko8);
            tabs.Add(matches);
            tabs.Add(tmpResults);
            tabs.Add(info);
            
            return tabs;
        }

        /// <summary>
        /// Creates every match of the tournament in stage order, then resets common fields, queues
        /// each match for insertion and calls FinishMatches for groups 1 and 2. Later stages look
        /// up earlier ones with Single(), so a stage cannot be moved ahead of the stages it reads
        /// from, or the lookup throws.
        /// </summary>
        public void GenerateMatchesTwoDkoOneSko64_16(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Entries at the same index form one first-round pairing, and each pair sums to 65.
            // For example, 1 pairs with 64 and 33 pairs with 32.
            int[] Matches1 = { 1, 33, 17, 49, 9, 41, 25, 57, 5, 37, 21, 53, 13, 45, 29, 61, 3, 35, 19, 51, 11, 43, 27, 59, 7, 39, 23, 55, 15, 47, 31, 63 };
            int[] Matches2 = { 64, 32, 48, 16, 56, 24, 40, 8, 60, 28, 44, 12, 52, 20, 36, 4, 62, 30, 46, 14, 54, 22, 38, 6, 58, 26, 42, 10, 50, 18, 34, 2 };

            // Every match starts with the status whose Code is "W". Single() throws unless exactly
            // one such status exists.
            Status State = Context.Statuses.Where(a => a.Code == "W").Single();
            // i is the match-number offset of the current stage and is reset before each stage
            // block.
            int i = 0;

            //1E to 1W (32 matches) plus byes
            for (int j = 1; j <= 2; j++)
            {
                // Both groups reuse first-round numbers 1–32. The same pairing table drives both
                // groups and only the player index differs.
                for (int k = 1; k <= 32; k++)
                {
                    Match NewMatch = new Data.Match();

                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    // The player index is the table value times 2, plus j−2. For k=1 and j=1 that
                    // gives 1·2−1=1 against 64·2−1=127; for j=2 it gives 2 against 128. Group 1
                    // therefore draws odd indexes and group 2 even indexes.
                    NewMatch.PlayerOne = GetPlayer(Context, Tournament, Matches1[k - 1] * 2 + (j - 2));
                    NewMatch.PlayerTwo = GetPlayer(Context, Tournament, Matches2[k - 1] * 2 + (j - 2));
                    // A null from GetPlayer marks that side as missing, which gives the other
                    // player a bye in the first round.
                    if (NewMatch.PlayerOne == null)
                    {
                        NewMatch.PlayerOneMissing = true;
                    }
                    if (NewMatch.PlayerTwo == null)
                    {
                        NewMatch.PlayerTwoMissing = true;
                    }
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/16
            i = 32;
            // Winners round A1 (33–48): match 32+k takes the winners of matches 2k−1 and 2k. For
            // example, 33 takes the winners of 1 and 2, and 48 takes the winners of 31 and 32.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 16; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    // The lambdas read k and j while Single() runs on this iteration, so the
                    // captured loop variables hold the current values.
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 - 1) && a.Group == j).Single(); 
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2) && a.Group == j).Single(); 
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = true;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //2/16 A
            i = 48;
            // Losers round B1a (49–64) uses the same feeders as A1 but takes the losers. For
            // example, 49 takes the losers of 1 and 2.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 16; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 - 1) && a.Group == j).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2) && a.Group == j).Single();
                    // A false Winner flag means the loser of the source match moves into this
                    // slot.
                    NewMatch.PlayerOneWinner = false;
                    NewMatch.PlayerTwoWinner = false;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //2/16 B
            i = 64;
            // B1b (65–80) pairs each B1a winner with an A1 loser, reversing the order of the A1
            // matches within each half.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 16; k++)
                {
                    int PM;
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    // PM is chosen so that PM − MatchNumber walks the A1 numbers backwards. For
                    // 65–72, PM=105 gives 40 down to 33; for 73–80, PM=121 gives 48 down to 41.
                    if (NewMatch.MatchNumber <= 72)
                    {
                        PM = 105;
                    }
                    else
                    {
                        PM = 121;
                    }
                    // Player one is the winner of the B1a match numbered 16 lower. For example, 65
                    // takes the winner of 49.
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (NewMatch.MatchNumber - 16) && a.Group == j).Single();
                    // Player two is an A1 loser. For example, 65 takes the loser of 40, and 73
                    // takes the loser of 48.
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (PM - NewMatch.MatchNumber) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = false;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/8 A
            i = 80;
            // A2 (81–88): match 80+k takes the winners of A1 matches 2k+31 and 2k+32. For example,
            // 81 takes the winners of 33 and 34, and 88 takes the winners of 47 and 48.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 8; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 31) && a.Group == j).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 32) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = true;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/8 B
            i = 88;
            // B2a (89–96): match 88+k takes the winners of B1b matches 2k+63 and 2k+64. For
            // example, 89 takes the winners of 65 and 66.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 8; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 63) && a.Group == j).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 64) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = true;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/8 1E to W
            i = 96;
            // B2b (97–104) pairs each B2a winner with an A2 loser in reverse order.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 8; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    // Player one is the winner of the match numbered 8 lower. For example, 97
                    // takes the winner of 89.
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (NewMatch.MatchNumber - 8) && a.Group == j).Single();
                    // 185 − MatchNumber reverses the A2 losers: 97 gets the loser of 88 and 104
                    // gets the loser of 81.
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (185 - NewMatch.MatchNumber) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = false;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/4 A
            i = 104;
            // A3 (105–108): match 104+k takes the winners of A2 matches 2k+79 and 2k+80. For
            // example, 105 takes the winners of 81 and 82. A3 winners leave the bracket for group
            // 3.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 4; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 79) && a.Group == j).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 80) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = true;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/4 B
            i = 108;
            // B3a (109–112): match 108+k takes the winners of B2b matches 2k+95 and 2k+96. For
            // example, 109 takes the winners of 97 and 98.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 4; k++)
                {
                    Match NewMatch = new Data.Match();
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 95) && a.Group == j).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 96) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = true;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //1/4 1E to W
            i = 112;
            // B3b (113–116) pairs each B3a winner with an A3 loser, swapping neighbouring A3
            // matches. B3b winners are the second set of qualifiers for group 3.
            for (int j = 1; j <= 2; j++)
            {
                for (int k = 1; k <= 4; k++)
                {
                    Match NewMatch = new Data.Match();
                    int PM;
                    NewMatch.MatchNumber = i + k;
                    NewMatch.Status = State;
                    NewMatch.Group = j;
                    // PM=219 maps 113 and 114 to A3 losers 106 and 105. PM=223 maps 115 and 116 to
                    // 108 and 107.
                    if (NewMatch.MatchNumber <= 114)
                    {
                        PM = 219;
                    }
                    else
                    {
                        PM = 223;
                    }
                    // Player one is the winner of the match numbered 4 lower. For example, 113
                    // takes the winner of 109.
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (NewMatch.MatchNumber - 4) && a.Group == j).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (PM - NewMatch.MatchNumber) && a.Group == j).Single();
                    NewMatch.PlayerOneWinner = true;
                    NewMatch.PlayerTwoWinner = false;
                    NewMatch.PlayerOneMissing = false;
                    NewMatch.PlayerTwoMissing = false;
                    Tournament.Matches.Add(NewMatch);
                }
            }

            //2/8 Both
            i = 0;
            // Group 3 first round (1–8) crosses the two brackets: each A3 winner meets a B3b
            // winner from the other group. Across the eight matches, each of the sixteen
            // qualifiers appears exactly once.
            for (int k = 1; k <= 8; k++)
            {
                int Gr1 = 0;
                int Mn1 = 0;
                int Gr2 = 0;
                int Mn2 = 0;
                Match NewMatch = new Data.Match();
                NewMatch.MatchNumber = i + k;
                NewMatch.Status = State;
                // Group 3 numbering restarts at 1, which is why every lookup in these blocks
                // filters on Group 3.
                NewMatch.Group = 3;
                // For k below 5, both sources use the k-th match of their round: A3 number 104+k
                // and B3b number 112+k.
                if (k < 5)
                {
                    // Odd k takes the A3 winner from group 1 and the B3b winner from group 2; even
                    // k does the reverse. For example, k=1 is group 1 match 105 against group 2
                    // match 113, and k=2 is group 2 match 106 against group 1 match 114.
                    if (k % 2 == 1)
                    {
                        Gr1 = 1;
                        Gr2 = 2;
                    }
                    else
                    {
                        Gr1 = 2;
                        Gr2 = 1;
                    }
                    Mn1 = 104 + k;
                    Mn2 = 112 + k;
                }
                else
                {
                    // For k of 5 and above, the group assignment is inverted so the remaining
                    // combinations are used. For example, k=5 is group 2 match 105 against group 1
                    // match 113, and k=6 is group 1 match 106 against group 2 match 114.
                    if (k % 2 == 1)
                    {
                        Gr1 = 2;
                        Gr2 = 1;
                    }
                    else
                    {
                        Gr1 = 1;
                        Gr2 = 2;
                    }
                    // The offsets drop by 4 so that k=5..8 again point at A3 105–108 and B3b
                    // 113–116.
                    Mn1 = 100 + k;
                    Mn2 = 108 + k;
                }
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == Mn1 && a.Group == Gr1).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == Mn2 && a.Group == Gr2).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            //3/4 Both
            i = 8;
            // Group 3 second round (9–12): match 8+k takes the winners of matches 2k−1 and 2k. For
            // example, 9 takes the winners of 1 and 2.
            for (int k = 1; k <= 4; k++)
            {
                Match NewMatch = new Data.Match();
                NewMatch.MatchNumber = i + k;
                NewMatch.Status = State;
                NewMatch.Group = 3;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 - 1) && a.Group == 3).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2) && a.Group == 3).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            //3/4 (3:rd/4:th/)Both
            i = 12;
            // Semi-finals (13–14): match 12+k takes the winners of 2k+7 and 2k+8, so 13 takes 9
            // and 10, and 14 takes 11 and 12.
            for (int k = 1; k <= 2; k++)
            {
                Match NewMatch = new Data.Match();
                NewMatch.MatchNumber = i + k;
                NewMatch.Status = State;
                NewMatch.Group = 3;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 7) && a.Group == 3).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (k * 2 + 8) && a.Group == 3).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            //finals Both
            i = 14;
            // The loop runs once and builds the final, match 15, from the winners of 13 and 14.
            for (int k = 1; k <= 1; k++)
            {
                Match NewMatch = new Data.Match();
                NewMatch.MatchNumber = i + k;
                NewMatch.Status = State;
                NewMatch.Group = 3;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 13 && a.Group == 3).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 14 && a.Group == 3).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }

            // This pass runs over every match created above, in all three groups, before anything
            // is queued for insertion.
            foreach (Match Match in Tournament.Matches)
            {
                // Every match starts with 0–0 results, no table, a Target of 0, and a link to its
                // tournament.
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Table = null;
                Match.Target = 0;
                Match.Tournament = Tournament;
                // Group 3 numbers never exceed 15, so this only touches matches in groups 1 and 2
                // from round A1 onwards. Those matches already had both flags set to false when
                // they were created.
                if (Match.MatchNumber > 32)
                {
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }
                // Only B3b matches 113–116 get Draw set to true. Group 3 never reaches those
                // numbers, so in practice this applies to groups 1 and 2 only.
                if (Match.MatchNumber < 113 || Match.MatchNumber > 116)
                {
                    Match.Draw = false;
                }
                else
                {
                    Match.Draw = true;
                }
                if (Match.MatchNumber < 117 || Match.MatchNumber > 120)
                {
                    Match.DrawTarget = false;
                }
                else
                {
                    Match.DrawTarget = true;
                }
                // With LINQ to SQL, InsertOnSubmit only queues each match; nothing is written
                // until SubmitChanges is called on the context.
                Context.Matches.InsertOnSubmit(Match);
            }

            // FinishMatches is called for groups 1 and 2 but not for group 3, and only after every
            // match has its links and reset fields.
            FinishMatches(Context, Tournament, 1);
            FinishMatches(Context, Tournament, 2);
        }

        /// <summary>
        /// Draws one double-elimination bracket for the given group on a fixed 2000×2120 canvas.
        /// The first round sits in the column at x≈1200. Winners rounds A1–A3 extend to the right,
        /// and loser rounds B1a through B3b extend to the left in steps of 200.
        /// </summary>
        protected ScrollViewer GenerateDkoContent64_Best8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer mainScrollViewer = new ScrollViewer();
            SetMainScroll(mainScrollViewer);

            Canvas mainCanvas = new Canvas();
            // The canvas is appended to DkoCanvas, so its index depends on how many brackets were
            // built before it.
            DkoCanvas.Add(mainCanvas);

            mainCanvas.Width = 2000;
            mainCanvas.Height = 2120;

            // The info list is fetched once and each column below filters it by GroupNumber and by
            // a match-number range.
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);

            // Each separator takes a label, an x position 200 apart, and the Target of one match
            // in that column. Single() throws if that match is not present in the group.
            CreateDkoSeparator(mainCanvas, "B3b", 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 113).Single().Target);
            CreateDkoSeparator(mainCanvas, "B3a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 109).Single().Target);
            CreateDkoSeparator(mainCanvas, "B2b", 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 97).Single().Target);
            CreateDkoSeparator(mainCanvas, "B2a", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 89).Single().Target);
            CreateDkoSeparator(mainCanvas, "B1b", 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 65).Single().Target);
            CreateDkoSeparator(mainCanvas, "B1a", 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 49).Single().Target);
            CreateDkoSeparator(mainCanvas, Session.GetString("ST0000237"), 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(mainCanvas, "A1", 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 33).Single().Target);
            CreateDkoSeparator(mainCanvas, "A2", 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 81).Single().Target);
            CreateDkoSeparator(mainCanvas, "A3", 1800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 105).Single().Target);
            
            {
                // First round column: 32 boxes at x 1211, starting at y 30 and stepping 65.
                long left = 1211;
                long top = 30;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 1 && a.MatchNumber <= 32)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    SetDkoControl(mainCanvas, dt, a, left, top);
                    top += 65;
                }
                // Each later column starts half a step lower and doubles the step (30→63→128→258,
                // 65→130→260→520). This places every box about midway between its two feeders; for
                // example, match 33 at y 63 sits between matches 1 and 2 at y 30 and 95.
                left = 1411;
                top = 63;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 33 && a.MatchNumber <= 48)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    // b is the match that takes this match's loser, found through a From-match id
                    // combined with a false Winner flag. SingleOrDefault returns null when no
                    // match takes the loser and throws if more than one does.
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    // b's match number, or null, is passed on so the display can show where the
                    // loser goes next.
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 130;
                }
                // B1a (49–64) sits just left of the first round. No generated match takes its
                // losers, so b is null there.
                left = 1011;
                top = 63;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 49 && a.MatchNumber <= 64)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 130;
                }
                // B1b (65–80) in the next column to the left, with the same spacing as A1 and B1a.
                left = 811;
                top = 63;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 65 && a.MatchNumber <= 80)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 130;
                }
                // A2 (81–88) goes right of A1, at 260-pixel steps. Its losers feed B2b, so b is
                // found for each box.
                left = 1611;
                top = 128;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 81 && a.MatchNumber <= 88)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 260;
                }
                // B2a (89–96) and then B2b (97–104) continue to the left at the same 260 spacing.
                left = 611;
                top = 128;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 89 && a.MatchNumber <= 96)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 260;
                }
                left = 411;
                top = 128;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 97 && a.MatchNumber <= 104)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 260;
                }
                // A3 (105–108) is the rightmost column at 520 steps. Its losers feed B3b 113–116.
                left = 1811;
                top = 258;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 105 && a.MatchNumber <= 108)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 520;
                }
                // B3a (109–112) at x 211, followed by B3b (113–116) at the far left edge.
                left = 211;
                top = 258;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 109 && a.MatchNumber <= 112)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 520;
                }
                left = 11;
                top = 258;
                // B3b losers are not taken by any generated match, so b stays null for this
                // column.
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 113 && a.MatchNumber <= 116)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 520;
                }
            }

            mainScrollViewer.Content = mainCanvas;
            return mainScrollViewer;
        }

        /// <summary>
        /// Awards points only to players whose run ends in the given match. Both values are first
        /// set to 0, so any match whose loser continues elsewhere (1–48, 81–88, 105–108 in groups 1
        /// and 2) gives nothing.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int MatchNumber = Match.MatchNumber;
            int Group = Match.Group;
            LooserPoints = 0;
            WinnerPoints = 0;
            // Groups 1 and 2 are the brackets; any other group is treated as the group-3 final
            // stage.
            if (Group != 3)
            {
                //cellar
                if (MatchNumber >= 49 && MatchNumber <= 64)
                {
                    // A loss in B1a is a player's second loss, so that player leaves with 1 point.
                    // Later loser rounds pay more: B1b 2, B2a 4, B2b 7, B3a 10, B3b 14.
                    LooserPoints = 1;
                }
                if (MatchNumber >= 65 && MatchNumber <= 80)
                {
                    LooserPoints = 2;
                }
                if (MatchNumber >= 89 && MatchNumber <= 96)
                {
                    LooserPoints = 4;
                }
                if (MatchNumber >= 97 && MatchNumber <= 104)
                {
                    LooserPoints = 7;
                }
                if (MatchNumber >= 109 && MatchNumber <= 112)
                {
                    LooserPoints = 10;
                }
                if (MatchNumber >= 113 && MatchNumber <= 116)
                {
                    LooserPoints = 14;
                }
            }
            else
            {
                //8
                if (MatchNumber >= 1 && MatchNumber <= 8)
                {
                    // Every loser in group 3 scores more than any bracket loser: first round 17,
                    // second round 19, semi-final 25.
                    LooserPoints = 17;
                }
                if (MatchNumber >= 9 && MatchNumber <= 12)
                {
                    LooserPoints = 19;
                }
                if (MatchNumber >= 13 && MatchNumber <= 14)
                {
                    LooserPoints = 25;
                }
                if (MatchNumber == 15)
                {
                    // Only the final sets WinnerPoints: the winner gets 40 and the runner-up 32.
                    LooserPoints = 32;
                    WinnerPoints = 40;
                }
            }
        }

        /// <summary>
        /// Draws the group-3 bracket on an 800×557 canvas in four columns 200 apart: matches 1–8,
        /// 9–12, 13–14 and the final. It uses the same halving layout as the double-elimination
        /// canvas.
        /// </summary>
        protected ScrollViewer GenerateSkoContent16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer mainScrollViewer = new ScrollViewer();
            SetMainScroll(mainScrollViewer);

            Canvas mainCanvas = new Canvas();
            // Appended to KoCanvas, so GetUI's RefreshKo(0) depends on this being the first canvas
            // added there.
            KoCanvas.Add(mainCanvas);

            mainCanvas.Width = 800;
            mainCanvas.Height = 557;

            // Separator labels come from Session.GetString. The Target shown is taken from the
            // first match of each column, and Single() throws if that match is missing.
            CreateDkoSeparator(mainCanvas, Session.GetString("ST0000004"), 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(mainCanvas, Session.GetString("ST0000003"), 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 9).Single().Target);
            CreateDkoSeparator(mainCanvas, Session.GetString("ST0000002"), 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 13).Single().Target);
            CreateDkoSeparator(mainCanvas, Session.GetString("ST0000001"), 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 15).Single().Target);


            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
            {
                // Eight first-round boxes step 65 from y 30. Each later column starts half a step
                // lower and doubles the step, as in the double-elimination canvas.
                long left = 11;
                long top = 30;
                foreach (MatchInfo a in MatchInfos.ToList().Where(a => a.GroupNumber == Group && (a.MatchNumber >= 1 && a.MatchNumber <= 8)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    SetDkoControl(mainCanvas, dt, a, left, top);
                    top += 65;
                }
                left = 211;
                top = 63;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 9 && a.MatchNumber <= 12)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    // None of the matches built by GenerateMatchesTwoDkoOneSko64_16 takes a
                    // group-3 loser, so for them b comes back null.
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 130;
                }
                left = 411;
                top = 128;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && (a.MatchNumber >= 13 && a.MatchNumber <= 14)).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 260;
                }
                left = 611;
                top = 258;
                foreach (MatchInfo a in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber == 15).OrderBy(a => a.MatchNumber).ToList())
                {
                    MatchDisplayDko dt = new MatchDisplayDko();
                    MatchInfo b;
                    b = MatchInfos.Where(delegate(MatchInfo c) { return (c.PlayerTwoFromMatchID == a.MatchID && c.PlayerTwoWinner == false) || (c.PlayerOneFromMatchID == a.MatchID && c.PlayerOneWinner == false); }).SingleOrDefault();
                    SetDkoControl(mainCanvas, dt, a, left, top, true, (b == null ? null : b.MatchNumber));
                    top += 520;
                }

            }


            mainScrollViewer.Content = mainCanvas;

            return mainScrollViewer;
        }

        /// <summary>
        /// Lays out every match of all three groups as one vertical list of 33-pixel rows, divided
        /// into labelled sections by round. The canvas is stored in ListCanvas, replacing any
        /// earlier one.
        /// </summary>
        protected ScrollViewer GenerateMatchesContentTwoDkoOneSko64_16(PoolTournamentDataContext Context, Tournament Tournament)
        {
            ScrollViewer mainScrollViewer = new ScrollViewer();
            SetMainScroll(mainScrollViewer);

            Canvas mainCanvas = new Canvas();
            ListCanvas = mainCanvas;
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);

            mainCanvas.Width = 620;
            // The height covers the last section, whose separator sits at y 8300 and holds one
            // row.
            mainCanvas.Height = 8345;

            // Each separator takes a label, a y position and the number of rows in its section.
            // Sections are spaced rows×33+14 apart; for example, the 64-row first round runs from
            // 0 to 2126 (64·33+14), and a 32-row section spans 1070.
            CreateListSeparator(mainCanvas, Translate2Vertical(Session.GetString("ST0000237")), 0, 64);
            // Literal labels put "\n" between characters so the text stacks vertically in the
            // separator.
            CreateListSeparator(mainCanvas, "A\n1", 2126, 32);
            CreateListSeparator(mainCanvas, "B\n1\na", 3196, 32);
            CreateListSeparator(mainCanvas, "B\n1\nb", 4266, 32);
            CreateListSeparator(mainCanvas, "A\n2", 5336, 16);
            CreateListSeparator(mainCanvas, "B\n2\na", 5878, 16);
            CreateListSeparator(mainCanvas, "B\n2\nb", 6420, 16);
            CreateListSeparator(mainCanvas, "A\n3", 6962, 8);
            CreateListSeparator(mainCanvas, "B\n3\na", 7240, 8);
            CreateListSeparator(mainCanvas, "B\n3\nb", 7518, 8);
            CreateListSeparator(mainCanvas, Translate2Vertical(Session.GetString("ST0000232")), 7796, 8);

            CreateListSeparator(mainCanvas, Translate2Vertical(Session.GetString("ST0000231")), 8074, 4);
            CreateListSeparator(mainCanvas, Translate2Vertical(Session.GetString("ST0000230")), 8220, 2);
            CreateListSeparator(mainCanvas, Translate2Vertical(Session.GetString("ST0000229")), 8300, 1);



            {
                // Rows in each section start 7 pixels below their separator's y, which is why each
                // top here is the separator position plus 7.
                long left = 25;
                long top = 7;

                // Sorting by match number and then group places the group 1 and group 2 copies of
                // the same match in adjacent rows. That is why each bracket section holds twice as
                // many rows as one group's round.
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 1 && a.MatchNumber <= 32)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 2133;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 33 && a.MatchNumber <= 48)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 3203;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 49 && a.MatchNumber <= 64)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 4273;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 65 && a.MatchNumber <= 80)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 5343;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 81 && a.MatchNumber <= 88)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 5885;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 89 && a.MatchNumber <= 96)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 6427;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 97 && a.MatchNumber <= 104)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 6969;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 105 && a.MatchNumber <= 108)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 7247;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 109 && a.MatchNumber <= 112)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 7525;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 1 || a.GroupNumber == 2) && (a.MatchNumber >= 113 && a.MatchNumber <= 116)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 7803;
                // The group-3 sections follow the two brackets. Here the ThenBy on group has only
                // a single group to order.
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 3) && (a.MatchNumber >= 1 && a.MatchNumber <= 8)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 8081;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 3) && (a.MatchNumber >= 9 && a.MatchNumber <= 12)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 8227;
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 3) && (a.MatchNumber >= 13 && a.MatchNumber <= 14)).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                    top += 33;
                }
                left = 25;
                top = 8307;
                // The final is a single row, so top is not advanced after it.
                foreach (MatchInfo a in MatchInfos.Where(a => (a.GroupNumber == 3) && (a.MatchNumber == 15 )).OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
                {
                    MatchDisplayList dt = new MatchDisplayList();
                    SetListControl(mainCanvas, dt, a, left, top);
                }

            }


            mainScrollViewer.Content = mainCanvas;

            return mainScrollViewer;
        }
    }
}
