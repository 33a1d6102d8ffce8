/*
 * Builds and shows a 192-player double-knockout bracket for one group of a tournament.
 * StartTournament calls GenerateMatchesDko192_32, which creates 367 Match records numbered 1 to
 * 367. It wires each player slot either to a seed through GetPlayer or to the winner or loser of
 * an earlier match, then queues every match on the data context. GetUI builds four tabs. The
 * bracket and list tabs read the same matches back through GetMatchInfos and place one control per
 * match on a canvas, chosen by match-number range. GetPoints turns a match number into points for
 * its loser and winner. Every method uses the same fixed number ranges, so renumbering a round
 * means changing it everywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PoolTournament2.Controls;
using PoolTournament2.Data;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Classes;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Each method here addresses a group's matches by a fixed number from 1 to 367.
    /// GenerateMatchesDko192_32 builds that numbering, and the bracket canvas, the list canvas and
    /// GetPoints read it back.
    /// </summary>
    public class Dko192_32 : BaseTournamentSystem
    {
        /// <summary>
        /// The base constructor runs before the two limits are set. MaxPlayers 192 equals the seed
        /// numbers the generator passes to GetPlayer: 65-192 in matches 1-64 and 1-64 in matches
        /// 65-128.
        /// </summary>
        public Dko192_32()
            : base()
        {
            //Set the Max Players constant.
            MaxPlayers = 192;
            // 32 equals the two places in each of the 16 matches 337-352, the row the bracket tab
            // labels with the Top32 string.
            FinalGroup = 32;
        }
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Only group 1 is generated.
            GenerateMatchesDko192_32(Context, Tournament, 1);
            // Started is set only after generation returns, so if a Single lookup inside throws,
            // the tournament stays not started.
            Tournament.Started = true;
        }
        /// <summary>
        /// Constructs the UI for the Tournamemnt.
        /// </summary>
        /// <param name="Context"></param>
        /// <param name="Tournament"></param>
        /// <returns></returns>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            // Tabs are added in the order bracket, list, results, info, and the caller receives
            // them in that order.
            List<TabItem> items = new List<TabItem>();
            TabItem DKO = new TabItem();
            TabItem List = new TabItem();
            TabItem Results = new TabItem();
            TabItem Info = new TabItem();

            // The bracket builder reads the Target of matches 1, 65, 129 and so on up to 367 in
            // group 1 through Single. It throws InvalidOperationException if those matches were
            // never generated, so StartTournament has to run first.
            DKO.Content = GenerateDkoContent64_16(Context, Tournament, 1);
            // The list builder only filters with Where, so with no matches it shows empty sections
            // instead of throwing.
            List.Content = GenerateMatchesContent64_16(Context, Tournament, 1);
            Results.Content = GenerateResultsContent();
            Info.Content = GenerateInfoContent();

            // Headers come from the localized string table; the trailing comments name each key.
            DKO.Header = Session.GetString("ST0000236"); //DKO
            List.Header = Session.GetString("ST0000225"); //List
            Results.Header = Session.GetString("ST0000226"); //Results
            Info.Header = Session.GetString("ST0000227"); //Info

            // Tags are plain text naming a refresh action, with an index in parentheses for the
            // bracket and results tabs.
            DKO.Tag = "RefreshDko(0)";
            List.Tag = "RefreshList";
            // ResultCanvas.Count is read after GenerateResultsContent has run, so the index
            // reflects whatever that call left in the list. With an empty list the tag becomes
            // RefreshResults(-1).
            Results.Tag = "RefreshResults(" + (ResultCanvas.Count - 1).ToString() + ")";
            Info.Tag = "RefreshInfo";

            items.Add(DKO);
            items.Add(List);
            items.Add(Results);
            items.Add(Info);

            return items;
        }
        /// <summary>
        /// Creates the 367 matches of one group in fixed blocks, each numbered on from the previous
        /// block. A slot sourced from an earlier match takes that match's winner when its
        /// PlayerOneWinner or PlayerTwoWinner flag is true, and its loser when false. Blocks must
        /// be built in this order, because each block looks up matches made by earlier ones.
        /// </summary>
        public void GenerateMatchesDko192_32(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Position k pairs WinnerMatch1[k] (seeds 65-128) with WinnerMatch2[k] (seeds 129-192)
            // in match k+1, and every pair adds up to 257. So match 1 is seed 128 against 129, and
            // match 2 is seed 65 against 192.
            int[] WinnerMatch1 = new int[] { 128, 65, 97, 96, 113, 80, 112, 81, 121, 72, 104, 89, 120, 73, 105, 88, 125, 68, 100, 93, 116, 77, 109, 84, 124, 69, 101, 92, 117, 76, 108, 85, 127, 66, 98, 95, 114, 79, 111, 82, 122, 71, 103, 90, 119, 74, 106, 87, 126, 67, 99, 94, 115, 78, 110, 83, 123, 70, 102, 91, 118, 75, 107, 86 };
            int[] WinnerMatch2 = new int[] { 129, 192, 160, 161, 144, 177, 145, 176, 136, 185, 153, 168, 137, 184, 152, 169, 132, 189, 157, 164, 141, 180, 148, 173, 133, 188, 156, 165, 140, 181, 149, 172, 130, 191, 159, 162, 143, 178, 146, 175, 135, 186, 154, 167, 138, 183, 151, 170, 131, 190, 158, 163, 142, 179, 147, 174, 134, 187, 155, 166, 139, 182, 150, 171 };
            
            // Holds seeds 1-64, each once; entry k becomes player one of match 65+k. Match 65
            // gives seed 1 the winner of match 1, and match 66 gives seed 64 the winner of match
            // 2.
            int[] LooserToMatch = new int[] { 1, 64, 33, 32, 17, 48, 49, 16, 9, 56, 41, 24, 25, 40, 57, 8, 5, 60, 37, 28, 21, 44, 53, 12, 13, 52, 45, 20, 29, 36, 61, 4, 3, 62, 35, 30, 19, 46, 51, 14, 11, 54, 43, 22, 27, 38, 59, 6, 7, 58, 39, 26, 23, 42, 55, 10, 15, 50, 47, 18, 31, 34, 63, 2 };

            // Single throws unless exactly one status has code W. Every new match shares this one
            // status object.
            Status Open = Context.Statuses.Single(a => a.Code == "W");

            // Count is the number of the group's matches before generation. The lookups below use
            // fixed numbers such as i, 129 - i, 465 and 616, so they line up with the new matches
            // only when Count is 0 here.
            int Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            // temp is used only by the block that builds matches 321-336.
            int temp; //Used for some calculations.

            // 1-64
            for (int i = 1; i <= 64; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, WinnerMatch1[i - 1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, WinnerMatch2[i - 1]);
                // A null from GetPlayer marks that side missing. The closing loop keeps these
                // flags only on matches 1-64.
                if (NewMatch.PlayerOne == null)
                {
                    NewMatch.PlayerOneMissing = true;
                }
                if (NewMatch.PlayerTwo == null)
                {
                    NewMatch.PlayerTwoMissing = true;
                }
                // Adding to Tournament.Matches makes the match visible to the Count and Single
                // queries that follow.
                Tournament.Matches.Add(NewMatch);
            }
            // Count is recomputed after every block so numbering continues: it is 64 here, so the
            // next block numbers 65-128.
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 65-128
            for (int i = 1; i <= 64; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Seeds 1-64 enter in this round against the winner of match i (flag true). Match
                // 65 takes the winner of match 1, and match 128 the winner of match 64.
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, LooserToMatch[i - 1]);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 129-192
            for (int i = 1; i <= 64; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // This is the first loser round: both flags are false. Player one is the loser of
                // match i, and player two the loser of match 129 - i, which counts down from 128
                // to 65. Match 129 meets the losers of 1 and 128; match 192 meets the losers of 64
                // and 65.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a =>  a.MatchNumber == i && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == 129 - i && a.Group == Group);
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 193-224
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Pairs winners of neighbouring matches from 65-128: 63 + 2i and 64 + 2i give 65
                // and 66 for match 193, and 127 and 128 for match 224.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == 63 + i * 2 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == (64 + i * 2) && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 225-256
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Pairs winners of neighbouring matches from 129-192: 129 and 130 feed 225, and
                // 191 and 192 feed 256.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == 127 + i * 2 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == 128 + i * 2 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 257-288
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Each match sets the winner of the match 32 numbers below against the loser of a
                // match from 193-224. temp1 reverses each half: match 257 takes the loser of 465 -
                // 257 = 208 and 272 the loser of 193. Match 273 takes 497 - 273 = 224, and 288
                // takes 209.
                int temp1 = 0;
                if (i <= 16)
                {
                    temp1 = 465;
                }
                else
                {
                    temp1 = 497;
                }

                // The lambda reads NewMatch.MatchNumber, so MatchNumber must be assigned before
                // these lookups run.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == NewMatch.MatchNumber - 32 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == temp1 - NewMatch.MatchNumber && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 289-304
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Pairs winners of neighbouring matches from 193-224: 193 and 194 feed 289, and
                // 223 and 224 feed 304.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 191 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 192 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 305-320
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Pairs winners of neighbouring matches from 257-288: 257 and 258 feed 305, and
                // 287 and 288 feed 320.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 255 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 256 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 321-336
            temp = 616;
            // temp enters at 616 and gains 2 before its first use.
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // For i = 1 to 8, temp steps 618, 620 and on to 632, so matches 321-328 take the
                // losers of 618 - 321 = 297 up to 304. At i = 9 it restarts at 618, so matches
                // 329-336 take the losers of 289 up to 296. The two halves of the 289-304 losers
                // are swapped.
                if (i == 9)
                {
                    temp = 618;
                }
                else
                {
                    temp = temp + 2;
                }

                // Player one is the winner of the match 16 numbers below: 305 for 321, and 320 for
                // 336.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == NewMatch.MatchNumber - 16 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == temp - NewMatch.MatchNumber && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }  
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();
            
            // 337-352
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Player one is the winner of the match 48 numbers below: 289 for 337, and 304 for
                // 352.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == NewMatch.MatchNumber - 48 && a.Group == Group);
                // No source match is set for player two here. The closing loop flags these matches
                // with DrawTarget and matches 321-336 with Draw.
                NewMatch.PlayerTwoFromMatch = null;
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }       
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 353-360
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // Pairs winners of neighbouring matches from 337-352: 337 and 338 feed 353, and
                // 351 and 352 feed 360.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 335 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 336 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 361-364
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // 353 and 354 feed 361, and 359 and 360 feed 364.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 351 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 352 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 365-366
            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // 361 and 362 feed 365, and 363 and 364 feed 366.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 359 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == i * 2 + 360 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }
            Count = Tournament.Matches.Where(a => a.Group == Group).Count();

            // 367
            for (int i = 1; i <= 1; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = Count + i;
                NewMatch.Status = Open;
                NewMatch.Group = Group;
                // The loop runs once: match 367 takes the winners of 365 and 366.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Single(a => a.MatchNumber == 365 && a.Group == Group);
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Single(a => a.MatchNumber == 366 && a.Group == Group);
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
            }

            // Runs over every match in Tournament.Matches, whatever its group. It resets results,
            // table and target on each one and queues it with InsertOnSubmit, and LINQ to SQL
            // writes nothing until SubmitChanges is called on the context.
            foreach (Match m in Tournament.Matches)
            {
                m.PlayerOneResult = 0;
                m.PlayerTwoResult = 0;
                m.Table = null;
                m.Target = 0;
                m.Tournament = Tournament;

                // Missing flags survive only on matches 1-64, where GetPlayer set them; every
                // higher match is cleared.
                if (m.MatchNumber > 64)
                {
                    m.PlayerOneMissing = false;
                    m.PlayerTwoMissing = false;
                }

                // Draw is true only for matches 321-336.
                if (m.MatchNumber < 321 || m.MatchNumber > 336)
                {
                    m.Draw = false;
                }
                else
                {
                    m.Draw = true;
                }

                // DrawTarget is true only for matches 337-352, the round whose player two has no
                // source match.
                if (m.MatchNumber < 337 || m.MatchNumber > 352)
                {
                    m.DrawTarget = false;
                }
                else
                {
                    m.DrawTarget = true;
                }




                Context.Matches.InsertOnSubmit(m);
            }


            // FinishMatches is called only after all matches are wired and queued.
            FinishMatches(Context, Tournament, Group);
        }
        /// <summary>
        /// Genereates the DKO ui for a 192 player DKO.
        /// </summary>
        /// <param name="Tournament">The Tournament to show.</param>
        /// <returns></returns>
        protected ScrollViewer GenerateDkoContent64_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // The bracket canvas is wrapped in a scroll viewer prepared by SetMainScroll.
            ScrollViewer WindowScroll = new ScrollViewer();
            SetMainScroll(WindowScroll);

            Canvas DKOCanvas = new Canvas();
            // The canvas joins the inherited DkoCanvas list before it is filled, and each call
            // adds another entry.
            DkoCanvas.Add(DKOCanvas);
            // The widest rows hold 64 controls 65 apart starting at 30, so the last one sits at 30
            // + 63 * 65 = 4125. The largest row offset is 2611, for match 367.
            DKOCanvas.Width = 2800;
            DKOCanvas.Height = 4240;

            // GetMatchInfos covers the whole tournament. The row queries filter by GroupNumber,
            // but the loser lookups below match only on MatchID.
            List<MatchInfo> Matches = GetMatchInfos(Context, Tournament);

            // The third argument steps by 200 from 0 to 2600 and equals the Top of the row it
            // labels minus 11: matches 321-336 at 11, 129-192 at 811, 1-64 at 1011, and 367 at
            // 2611. The last argument is the Target of the first match in that row.
            CreateDkoSeparator(DKOCanvas, "B3b", 0, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 321).Target);
            CreateDkoSeparator(DKOCanvas, "B3a", 200, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 305).Target);
            CreateDkoSeparator(DKOCanvas, "B2b", 400, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 257).Target);
            CreateDkoSeparator(DKOCanvas, "B2a", 600, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 225).Target);
            CreateDkoSeparator(DKOCanvas, "B1", 800, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 129).Target);
            CreateDkoSeparator(DKOCanvas, Session.GetString("ST0000237"), 1000, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 1).Target); //Final
            CreateDkoSeparator(DKOCanvas, "A1", 1200, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 65).Target);
            CreateDkoSeparator(DKOCanvas, "A2", 1400, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 193).Target);
            CreateDkoSeparator(DKOCanvas, "A3", 1600, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 289).Target);
            CreateDkoSeparator(DKOCanvas, Session.GetString("ST0000006"), 1800, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 337).Target); //Top32
            CreateDkoSeparator(DKOCanvas, Session.GetString("ST0000005"), 2000, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 353).Target); //Top16
            CreateDkoSeparator(DKOCanvas, Session.GetString("ST0000003"), 2200, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 361).Target); //Top8
            CreateDkoSeparator(DKOCanvas, Session.GetString("ST0000002"), 2400, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 365).Target); //Top4
            CreateDkoSeparator(DKOCanvas, Session.GetString("ST0000001"), 2600, Tournament.Matches.Single(a => a.Group == Group && a.MatchNumber == 367).Target); //Top2
            

            // Rows of 64 start at Left 30 and step 65.
            long Top = 1011;
            long Left = 30;

            //Top 64
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left);
                Left = Left + 65;
            }

            //Bottom 64
            Top = 1211;
            Left = 30;
            // Matches 65-128 use the same 65-wide columns as matches 1-64, so match 64 + k lines
            // up with match k, which feeds its player two.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 128).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left);
                Left = Left + 65;
            }

            //Middle 2x32
            Top = 811;
            Left = 30;
            // Matches 129-192 sit between the 225-256 row and the 1-64 row, in the same 65-wide
            // columns.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 129 && a.MatchNumber <= 192).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left);
                Left = Left + 65;
            }

            //Inner 256
            Top = 1411;
            // A row with half as many matches doubles the step and starts half a step further on,
            // placing each control midway between its two feeders. From 30 with step 65, the start
            // becomes 63 with step 130, then 128 with 260, 258 with 520, 518 with 1040, 1038 with
            // 2080, and 2078.
            Left = 63;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 193 && a.MatchNumber <= 224).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                // The extra arguments are true and the number of the match that takes this match's
                // loser, or null if there is none. That match has a slot sourced from this MatchID
                // with its winner flag false. Match 193's loser goes to 272 and match 289's to
                // 329. SingleOrDefault throws if two matches take the same loser, and the query
                // runs twice.
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 130;
            }

            //Inner 256
            Top = 611;
            Left = 63;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 225 && a.MatchNumber <= 256).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                // No match is sourced from the loser of 225-256, so these controls get null.
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 130;
            } 

            //Inner 256
            Top = 411;
            Left = 63;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 257 && a.MatchNumber <= 288).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                // The losers of 257-288 feed no later match either, so these controls get null.
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 130;
            }

            //Inner 256
            Top = 1611;
            Left = 128;
            // Matches 289-304 use step 260 from 128, like the rows for 305-320, 321-336 and
            // 337-352 below. Their losers map to 321-336.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 289 && a.MatchNumber <= 304).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 260;
            }

            //Inner 256
            Top = 211;
            Left = 128;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 305 && a.MatchNumber <= 320).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 260;
            }

            //Inner 256
            Top = 11;
            Left = 128;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 321 && a.MatchNumber <= 336).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 260;
            }

            //Inner 256
            Top = 1811;
            Left = 128;
            // Matches 337-352 sit at 1811, labelled by the Top32 separator at 1800.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 337 && a.MatchNumber <= 352).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 260;
            }

            //Inner 256
            Top = 2011;
            Left = 258;
            // The eight matches 353-360 start at 258 and step 520.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 353 && a.MatchNumber <= 360).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 520;
            }

            //Inner 256
            Top = 2211;
            Left = 518;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 361 && a.MatchNumber <= 364).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 1040;
            }

            //Inner 256
            Top = 2411;
            Left = 1038;
            // The two matches 365-366 start at 1038 and step 2080.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 365 && a.MatchNumber <= 366).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
                Left = Left + 2080;
            }

            //Final match
            Top = 2611;
            Left = 2078;
            // Only match 367 qualifies, so a single control is placed at 2078 and Left is not
            // advanced.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber == 367).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko NewMatch = new MatchDisplayDko();
                SetDkoControl(DKOCanvas, NewMatch, info, Top, Left, true, Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).SingleOrDefault() == null ? null : Matches.Where(a => a.PlayerTwoFromMatchID == info.MatchID && a.PlayerTwoWinner == false || (a.PlayerOneFromMatchID == info.MatchID && a.PlayerOneWinner == false)).Single().MatchNumber);
            }

            // The filled canvas becomes the scroll viewer's content, and the viewer is what the
            // bracket tab shows.
            WindowScroll.Content = DKOCanvas;

            return WindowScroll;
        }
        /// <summary>
        /// Both ref values start at 0, so a number outside every band below, such as 0 or 400,
        /// gives 0 and 0. The bands left out (1-128, 193-224, 289-304) are the matches whose loser
        /// feeds a later match, so a loss there scores nothing yet. The loser of match 300 gets 0
        /// and plays match 324, where a second loss gives 10. Context is not read.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int MatchNumber = Match.MatchNumber;

            LooserPoints = 0;
            WinnerPoints = 0;

            // Loser points rise with each later round: 1, 2, 4, 7, 10, 14, 17, 19, 25, 32.
            if (MatchNumber >= 129 && MatchNumber <= 192) //B1
            {
                LooserPoints = 1;
            }
            else if (MatchNumber >= 225 && MatchNumber <= 256)
            {
                LooserPoints = 2;
            }
            else if (MatchNumber >= 257 && MatchNumber <= 288)
            {
                LooserPoints = 4;
            }
            else if (MatchNumber >= 305 && MatchNumber <= 320)
            {
                LooserPoints = 7;
            }
            else if (MatchNumber >= 321 && MatchNumber <= 336)
            {
                LooserPoints = 10;
            }
            else if (MatchNumber >= 337 && MatchNumber <= 352)
            {
                LooserPoints = 14;
            }
            else if (MatchNumber >= 353 && MatchNumber <= 360)
            {
                LooserPoints = 17;
            }
            else if (MatchNumber >= 361 && MatchNumber <= 364)
            {
                LooserPoints = 19;
            }
            else if (MatchNumber >= 365 && MatchNumber <= 366)
            {
                LooserPoints = 25;
            }
            else if (MatchNumber == 367)
            {
                // Only match 367 gives winner points: 40 to the winner and 32 to the loser.
                LooserPoints = 32;
                WinnerPoints = 40;
            }
            else
            {

            }
        }

        /// <summary>
        /// Generates the Matches UI for a 192 player tournament.
        /// </summary>
        /// <param name="Tournament">The tournament to show.</param>
        /// <returns></returns>
        protected ScrollViewer GenerateMatchesContent64_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Lists every match of the group in one column, one row per match, under a separator
            // for each round.
            ScrollViewer WindowScroll = new ScrollViewer();
            SetMainScroll(WindowScroll);

            Canvas ListCanvas = new Canvas();
            // The local ListCanvas hides the inherited member of the same name, so this. is needed
            // to store the canvas there.
            this.ListCanvas = ListCanvas;

            List<MatchInfo> Matches = GetMatchInfos(Context, Tournament);

            ListCanvas.Width = 620;
            // Height counts every info in the tournament at 33 each plus 196. One group of 367
            // matches gives 33 * 367 + 196 = 12307, past the last row at 12267.
            ListCanvas.Height = (33 * Matches.Count) + 196;

            // Each separator starts where the previous section ends, at count * 33 + 14: 2126 = 64
            // * 33 + 14, 7448 = 6378 + 32 * 33 + 14, and 12260 = 12180 + 2 * 33 + 14. The last
            // argument is the number of matches in that section.
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000237")), 0, 64); //Final
            // These literal labels put a newline between characters, so each character sits on its
            // own line.
            CreateListSeparator(ListCanvas, "A\n1", 2126, 64);
            CreateListSeparator(ListCanvas, "B\n1", 4252, 64);
            CreateListSeparator(ListCanvas, "A\n2", 6378, 32);
            CreateListSeparator(ListCanvas, "B\n2\na", 7448, 32);
            CreateListSeparator(ListCanvas, "B\n2\nb", 8518, 32);
            CreateListSeparator(ListCanvas, "A\n3", 9588, 16);
            CreateListSeparator(ListCanvas, "B\n3\na", 10130, 16);
            CreateListSeparator(ListCanvas, "B\n3\nb", 10672, 16);
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000233")), 11214, 16); //Top16
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000232")), 11756, 8); //Top8            
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000231")), 12034, 4); //Top4
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000230")), 12180, 2); //Top2
            CreateListSeparator(ListCanvas, Translate2Vertical(Session.GetString("ST0000229")), 12260, 1); //Top1

            // Rows share Left 25 and start 7 below their separator: 7 for the first section, and
            // 2133 = 2126 + 7 for matches 65-128.
            long Left = 25;
            long Top = 7;

            //Final
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                // Rows step 33, the same row height the separator positions assume.
                Top = Top + 33;
            }

            //A1
            Top = 2133;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 65 && a.MatchNumber <= 128).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //B1
            Top = 4259;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 129 && a.MatchNumber <= 192).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //A2
            Top = 6385;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 193 && a.MatchNumber <= 224).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //B2
            Top = 7455;
            // Matches 225-256 start at 7455 = 7448 + 7.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 225 && a.MatchNumber <= 256).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //B2
            Top = 8525;
            // Matches 257-288 start at 8525 = 8518 + 7.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 257 && a.MatchNumber <= 288).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //A3
            Top = 9595;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 289 && a.MatchNumber <= 304).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //B3a
            Top = 10137;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 305 && a.MatchNumber <= 320).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //B3b
            Top = 10679;
            // Matches 321-336 start at 10679 = 10672 + 7.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 321 && a.MatchNumber <= 336).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //Top16
            Top = 11221;
            // Matches 337-352 start at 11221 = 11214 + 7.
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 337 && a.MatchNumber <= 352).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //Top8
            Top = 11763;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 353 && a.MatchNumber <= 360).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //Top4
            Top = 12041;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 361 && a.MatchNumber <= 364).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //Top2
            Top = 12187;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber >= 365 && a.MatchNumber <= 366).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
                Top = Top + 33;
            }

            //Top1
            Top = 12267;
            foreach (MatchInfo info in Matches.Where(a => a.GroupNumber == Group && a.MatchNumber == 367).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayList NewMatch = new MatchDisplayList();
                // Only match 367 is in this section, so Top is not advanced after it.
                SetListControl(ListCanvas, NewMatch, info, Left, Top);
            }

            // The canvas becomes the scroll viewer's content, and the viewer is what the list tab
            // shows.
            WindowScroll.Content = ListCanvas;

            return WindowScroll;
        }
    }
}
