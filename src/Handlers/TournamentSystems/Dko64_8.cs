/*
 * Builds and displays a 64-player double-knockout bracket of 123 numbered matches in one group.
 * StartTournament calls GenerateMatchesDko64_8, which creates every match round by round. The
 * first round is seeded from two fixed arrays. Each later match records the earlier matches whose
 * winner or loser fills each slot, found by match number, so the rounds must be built in order.
 * GetUI lays the same Tournament.Matches out as a bracket canvas and as a match list, both grouped
 * by match-number ranges, and adds result and info tabs. GetPoints scores a loser by the
 * match-number range where they lose and gives the winner of match 123 a fixed score.
 */
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;



namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Match numbers map to bracket columns. 1–32 is the seeded first round. 33–48 (A1), 81–88 (A2)
    /// and 105–108 (A3) carry winners forward. 49–64 (B1a) takes first-round losers. 65–80 (B1b),
    /// 97–104 (B2b) and 113–116 (B3b) pair a B-side winner with an A-side loser. 89–96 (B2a) and
    /// 109–112 (B3a) pair B-side winners. 117–120, 121–122 and 123 close the bracket.
    /// </summary>
    public class Dko64_8 : BaseTournamentSystem
    {
        /// <summary>
        /// MaxPlayers equals the 64 seed numbers held in the two seeding arrays of
        /// GenerateMatchesDko64_8. Every bracket this class generates has exactly 32 first-round
        /// slots pairs.
        /// </summary>
        public Dko64_8()
        {
            MaxPlayers = 64;
            FinalGroup = 8;
        }

        /// <summary>
        /// Builds the whole bracket in group 1 before setting Started. If generation throws,
        /// Started stays false, for example when the status query finds zero or several statuses
        /// with code W.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            GenerateMatchesDko64_8(Context, Tournament, 1);

            Tournament.Started = true;
        }

        /// <summary>
        /// Returns four tabs in a fixed order: bracket, match list, results, info. The first two
        /// are built from the current matches of group 1. The results and info tabs come from
        /// GenerateResultsContent and GenerateInfoContent.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> Result = new List<TabItem>();
            TabItem tab1 = new TabItem();
            TabItem tab2 = new TabItem();
            TabItem tab3 = new TabItem();
            TabItem tab4 = new TabItem();
            tab1.Content = GenerateDkoContent64_8(Context, Tournament, 1);
            tab2.Content = GenerateMatchesContent64_8(Context, Tournament, 1);
            tab3.Content = GenerateResultsContent();
            tab4.Content = GenerateInfoContent();
            tab1.Header = Session.GetString("ST0000236");
            tab2.Header = Session.GetString("ST0000225");
            tab3.Header = Session.GetString("ST0000226");
            tab4.Header = Session.GetString("ST0000227");
            tab1.Tag = "RefreshDko(0)";
            tab2.Tag = "RefreshList";
            // The number is read after GenerateResultsContent has run for tab3, so it is the last
            // index of ResultCanvas at that point.
            tab3.Tag = "RefreshResults(" + (ResultCanvas.Count - 1) + ")";
            tab4.Tag = "RefreshInfo";
            Result.Add(tab1);
            Result.Add(tab2);
            Result.Add(tab3);
            Result.Add(tab4);

            return Result;
        }

        /// <summary>
        /// Creates all 123 matches of one group, then resets and queues every match in
        /// Tournament.Matches for insertion. Numbering continues from the group's current count,
        /// but every source lookup uses fixed numbers such as 33, 105 or 185. So the wiring only
        /// lines up when the group has no matches before the call. Each lookup uses Single, so a
        /// missing or duplicated match number throws before anything is inserted.
        /// </summary>
        public void GenerateMatchesDko64_8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Position i of the two arrays gives the seeds that meet in first-round match i. Each
            // pair sums to 65. For example, match 1 is seed 1 against 64, match 2 is 33 against
            // 32, and match 32 is 63 against 2.
            int[] MatchOneList = { 1, 33, 17, 49, 9, 41, 25, 57, 5, 37, 21, 53, 13, 45, 29, 61, 3, 35, 19, 51, 11, 43, 27, 59, 7, 39, 23, 55, 15, 47, 31, 63 };
            int[] MatchTwoList = { 64, 32, 48, 16, 56, 24, 40, 8, 60, 28, 44, 12, 52, 20, 36, 4, 62, 30, 46, 14, 54, 22, 38, 6, 58, 26, 42, 10, 50, 18, 34, 2 };
            // Every match starts with this one status. Single throws unless exactly one status has
            // code W.
            Status Status = (from s in Context.Statuses
                              where s.Code == "W"
                              select s).Single();
            // The count is re-read before each round so that new matches are numbered straight
            // after the last one. With an empty group, round one gets 1–32, the next gets 33–48,
            // and so on up to 123.
            int MatchCount = (from m in Tournament.Matches
                              where m.Group == Group
                              select m).Count();
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                // GetPlayer is asked for a seed number. A null answer marks that slot as missing
                // rather than leaving a player.
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, MatchOneList[i - 1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, MatchTwoList[i - 1]);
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
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // Winners of the first round (A1, matches 33–48). Match 32+i takes the winners of
            // matches 2i-1 and 2i.
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                // For i = 1 this finds match 1; the second lookup finds match 2. Both must already
                // be in Tournament.Matches, which is why the rounds are built in this order.
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 - 1) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2) && m.Group == Group
                                               select m).Single();
                // True on both sides means each slot is filled by the winner of its source match.
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // Losers of the first round (B1a, matches 49–64). The same source pairs as A1 are
            // used, but with both Winner flags false, so match 48+i takes the losers of matches
            // 2i-1 and 2i.
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 - 1) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // B1b, matches 65–80. Each match takes the winner of the B1a match 16 numbers earlier
            // and the loser of an A1 match chosen in reverse order within each half.
            for (int i = 1; i <= 16; i++)
            {
                int temp;
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                // The constant mirrors the A1 half. Match 65 takes the loser of 105-65 = 40, and
                // match 72 takes the loser of 33. Match 73 takes the loser of 121-73 = 48, and
                // match 80 takes the loser of 41.
                if (NewMatch.MatchNumber <= 72)
                {
                    temp = 105;
                }
                else
                {
                    temp = 121;
                }
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (NewMatch.MatchNumber - 16) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (temp - NewMatch.MatchNumber) && m.Group == Group
                                               select m).Single();
                // Slot one is a winner (from B1a) and slot two is a loser (from A1).
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // A2, matches 81–88. Match 80+i takes the winners of A1 matches 2i+31 and 2i+32, so i
            // = 1 pairs 33 with 34, and i = 8 pairs 47 with 48.
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 31) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 32) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // B2a, matches 89–96. Match 88+i takes the winners of B1b matches 2i+63 and 2i+64, so
            // i = 1 pairs 65 with 66.
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 63) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 64) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // B2b, matches 97–104. Each takes the winner of the B2a match 8 numbers earlier and
            // the loser of an A2 match in reverse order.
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (NewMatch.MatchNumber - 8) && m.Group == Group
                                               select m).Single();
                // 185 minus the number reverses the A2 order. Match 97 takes the loser of 88, and
                // match 104 takes the loser of 81.
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (185 - NewMatch.MatchNumber) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // A3, matches 105–108. Match 104+i takes the winners of A2 matches 2i+79 and 2i+80, so
            // i = 1 pairs 81 with 82.
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 79) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 80) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // B3a, matches 109–112. Match 108+i takes the winners of B2b matches 2i+95 and 2i+96,
            // so i = 1 pairs 97 with 98.
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 95) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 96) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // B3b, matches 113–116. Each takes the winner of the B3a match 4 numbers earlier and
            // the loser of an A3 match, swapped within each pair.
            for (int i = 1; i <= 4; i++)
            {
                int temp;
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                // Match 113 takes the loser of 219-113 = 106, and match 114 takes the loser of
                // 105. Match 115 takes the loser of 223-115 = 108, and match 116 takes the loser
                // of 107.
                if (NewMatch.MatchNumber <= 114)
                {
                    temp = 219;
                }
                else
                {
                    temp = 223;
                }
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (NewMatch.MatchNumber - 4) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (temp - NewMatch.MatchNumber) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // Matches 117–120 each take the winner of the A3 match 12 numbers earlier, so 117
            // takes the winner of 105.
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (NewMatch.MatchNumber - 12) && m.Group == Group
                                               select m).Single();
                // The second slot has no source match. In the final pass, these four matches get
                // DrawTarget and matches 113–116 get Draw.
                NewMatch.PlayerTwoFromMatch = null;
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // Matches 121–122 take the winners of 117 with 118, and of 119 with 120.
            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 115) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == (i * 2 + 116) && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchCount = (from m in Tournament.Matches
                          where m.Group == Group
                          select m).Count();
            // Match 123 takes the winners of 121 and 122. It is the last match, and the one
            // GetPoints scores for both sides.
            for (int i = 1; i <= 1; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == 121 && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerTwoFromMatch = (from m in Tournament.Matches
                                               where m.MatchNumber == 122 && m.Group == Group
                                               select m).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // The loop runs over every match in the tournament's collection, not only this group.
            // It zeroes results, table and target, sets the back-reference, and sets the draw
            // flags by match number.
            foreach (Match item in Tournament.Matches)
            {
                item.PlayerOneResult = 0;
                item.PlayerTwoResult = 0;
                item.Table = null;
                item.Target = 0;
                item.Tournament = Tournament;
                // Only first-round matches keep a missing flag from the seeding step. Later slots
                // are filled from earlier matches, not from seeds.
                if (item.MatchNumber > 32)
                {
                    item.PlayerOneMissing = false;
                    item.PlayerTwoMissing = false;
                }
                // Draw is true only for 113–116, the B3b matches whose winners have no fixed match
                // to advance into.
                if (item.MatchNumber < 113 || item.MatchNumber > 116)
                {
                    item.Draw = false;
                }
                else
                {
                    item.Draw = true;
                }
                // DrawTarget is true only for 117–120, the matches created with an empty second
                // slot.
                if (item.MatchNumber < 117 || item.MatchNumber > 120)
                {
                    item.DrawTarget = false;
                }
                else
                {
                    item.DrawTarget = true;
                }
                // InsertOnSubmit only queues the match. Nothing is written until the context's
                // SubmitChanges runs.
                Context.Matches.InsertOnSubmit(item);
            }
            // FinishMatches runs after every match of the group is built, linked and queued.
            FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// Builds the bracket as one canvas. The thirteen columns are 200 px apart. The B side runs
        /// leftward from the first round, and the A side and closing matches run rightward. Each
        /// control's vertical position puts it midway between the two matches that feed it.
        /// </summary>
        protected ScrollViewer GenerateDkoContent64_8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer Result = new ScrollViewer();
            SetMainScroll(Result);
            Canvas DkoCanvas = new Canvas();
            // Each call appends its canvas to the DkoCanvas list; nothing removes earlier entries
            // here.
            this.DkoCanvas.Add(DkoCanvas);
            // 2600 px fits thirteen 200 px columns. 2120 px fits 32 first-round rows of 65 px
            // starting at 30.
            DkoCanvas.Width = 2600;
            DkoCanvas.Height = 2120;
            // Only MatchInfos are used for drawing. The separators below read Target values from
            // Tournament.Matches instead.
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
            // Each separator gets its column's label, its x offset, and the Target of the first
            // match in that column. Single throws if that match number is absent from the group.
            CreateDkoSeparator(DkoCanvas, "B3b", 0, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 113 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "B3a", 200, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 109 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "B2b", 400, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 97 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "B2a", 600, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 89 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "B1b", 800, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 65 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "B1a", 1000, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 49 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000237"), 1200, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 1 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "A1", 1400, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 33 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "A2", 1600, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 81 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, "A3", 1800, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 105 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000003"), 2000, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 117 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000002"), 2200, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 121 select m).Single().Target);
            CreateDkoSeparator(DkoCanvas, Session.GetString("ST0000001"), 2400, (from m in Tournament.Matches where m.Group == Group && m.MatchNumber == 123 select m).Single().Target);
            // Controls sit 11 px right of their column's separator. First-round rows start at 30
            // and step 65.
            long Left = 1211;
            long Top = 30;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 1 && m.MatchNumber <= 32 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top);
                Top += 65;
            }
            // Each later column starts half a step lower and doubles the step, centring a match
            // between its two feeders. Match 33 at 63 sits between match 1 at 30 and match 2 at
            // 95. The A2 column then starts at 63+65 = 128 with step 260.
            Left = 1411;
            Top = 63;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 33 && m.MatchNumber <= 48 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                // Finds the match whose slot takes this match's loser, and passes its number to
                // the control. For A1 match 33 this is B1b match 72. Where no match takes the
                // loser, such as B-side matches, SingleOrDefault gives null. It throws if two
                // matches claim the same loser.
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 130;
            }
            Left = 1011;
            Top = 63;
            // B1a sits one column left of the first round at x 1000, with the same start and step
            // as A1 because both have 16 matches.
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 49 && m.MatchNumber <= 64 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 130;
            }
            Left = 811;
            Top = 63;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 65 && m.MatchNumber <= 80 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 130;
            }
            // A2 is on the right of A1 at x 1600. Eight matches step 260, starting at 128.
            Left = 1611;
            Top = 128;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 81 && m.MatchNumber <= 88 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 260;
            }
            Left = 611;
            Top = 128;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 89 && m.MatchNumber <= 96 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 260;
            }
            Left = 411;
            Top = 128;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 97 && m.MatchNumber <= 104 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 260;
            }
            // A3 at x 1800 and the three four-match B3 and B2 columns all start at 258 and step
            // 520.
            Left = 1811;
            Top = 258;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 105 && m.MatchNumber <= 108 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 520;
            }
            Left = 211;
            Top = 258;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 109 && m.MatchNumber <= 112 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 520;
            }
            // B3b, matches 113–116, is the leftmost column.
            Left = 11;
            Top = 258;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 113 && m.MatchNumber <= 116 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 520;
            }
            // Matches 117–120 sit at x 2000, level with A3 and B3.
            Left = 2011;
            Top = 258;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 117 && m.MatchNumber <= 120 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 520;
            }
            // Matches 121–122 start at 518 and step 1040, halfway between 117 and 118 and between
            // 119 and 120.
            Left = 2211;
            Top = 518;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 121 && m.MatchNumber <= 122 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
                Top += 1040;
            }
            // The final starts at 1038, between 121 at 518 and 122 at 1558. The loop body runs
            // once.
            Left = 2411;
            Top = 1038;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber == 123 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo OtherMatch = (from m in MatchInfos where ((m.PlayerTwoFromMatchID == item.MatchID && m.PlayerTwoWinner == false) || (m.PlayerOneFromMatchID == item.MatchID && m.PlayerOneWinner == false)) select m).SingleOrDefault();
                SetDkoControl(DkoCanvas, MatchDisplay, item, Left, Top, true, OtherMatch?.MatchNumber);
            }
            Result.Content = DkoCanvas;
            return Result;
        }

        /// <summary>
        /// Sets points by the range of the match number alone. The Context argument is not used.
        /// Matches whose losers drop into a later B-side match (1–48, 81–88, 105–108) give the
        /// loser 0. Each later exit scores more, from 1 in 49–64 up to 32 in the final. Only match
        /// 123 gives its winner any points.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int matchNumber = Match.MatchNumber;
            // Both outputs are reset first, so any number outside the listed ranges yields 0 and
            // 0.
            LooserPoints = 0;
            WinnerPoints = 0;
            if (matchNumber >= 49 && matchNumber <= 64)
            {
                LooserPoints = 1;
            }
            else if (matchNumber >= 65 && matchNumber <= 80)
            {
                LooserPoints = 2;
            }
            else if (matchNumber >= 89 && matchNumber <= 96)
            {
                LooserPoints = 4;
            }
            else if (matchNumber >= 97 && matchNumber <= 104)
            {
                LooserPoints = 7;
            }
            else if (matchNumber >= 109 && matchNumber <= 112)
            {
                LooserPoints = 10;
            }
            else if (matchNumber >= 113 && matchNumber <= 116)
            {
                LooserPoints = 14;
            }
            else if (matchNumber >= 117 && matchNumber <= 120)
            {
                LooserPoints = 19;
            }
            else if (matchNumber >= 121 && matchNumber <= 122)
            {
                LooserPoints = 25;
            }
            else if (matchNumber == 123)
            {
                // The final is the only match that scores its winner: 40 points, against 32 for
                // its loser.
                LooserPoints = 32;
                WinnerPoints = 40;
            }
        }

        /// <summary>
        /// Builds the match list as one column of rows, grouped by match-number range in ascending
        /// order. Each group's rows start 7 px under its separator and step 33 px.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent64_8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer Result = new ScrollViewer();
            SetMainScroll(Result);
            Canvas ListCanvas = new Canvas();
            // Unlike DkoCanvas, this field holds a single canvas, so each call replaces the
            // previous one.
            this.ListCanvas = ListCanvas;
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
            ListCanvas.Width = 620;
            // Height grows with every MatchInfo returned. For 123 matches it is 123*33+182 = 4241,
            // enough for the final row at 4201.
            ListCanvas.Height = MatchInfos.Count * 33 + 182;
            // Each separator's y equals the previous one plus its row count times 33 plus 14. For
            // example, 0+32*33+14 = 1070 for A1, and 1070+16*33+14 = 1612 for B1a. The last
            // argument is the number of rows under it. The literal labels put one character per
            // line, and localized labels go through Translate2Vertical.
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000237")), 0, 32);
            CreateListSeparator(ListCanvas, "A\n1", 1070, 16);
            CreateListSeparator(ListCanvas, "B\n1\na", 1612, 16);
            CreateListSeparator(ListCanvas, "B\n1\nb", 2154, 16);
            CreateListSeparator(ListCanvas, "A\n2", 2696, 8);
            CreateListSeparator(ListCanvas, "B\n2\na", 2974, 8);
            CreateListSeparator(ListCanvas, "B\n2\nb", 3252, 8);
            CreateListSeparator(ListCanvas, "A\n3", 3530, 4);
            CreateListSeparator(ListCanvas, "B\n3\na", 3676, 4);
            CreateListSeparator(ListCanvas, "B\n3\nb", 3822, 4);
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000231")), 3968, 4);
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000230")), 4114, 2);
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000229")), 4194, 1);
            // Every row shares the same left edge; only Top changes between and within groups.
            long Left = 25;
            long Top = 7;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 1 && m.MatchNumber <= 32 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            // Each group starts 7 px below its separator: 1070+7 = 1077, matching the 7 used for
            // the first round.
            Top = 1077;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 33 && m.MatchNumber <= 48 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 1619;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 49 && m.MatchNumber <= 64 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 2161;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 65 && m.MatchNumber <= 80 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 2703;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 81 && m.MatchNumber <= 88 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 2981;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 89 && m.MatchNumber <= 96 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 3259;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 97 && m.MatchNumber <= 104 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 3537;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 105 && m.MatchNumber <= 108 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 3683;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 109 && m.MatchNumber <= 112 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 3829;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 113 && m.MatchNumber <= 116 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 3975;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 117 && m.MatchNumber <= 120 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 4121;
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber >= 121 && m.MatchNumber <= 122 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
                Top += 33;
            }
            Top = 4201;
            // Match 123 is alone under the last separator at 4194, so its row starts at 4201.
            foreach (MatchInfo item in (from m in MatchInfos where m.GroupNumber == Group && m.MatchNumber == 123 select m).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ListCanvas, MatchDisplay, item, Left, Top);
            }
            Result.Content = ListCanvas;
            return Result;
        }
    }
}
