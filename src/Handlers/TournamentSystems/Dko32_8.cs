/*
 * Builds and displays a 32-player double-elimination bracket that ends in a final stage of 8
 * players. StartTournament calls GenerateMatchesDko32_8 once, which creates 59 linked matches in a
 * group, queues them for insertion and hands them to FinishMatches. GetUI then builds four tabs,
 * and two of them read those matches back through GetMatchInfos: a bracket canvas and a flat list.
 * Both layouts and GetPoints pick out rounds purely by match-number ranges (1–16, 17–24, 25–32,
 * 33–40, 41–44, 45–48, 49–52, 53–56, 57–58, 59). Those ranges hold only if the group had no
 * matches before generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PoolTournament2.Classes;
using System.Windows.Controls;
using PoolTournament2.Data;
using System.Windows;
using PoolTournament2.Controls;
using PoolTournament2.Classes.Objects;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Tournament system for 32 players, with 59 matches numbered 1–59 per group; the loser side
    /// fans out to the left of the first round and the winner side to the right.
    /// </summary>
    class Dko32_8 : BaseTournamentSystem
    {
        /// <summary>
        /// The bracket is always generated for group 1. Started is set only after generation
        /// returns, so if a Single() lookup inside it throws, the flag stays false.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            GenerateMatchesDko32_8(Context, Tournament, 1);
            Tournament.Started = true;
        }
        /// <summary>
        /// These limits go to base-class fields: at most 32 entrants, and 8 for the final group.
        /// </summary>
        public Dko32_8()
        {
            MaxPlayers = 32;
            FinalGroup = 8;
        }
        /// <summary>
        /// Returns four tabs in a fixed order: bracket, match list, results and info. Only the
        /// first two are built from this class's own layout methods.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            var Result = new List<TabItem>();
            TabItem DkoTab = new TabItem();
            TabItem MatchesTab = new TabItem();
            TabItem ResultsTab = new TabItem();
            TabItem InfoTab = new TabItem();
            //Layout für die DKO
            DkoTab.Content = GenerateDkoContent32_8(Context, Tournament, 1);
            //Layout für das Spielerfeld
            MatchesTab.Content = GenerateMatchesContent32_8(Context, Tournament, 1);
            //Layout für die Ergebnisse
            ResultsTab.Content = GenerateResultsContent();
            //Layout für die Statistik
            InfoTab.Content = GenerateInfoContent();
            // Headers are localized resource strings fetched through Session by key.
            DkoTab.Header = Session.GetString("ST0000236");
            MatchesTab.Header = Session.GetString("ST0000225");
            ResultsTab.Header = Session.GetString("ST0000226");
            InfoTab.Header = Session.GetString("ST0000227");
            // Tags are plain command strings, held on each tab for use by code outside this class.
            DkoTab.Tag = "RefreshDko(0)";
            MatchesTab.Tag = "RefreshList";
            // ResultCanvas.Count is read after GenerateResultsContent has run, so the index in the
            // tag reflects the count at that point.
            ResultsTab.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";
            InfoTab.Tag = "RefreshInfo";
            Result.Add(DkoTab);
            Result.Add(MatchesTab);
            Result.Add(ResultsTab);
            Result.Add(InfoTab);
            return Result;
        }

        /// <summary>
        /// Appends ten rounds (16+8+8+8+4+4+4+4+2+1 = 59 matches) to Tournament.Matches. Later
        /// rounds are built by looking up earlier ones by MatchNumber, so the rounds must be
        /// created in this order. Each FromMatch link is paired with a Winner flag that says
        /// whether the winner (true) or the loser (false) of that match advances. The lookups use
        /// absolute numbers such as 57, 91 and 95, so they only reach the intended matches when the
        /// group is empty at the start, which makes Offset 0.
        /// </summary>
        public void GenerateMatchesDko32_8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // The two seed tables are read in parallel: match i pairs seed Player[i-1] against
            // PlayerTwoIndex[i-1]. Every pair sums to 33, for example 1 vs 32 in match 1 and 17 vs
            // 16 in match 2, and together the tables use each seed from 1 to 32 exactly once.
            int[] Player = new int[]{1, 17, 9, 25, 5, 21, 13, 29, 3, 19, 11, 27, 7, 23, 15, 31};
            int[] PlayerTwoIndex = new int[]{32, 16, 24, 8, 28, 12, 20, 4, 30, 14, 22, 6, 26, 10, 18, 2};
            // Single() throws unless exactly one status has code "W". Every new match shares this
            // status object.
            Status S = Context.Statuses.Where(a => a.Code == "W").Single();
            // Offset counts the group's existing matches and is recomputed before each round. This
            // way each round continues the numbering where the previous round stopped.
            int Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            // 1. Runde
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, Player[i - 1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, PlayerTwoIndex[i - 1]);
                // An empty seed slot is kept as a flag instead of a player, so that later handling
                // can recognise it as an empty slot.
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
            // 2. Runde -> Winnerrunde links 1. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // Winner side round 1, matches 17–24. Match 17+k-1 takes the winners of matches
                // 2k-1 and 2k: 17 takes 1 and 2, and 24 takes 15 and 16.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 - 1 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 3. Runde -> Winnerrunde rechts 1. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 - 1 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 && a.Group == Group).Single();
                // Here both Winner flags are false, so matches 25–32 take the losers of the same
                // first-round pairs. Match 25 gets the losers of matches 1 and 2.
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 4. Runde -> Looserrunde links 1. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // Matches 33–40 get the winner from match MatchNumber-8 (25–32) and the loser from
                // match 57-MatchNumber, so the A1 losers come in reverse order. Match 33 takes the
                // winner of 25 and the loser of 24. Match 40 takes the winner of 32 and the loser
                // of 17.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 8 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 57 - NewMatch.MatchNumber && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 5. Runde -> Winnerrunde links 2. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // Matches 41–44 pair consecutive A1 winners. For i=1 the sources are 2·1+15 = 17
                // and 18; for i=4 they are 23 and 24.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 15 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 16 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 6. Runde -> Winnerrunde rechts 2. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // Matches 45–48 pair the winners of consecutive matches from 33–40. For i=1 the
                // sources are 33 and 34; for i=4 they are 39 and 40.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 31 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 32 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 7. Runde -> Looserrunde links 2. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                int Index = 0;
                // Index crosses the A2 losers within each pair. Match 49 takes the loser of 91-49
                // = 42, match 50 the loser of 41, match 51 the loser of 95-51 = 44, and match 52
                // the loser of 43. Player one comes from the winner of match MatchNumber-4
                // (45–48).
                if (NewMatch.MatchNumber <= 50)
                {
                    Index = 91;
                }
                else
                {
                    Index = 95;
                }
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 4 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == Index - NewMatch.MatchNumber && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 8. Runde -> Looserrunde links 3. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // Matches 53–56 get player one from the winner of A2 (MatchNumber-12, so 41–44).
                // They are given no second source match, so their second slot is left open.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 12 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = null;
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 9. Runde -> Winnerrunde links 3. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // Matches 57 and 58 take the winners of 53/54 and 55/56 (2i+51 and 2i+52 with i =
                // 1, 2).
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 51 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i * 2 + 52 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // 10. Runde -> Winnerrunde links 4. Runde
            Offset = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 1; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Offset + i;
                NewMatch.Status = S;
                NewMatch.Group = Group;
                // The single match 59 takes the winners of 57 and 58.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 57 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 58 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // This loop covers every match in Tournament.Matches, including any from other groups,
            // and resets scores, table and target before queuing each one.
            foreach (Match a in Tournament.Matches)
            {
                a.PlayerOneResult = 0;
                a.PlayerTwoResult = 0;
                a.Table = null;
                a.Target = 0;
                a.Tournament =  Tournament;
                // Falls es sich um das 2. Spielersystem (Hauptrunden) handelt, Missings zurücksetzen.
                if (a.MatchNumber > 16)
                {
                    // Only first-round matches (1–16) keep their missing-player flags.
                    a.PlayerOneMissing = false;
                    a.PlayerTwoMissing = false;
                }
                // Platzierungsrunde 1. Runde
                if (a.MatchNumber >= 49 && a.MatchNumber <= 52)
                {
                    // Draw is set on exactly the four matches 49–52 and cleared on all others.
                    a.Draw = true;
                }
                else
                {
                    a.Draw = false;
                }
                // Platzierungsrunde 2. Runde
                if (a.MatchNumber >= 53 && a.MatchNumber <= 56)
                {
                    // DrawTarget marks 53–56, the matches whose second source was left null above.
                    a.DrawTarget = true;
                }
                else
                {
                    a.DrawTarget = false;
                }
                // InsertOnSubmit only queues the row with the LINQ to SQL context; nothing in this
                // method submits the changes.
                Context.Matches.InsertOnSubmit(a);
            }
            // FinishMatches runs only after all 59 matches and their links exist.
            FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// Lays the bracket out in ten 200-px columns on a 2000×1070 canvas. The loser side (B1a,
        /// B1b, B2a, B2b) runs leftward from the first round at x=800, and the winner side and
        /// finals run rightward. Each match box sits at its column's x plus 11.
        /// </summary>
        protected ScrollViewer GenerateDkoContent32_8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer MainScroll = new ScrollViewer();
            SetMainScroll(MainScroll);
            Canvas MainCanvas = new Canvas();
            // The canvas is also registered in the shared DkoCanvas list, which the base class
            // owns.
            DkoCanvas.Add(MainCanvas);
            MainCanvas.Width = 2000;
            MainCanvas.Height = 1070;
                                   
            // Erste Zeile.
            List<MatchInfo> AllMatchInfos = GetMatchInfos(Context, Tournament, -1);
            // Winner Match anlegen.
            CreateDkoSeparator(MainCanvas, "B2b", 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 49).Single().Target);
            // Each column header takes the Target of one match from its round: 45 for B2a, 33 for
            // B1b, and so on. Single() throws if that match is missing from the group.
            CreateDkoSeparator(MainCanvas, "B2a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 45).Single().Target);
            CreateDkoSeparator(MainCanvas, "B1b", 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 33).Single().Target);
            CreateDkoSeparator(MainCanvas, "B1a", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 25).Single().Target);
            CreateDkoSeparator(MainCanvas, Session.GetString("ST0000237"), 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(MainCanvas, "A1", 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 17).Single().Target);
            CreateDkoSeparator(MainCanvas, "A2", 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 41).Single().Target);
            CreateDkoSeparator(MainCanvas, Session.GetString("ST0000003"), 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 53).Single().Target);
            CreateDkoSeparator(MainCanvas, Session.GetString("ST0000002"), 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 57).Single().Target);
            CreateDkoSeparator(MainCanvas, Session.GetString("ST0000001"), 1800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 59).Single().Target);
            // Erste Runde:
            long XPoint = 811;
            // First-round boxes are 65 px apart starting at y=30, which gives 30, 95, 160 and so
            // on.
            long YPoint = 30;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 16).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, false, null);
                YPoint += 65;
            }
            // A1:
            XPoint = 1011;
            // A1 boxes start at 63 with a 130-px step, so each one lies about midway between its
            // two feeders. Match 17 lies between match 1 at 30 and match 2 at 95, whose midpoint
            // is 62.5.
            YPoint = 63;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                // The last argument is the MatchNumber of the match that takes this match's loser,
                // or null when there is none. The query reads as (PlayerTwo source and loser) or
                // (PlayerOne source and loser), since && binds tighter than ||. Only A1 and A2
                // matches have such a target, for example 17 → 40 and 41 → 50. SingleOrDefault
                // throws if two matches claim the same loser.
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 130;
            }
            // B1a:
            XPoint = 611;
            YPoint = 63;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 32).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 130;
            }
            // B1b:
            XPoint = 411;
            YPoint = 63;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 40).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 130;
            }
            // A2:
            XPoint = 1211;
            // A2 again uses midpoints: the A1 boxes at 63 and 193 give 128, and the step doubles
            // to 260.
            YPoint = 128;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 41 && a.MatchNumber <= 44).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 260;
            }
            // B2a:
            XPoint = 211;
            YPoint = 128;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 45 && a.MatchNumber <= 48).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 260;
            }
            // B2b:
            XPoint = 11;
            YPoint = 128;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 52).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 260;
            }
            // Finalrunden:
            XPoint = 1411;
            YPoint = 128;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 53 && a.MatchNumber <= 56).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 260;
            }
            XPoint = 1611;
            // The two semifinal boxes sit at 258, midway between the boxes at 128 and 388, and are
            // 520 px apart.
            YPoint = 258;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber >= 57 && a.MatchNumber <= 58).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
                YPoint += 520;
            }
            // Winner Match.
            XPoint = 1811;
            // The final at 518 is midway between 258 and 778.
            YPoint = 518;
            foreach (MatchInfo Match in AllMatchInfos.Where(a => a.GroupNumber == Group && a.MatchNumber == 59).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayDko MatchOverview = new MatchDisplayDko();
                SetDkoControl(MainCanvas, MatchOverview, Match, XPoint, YPoint, true, AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault()==null?null:AllMatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && !a.PlayerTwoWinner || a.PlayerOneFromMatchID == Match.MatchID && !a.PlayerOneWinner).SingleOrDefault().MatchNumber);
            }
            MainScroll.Content = MainCanvas;
            return MainScroll;
        }
        /// <summary>
        /// Assigns points by the round in which a match is lost. Rounds whose loser goes on to
        /// another match give 0: 1–16, 17–24 and 41–44. Only the final gives winner points.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int MatchNumber = Match.MatchNumber;
            WinnerPoints = 0;
            LooserPoints = 0;
            // Losing in 25–32 gives 4 points, losing in 33–40 gives 7, and the later loser-side
            // and final rounds rise to 10, 14, 19 and 25.
            if (MatchNumber >= 25 && MatchNumber <= 32)
            {
                LooserPoints = 4;
            }
            else if (MatchNumber >= 33 && MatchNumber <= 40)
            {
                LooserPoints = 7;
            }
            else if (MatchNumber >= 45 && MatchNumber <= 48)
            {
                LooserPoints = 10;
            }
            else if (MatchNumber >= 49 && MatchNumber <= 52)
            {
                LooserPoints = 14;
            }
            else if (MatchNumber >= 53 && MatchNumber <= 56)
            {
                LooserPoints = 19;
            }
            else if (MatchNumber >= 57 && MatchNumber <= 58)
            {
                LooserPoints = 25;
            }
            else if (MatchNumber == 59)
            {
                // In match 59 the loser gets 32 points and the winner 40.
                LooserPoints = 32;
                WinnerPoints = 40;
            }
            else
            {
                // Nichts.
            }
        }
        /// <summary>
        /// Draws every match as a row in one column, 33 px per row. The rows are grouped under a
        /// vertical separator for each round. The canvas is stored in the shared ListCanvas field,
        /// which replaces any earlier one.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent32_8(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            ScrollViewer MainScroll = new ScrollViewer();
            SetMainScroll(MainScroll);
            Canvas MainCanvas = new Canvas();
            ListCanvas = MainCanvas;
            List<MatchInfo> Matches = GetMatchInfos(Context, Tournament, -1);
            MainCanvas.Width = 620;
            // The height uses the count of all returned matches. With 59 matches this gives
            // 33·59+140 = 2087, which covers the last row ending at 2047+33 = 2080.
            MainCanvas.Height = 33 * Matches.Count + 140;
            // Each separator starts where the previous block ends: its row count × 33, plus 14.
            // For example, 0 + 16·33 + 14 = 542, 542 + 8·33 + 14 = 820, and 1376 + 4·33 + 14 =
            // 1522.
            CreateListSeparator(MainCanvas, Translate2Vertical(Session.GetString("ST0000237")), 0, 16);
            // The multi-line labels stack one character per line to read vertically.
            CreateListSeparator(MainCanvas, "A\n1", 542, 8);
            CreateListSeparator(MainCanvas, "B\n1\na", 820, 8);
            CreateListSeparator(MainCanvas, "B\n1\nb", 1098, 8);
            CreateListSeparator(MainCanvas, "A\n2", 1376, 4);
            CreateListSeparator(MainCanvas, "B\n2\na", 1522, 4);
            CreateListSeparator(MainCanvas, "B\n2\nb", 1668, 4);
            //Finalrunden
            CreateListSeparator(MainCanvas, Translate2Vertical(Session.GetString("ST0000231")), 1814, 4);
            CreateListSeparator(MainCanvas, Translate2Vertical(Session.GetString("ST0000230")), 1960, 2);
            CreateListSeparator(MainCanvas, Translate2Vertical(Session.GetString("ST0000229")), 2040, 1);
            int XPoint = 25;
            // The rows of each block start 7 px below their separator: 7, 549, 827, 1105 and so
            // on.
            int YPoint = 7;
            foreach (MatchInfo Match in Matches.Where(a=>a.GroupNumber == Group && a.MatchNumber <=16 && a.MatchNumber >=1).OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            // The YPoint value for each block must stay in step with the separator offsets above.
            YPoint = 549;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 24       )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 827;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 32     )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 1105;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 40       )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 1383;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 41 && a.MatchNumber <= 44       )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 1529;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 45 && a.MatchNumber <= 48         )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 1675;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 52         )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 1821;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 53 && a.MatchNumber <= 56         )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 1967;
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 57 && a.MatchNumber <= 58         )
                                         .OrderBy(b=>b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
                YPoint += 33;
            }
            YPoint = 2047;
            // Winner Match
            foreach (MatchInfo Match in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber == 59).OrderBy(b => b.MatchNumber).ToList())
            {
                MatchDisplayList MatchOverview = new MatchDisplayList();
                SetListControl(MainCanvas, MatchOverview, Match, XPoint, YPoint);
            }
            MainScroll.Content = MainCanvas;
            return MainScroll;
        }
    }
}
