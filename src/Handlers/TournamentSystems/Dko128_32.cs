/*
 * Builds and displays a 128-player double-knockout bracket of 239 linked matches. Generation
 * numbers the group's matches 1–239 and wires each later match to its two feeder matches, taking
 * either the winner or the loser of each. The bracket and list views, and the points table, all
 * use those same fixed number ranges: 1–64 first round, 65–96 and 161–176 winners' rounds, 97–160
 * and 177–208 losers' rounds, then 209–239 the closing rounds. Changing the generator's numbering
 * without updating every range breaks all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using System.Windows;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Double-knockout system for up to 128 players, with 239 matches numbered from 1 in a single
    /// group.
    /// </summary>
    public class Dko128_32 : BaseTournamentSystem
    {
   

        /// <summary>
        /// Sets the base-class capacity limits: a 128-player field and a FinalGroup value of 32.
        /// </summary>
        public Dko128_32()
        {
            MaxPlayers = 128;
            FinalGroup = 32;
        }
        /// <summary>
        /// Builds all matches into group 1 first, then marks the tournament as started.
        /// </summary>
        public override void StartTournament(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament)
        {
            // Group 1 is the only group this system creates, and the display and list builders
            // below are also called with group 1.
            GenerateMatchesDko128_32(Context, Tournament, 1);
            Tournament.Started = true;
        }

        /// <summary>
        /// Returns four tabs in a fixed order: bracket, match list, results and info. Each tab's
        /// Tag holds the name of a refresh action.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament)
        {
            List<TabItem> Tabs = new List<TabItem>();
            TabItem tiDko = new TabItem();
            TabItem tiList = new TabItem();
            TabItem tiResults = new TabItem();
            TabItem tiInfos = new TabItem();
            // Both builders register their canvases with the base class as a side effect (the
            // bracket canvas in DkoCanvas, the list canvas in ListCanvas).
            tiDko.Content = GenerateDkoContent64_16(Context, Tournament, 1);
            tiList.Content = GenerateMatchesContent64_16(Context, Tournament, 1);
            tiResults.Content = GenerateResultsContent();
            tiInfos.Content = GenerateInfoContent();
            tiDko.Header = PoolTournament2.Classes.Session.GetString("ST0000236");
            tiList.Header = PoolTournament2.Classes.Session.GetString("ST0000225");
            tiResults.Header = PoolTournament2.Classes.Session.GetString("ST0000226");
            tiInfos.Header = PoolTournament2.Classes.Session.GetString("ST0000227");
            // The bracket tag refers to index 0, which is the canvas GenerateDkoContent64_16 has
            // just added to DkoCanvas (assuming DkoCanvas was empty before this call).
            tiDko.Tag = "RefreshDko(0)";
            tiList.Tag = "RefreshList";
            // Runs after GenerateResultsContent, so Count - 1 is the index of the last results
            // canvas at this point. With one entry, the tag is "RefreshResults(0)".
            tiResults.Tag = "RefreshResults(" + (this.ResultCanvas.Count - 1).ToString() + ")";
            tiInfos.Tag = "RefreshInfo";
            Tabs.Add(tiDko);
            Tabs.Add(tiList);
            Tabs.Add(tiResults);
            Tabs.Add(tiInfos);


            return Tabs;
        }



       /// <summary>
       /// Appends the whole bracket to Tournament.Matches in stage order, queues every match for
       /// insert, and then calls FinishMatches. Feeder lookups use fixed absolute match numbers, so
       /// the group must start with no matches for the links to land on the intended stages.
       /// </summary>
       public void GenerateMatchesDko128_32(PoolTournamentDataContext Context, 
                                            PoolTournament2.Data.Tournament Tournament,
                                            int Group)
       {
            // Seed positions for the 64 first-round matches, taken pairwise by index. Every
            // left/right pair adds up to 129. Match 1 is position 1 against 128, and match 2 is 65
            // against 64.
            int[] PositionsLeft = { 1, 65, 33, 97, 17, 81, 49, 113, 9, 73, 41, 105, 25, 89, 57, 121, 5, 69, 37, 101, 21, 85, 53, 117, 13, 77, 45, 109, 29, 93, 61, 125, 3, 67, 35, 99, 19, 83, 51, 115, 11, 75, 43, 107, 27, 91, 59, 123, 7, 71, 39, 103, 23, 87, 55, 119, 15, 79, 47, 111, 31, 95, 63, 127 };
            int[] PositionsRight = { 128, 64, 96, 32, 112, 48, 80, 16, 120, 56, 88, 24, 104, 40, 72, 8, 124, 60, 92, 28, 108, 44, 76, 12, 116, 52, 84, 20, 100, 36, 68, 4, 126, 62, 94, 30, 110, 46, 78, 14, 118, 54, 86, 22, 102, 38, 70, 6, 122, 58, 90, 26, 106, 42, 74, 10, 114, 50, 82, 18, 98, 34, 66, 2 };
            // Single() throws unless exactly one status has code "W". Every new match starts with
            // this status.
            PoolTournament2.Data.Status Waiting = Context.Statuses.Where(a => a.Code == "W").Single();
            // Numbering base: the count of matches already in the group. On an empty group it is
            // 0, so this stage gets numbers 1–64.
            int MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            
            // First round, matches 1–64: each player comes straight from a seed position through
            // GetPlayer.
            for (int i = 1; i <= 64; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, PositionsLeft[i-1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, PositionsRight[i - 1]);
                // An empty seed position is flagged as missing on that side. Only first-round
                // matches can carry this flag, because the final loop clears it for every match
                // above 64.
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
            // Recounting after each stage makes each stage's numbers follow on from the previous
            // one. Here the base is 64, so this stage is 65–96.
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 65–96 take the winners of first-round pairs 2i-1 and 2i. For example, i = 1
            // pairs the winners of matches 1 and 2.
            for (int i = 1; i <= 32; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // Single() throws if the group has no match, or more than one match, with that
                // number. This depends on the numbering being unique within the group.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 - 1 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 97–128 pair the same first-round matches as 65–96 (2i-1 and 2i), but take
            // the losers, because both Winner flags are false below.
            for (int i = 1; i <= 32; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 - 1 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 129–160 face each winner of 97–128 against a loser from 65–96, taken in
            // reverse order.
            for (int i = 1; i <= 32; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // Player one is the winner of the match 32 numbers lower. Match 129 takes the
                // winner of 97, and match 160 takes the winner of 128.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 32 && a.Group == Group).Single();
                // 225 minus the number reverses the order. Match 129 takes the loser of 96 and
                // match 160 takes the loser of 65, so the two halves cross over.
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 225 - NewMatch.MatchNumber && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 161–176 take the winners of pairs from 65–96. i = 1 reads matches 65 and 66,
            // and i = 16 reads 95 and 96.
            for (int i = 1; i <= 16; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  63 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  64 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 177–192 take the winners of pairs from 129–160. i = 1 reads 129 and 130, and
            // i = 16 reads 159 and 160.
            for (int i = 1; i <= 16; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  127 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  128 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 193–208 face each winner of 177–192 against a loser from 161–176. The loser
            // order is reversed separately within each half of eight.
            for (int i = 1; i <= 16; i++)
            {
                int Temp;
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // The offset switches at 200 so each half reverses only within itself. With 361,
                // match 193 takes the loser of 168 and 200 takes 161. With 377, match 201 takes
                // 176 and 208 takes 169.
                if (NewMatch.MatchNumber <= 200)
                {
                    Temp = 361;
                }
                else
                {
                    Temp = 377;
                }
                // Player one is the winner of the match 16 numbers lower: 193 takes 177, and 208
                // takes 192.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 16 && a.Group == Group ).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == Temp - NewMatch.MatchNumber && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 209–224 have only one linked side: player one is the winner of the match 48
            // numbers lower (209 takes 161, 224 takes 176).
            for (int i = 1; i <= 16; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 48 && a.Group == Group).Single();
                // No feeder match is recorded for the second slot. The final loop marks 209–224 as
                // DrawTarget and 193–208 as Draw.
                NewMatch.PlayerTwoFromMatch = null;
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
    Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 225–232 take the winners of pairs from 209–224. i = 1 reads 209 and 210, and
            // i = 8 reads 223 and 224.
            for (int i = 1; i <= 8; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  207 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 208 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 233–236 take the winners of pairs from 225–232. i = 1 reads 225 and 226.
            for (int i = 1; i <= 4; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  223 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 224 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 237–238 take the winners of pairs from 233–236. i = 1 reads 233 and 234, and
            // i = 2 reads 235 and 236.
            for (int i = 1; i <= 2; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 +  231 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 232 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();
            // A single match, 239, is built from the winners of 237 and 238. It is the last match
            // and the only one that awards WinnerPoints in GetPoints.
            for (int i = 1; i <= 1; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // The feeders are fixed numbers here, not computed from i, so this stage assumes
                // the numbering that starts the group at 1.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 237 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 238 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Applies shared defaults to every match in Tournament.Matches and queues each for
            // insert. This covers every group in the collection, not only the one just generated.
            foreach (PoolTournament2.Data.Match Match in Tournament.Matches)
            {
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Table = null;
                Match.Target = 0;
                Match.Tournament = Tournament;
                // Clears the missing flags on every match past the first round, so only seed-based
                // matches 1–64 can show a missing player.
                if (Match.MatchNumber > 64)
                {
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }
                // Draw is true only for matches 193–208 and is explicitly false for all others.
                // The next check does the same for DrawTarget with 209–224.
                if (Match.MatchNumber >= 193 && Match.MatchNumber <= 208)
                {
                    Match.Draw = true;
                }
                else
                {
                    Match.Draw = false;
                }
                if (Match.MatchNumber >= 209 && Match.MatchNumber <= 224)
                {
                    Match.DrawTarget = true;
                }
                else
                {
                    Match.DrawTarget = false;
                }
                // Matches are only queued here. They are written to the database when the caller
                // submits the context.
                Context.Matches.InsertOnSubmit(Match);
            }
            // Runs last, after all 239 matches exist and are queued, so FinishMatches sees the
            // complete bracket.
            FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// Lays out the bracket as twelve 200-pixel-wide columns on one canvas, with the losers'
        /// rounds to the left of the first round and later rounds to the right. The canvas is added
        /// to DkoCanvas and returned inside a scroll viewer.
        /// </summary>
        protected ScrollViewer GenerateDkoContent64_16(PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament, int Group)
        {
            ScrollViewer ScrollView = new ScrollViewer();
            SetMainScroll(ScrollView);
            Canvas DkoMatchCanvas = new Canvas();
            // Added before the controls are placed. GetUI's "RefreshDko(0)" tag depends on where
            // this canvas lands in DkoCanvas.
            DkoCanvas.Add(DkoMatchCanvas);
            DkoMatchCanvas.Width = 2400;
            // 33 × 128 + 16 = 4240 pixels. That is enough for the first round's 64 controls, which
            // are spaced 65 apart from Y = 30 and so reach about 4125.
            DkoMatchCanvas.Height = (33 * 128) + 16;
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament);
            // Each separator is placed at a column's left edge, and the label's value is read from
            // the first match of that column. Single() throws unless exactly that match number
            // exists once in the group.
            CreateDkoSeparator(DkoMatchCanvas, "B2b", 0, Tournament.Matches.Where(a => a.Group == Group  && a.MatchNumber == 193).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, "B2a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 177).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, "B1b", 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 129).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, "B1a", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 97).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, PoolTournament2.Classes.Session.GetString("ST0000237"), 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, "A1", 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 65).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, "A2", 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 161).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, PoolTournament2.Classes.Session.GetString("ST0000006"), 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 209).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, PoolTournament2.Classes.Session.GetString("ST0000005"), 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 225).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, PoolTournament2.Classes.Session.GetString("ST0000003"), 1800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 233).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, PoolTournament2.Classes.Session.GetString("ST0000002"), 2000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 237).Single().Target);
            CreateDkoSeparator(DkoMatchCanvas, PoolTournament2.Classes.Session.GetString("ST0000001"), 2200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 239).Single().Target);




            // First-round column: X = 811 sits 11 pixels inside the separator at 800, the same
            // inset every column uses. Rows step 65 pixels from Y = 30.
            long X = 611 + 200;
            long Y = 30;
            // Filtering by group and number range keeps each column limited to its own stage.
            // Ordering by MatchNumber keeps rows in bracket order.
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                // First-round controls are placed without the extra flag and match-number
                // arguments passed to every other column.
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y);
                Y += 65;
            }
            // Each later column starts about halfway between the first two feeder rows. The
            // first-round controls sit at Y = 30 and 95, and their midpoint 62.5 gives the start
            // of 63. The spacing then doubles to 130.
            X = 1011;
            Y = 63;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 96).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                // The last argument is the number of the match that takes this match's loser,
                // found by searching for a match whose feeder is this one with that side's Winner
                // flag false. For 65–96 this is a match in 129–160. SingleOrDefault gives null
                // when there is none and throws if there are two.
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 130;
            }
            // B1a column (97–128), one column left of the first round, uses the same rows as A1.
            // None of these losers feed another match, so the last argument is null.
            X = 611;
            Y = 63;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 97 && a.MatchNumber <= 128).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 130;
            }
            // B1b column (129–160) sits two columns left of the first round.
            X = 411;
            Y = 63;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 129 && a.MatchNumber <= 160).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 130;
            }
            // The A2 column (161–176) halves the rows again: it starts at 128, near the midpoint
            // of A1 rows 63 and 193, and steps 260. Losers here feed 193–208.
            X = 1211;
            Y = 128;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 161 && a.MatchNumber <= 176).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 260;
            }
            // B2a column (177–192) uses the same spacing as A2, but is placed on the left side.
            X = 211;
            Y = 128;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 177 && a.MatchNumber <= 192).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 260;
            }
            // B2b column (193–208) is the leftmost column, at X = 11.
            X = 11;
            Y = 128;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 193 && a.MatchNumber <= 208).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 260;
            }
            // Matches 209–224 go to the right of A2 and use the same 260-pixel rows.
            X = 1411;
            Y = 128;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 209 && a.MatchNumber <= 224).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 260;
            }
            // Each remaining column starts near the midpoint of its feeders (128 and 388 give 258)
            // and doubles the step to 520. The next columns follow the same rule: 518 with a step
            // of 1040, then 1038 with a step of 2080.
            X = 1611;
            Y = 258;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 225 && a.MatchNumber <= 232).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 520;
            }
            X = 1811;
            Y = 518;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 233 && a.MatchNumber <= 236).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 1040;
            }
            // Match 237 lands at Y = 1038 and match 238 at 3118.
            X = 2011;
            Y = 1038;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 237 && a.MatchNumber <= 238).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Y += 2080;
            }
            // The final, match 239, sits at 2078, the midpoint of its feeders at 1038 and 3118.
            // With only one control, the Y step is not needed.
            X = 2211;
            Y = 2078;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber == 239).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MDD = new MatchDisplayDko();
                SetDkoControl(DkoMatchCanvas, MDD, Match, X, Y, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
            }

            
            // Wrapping the canvas in a scroll viewer lets the 2400 × 4240 bracket be scrolled.
            // SetMainScroll configures the viewer before the content is set.
            ScrollView.Content = DkoMatchCanvas;
            return ScrollView;
        }

        /// <summary>
        /// Maps a match number to the points for its loser and winner by range. A match outside
        /// every listed range leaves both values at 0.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, PoolTournament2.Data.Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int a = Match.MatchNumber;
            // Both ref outputs are reset first, so 1–96, 161–176 and any unlisted number return 0
            // for both.
            LooserPoints = 0;
            WinnerPoints = 0;
            // Loser points rise the later a match is played. For example, the loser of a match in
            // 209–224 gets 10, and the loser of 233–236 gets 19.
            if (a >= 97 && a <= 128)
            {
                LooserPoints = 1;
            }
            else
                if (a >= 129 && a <= 160)
                {
                    LooserPoints = 2;
                }
                else
                    if (a >= 177 && a <= 192)
                    {
                        LooserPoints = 4;
                    }
                    else
                        if (a >= 193 && a <= 208)
                        {
                            LooserPoints = 7;
                        }
                        else
                            if (a >= 209 && a <= 224)
                            {
                                LooserPoints = 10;
                            }
                            else
                                if (a >= 225 && a <= 232)
                                {
                                    LooserPoints = 14;
                                }
                                else
                                    if (a >= 233 && a <= 236)
                                    {
                                        LooserPoints = 19;
                                    }
                                    else
                                        if (a >= 237 && a <= 238)
                                        {
                                            LooserPoints = 25;
                                        }
                                        else
                                            if (a == 239)
                                            {
                                                LooserPoints = 32;
                                                WinnerPoints = 40;
                                            }
        }



        /// <summary>
        /// Builds the match list as one column of 33-pixel rows grouped into twelve labelled
        /// blocks. The block order is first round, A1, B1a, B1b, A2, B2a, B2b, then 209–224 and the
        /// closing rounds. The canvas is stored in ListCanvas and returned inside a scroll viewer.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent64_16(PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament,int Group)
        {
            
            ScrollViewer ScrollView = new ScrollViewer();
            SetMainScroll(ScrollView);
            Canvas MatchCanvas = new Canvas();
            // Replaces the base-class ListCanvas reference, so the newest list canvas is the one
            // kept there.
            ListCanvas = MatchCanvas;
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament);
            MatchCanvas.Width = 620;
            // Height covers every returned match. With 239 matches it is 239 × 33 + 196 = 8083,
            // which clears the last row ending at 8015 + 33 = 8048.
            MatchCanvas.Height = (33 * MatchInfos.Count) + 196;
            // The separator Y values are cumulative: each one is the previous Y plus its row count
            // × 33 + 14. For example, 0 + 64 × 33 + 14 = 2126, and 2126 + 32 × 33 + 14 = 3196. The
            // last argument is the block's row count.
            CreateListSeparator(MatchCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000237")), 0, 64);
            CreateListSeparator(MatchCanvas, "A\n1", 2126, 32);
            CreateListSeparator(MatchCanvas, "B\n1\na", 3196, 32);
            CreateListSeparator(MatchCanvas, "B\n1\nb", 4266, 32);
            CreateListSeparator(MatchCanvas, "A\n2", 5336, 16);
            CreateListSeparator(MatchCanvas, "B\n2\na", 5878, 16);
            CreateListSeparator(MatchCanvas, "B\n2\nb", 6420, 16);
            CreateListSeparator(MatchCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000233")), 6962, 16);
            CreateListSeparator(MatchCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000232")), 7504, 8);
            CreateListSeparator(MatchCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000231")), 7782, 4);
            CreateListSeparator(MatchCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000230")), 7928, 2);
            CreateListSeparator(MatchCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000229")), 8008, 1);




            // Every block's first row is 7 pixels below its separator, so each Y start below is
            // the matching separator Y + 7.
            long X = 25;
            long Y = 7;

           foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList()) 
           {
                    MatchDisplayList ML = new MatchDisplayList();
                    SetListControl(MatchCanvas, ML, Match, X, Y);
                    Y += 33;
            }

            // 2133 is 2126 + 7, the first A1 row.
            Y = 2133;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 96).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 3203;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 97 && a.MatchNumber <= 128).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 4273;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 129 && a.MatchNumber <= 160).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 5343;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 161 && a.MatchNumber <= 176).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 5885;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 177 && a.MatchNumber <= 192).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 6427;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 193 && a.MatchNumber <= 208).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 6969;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 209 && a.MatchNumber <= 224).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 7511;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 225 && a.MatchNumber <= 232).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 7789;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 233 && a.MatchNumber <= 236).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 7935;
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 237 && a.MatchNumber <= 238).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
                Y += 33;
            }
            Y = 8015;
            // Match 239 is the only row in the last block, so Y is not advanced afterwards.
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber == 239).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList ML = new MatchDisplayList();
                SetListControl(MatchCanvas, ML, Match, X, Y);
            }

            ScrollView.Content = MatchCanvas;
            return ScrollView;


        }


    }
}
