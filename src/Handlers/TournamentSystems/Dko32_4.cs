/*
 * Builds and displays a 32-player double-knockout bracket of 61 matches in one group.
 * GenerateMatchesDko32_4 creates the matches round by round and numbers them 1–61. It wires each
 * one to the earlier match whose winner or loser fills each of its slots, queues them all on the
 * data context, and then calls FinishMatches. GetUI builds four tabs, two of them drawn here from
 * the same MatchInfo list: a bracket canvas and a match list. The bracket, the list and GetPoints
 * all pick matches by fixed number ranges, so these ranges must stay in step with the numbering
 * that generation produces.
 */
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// 32 Player Double Knockout
/// </summary>

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// The generation, drawing and scoring methods share one numbering: 1–16 first round, 17–24 A1,
    /// 25–32 B1a, 33–40 B1b, 41–44 A2, 45–48 B2a, 49–52 B2b, 53–54 A3, 55–56 B3a, 57–58 B3b, then
    /// 59–60 and the last match, 61.
    /// </summary>
    class Dko32_4 : BaseTournamentSystem
    {

        public Dko32_4()
            : base()
        {
            MaxPlayers = 32;
            // Integer division: 32 / 4 gives 8.
            FinalGroup = (int)(MaxPlayers / 4);
        }

        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Matches are always generated into group 1, which is the same group that GetUI draws.
            GenerateMatchesDko32_4(Context, Tournament, 1);
            // Set only after generation returns, so if generation throws (for example when Single
            // finds no "W" status) the tournament is not marked as started.
            Tournament.Started = true;
        }

        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> TabItems = new List<TabItem>();
            TabItem DkoTab = new TabItem();
            TabItem MatchList = new TabItem();
            TabItem ResultGrid = new TabItem();
            TabItem InfoGrid = new TabItem();

            // The bracket and the list are both built for group 1 and both fetch their own
            // MatchInfo list.
            DkoTab.Content = GenerateDkoContent32_4(Context, Tournament, 1);
            MatchList.Content = GenerateMatchesContent32_4(Context, Tournament, 1);
            ResultGrid.Content = GenerateResultsContent();
            InfoGrid.Content = GenerateInfoContent();

            // Headers come from Session.GetString keys, while round labels such as A1 or B2b
            // inside the tabs are literal strings.
            DkoTab.Header = Classes.Session.GetString("ST0000236");
            MatchList.Header = Classes.Session.GetString("ST0000225");
            ResultGrid.Header = Classes.Session.GetString("ST0000226");
            InfoGrid.Header = Classes.Session.GetString("ST0000227");

            DkoTab.Tag = "RefreshDko(0)";
            MatchList.Tag = "RefreshList";
            // ResultCanvas.Count is read only after GenerateResultsContent has run above, so the
            // index reflects the list as that call left it; an empty list would give -1.
            ResultGrid.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";
            InfoGrid.Tag = "RefreshInfo";

            TabItems.Add(DkoTab);
            TabItems.Add(MatchList);
            TabItems.Add(ResultGrid);
            TabItems.Add(InfoGrid);
            return TabItems;
        }

        /// <summary>
        /// Creates all 61 matches of one group in numbering order. Each round finds its source
        /// matches by number among those already added, so the rounds must be created in exactly
        /// this order.
        /// </summary>
        public void GenerateMatchesDko32_4(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Entry k here meets entry k of MachtesOne, and every pair sums to 33: seed 1 vs 32,
            // 17 vs 16, 31 vs 2. Adjacent matches feed the same A1 match, so seeds 1 and 16 or 17
            // can first meet in match 17.
            int[] SecondRoundMachtes = new int[] { 1, 17, 9, 25, 5, 21, 13, 29, 3, 19, 11, 27, 7, 23, 15, 31 };
            int[] MachtesOne = new int[] { 32, 16, 24, 8, 28, 12, 20, 4, 30, 14, 22, 6, 26, 10, 18, 2 };


            // Single throws unless exactly one status has code W; every match created below shares
            // this one instance.
            Status WaitingStatus = Context.Statuses.Where(a => a.Code == "W").Single();
            // Numbering continues after any matches the group already holds, but the lookups below
            // use absolute numbers (1–16, 57, 59, 60…), so the links line up with this layout only
            // when this count is 0.
            int MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 16; i++)
            {
                // Only matches 1–16 hold players directly; every later match holds references to
                // its source matches instead.
                Match NewBestOfMatch = new Match();
                NewBestOfMatch.MatchNumber = MatchNumber + i;
                NewBestOfMatch.Status = WaitingStatus;
                NewBestOfMatch.Group = Group;

                // GetPlayer turns a seed number into a player; when it gives null for a seed, that
                // slot is flagged missing just below.
                NewBestOfMatch.PlayerOne = GetPlayer(Context, Tournament, SecondRoundMachtes[i - 1]);
                NewBestOfMatch.PlayerTwo = GetPlayer(Context, Tournament, MachtesOne[i - 1]);

                if (NewBestOfMatch.PlayerOne == null)
                {
                    NewBestOfMatch.PlayerOneMissing = true;
                }

                if (NewBestOfMatch.PlayerTwo == null)
                {
                    NewBestOfMatch.PlayerTwoMissing = true;
                }

                Tournament.Matches.Add(NewBestOfMatch);

                NewBestOfMatch = null;
            }

            // Recounted after each round so the next numbers follow on directly: 16 here gives
            // matches 17–24.
            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 8; i++)
            {
                Match NewBestOfMatch = new Match();
                NewBestOfMatch.MatchNumber = MatchNumber + i;
                NewBestOfMatch.Status = WaitingStatus;
                NewBestOfMatch.Group = Group;

                // Match 16+i takes the winners of matches 2i-1 and 2i. For example, match 17 is
                // fed by 1 and 2, and match 24 by 15 and 16.
                NewBestOfMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 - 1 && a.Group == Group).Single();
                NewBestOfMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 && a.Group == Group).Single();

                // Both flags true: each slot takes the winner of its source match.
                NewBestOfMatch.PlayerOneWinner = true;
                NewBestOfMatch.PlayerTwoWinner = true;

                NewBestOfMatch.PlayerOneMissing = false;
                NewBestOfMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewBestOfMatch);

                NewBestOfMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 8; i++)
            {
                Match NewBestOfMatch = new Match();
                NewBestOfMatch.MatchNumber = MatchNumber + i;
                NewBestOfMatch.Status = WaitingStatus;
                NewBestOfMatch.Group = Group;

                // These are the same source pairs as the previous round, but with the flags false,
                // so matches 25–32 take the losers: match 25 gets the losers of 1 and 2.
                NewBestOfMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 - 1 && a.Group == Group).Single();
                NewBestOfMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 && a.Group == Group).Single();

                NewBestOfMatch.PlayerOneWinner = false;
                NewBestOfMatch.PlayerTwoWinner = false;

                NewBestOfMatch.PlayerOneMissing = false;
                NewBestOfMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewBestOfMatch);

                NewBestOfMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Match 32+i: slot one takes the winner of the match eight lower (33 from 25), and
                // slot two takes the loser of 57 minus its own number. The A1 losers therefore
                // arrive in reverse order: 33 gets 24's loser and 40 gets 17's.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 8 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 57 - NewMatch.MatchNumber && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Matches 41–44 pair the winners of 17–24: i=1 gives 17 and 18, i=4 gives 23 and
                // 24.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 15 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 16 && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);

                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Matches 45–48 pair the winners of 33–40: i=1 gives 33 and 34, i=4 gives 39 and
                // 40.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 31 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 32 && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            // Lower Bracket
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Matches 49–52 take the winner from four lower (45–48) plus an A2 loser, swapped
                // within each half. Match 49 gets 42's loser (91-49), 50 gets 41's, 51 gets 44's
                // (95-51) and 52 gets 43's.
                if (NewMatch.MatchNumber <= 50)
                {
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 4 && a.Group == Group).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 1 + 90 - NewMatch.MatchNumber && a.Group == Group).Single();
                }
                else
                {
                    NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 4 && a.Group == Group).Single();
                    NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 1 + 94 - NewMatch.MatchNumber && a.Group == Group).Single();
                }

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);

                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Matches 53–54 pair the A2 winners: 41 with 42, and 43 with 44.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 39 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 40 && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Matches 55–56 pair the winners of 49 and 50, then of 51 and 52.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 47 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 48 && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);

                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Match 57 takes 55's winner and 54's loser (111-57); match 58 takes 56's winner
                // and 53's loser, so the A3 losers cross over.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 2 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 1 + 110 - NewMatch.MatchNumber && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);

                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Matches 59–60 take the winners of 53 and 54 in slot one. Slot two gets no source
                // match here; the loop below marks these two with DrawTarget, while 57–58 get
                // Draw.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 6 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = null;

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);

                NewMatch = null;
            }

            MatchNumber = Tournament.Matches.Where(a => a.Group == Group).Count();

            for (int i = 1; i <= 1; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchNumber + i;
                NewMatch.Status = WaitingStatus;
                NewMatch.Group = Group;

                // Match 61 comes last and is fed by the winners of 59 and 60, making 61 matches in
                // all.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 59 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 60 && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);

                NewMatch = null;

            }

            // Walks every match in Tournament.Matches, not only this group's. For each one it
            // resets results, table and Target, sets the back-reference, and queues it with
            // InsertOnSubmit, which writes nothing until SubmitChanges is called on the context.
            foreach (Match Match in Tournament.Matches)
            {
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;

                Match.Table = null;
                Match.Target = 0;
                Match.Tournament = Tournament;

                if (Match.MatchNumber > 16)
                {
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }

                // Both flags are set from fixed numbers: only 57–58 get Draw, only 59–60 get
                // DrawTarget, and every other match has both cleared.
                if (Match.MatchNumber >= 57 && Match.MatchNumber <= 58) { Match.Draw = true; } else { Match.Draw = false; }
                if (Match.MatchNumber >= 59 && Match.MatchNumber <= 60) { Match.DrawTarget = true; } else { Match.DrawTarget = false; }

                Context.Matches.InsertOnSubmit(Match);
            }

            // Runs only after every match has been linked, reset and queued.
            FinishMatches(Context, Tournament, Group);


        }

        /// <summary>
        /// Draws the bracket: twelve round separators, then one row of MatchDisplayDko controls per
        /// round, with each match centred between the two matches that feed it.
        /// </summary>
        protected ScrollViewer GenerateDkoContent32_4(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {

            ScrollViewer ScrollViewer = new ScrollViewer();
            SetMainScroll(ScrollViewer);

            Canvas Grid = new Canvas();
            // The canvas goes into the shared DkoCanvas list before it is filled.
            DkoCanvas.Add(Grid);

            // Top values below run from 11 to 2211, which fits this width rather than the height,
            // and Left values stay under 1070.
            Grid.Width = 2400;
            Grid.Height = 1070;

            // -1 is passed to GetMatchInfos, and every query below filters by group and number
            // range itself.
            List<MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);

            // Each separator is labelled with the Target of its round's first match, and Single
            // throws if that match is absent. The B rounds run from offset 0 (B3b) to 1000 (B1a),
            // the first round sits at 1200, and A1–A3 plus the last two stages follow up to 2200.
            CreateDkoSeparator(Grid, "B3b", 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 57).Single().Target);
            CreateDkoSeparator(Grid, "B3a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 55).Single().Target);

            CreateDkoSeparator(Grid, "B2b", 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 49).Single().Target);
            CreateDkoSeparator(Grid, "B2a", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 45).Single().Target);

            CreateDkoSeparator(Grid, "B1b", 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 33).Single().Target);
            CreateDkoSeparator(Grid, "B1a", 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 25).Single().Target);

            CreateDkoSeparator(Grid, Classes.Session.GetString("ST0000237"), 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);

            CreateDkoSeparator(Grid, "A1", 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 17).Single().Target);
            CreateDkoSeparator(Grid, "A2", 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 41).Single().Target);
            CreateDkoSeparator(Grid, "A3", 1800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 53).Single().Target);

            CreateDkoSeparator(Grid, Classes.Session.GetString("ST0000002"), 2000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 59).Single().Target);
            CreateDkoSeparator(Grid, Classes.Session.GetString("ST0000001"), 2200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 61).Single().Target);

            // Each round's Top is its separator's offset plus 11, so the first round sits at 1211
            // next to its separator at 1200.
            long Top = 1211;
            long Left = 30;

            foreach (MatchInfo MatchInfo in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 16).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                // First-round controls pass false and no loser destination, and are spaced 65
                // apart from 30 up to 1005.
                SetDkoControl(Grid, Control, MatchInfo, Top, Left, false, null);
                Left += 65;
            }

            Top = 1411;
            // 63 sits roughly halfway between the first two first-round positions (30 and 95), and
            // the 130 step doubles the 65 spacing, so each A1 match lines up between its feeders.
            // Later rounds repeat this with 128 and 260, then 258 and 520, then 518.
            Left = 63;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                // The last argument is the number of the match that takes this match's loser,
                // found as the match whose slot points here with the winner flag false. For match
                // 17 that is 40. A match whose loser feeds nothing gets null from SingleOrDefault,
                // which would throw if two matches claimed the same loser.
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 130;
            }

            Top = 1011;
            Left = 63;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 32).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 130;
            }

            Top = 811;
            Left = 63;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 40).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 130;
            }

            // A2 rows (41–44) sit at 1611, again centred between their two A1 feeders.
            Top = 1611;
            Left = 128;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 41 && a.MatchNumber <= 44).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 260;
            }

            // B2a, B2b, B3a and B3b rows step down toward Top 11, mirroring the A rounds on the
            // other side of the first round.
            Top = 611;
            Left = 128;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 45 && a.MatchNumber <= 48).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 260;
            }

            Top = 411;
            Left = 128;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 52).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 260;
            }

            Top = 1811;
            Left = 258;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 53 && a.MatchNumber <= 54).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 520;
            }

            Top = 211;
            Left = 258;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 55 && a.MatchNumber <= 56).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 520;
            }

            Top = 11;
            Left = 258;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 57 && a.MatchNumber <= 58).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 520;
            }

            Top = 2011;
            Left = 258;

            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 59 && a.MatchNumber <= 60).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
                Left += 520;
            }

            Top = 2211;
            Left = 518;

            // Match 61 sits at 518, halfway between 258 and 778, where matches 59 and 60 are
            // placed.
            foreach (MatchInfo Match in MatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber == 61).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko Control = new MatchDisplayDko();
                SetDkoControl(Grid, Control, Match, Top, Left, true, MatchInfos.Where(a => (a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false)).SingleOrDefault()?.MatchNumber);
            }

            ScrollViewer.Content = Grid;

            return ScrollViewer;
        }

        /// <summary>
        /// Scores a match by its number. Losers earn points only in rounds whose losers no later
        /// match takes, rising from 2 in 25–32 to 32 in match 61, and only match 61 gives winner
        /// points (40). Losers of the A rounds and the first round (1–24, 41–44, 53–54) get 0
        /// because they continue in a B round.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int MatchNumber = Match.MatchNumber;

            // Both are reset to 0 first, so any number outside the listed ranges returns 0 for
            // each.
            WinnerPoints = 0;
            LooserPoints = 0;

            // For example, a player losing match 28 gets 2, and losing match 50 gets 10.
            if (MatchNumber >= 25 && MatchNumber <= 32)
            {
                LooserPoints = 2;
            }
            else if (MatchNumber >= 33 && MatchNumber <= 40)
            {
                LooserPoints = 4;
            }
            else if (MatchNumber >= 45 && MatchNumber <= 48)
            {
                LooserPoints = 7;
            }
            else if (MatchNumber >= 49 && MatchNumber <= 52)
            {
                LooserPoints = 10;
            }
            else if (MatchNumber >= 55 && MatchNumber <= 56)
            {
                LooserPoints = 14;
            }
            else if (MatchNumber >= 57 && MatchNumber <= 58)
            {
                LooserPoints = 19;
            }
            else if (MatchNumber >= 59 && MatchNumber <= 60)
            {
                LooserPoints = 25;
            }
            else if (MatchNumber == 61)
            {
                LooserPoints = 32;
                WinnerPoints = 40;
            }
        }

        /// <summary>
        /// Draws the match list: a labelled separator for each of the twelve stages, then one
        /// MatchDisplayList per match, 33 apart along Left, using the same number ranges as the
        /// bracket.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent32_4(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // MatchList
            ScrollViewer bla = new ScrollViewer();
            SetMainScroll(bla);
            Canvas MatchList = new Canvas();
            // The canvas is stored in the shared ListCanvas field, replacing whatever that field
            // held before.
            ListCanvas = MatchList;

            List<MatchInfo> Matches = GetMatchInfos(Context, Tournament, -1);

            MatchList.Width = 620;
            // 33 per entry plus 170, counted over the whole unfiltered MatchInfo list; with 61
            // matches that gives 2183.
            MatchList.Height = 33 * Matches.Count + 170;

            // Each separator takes an offset and a row count. Offsets mostly advance by 33 per row
            // plus 14, so 542 = 16×33 + 14 after the first round. Labels are vertical text, either
            // with explicit newlines or through Translate2Vertical.
            CreateListSeparator(MatchList, Translate2Vertical(Classes.Session.GetString("ST0000237")), 0, 16);
            CreateListSeparator(MatchList, "A\n1", 542, 8);
            CreateListSeparator(MatchList, "B\n1\na", 820, 8);
            CreateListSeparator(MatchList, "B\n1\nb", 1098, 8);
            CreateListSeparator(MatchList, "A\n2", 1376, 4);
            CreateListSeparator(MatchList, "B\n2\na", 1522, 4);
            CreateListSeparator(MatchList, "B\n2\nb", 1668, 4);
            CreateListSeparator(MatchList, "A\n3", 1812, 2);
            CreateListSeparator(MatchList, "B\n3\na", 1892, 2);
            CreateListSeparator(MatchList, "B\n3\nb", 1972, 2);
            CreateListSeparator(MatchList, Translate2Vertical(Classes.Session.GetString("ST0000230")), 2052, 2);
            CreateListSeparator(MatchList, Translate2Vertical(Classes.Session.GetString("ST0000229")), 2132, 1);


            // Top stays 25 for every control; only Left moves.
            long Top = 25;
            long Left = 7;

            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 16).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            // The earlier blocks start 7 past their separator's offset, such as 549 after 542 and
            // 827 after 820.
            Left = 549;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 827;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 32).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1105;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 40).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1383;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 41 && a.MatchNumber <= 44).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1529;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 45 && a.MatchNumber <= 48).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1675;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 52).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1821;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 53 && a.MatchNumber <= 54).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1901;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 55 && a.MatchNumber <= 56).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 1981;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 57 && a.MatchNumber <= 58).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            // Matches 59–60 and then match 61 close the list, under the two translated separators
            // at 2052 and 2132.
            Left = 2061;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 59 && a.MatchNumber <= 60).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
                Left += 33;
            }

            Left = 2141;
            // This range holds only match 61, so no step follows the control.
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber == 61).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList Control = new MatchDisplayList();
                SetListControl(MatchList, Control, Match, Top, Left);
            }

            bla.Content = MatchList;

            return bla;
        }
    }
}
