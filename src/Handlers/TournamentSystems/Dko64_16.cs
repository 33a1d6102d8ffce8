/*
 * Builds and displays a 64-player double-knockout bracket of 119 matches that narrows to a
 * 16-player final stage. GenerateMatchesDko64_16 creates the matches in a fixed numbering. Each
 * later match names the earlier matches that feed it and whether it takes that match's winner or
 * loser. StartTournament runs that generator for group 1. GetUI builds four tabs: a bracket canvas
 * and a match list, both of which place matches by fixed MatchNumber ranges, plus results and info
 * views. GetPoints awards ranking points by the same ranges, so the numbering, layout and scoring
 * must change together.
 */
using System.Linq;

namespace PoolTournament2.Handlers.TournamentSystems
{
    public class Dko64_16: BaseTournamentSystem
    {
        /// <summary>
        /// MaxPlayers of 64 equals the 64 starting positions paired in the first round of
        /// GenerateMatchesDko64_16.
        /// </summary>
        public Dko64_16()
        {
            MaxPlayers = 64;
            FinalGroup = 16;
        }
        /// <summary>
        /// Creates the full match tree for group 1 and then sets Started; if generation throws, for
        /// example because a Single() lookup fails, the flag is not set.
        /// </summary>
        public override void StartTournament(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament)
        {

            // The generator's fixed match numbers assume group 1 holds no matches yet, so this
            // must run once on an empty group.
            GenerateMatchesDko64_16(Context, Tournament, 1);

            Tournament.Started = true;
        }
        /// <summary>
        /// Returns the tabs in a fixed order: bracket, list, results, info. Each tab's Tag names
        /// the refresh action for that view.
        /// </summary>
        public override System.Collections.Generic.List<System.Windows.Controls.TabItem> GetUI(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament)
        {

            System.Collections.Generic.List<System.Windows.Controls.TabItem> Result = new System.Collections.Generic.List<System.Windows.Controls.TabItem>();

            System.Windows.Controls.TabItem Ti_Dko = new System.Windows.Controls.TabItem();
            System.Windows.Controls.TabItem Ti_List = new System.Windows.Controls.TabItem();
            System.Windows.Controls.TabItem Ti_Results = new System.Windows.Controls.TabItem();
            System.Windows.Controls.TabItem Ti_Info = new System.Windows.Controls.TabItem();

            Ti_Dko.Content = GenerateDkoContent64_16(Context, Tournament, 1);

            Ti_List.Content = GenerateMatchesContent64_16(Context, Tournament, 1);

            Ti_Results.Content = GenerateResultsContent();

            Ti_Info.Content = GenerateInfoContent();

            Ti_Dko.Header = PoolTournament2.Classes.Session.GetString("ST0000236");
            Ti_List.Header = PoolTournament2.Classes.Session.GetString("ST0000225");
            Ti_Results.Header = PoolTournament2.Classes.Session.GetString("ST0000226");
            Ti_Info.Header = PoolTournament2.Classes.Session.GetString("ST0000227");

            // The bracket tag always uses index 0, while each call to GenerateDkoContent64_16
            // appends its canvas to DkoCanvas.
            Ti_Dko.Tag = "RefreshDko(0)";
            Ti_List.Tag = "RefreshList";
            // The results index is read after GenerateResultsContent has run, so it is the last
            // index of ResultCanvas at that moment; with three canvases the tag becomes
            // "RefreshResults(2)".
            Ti_Results.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";
            Ti_Info.Tag = "RefreshInfo";

            Result.Add(Ti_Dko);
            Result.Add(Ti_List);
            Result.Add(Ti_Results);
            Result.Add(Ti_Info);

            return Result;
        }

