/*
 * Builds and displays one group's 55-match bracket for up to 32 players, in which first-round
 * losers get a second route through a losers' side. StartTournament creates the matches through
 * GenerateMatchesDko32_16. That method links each match to the earlier matches whose winner or
 * loser fills its two sides, then queues all of them for insert in the data context. GetUI builds
 * four tabs, two of them from this class: a bracket canvas laid out column by column and a list
 * canvas laid out block by block. Both canvases select matches by the same fixed number ranges
 * that the generator assigns. GetPoints awards points by those same ranges, and AdvanceToDko is
 * refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using PoolTournament2.Data;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;


namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// The number ranges 1-16, 17-24, 25-32, 33-40, 41-48, 49-52, 53-54 and 55 are hard-coded in
    /// every method of this class. Renumbering one block therefore means changing the generator,
    /// both canvases and GetPoints together.
    /// </summary>
    class Dko32_16 : BaseTournamentSystem
    {
        public Dko32_16()
            : base()
        {
            // The two seed tables in GenerateMatchesDko32_16 cover exactly the seeds 1 to 32, so
            // this limit and those tables must change together.
            MaxPlayers = 32;
            FinalGroup = 16;
        }

        /// <summary>
        /// All matches of group 1 are built before Started is set. If generation throws, for
        /// example because a feeder lookup finds no match, Started stays false.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            //Create matches
            GenerateMatchesDko32_16(Context, Tournament, 1);

            //Set started (before seeding)
            Tournament.Started = true;
        }

        /// <summary>
        /// Returns the tabs in a fixed order: bracket, list, results, info. The bracket and list
        /// canvases are built from the matches as they stand at the time of the call.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> result = new List<TabItem>();

            TabItem TabDko = new TabItem();
            TabItem TabList = new TabItem();
            TabItem TabResults = new TabItem();
            TabItem TabInfo = new TabItem();

            //content
            TabDko.Content = GenerateDkoContent32_16(Context, Tournament, 1);
            TabList.Content = GenerateMatchesContent32_16(Context, Tournament, 1);
            TabResults.Content = GenerateResultsContent();
            TabInfo.Content = GenerateInfoContent();

            //name
            TabDko.Header = Classes.Session.GetString("ST0000236");
            TabList.Header = Classes.Session.GetString("ST0000225");
            TabResults.Header = Classes.Session.GetString("ST0000226");
            TabInfo.Header = Classes.Session.GetString("ST0000227");

            //refresh function
            TabDko.Tag = "RefreshDko(0)";
            TabList.Tag = "RefreshList";
            // The index is computed after GenerateResultsContent has run, so it points at the last
            // entry of ResultCanvas at that moment. With three entries, for example, the tag reads
            // RefreshResults(2).
            TabResults.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";
            TabInfo.Tag = "RefreshInfo";

            //add to list
            result.Add(TabDko);
            result.Add(TabList);
            result.Add(TabResults);
            result.Add(TabInfo);

            return result;
        }

        /// <summary>
        /// Always throws a NotSupportedException, because this system has only the single bracket
        /// built by GenerateMatchesDko32_16.
        /// </summary>
        protected override void AdvanceToDko(PoolTournamentDataContext Context, Tournament Tournament, List<TableResult> Results, int FinalGroup, int AdvancePlayers)
        {
            //Not possible, no "main" DKO
            throw new NotSupportedException();
        }

        /// <summary>
        /// Generates new FinalGroup matches
        /// </summary>
        /// <param name="Context">Tournamentdatabase context</param>
        /// <param name="Tournament">Tournament</param>
        public void GenerateMatchesDko32_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            //
            //Settings
            //
            int[] PlayersSeed1 = { 1, 17, 9, 25, 5, 21, 13, 29, 3, 19, 11, 27, 7, 23, 15, 31 };
            // Index i pairs PlayersSeed1[i] with PlayersSeed2[i], and every pair adds up to 33.
            // Match 1 is seed 1 against seed 32, and match 2 is seed 17 against seed 16.
            int[] PlayersSeed2 = { 32, 16, 24, 8, 28, 12, 20, 4, 30, 14, 22, 6, 26, 10, 18, 2 };
            // Single throws if the status table has no row coded W or has more than one; every new
            // match starts in that status.
            Status Waiting = (from a in Context.Statuses where a.Code == "W" select a).Single();
            // Existing matches in the group are counted and used as the numbering offset. Later
            // lookups use fixed numbers such as 53 and 54, so the numbering lines up only when
            // this count is 0, which yields matches 1 to 55.
            int MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();

            //
            //Group
            //
            //first match (1-16)
            for (int MatchNumber = 1; MatchNumber <= 16; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, PlayersSeed1[MatchNumber - 1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, PlayersSeed2[MatchNumber - 1]);

                // A null from GetPlayer, for example with fewer entrants than seeds, marks that
                // side missing instead of stopping generation.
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

            //second match (17-24)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 8; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // Match k of this block takes the winners of matches 2k-1 and 2k, so match 17 gets
                // the winners of 1 and 2. The lookup searches Tournament.Matches, so the first
                // block must already be added before this loop runs.
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 - 1 && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 && a.Group == Group select a).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //third match (25-32)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 8; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 - 1 && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 && a.Group == Group select a).Single();
  
                // These use the same feeders as the block above, but with both Winner flags false.
                // Match 25 therefore takes the losers of matches 1 and 2, and match 32 the losers
                // of 15 and 16.
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //fourth match (33-40)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 8; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // Side one takes the winner of the match eight numbers back, so 33-40 receive the
                // winners of 25-32. Side two takes the loser, since its flag below is false, of
                // match 57 minus this number. Match 33 thus gets the loser of 24 and match 40 the
                // loser of 17, crossing those losers to the opposite end.
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == NewMatch.MatchNumber - 8 && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = (from a in Tournament.Matches where a.MatchNumber == 57 - NewMatch.MatchNumber && a.Group == Group select a).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //fifth match (41-48)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 8; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // Side one takes the winner of match 16+k, so 41-48 receive the winners of 17-24
                // in order. Side two has no feeder match and stays null here.
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == 16 + MatchNumber && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = null;

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //sixth match (49-52)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 4; MatchNumber++)   
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // For k=1 this gives matches 41 and 42, and for k=4 matches 47 and 48. Each of
                // 49-52 therefore joins two neighbouring matches from 41-48.
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 + 39 && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 + 40 && a.Group == Group select a).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //seventh match (53,54)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 2; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // For k=1 this gives 49 and 50, feeding match 53; for k=2 it gives 51 and 52,
                // feeding match 54.
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 + 47 && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = (from a in Tournament.Matches where a.MatchNumber == MatchNumber * 2 + 48 && a.Group == Group select a).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //eighth match (55)
            MatchNumberTotal = (from a in Tournament.Matches where a.Group == Group select a).Count();
            for (int MatchNumber = 1; MatchNumber <= 1; MatchNumber++)
            {
                Match NewMatch = new Match();

                NewMatch.MatchNumber = MatchNumberTotal + MatchNumber;
                NewMatch.Status = Waiting;
                NewMatch.Group = Group;
                // The last match, 55, takes the winners of 53 and 54 and so depends on all seven
                // earlier blocks being present.
                NewMatch.PlayerOneFromMatch = (from a in Tournament.Matches where a.MatchNumber == 53 && a.Group == Group select a).Single();
                NewMatch.PlayerTwoFromMatch = (from a in Tournament.Matches where a.MatchNumber == 54 && a.Group == Group select a).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // setup rest
            // draws
            // drawtarget
            foreach (Match Match in Tournament.Matches)
            {
                // The loop walks every match of the tournament, not only this group's. It resets
                // scores, table and target, links each match to the tournament and queues it for
                // insert.
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Table = null;
                Match.Target = 0;
                Match.Tournament = Tournament;
                // to avoid missing players in dko
                if (Match.MatchNumber > 16)
                {
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }
                // Draw is true only for 33-40, and DrawTarget below is true only for 41-48, the
                // block whose second side has no feeder match.
                if (Match.MatchNumber < 33 || Match.MatchNumber > 40)
                {
                    Match.Draw = false;
                }
                else
                {
                    Match.Draw = true;
                }
                if (Match.MatchNumber < 41 || Match.MatchNumber > 48)
                {
                    Match.DrawTarget = false;
                }
                else
                {
                    Match.DrawTarget = true;
                }           
                // InsertOnSubmit only queues the row; it is written when the context is submitted,
                // and this method does not submit.
                Context.Matches.InsertOnSubmit(Match);
            }

            // Called after all 55 matches exist and are queued, so it receives the complete group.
            FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// generates the content for drawmatching/viewing
        /// </summary>
        /// <param name="Context">database context</param>
        /// <param name="Tournament">the tournament</param>
        /// <returns></returns>
        protected ScrollViewer GenerateDkoContent32_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            //data
            ScrollViewer Result = new ScrollViewer();
            SetMainScroll(Result);
            Canvas ResultCanvas = new Canvas();
            // The canvas is appended to DkoCanvas through Add, so each call adds another entry
            // instead of replacing an earlier one.
            DkoCanvas.Add(ResultCanvas);
            // Eight columns of 200 pixels give the width of 1600. The 16 first-round rows, 65
            // pixels apart from y 30, end at 30 + 16 × 65 = 1070.
            ResultCanvas.Width = 1600;
            ResultCanvas.Height = 1070;
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament);

            //separator
            CreateDkoSeparator(ResultCanvas, "B1b", 0, (from a in Tournament.Matches where a.Group== Group && a.MatchNumber == 33 select a).Single().Target);
            // From left to right, the columns hold 33-40, 25-32, 1-16, 17-24, 41-48, 49-52, 53-54
            // and 55. Each separator shows the Target of the first match in its column, and Single
            // throws if that match is missing from the group.
            CreateDkoSeparator(ResultCanvas, "B1a", 200, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 25 select a).Single().Target);
            CreateDkoSeparator(ResultCanvas, Classes.Session.GetString("ST0000237"), 400, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 1 select a).Single().Target);
            CreateDkoSeparator(ResultCanvas, "A1", 600, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 17 select a).Single().Target);
            CreateDkoSeparator(ResultCanvas, Classes.Session.GetString("ST0000004"), 800, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 41 select a).Single().Target);
            CreateDkoSeparator(ResultCanvas, Classes.Session.GetString("ST0000003"), 1000, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 49 select a).Single().Target);
            CreateDkoSeparator(ResultCanvas, Classes.Session.GetString("ST0000002"), 1200, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 53 select a).Single().Target);
            CreateDkoSeparator(ResultCanvas, Classes.Session.GetString("ST0000001"), 1400, (from a in Tournament.Matches where a.Group == Group && a.MatchNumber == 55 select a).Single().Target);

            //matches
            //seed1
            long x = 411;
            // Each match control sits 11 pixels right of its column separator. The first-round
            // rows run from y 30 down to 1005.
            long y = 30;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 16 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                // First-round controls get false and no loser target; the later columns pass true
                // together with the number of the match that takes their loser.
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, false);
                y += 65;
            }

            //first round matches
            x = 611;
            // Rows here are 130 apart and start at 63, about halfway between the two feeding rows.
            // Match 17 sits between match 1 at 30 and match 2 at 95.
            y = 63;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                // Because && binds tighter than ||, this finds the match that takes this match's
                // loser on either side; for match 17 it is match 40. SingleOrDefault gives null
                // when no match takes the loser and throws if more than one does.
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
                y += 130;
            }

            //second round matches
            x = 211;
            // 25-32 reuse the rows of 17-24, since both blocks are fed in pairs from the first
            // round, but they sit to the left, with 33-40 further left.
            y = 63;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 32 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
                y += 130;
            }

            //third round matches
            x = 11;
            y = 63;
            // For 33-40 and every later column, the loser lookup finds nothing, because no match
            // is fed by their losers, so null is passed on.
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 40 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
                y += 130;
            }

            //fourth round matches
            x = 811;
            y = 63;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 41 && a.MatchNumber <= 48 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
                y += 130;
            } 


            //fifth round matches
            x = 1011;
            // Each later column doubles the spacing and starts midway between its feeders. Match
            // 49 sits at 128, between match 41 at 63 and match 42 at 193.
            y = 128;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 52 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
                y += 260;
            }

            //sixth round matches
            x = 1211;
            // Match 53 at 258 lies between match 49 at 128 and match 50 at 388, and match 54
            // follows 520 lower, at 778.
            y = 258;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 53 && a.MatchNumber <= 54 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
                y += 520;
            }

            //seventh round matches
            x = 1411;
            // The last match at 518 lies midway between match 53 at 258 and match 54 at 778.
            y = 518;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber == 55 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplay = new MatchDisplayDko();
                MatchInfo LooserMatch = (from a in MatchInfos where a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner select a).SingleOrDefault();
                SetDkoControl(ResultCanvas, MatchDisplay, Match, x, y, true, LooserMatch != null ? LooserMatch.MatchNumber : null);
            }

            Result.Content = ResultCanvas;
            return Result;
        }

        
        /// <summary>
        /// Both ref values are set from the match number alone. Matches 1-24 hit no branch and
        /// leave both at 0, and only match 55 gives the winner points.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            //tournament-settings
            int MatchNumber = Match.MatchNumber;

            //data for result
            WinnerPoints = 0;
            LooserPoints = 0;

            //get points
            if (MatchNumber >= 25 && MatchNumber <= 32)
            {
                // Loser points rise block by block: 7, 10, 14, 19, 25, then 32 for match 55, whose
                // winner gets 40. Losing match 45, for example, gives 14.
                LooserPoints = 7;
            }
            else if (MatchNumber >= 33 && MatchNumber <= 40)
            {
                LooserPoints = 10;
            }
            else if (MatchNumber >= 41 && MatchNumber <= 48)
            {
                LooserPoints = 14;
            }
            else if (MatchNumber >= 49 && MatchNumber <= 52)
            {
                LooserPoints = 19;
            }
            else if (MatchNumber >= 53 && MatchNumber <= 54)
            {
                LooserPoints = 25;
            }
            else if (MatchNumber == 55)
            {
                LooserPoints = 32;
                WinnerPoints = 40;
            }
        }

        /// <summary>
        /// generates the content for viewing the matches as list
        /// </summary>
        /// <param name="Context">database context</param>
        /// <param name="Tournament">the tournament</param>
        /// <returns></returns>
        protected ScrollViewer GenerateMatchesContent32_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            //data
            ScrollViewer Result = new ScrollViewer();
            SetMainScroll(Result);
            Canvas ResultCanvas = new Canvas();
            // The canvas is stored in ListCanvas, replacing whatever list canvas was there before.
            ListCanvas = ResultCanvas;
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament);

            //Set canvas-size
            //height: count(matches) * (somethingleft, aligned) + distancetotop + distoabovebottom
            ResultCanvas.Width = 620;
            // Each row is 33 high, and each of the eight blocks adds 14 pixels of margin, so 8 ×
            // 14 = 112. With 55 matches the height is 1815 + 112 = 1927, the bottom of the last
            // block. MatchInfos spans the whole tournament, so the height follows the total match
            // count.
            ResultCanvas.Height = (33 * MatchInfos.Count) + 112;

            //separator
            CreateListSeparator(ResultCanvas, Translate2Vertical(Classes.Session.GetString("ST0000237")), 0, 16);
            // The blocks run top to bottom as 1-16, 17-24, 25-32, 33-40, 41-48, 49-52, 53-54 and
            // 55, and the last argument is each block's match count. Each separator starts the
            // previous count times 33, plus 14, below the one before, so 0 + 16 × 33 + 14 = 542.
            CreateListSeparator(ResultCanvas, "A\n1", 542, 8);
            CreateListSeparator(ResultCanvas, "B\n1\na", 820, 8);
            CreateListSeparator(ResultCanvas, "B\n1\nb", 1098, 8);
            CreateListSeparator(ResultCanvas, Translate2Vertical(Classes.Session.GetString("ST0000232")), 1376, 8);
            CreateListSeparator(ResultCanvas, Translate2Vertical(Classes.Session.GetString("ST0000231")), 1654, 4);
            CreateListSeparator(ResultCanvas, Translate2Vertical(Classes.Session.GetString("ST0000230")), 1800, 2);
            CreateListSeparator(ResultCanvas, Translate2Vertical(Classes.Session.GetString("ST0000229")), 1880, 1);

            //matches
            long x = 25;
            // Rows start 7 pixels below their block's separator, and x stays 25 for every block.
            long y = 7;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 16 select a).OrderBy(a=>a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            // 549 is the separator at 542 plus 7, and each later start is likewise its separator
            // plus 7: 827, 1105, 1383, 1661, 1807 and 1887.
            y = 549;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            y = 827;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 32 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            y = 1105;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 40 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            y = 1383;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 41 && a.MatchNumber <= 48 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            y = 1661;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 52 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            y = 1807;
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber >= 53 && a.MatchNumber <= 54 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
                y += 33;
            }

            y = 1887;
            // Only match 55 is in this block, so the loop runs once and y is not advanced.
            foreach (MatchInfo Match in (from a in MatchInfos where a.GroupNumber == Group && a.MatchNumber == 55 select a).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList MatchDisplay = new MatchDisplayList();
                SetListControl(ResultCanvas, MatchDisplay, Match, x, y);
            }

            Result.Content = ResultCanvas;
            return Result;
        }
    }
}
