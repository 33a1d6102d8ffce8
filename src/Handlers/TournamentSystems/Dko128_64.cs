/*
 * Builds and shows a fixed 223-match bracket for up to 128 players, where each round is identified
 * by a range of match numbers. StartTournament builds the matches once for group 1, links each
 * later match to the winner or loser of earlier ones, and queues them on the data context. GetUI
 * then shows the same numbers as a bracket canvas and as a flat list, and GetPoints gives loser
 * points by the range a match falls in. The display methods look up matches 1, 65, 97, 129, 161,
 * 193, 209, 217, 221 and 223 with Single, so the matches must be generated before GetUI runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Match-number ranges used throughout: 1..64 first round, 65..96 between first-round winners,
    /// 97..128 between first-round losers, 129..160 pairing winners of 97..128 with losers of
    /// 65..96, 161..192 taking the winners of 65..96, then 193..208, 209..216, 217..220, 221..222
    /// and 223 each halving the range before.
    /// </summary>
    public class Dko128_64 : BaseTournamentSystem
    {
        public Dko128_64()
        {
            // 128 equals the 64 first-round matches times two slots, and the tables in
            // GenerateMatchesDko128_64 pass exactly the numbers 1..128 to GetPlayer.
            MaxPlayers = 128;
            // Not read anywhere else in this class.
            FinalGroup = 64;
        }

        /// <summary>
        /// Generates only group 1, and sets Started only after the whole bracket has been built and
        /// queued.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            GenerateMatchesDko128_64(Context, Tournament, 1);
            Tournament.Started = true;
        }

        /// <summary>
        /// Returns four tabs in a fixed order: bracket, match list, results and info. Each Tag
        /// holds a refresh command as text, some with an index in parentheses.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            var Pages = new List<TabItem>();
            var DkoPage = new TabItem { Content = GenerateDkoContent64_16(Context, Tournament, 1) };
            var MatchesPage = new TabItem { Content = GenerateMatchesContent64_16(Context, Tournament, 1) };
            var ResultPage = new TabItem { Content = GenerateResultsContent() };
            var InfoPage = new TabItem { Content = GenerateInfoContent() };
            DkoPage.Header = Session.GetString("ST0000236");
            MatchesPage.Header = Session.GetString("ST0000225");
            ResultPage.Header = Session.GetString("ST0000226");
            InfoPage.Header = Session.GetString("ST0000227");
            // The 0 points at the first entry of DkoCanvas. That is the canvas
            // GenerateDkoContent64_16 appended above, when the list started empty.
            DkoPage.Tag = "RefreshDko(0)";
            MatchesPage.Tag = "RefreshList";
            // ResultCanvas.Count is read after GenerateResultsContent has already run above, so
            // the index names the last entry present at that point; with one entry the tag reads
            // RefreshResults(0).
            ResultPage.Tag = "RefreshResults(" + (ResultCanvas.Count - 1) + ")";
            InfoPage.Tag = "RefreshInfo";
            Pages.Add(DkoPage);
            Pages.Add(MatchesPage);
            Pages.Add(ResultPage);
            Pages.Add(InfoPage);
            return Pages;
        }

        /// <summary>
        /// Builds the bracket in stages, and each stage numbers its matches from the group's
        /// current count, so the order of the stages fixes the ranges. Later stages find their
        /// source matches by absolute numbers such as 2n-1 or 225-m. These only line up with the
        /// ranges when the group holds no matches before the call. A number that is absent or
        /// duplicated makes Single throw.
        /// </summary>
        public void GenerateMatchesDko128_64(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Match n passes PlayerOne[n-1] and PlayerTwo[n-1] to GetPlayer, so match 1 uses 1 and
            // 128 and match 2 uses 65 and 64. Every pair adds up to 129, so the two tables
            // together cover 1..128 once each.
            var PlayerOne = new int[64]
            {
                1, 65, 33, 97, 17, 81, 49, 113, 9, 73, 41, 105, 25, 89, 57, 121, 5, 69, 37, 101, 21, 85, 53, 117, 13,
                77, 45, 109, 29, 93, 61, 125, 3, 67, 35, 99, 19, 83, 51, 115, 11, 75, 43, 107, 27, 91, 59, 123, 7, 71,
                39, 103, 23, 87, 55, 119, 15, 79, 47, 111, 31, 95, 63, 127
            };
            var PlayerTwo = new int[64]
            {
                128, 64, 96, 32, 112, 48, 80, 16, 120, 56, 88, 24, 104, 40, 72, 8, 124, 60, 92, 28, 108, 44, 76, 12,
                116, 52, 84, 20, 100, 36, 68, 4, 126, 62, 94, 30, 110, 46, 78, 14, 118, 54, 86, 22, 102, 38, 70, 6, 122,
                58, 90, 26, 106, 42, 74, 10, 114, 50, 82, 18, 98, 34, 66, 2
            };
            // Single throws unless exactly one status has code W.
            var Waiting = Context.Statuses.Single(a => a.Code == "W");
            // Counts only this group's matches, so numbering restarts for each group; a count of 0
            // makes this first stage 1..64.
            var CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 64; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, PlayerOne[n - 1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, PlayerTwo[n - 1]);
                // A null from GetPlayer marks that slot as missing; no later stage ever sets a
                // Missing flag to true.
                if (NewMatch.PlayerOne == null)
                {
                    NewMatch.PlayerOneMissing = true;
                }
                if (NewMatch.PlayerTwo == null)
                {
                    NewMatch.PlayerTwoMissing = true;
                }
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Match 64+n takes the winners (both Winner flags true) of matches 2n-1 and 2n. For
            // example, match 65 comes from 1 and 2, and match 96 from 63 and 64.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 32; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) - 1 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Same pairing as the stage before, but with both Winner flags false, so match 96+n
            // takes the losers of 2n-1 and 2n; match 97 gets the losers of 1 and 2.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 32; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) - 1 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Match m in 129..160 takes the winner of m-32 (97..128) and the loser of 225-m, which
            // runs backwards through 96..65. So match 129 meets the winner of 97 and the loser of
            // 96, and match 160 meets the winner of 128 and the loser of 65.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 32; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // The lambda captures NewMatch, but Single runs the query at once, after
                // MatchNumber has been set. Resetting the variable to null at the end of the loop
                // therefore cannot change which match was found.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 32 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 225 - NewMatch.MatchNumber && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Match m in 161..192 takes the winner of m-96 (65..96) and has no source for its
            // second slot. The loop after the stages flags this range DrawTarget and 129..160
            // Draw.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 32; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 96 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = null;
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // From here each stage halves the one before, using winners only. Match 192+n takes
            // 2n+159 and 2n+160, so 193 comes from 161 and 162, and 208 from 191 and 192.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 16; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 159 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 160 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Match 208+n takes 2n+191 and 2n+192: 209 from 193 and 194, up to 216 from 207 and
            // 208.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 8; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 191 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 192 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Match 216+n takes 2n+207 and 2n+208: 217 from 209 and 210, up to 220 from 215 and
            // 216.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 4; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 207 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 208 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Match 220+n takes 2n+215 and 2n+216: 221 from 217 and 218, 222 from 219 and 220.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 2; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 215 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (n * 2) + 216 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // The single last match, 223, uses fixed source numbers 221 and 222 instead of n.
            CurMatches = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (var n = 1; n <= 1; n++)
            {
                var NewMatch = new Match();
                NewMatch.MatchNumber = CurMatches + n;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 221 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 222 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Runs over all of Tournament.Matches whatever their Group. Each match has its result,
            // table and target reset and is then queued.
            foreach (var Match in Tournament.Matches)
            {
                // Need to set these by hand
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Table = null;
                Match.Target = 0;
                // THIS IS MANDATORY!
                Match.Tournament = Tournament;
                // Set drawings and wait positions
                if (Match.MatchNumber > 64)
                {
                    // Only matches 1..64 keep the Missing flags set from GetPlayer; every later
                    // match is forced to false.
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }
                // Draw is true exactly for 129..160: 128 and 161 give false, while 129 and 160
                // give true.
                if (Match.MatchNumber < 129 || Match.MatchNumber > 160)
                {
                    Match.Draw = false;
                } else {
                    Match.Draw = true;
                }
                // DrawTarget is true exactly for 161..192, the range whose second slot has no
                // source match.
                if (Match.MatchNumber < 161 || Match.MatchNumber > 192)
                {
                    Match.DrawTarget = false;
                }
                else
                {
                    Match.DrawTarget = true;
                }
              
                // InsertOnSubmit queues the row on the LINQ to SQL context; this method itself
                // never calls SubmitChanges.
                Context.Matches.InsertOnSubmit(Match);
            }
            FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// Draws the bracket as ten 200-pixel columns on a 2000 x 4240 canvas. Each column is
        /// headed by a separator that carries the Target of its first match, and each match control
        /// sits 11 pixels right of its column's left edge. Each call appends one canvas to
        /// DkoCanvas.
        /// </summary>
        protected ScrollViewer GenerateDkoContent64_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            var Result = new ScrollViewer();
            SetMainScroll(Result);
            var Content = new Canvas();
            DkoCanvas.Add(Content);
            Content.Width = 2000;
            Content.Height = 4240;
            var MatchList = GetMatchInfos(Context, Tournament);
            // Column order differs from numbering: the loser-fed ranges 129..160 and 97..128 sit
            // left of the first round at x 400, and the winner ranges run rightward from 65..96 at
            // x 600.
            CreateDkoSeparator(Content, "B1b", 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 129).Single().Target);
            CreateDkoSeparator(Content, "B1a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 97).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000237"), 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(Content, "A1", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 65).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000007"), 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 161).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000006"), 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 193).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000005"), 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 209).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000003"), 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 217).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000002"), 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 221).Single().Target);
            CreateDkoSeparator(Content, Session.GetString("ST0000001"), 1800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 223).Single().Target);
            // First-round rows start at y 30 and step 65, so match 64 lands at 30 + 63*65 = 4125,
            // inside the 4240 height.
            long Col = 411;
            long Line = 30;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                SetDkoControl(Content, MatchControl, Match, Col, Line);
                Line += 65;
            }
            Col = 611;
            // Each later column starts midway between its two source rows and doubles the step.
            // For example, 63 is halfway between 30 and 95 (matches 1 and 2), and 128 is halfway
            // between 63 and 193.
            Line = 63;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 96).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                // && binds tighter than ||, so this finds the match that takes this match's loser
                // in either slot. For 65..96 that match lies in 129..160 (96's loser goes to 129).
                // SingleOrDefault would throw if two matches took the same loser.
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                                                a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                // The number of the match that takes the loser is passed, or null when none
                // exists.
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 130;
            }
            Col = 211;
            Line = 63;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 97 && a.MatchNumber <= 128).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                // No generated match takes a loser from 97..128 or any later range, so ShowServer
                // is null in this column and in every column after it.
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 130;
            }
            Col = 11;
            Line = 63;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 129 && a.MatchNumber <= 160).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 130;
            }
            Col = 811;
            Line = 63;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 161 && a.MatchNumber <= 192).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 130;
            }
            Col = 1011;
            // Step 260 with 16 matches puts match 208 at 128 + 15*260 = 4028.
            Line = 128;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 193 && a.MatchNumber <= 208).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 260;
            }
            Col = 1211;
            // 258 is halfway between 128 and 388, the rows of 193 and 194; the step doubles again
            // to 520.
            Line = 258;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 209 && a.MatchNumber <= 216).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 520;
            }
            Col = 1411;
            // 518 is halfway between 258 and 778, the rows of 209 and 210.
            Line = 518;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 217 && a.MatchNumber <= 220).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 1040;
            }
            Col = 1611;
            // Matches 221 and 222 land at 1038 and 3118, and the final's row of 2078 is exactly
            // halfway between them.
            Line = 1038;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 221 && a.MatchNumber <= 222).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
                Line += 2080;
            }
            Col = 1811;
            Line = 2078;
            // The filter yields match 223 alone, so Line is not advanced.
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber == 223).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayDko();
                var ShowServer = MatchList.SingleOrDefault(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false ||
                                 a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false);
                SetDkoControl(Content, MatchControl, Match, Col, Line, true, (ShowServer != null ? (int?)ShowServer.MatchNumber : null));
            }
            Result.Content = Content;
            return Result;
        }

        /// <summary>
        /// Points depend only on the range of the match number: the later the range, the more a
        /// loser earns, and only the final gives winner points. Matches 1..96 leave both at 0. For
        /// example, the loser of 200 (193..208) gets 10, and the final gives 32 to the loser and 40
        /// to the winner.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints,
            ref int WinnerPoints)
        {
            var Num = Match.MatchNumber;
            // Both refs are reset first, so a number outside every listed range returns 0 and 0
            // rather than the caller's earlier values.
            LooserPoints = 0;
            WinnerPoints = 0;
            if (Num >= 97 && Num <= 128)
            {
                LooserPoints = 2;
            }
            else if (Num >= 129 && Num <= 160)
            {
                LooserPoints = 4;
            }
            else if (Num >= 161 && Num <= 192)
            {
                LooserPoints = 7;
            }
            else if (Num >= 193 && Num <= 208)
            {
                LooserPoints = 10;
            }
            else if (Num >= 209 && Num <= 216)
            {
                LooserPoints = 14;
            }
            else if (Num >= 217 && Num <= 220)
            {
                LooserPoints = 19;
            }
            else if (Num >= 221 && Num <= 222)
            {
                LooserPoints = 25;
            }
            else if (Num == 223)
            {
                LooserPoints = 32;
                WinnerPoints = 40;
            }
        }
        /// <summary>
        /// Lists the group's matches in one 620-wide column, in ten blocks ordered by match number,
        /// each under a separator that gets its y position and row count. The canvas replaces
        /// whatever ListCanvas held before.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent64_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            var Result = new ScrollViewer();
            SetMainScroll(Result);
            var Content = new Canvas();
            ListCanvas = Content;
            var MatchList = GetMatchInfos(Context, Tournament);
            Content.Width = 620;
            // Height uses the count of every entry GetMatchInfos returns, before the group filter
            // below. 223 entries give 223*33 + 196 = 7555.
            Content.Height = ((MatchList.Count * 33) + 196);
            // Each separator sits 7 pixels below the previous block's last row. Block one starts
            // at 7 and holds 64 rows of 33, ending at 2119, so the next separator is at 2126.
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000237")), 0, 64);
            // The literal labels are already written one character per line with \n, matching the
            // text passed through Translate2Vertical for the others.
            CreateListSeparator(Content, "A\n1", 2126, 32);
            CreateListSeparator(Content, "B\n1\na", 3196, 32);
            CreateListSeparator(Content, "B\n1\nb", 4266, 32);
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000234")), 5336, 32);
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000233")), 6406, 16);
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000232")), 6948, 8);
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000231")), 7226, 4);
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000230")), 7372, 2);
            CreateListSeparator(Content, Translate2Vertical(Session.GetString("ST0000229")), 7452, 1);
            // Col stays 25 for every block; only Line moves, 33 per row.
            long Col = 25;
            long Line = 7;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            // Each block starts at its separator's y plus 7, so these rows begin at 2133 and 32
            // rows end at 3189, just before the 3196 separator.
            Line = 2133;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 96).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 3203;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 97 && a.MatchNumber <= 128).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 4273;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 129 && a.MatchNumber <= 160).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 5343;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 161 && a.MatchNumber <= 192).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 6413;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 193 && a.MatchNumber <= 208).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            // Eight rows from 6955 end at 7219, and the next separator at 7226 keeps the same
            // 7-pixel gap.
            Line = 6955;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 209 && a.MatchNumber <= 216).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 7233;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 217 && a.MatchNumber <= 220).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 7379;
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 221 && a.MatchNumber <= 222).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
                Line += 33;
            }
            Line = 7459;
            // The final is a single row, so Line is not advanced.
            foreach (var Match in MatchList.Where(a => a.GroupNumber == Group && a.MatchNumber == 223).OrderBy(a => a.MatchNumber).ToList())
            {
                var MatchControl = new MatchDisplayList();
                SetListControl(Content, MatchControl, Match, Col, Line);
            }
            Result.Content = Content;
            return Result;
        }
    }
}