        /// <summary>
        /// Adds 119 matches to the group in this order: 1–32 first round, 33–48 and 81–88 for
        /// first-round winners, 49–64, 65–80, 89–96 and 97–104 for the losers' path, 105–112 for
        /// the last sixteen, then 113–116, 117–118 and final 119. Every later match links its two
        /// feeder matches plus a winner/loser flag per slot. All lookups use absolute numbers such
        /// as 105 - MatchNumber, so the group must start empty or Single() throws.
        /// </summary>
        public void GenerateMatchesDko64_16(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament, int Group)
        {

            // Column i of the two arrays gives the pairing for match i; match 1 pairs position 1
            // with 64, match 2 pairs 33 with 32, and each pair sums to 65.
            int[] MatchesPlayerA = new int[] { 1, 33, 17, 49, 9, 41, 25, 57, 5, 37, 21, 53, 13, 45, 29, 61, 3, 35, 19, 51, 11, 43, 27, 59, 7, 39, 23, 55, 15, 47, 31, 63 };
            int[] MatchesPlayerB = new int[] { 64, 32, 48, 16, 56, 24, 40, 8, 60, 28, 44, 12, 52, 20, 36, 4, 62, 30, 46, 14, 54, 22, 38, 6, 58, 26, 42, 10, 50, 18, 34, 2 };

            // Single() throws unless exactly one status has code "W"; every generated match starts
            // with it.
            PoolTournament2.Data.Status W = Context.Statuses.Where(a => a.Code == "W").Single();
            // With an empty group Count is 0, so this first loop numbers its matches 1–32.
            int Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            //Waiting List
            for (int i = 1; i <= 32; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // GetPlayer resolves the entrant for each position; when it returns null, the side
                // is flagged missing rather than left unmarked.
                Match.PlayerOne = GetPlayer(Context, Tournament, MatchesPlayerA[i - 1]);
                Match.PlayerTwo = GetPlayer(Context, Tournament, MatchesPlayerB[i - 1]);
                if (Match.PlayerOne == null)
                {
                    Match.PlayerOneMissing = true;
                }
                if (Match.PlayerTwo == null)
                {
                    Match.PlayerTwoMissing = true;
                }

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Waiting List

            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            //Runde 1
            for (int i = 1; i <= 16; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // Match 32+i takes the winners of matches 2i-1 and 2i; for example, match 33 takes
                // the winners of 1 and 2, and match 48 takes the winners of 31 and 32.
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) - 1 && a.Group == Group).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) && a.Group == Group).Single();

                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Runde 1
            //Runde 1
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 16; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // Uses the same feeders as the previous block, but both winner flags are false, so
                // matches 49–64 collect the losers of matches 1–32 in pairs.
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) - 1 && a.Group == Group).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) && a.Group == Group).Single();

                Match.PlayerOneWinner = false;
                Match.PlayerTwoWinner = false;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Runde 1
            //Runde 1 Verlierer
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 16; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = W;
                NewMatch.Group = Group;

                // Crosses the bracket so that losers do not meet early. For 65–72 the formula 105
                // - MatchNumber gives 40 down to 33. For 73–80 the formula 121 - MatchNumber gives
                // 48 down to 41. For example, match 65 takes the winner of 49 and the loser of 40.
                int temp = 0;
                if (NewMatch.MatchNumber <= 72)
                {
                    temp = 105;
                }
                else
                {
                    temp = 121;
                }


                // MatchNumber - 16 maps 65–80 onto the winners of 49–64; only slot one is a winner
                // slot, and slot two takes a loser.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 16 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == temp - NewMatch.MatchNumber && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;

            }
            //Runde 1 Verlierer
            //Runde 2
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // Match 80+i takes the winners of 2i+31 and 2i+32; for example, match 81 takes the
                // winners of 33 and 34, and match 88 takes those of 47 and 48.
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 31 && a.Group == Group).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 32 && a.Group == Group).Single();

                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Runde 2
            //Runde 2
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // Matches 89–96 take winners in pairs from 65–80; for example, match 89 takes the
                // winners of 65 and 66.
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 63 && a.Group == Group).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 64 && a.Group == Group).Single();

                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Runde 2
            //Runde 2 Verlierer
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = W;
                NewMatch.Group = Group;


                // MatchNumber - 8 maps 97–104 onto the winners of 89–96. The formula 185 -
                // MatchNumber pulls losers from 88 down to 81 in reverse order; for example, match
                // 97 takes the winner of 89 and the loser of 88.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (NewMatch.MatchNumber - 8) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 185 - NewMatch.MatchNumber && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;

            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = W;
                NewMatch.Group = Group;


                // MatchNumber - 24 maps 105–112 onto the winners of 81–88. The second slot gets no
                // feeder match here. These matches are flagged DrawTarget further below, and
                // 97–104 are flagged Draw.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (NewMatch.MatchNumber - 24) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = null;

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            //Runde 2 Verlierer
            //Runde 3
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // Match 112+i takes the winners of 2i+103 and 2i+104; for example, match 113 takes
                // the winners of 105 and 106, and match 116 takes those of 111 and 112.
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 103 && a.Group == Group).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 104 && a.Group == Group).Single();

                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Runde 3
            //Runde 4
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 2; i++)
            {
                PoolTournament2.Data.Match Match = new PoolTournament2.Data.Match();
                Match.MatchNumber = Count + i;
                Match.Status = W;
                Match.Group = Group;

                // Match 116+i takes the winners of 2i+111 and 2i+112; for example, match 117 takes
                // the winners of 113 and 114, and match 118 takes those of 115 and 116.
                Match.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 111 && a.Group == Group).Single();
                Match.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 112 && a.Group == Group).Single();

                Match.PlayerOneWinner = true;
                Match.PlayerTwoWinner = true;

                Match.PlayerOneMissing = false;
                Match.PlayerTwoMissing = false;

                Tournament.Matches.Add(Match);
                Match = null;
            }
            //Runde 4
            //Runde 5
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 1; i++)
            {
                PoolTournament2.Data.Match NewMatch = new PoolTournament2.Data.Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = W;
                NewMatch.Group = Group;

                // The final, match 119, takes the winners of the two semi-finals, 117 and 118.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 117 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 118 && a.Group == Group).Single();

                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;

                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            //Runde 5
            //Draws
            foreach (PoolTournament2.Data.Match Match in Tournament.Matches)
            {

                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Table = null;
                Match.Target = 0;
                Match.Tournament = Tournament;
                // Only the first 32 matches keep the missing flags set from GetPlayer; later
                // matches get their players from feeders, so the flags are cleared.
                if (Match.MatchNumber > 32)
                {
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }
                // Draw and DrawTarget are set on every match, true only for the fixed ranges
                // 97–104 and 105–112, so re-running this loop yields the same flags.
                if (Match.MatchNumber >= 97 && Match.MatchNumber <= 104)
                {
                    Match.Draw = true;
                }
                else
                {
                    Match.Draw = false;
                }

                if (Match.MatchNumber >= 105 && Match.MatchNumber <= 112)
                {
                    Match.DrawTarget = true;
                }
                else
                {
                    Match.DrawTarget = false;
                }

                Context.Matches.InsertOnSubmit(Match);
            }
            // Runs after all 119 matches are linked and queued, so it sees the complete tree for
            // the group.
            FinishMatches(Context, Tournament, Group);
            //Draws

        }
        /// <summary>
        /// Draws the bracket as eleven 200-pixel columns. The losers' path grows leftward from the
        /// first round at x 800, and the winners' path and final stages grow rightward. Each
        /// column's first row sits about midway between the two rows that feed it. The canvas is
        /// also appended to DkoCanvas.
        /// </summary>
        protected System.Windows.Controls.ScrollViewer GenerateDkoContent64_16(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament, int Group)
        {


            System.Windows.Controls.ScrollViewer MainScroll = new System.Windows.Controls.ScrollViewer();
            SetMainScroll(MainScroll);

            System.Windows.Controls.Canvas Can = new System.Windows.Controls.Canvas();
            DkoCanvas.Add(Can);

            // The width covers eleven columns at 200 pixels each. The height covers 32 first-round
            // rows spaced 65 apart from y 30, so the last row starts at 2045.
            Can.Width = 2200;
            Can.Height = 2120;


            System.Collections.Generic.List<PoolTournament2.Classes.Objects.MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
            // Each separator takes its label, its x position and the Target of the first match in
            // that column. Single() throws if that match number is absent from the group.
            CreateDkoSeparator(Can, "B2b", 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 97).Single().Target);
            CreateDkoSeparator(Can, "B2a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 89).Single().Target);
            CreateDkoSeparator(Can, "B1b", 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 65).Single().Target);
            CreateDkoSeparator(Can, "B1a", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 49).Single().Target);
            CreateDkoSeparator(Can, PoolTournament2.Classes.Session.GetString("ST0000237"), 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            CreateDkoSeparator(Can, "A1", 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 33).Single().Target);
            CreateDkoSeparator(Can, "A2", 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 81).Single().Target);
            CreateDkoSeparator(Can, PoolTournament2.Classes.Session.GetString("ST0000004"), 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 105).Single().Target);
            CreateDkoSeparator(Can, PoolTournament2.Classes.Session.GetString("ST0000003"), 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 113).Single().Target);
            CreateDkoSeparator(Can, PoolTournament2.Classes.Session.GetString("ST0000002"), 1800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 117).Single().Target);
            CreateDkoSeparator(Can, PoolTournament2.Classes.Session.GetString("ST0000001"), 2000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 119).Single().Target);

            long Left = 0;
            long Top = 0;

            //Runde 1
            Left = 811;
            // Each control sits 11 pixels right of its column's separator. First-round rows are 65
            // pixels apart, and these controls receive no next-match number.
            Top = 30;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 32).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                SetDkoControl(Can, MDD, Match, Left, Top, false, null);
                Top = Top + 65;
            }
            //Runde 1
            //Runde 1 Verlierer
            Left = 1011;
            // Each later column doubles its spacing and starts midway between its first two
            // feeders. For example, (30+95)/2 rounds to 63, then (63+193)/2 = 128, then
            // (128+388)/2 = 258, (258+778)/2 = 518 and (518+1558)/2 = 1038.
            Top = 63;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 48).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                // Finds the match that takes this match's loser in either slot and passes its
                // number to the control. When no such match exists, it passes null, as for the
                // losers' path and the final stages. SingleOrDefault throws if more than one match
                // takes the same loser.
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 130;
            }
            // The B1a column (49–64) shares start row and spacing with A1 because both hold 16
            // matches fed in pairs by the first round.
            Left = 611;
            Top = 63;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 130;
            }
            // B1b (65–80) keeps the 130-pixel spacing. Each match takes one B1a winner plus a
            // crossed A1 loser, so it lines up with its B1a feeder.
            Left = 411;
            Top = 63;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 80).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 130;
            }
            Left = 1211;
            // A2 (81–88) halves the row count, so it doubles the spacing to 260 and starts midway
            // between two A1 rows.
            Top = 128;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 81 && a.MatchNumber <= 88).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 260;
            }
            Left = 211;
            Top = 128;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 89 && a.MatchNumber <= 96).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 260;
            }
            Left = 11;
            Top = 128;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 97 && a.MatchNumber <= 104).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 260;
            }
            // Matches 105–112 keep the A2 spacing because each one takes a single A2 winner.
            Left = 1411;
            Top = 128;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 105 && a.MatchNumber <= 112).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 260;
            }
            // Four matches at 520 spacing; the first row, 258, is midway between rows 128 and 388
            // of its two feeders.
            Left = 1611;
            Top = 258;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 113 && a.MatchNumber <= 116).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 520;
            }
            Left = 1811;
            Top = 518;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 117 && a.MatchNumber <= 118).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
                Top = Top + 1040;
            }
            // The final has one row; 1038 is midway between the semi-final rows 518 and 1558.
            Left = 2011;
            Top = 1038;
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber == 119).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayDko MDD = new PoolTournament2.Controls.MatchDisplayDko();
                PoolTournament2.Classes.Objects.MatchInfo NextMatch = MatchInfos.Where(a => a.PlayerTwoFromMatchID == Match.MatchID && a.PlayerTwoWinner == false || a.PlayerOneFromMatchID == Match.MatchID && a.PlayerOneWinner == false).SingleOrDefault();
                SetDkoControl(Can, MDD, Match, Left, Top, true, NextMatch == null ? null : (int?)NextMatch.MatchNumber);
            }
            MainScroll.Content = Can;
            return MainScroll;
        }
        /// <summary>
        /// Sets points by match-number range. A loser gets more the later the match, and only the
        /// final gives winner points: its loser gets 32 and its winner 40. Both values start at 0.
        /// Matches outside every range, such as 1–48 and 81–88, give no points, since their losers
        /// still drop into the losers' path.
        /// </summary>
        protected override void GetPoints(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int MatchNumber = Match.MatchNumber;

            LooserPoints = 0;
            WinnerPoints = 0;

            // Losing in 49–64 gives 2 points; for example, the loser of match 70 gets 4 and the
            // loser of match 110 gets 14.
            if (MatchNumber >= 49 && MatchNumber <= 64)
            {
                LooserPoints = 2;
            }
            else if (MatchNumber >= 65 && MatchNumber <= 80)
            {
                LooserPoints = 4;
            }
            else if (MatchNumber >= 89 && MatchNumber <= 96)
            {
                LooserPoints = 7;
            }
            else if (MatchNumber >= 97 && MatchNumber <= 104)
            {
                LooserPoints = 10;
            }
            else if (MatchNumber >= 105 && MatchNumber <= 112)
            {
                LooserPoints = 14;
            }
            else if (MatchNumber >= 113 && MatchNumber <= 116)
            {
                LooserPoints = 19;
            }
            else if (MatchNumber >= 117 && MatchNumber <= 118)
            {
                LooserPoints = 25;
            }
            else if (MatchNumber == 119)
            {
                LooserPoints = 32;
                WinnerPoints = 40;
            }
        }
        /// <summary>
        /// Builds the match list as one vertical column of 33-pixel rows grouped into eleven
        /// labelled sections. It stores the canvas in ListCanvas. Each section's rows start 7
        /// pixels below its separator.
        /// </summary>
        protected System.Windows.Controls.ScrollViewer GenerateMatchesContent64_16(PoolTournament2.Data.PoolTournamentDataContext Context, PoolTournament2.Data.Tournament Tournament, int Group)
        {
            System.Windows.Controls.ScrollViewer MainScroll = new System.Windows.Controls.ScrollViewer();
            SetMainScroll(MainScroll);

            System.Windows.Controls.Canvas Can = new System.Windows.Controls.Canvas();
            ListCanvas = Can;
            System.Collections.Generic.List<PoolTournament2.Classes.Objects.MatchInfo> MatchInfos = GetMatchInfos(Context, Tournament, -1);
            Can.Width = 620;
            // The height allows 33 pixels per returned match plus 182 for separators and gaps.
            // With 119 matches that is 3927 + 182 = 4109, which clears the last row starting at
            // 4041.
            Can.Height = 33 * MatchInfos.Count + 182;

            // Each separator takes a vertical label, its y position and its row count. Each next
            // position is the previous one plus 33 × count + 14; for example, 0 + 32 × 33 + 14 =
            // 1070.
            CreateListSeparator(Can, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000237")), 0, 32);
            // Fixed labels stack one character per line with "\n"; translated labels go through
            // Translate2Vertical.
            CreateListSeparator(Can, "A\n1", 1070, 16); //A 1
            CreateListSeparator(Can, "B\n1\na", 1612, 16); //B 1
            CreateListSeparator(Can, "B\n1\nb", 2154, 16); //B 1
            CreateListSeparator(Can, "A\n2", 2696, 8); //A 2
            CreateListSeparator(Can, "B\n2\na", 2974, 8); //B 2
            CreateListSeparator(Can, "B\n2\nb", 3252, 8); //B 2
            CreateListSeparator(Can, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000232")), 3530, 8);
            CreateListSeparator(Can, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000231")), 3808, 4);
            CreateListSeparator(Can, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000230")), 3954, 2);
            CreateListSeparator(Can, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000229")), 4034, 1);
            long Left = 0;
            long Top = 0;


            // Every row uses the same x offset; only Top changes, starting 7 pixels below the
            // first separator at 0.
            Left = 25;
            Top = 7;
            //Waiting List
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 32).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match1 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match1, Match, Left, Top);
                Top = Top + 33;
            }
            //Waiting List
            Top = 1077;
            //A Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 33 && a.MatchNumber <= 48).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match1 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match1, Match, Left, Top);
                Top = Top + 33;
            }
            // Each section's Top equals its separator's position plus 7, so separator and rows
            // must be moved together: 1612 + 7 = 1619.
            Top = 1619;
            //B1a Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 49 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match2 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match2, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 2161;
            //B1b Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 80).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match3 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match3, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 2703;
            //A 2 Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 81 && a.MatchNumber <= 88).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match4 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match4, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 2981;
            //B2a Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 89 && a.MatchNumber <= 96).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match5 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match5, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 3259;
            //B2b Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 97 && a.MatchNumber <= 104).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match6 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match6, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 3537;
            //1.Runde Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 105 && a.MatchNumber <= 112).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match7 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match7, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 3815;
            //2.Runde Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 113 && a.MatchNumber <= 116).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match8 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match8, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 3961;
            //3.Runde Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber >= 117 && a.MatchNumber <= 118).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match9 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match9, Match, Left, Top);
                Top = Top + 33;
            }
            Top = 4041;
            //4.Runde Liste
            foreach (PoolTournament2.Classes.Objects.MatchInfo Match in MatchInfos.ToList().Where(a => a.GroupNumber == Group && a.MatchNumber == 119).OrderBy(a => a.MatchNumber))
            {
                PoolTournament2.Controls.MatchDisplayList Match10 = new PoolTournament2.Controls.MatchDisplayList();
                SetListControl(Can, Match10, Match, Left, Top);
            }


            // The list canvas is wrapped in a ScrollViewer configured by SetMainScroll, the same
            // wrapper the bracket view uses.
            MainScroll.Content = Can;
            return MainScroll;

        }
    }
}
