/*
 * Builds and shows a 192-entry draw in which player positions 65 to 192 play a first round and
 * positions 1 to 64 join in the second, with losers of early blocks moved into further blocks.
 * GenerateMatchesDko192_64 appends 351 linked matches to group 1 in fixed number blocks. GetPoints
 * awards ranking points by those same blocks. The two content builders lay the blocks out, once as
 * a bracket canvas and once as a flat list. Every lookup finds matches by MatchNumber and group,
 * so the generator's numbering is the contract all methods share. The bracket view reads match
 * targets with Single(), so matches must be generated before GetUI builds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using PoolTournament2.Classes;
using PoolTournament2.Data;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;

using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Tournament system whose generator, point table and both views use one hard-wired numbering
    /// of matches 1 to 351; changing a block size in one method means changing the offsets in all
    /// of them.
    /// </summary>
    public class Dko192_64 : BaseTournamentSystem
    {
        /// <summary>
        /// Sets the inherited limits; 192 is also the highest position the generator asks GetPlayer
        /// for.
        /// </summary>
        public Dko192_64() // Constructor
        {
            MaxPlayers = 192;
            FinalGroup = 64;
        }

        /// <summary>
        /// Generation runs before Started is set, so if any Single() inside it throws, the
        /// tournament is left not started.
        /// </summary>
        public override void  StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            GenerateMatchesDko192_64(Context, Tournament, 1);
            Tournament.Started = true;
        }

        /// <summary>
        /// Returns four tabs in a fixed order: bracket, match list, results and info. The bracket
        /// and list builders query the group's matches by number, so they throw if the tournament
        /// has none yet.
        /// </summary>
        public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            List<TabItem> TabItems = new List<TabItem>();

            // Control Tabs
            TabItem ControlTab = new TabItem();
            TabItem MatchesTab = new TabItem();
            TabItem ResultTab = new TabItem();
            TabItem InfoTab = new TabItem();

            // Content
            ControlTab.Content = GenerateDkoContent64_16(Context, Tournament, 1);
            MatchesTab.Content = GenerateMatchesContent64_16(Context, Tournament, 1);
            ResultTab.Content = GenerateResultsContent();
            InfoTab.Content = GenerateInfoContent();

            // Headers
            ControlTab.Header = Session.GetString("ST0000236");
            MatchesTab.Header = Session.GetString("ST0000225");
            ResultTab.Header = Session.GetString("ST0000226");
            InfoTab.Header = Session.GetString("ST0000227");

            // Tags
            ControlTab.Tag = "RefreshDko(0)";
            MatchesTab.Tag = "RefreshList";
            // ResultCanvas.Count is read after GenerateResultsContent has run, so the index
            // reflects whatever the collection holds at that moment; an empty collection gives
            // "RefreshResults(-1)".
            ResultTab.Tag = "RefreshResults(" + Convert.ToString(ResultCanvas.Count -1) + ")";
            InfoTab.Tag = "RefreshInfo";

            // Add to List
            TabItems.Add(ControlTab);
            TabItems.Add(MatchesTab);
            TabItems.Add(ResultTab);
            TabItems.Add(InfoTab);
            
            return TabItems;
        }

        /// <summary>
        /// Appends each block in turn, recounting the group before each one so numbers continue
        /// where the previous block stopped, then resets scoring fields, flags the draw blocks,
        /// queues every match for insert and calls FinishMatches. The fixed numbers used for
        /// feeders (i, 129 - i, 465, 497 and the sums of 32, 256 and so on) assume the group is
        /// empty on entry. Single() throws if a referenced number is absent or appears twice.
        /// </summary>
        public void GenerateMatchesDko192_64(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Index i - 1 gives the first player position of first-round match i. The 64 values
            // cover 65 to 128, each once. PlayerTwo at the same index is always 257 minus this
            // value, so match 1 pairs 128 with 129 and match 2 pairs 65 with 192.
            int[] PlayerOne = { 128, 065, 097, 096, 113, 080, 112, 081, 121, 072, 104, 089, 120, 073, 105, 088,
                                125, 068, 100, 093, 116, 077, 109, 084, 124, 069, 101, 092, 117, 076, 108, 085,
                                127, 066, 098, 095, 114, 079, 111, 082, 122, 071, 103, 090, 119, 074, 106, 087,
                                126, 067, 099, 094, 115, 078, 110, 083, 123, 070, 102, 091, 118, 075, 107, 086
                            };

            // Second player positions 129 to 192, each used once, paired by index with the table
            // above.
            int[] PlayerTwo = { 129, 192, 160, 161, 144, 177, 145, 176, 136, 185, 153, 168, 137, 184, 152, 169,
                                132, 189, 157, 164, 141, 180, 148, 173, 133, 188, 156, 165, 140, 181, 149, 172,		
                                130, 191, 159, 162, 143, 178, 146, 175, 135, 186, 154, 167, 138, 183, 151, 170, 
                                131, 190, 158, 163, 142, 179, 147, 174, 134, 187, 155, 166, 139, 182, 150, 171
                            };

            // These values go to GetPlayer as player positions 1 to 64, each used once, not as
            // match numbers. Entry i - 1 is the direct entrant who meets the winner of first-round
            // match i in match 64 + i.
            int[] PlayerOneFromMatch  = { 001, 064, 033, 032, 017, 048, 049, 016, 009, 056, 041, 024, 025, 040, 057, 008,
                                          005, 060, 037, 028, 021, 044, 053, 012, 013, 052, 045, 020, 029, 036, 061, 004,
                                          003, 062, 035, 030, 019, 046, 051, 014, 011, 054, 043, 022, 027, 038, 059, 006,
                                          007, 058, 039, 026, 023, 042, 055, 010, 015, 050, 047, 018, 031, 034, 063, 002
                                        };

            // Single() throws unless exactly one status has code "W"; every new match starts with
            // that status.
            Status Status = Context.Statuses.Where(a => a.Code == "W").Single();

            // With an empty group this is 0, so the first block gets numbers 1 to 64.
            int MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();

            // Group 1
            for (int i = 1; i <= 64; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                // A null from GetPlayer for either slot sets that side's missing flag instead of
                // leaving an unflagged empty slot.
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, PlayerOne[i - 1]);
                NewMatch.PlayerTwo = GetPlayer(Context, Tournament, PlayerTwo[i - 1]);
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

            // Group 2
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Second round, matches 65 to 128: a direct entrant from PlayerOneFromMatch against
            // the winner of first-round match i. For example, i = 2 makes match 66, where position
            // 64 meets the winner of match 2.
            for (int i = 1; i <= 64; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOne = GetPlayer(Context, Tournament, PlayerOneFromMatch[i - 1]);
                // The query runs at once through Single(), so the current value of the loop
                // variable i is used on each pass.
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 3
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 129 to 192 take losers, since both winner flags are false. The loser of
            // match i meets the loser of match 129 - i, which walks the second-round block
            // backwards: i = 1 pairs the losers of 1 and 128, and i = 64 pairs the losers of 64
            // and 65.
            for (int i = 1; i <= 64; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == i && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 129 - i && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = false;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 4
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 193 to 224 pair winners of consecutive second-round matches: i = 1 takes 65
            // and 66, and i = 32 takes 127 and 128.
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 63 + (i * 2) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 64 + (i * 2) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 5
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 225 to 256 pair winners of consecutive matches from the 129 to 192 block: i
            // = 1 takes 129 and 130, and i = 32 takes 191 and 192.
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 127 + (i * 2) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == 128 + (i * 2) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;
                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 5a
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 257 to 288: the first slot takes the winner of the match 32 numbers back
            // (225 to 256), and the second takes the loser of a match in the 193 to 224 block.
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                int temp = 0;
                // temp - MatchNumber walks the 193 to 224 block backwards in two halves. Match 257
                // takes the loser of 465 - 257 = 208, down to match 272 taking 193. Match 273
                // takes 497 - 273 = 224, down to match 288 taking 209.
                if (i <= 16)
                {
                    temp = 465;
                }
                else
                {
                    temp = 497;
                }
                // NewMatch.MatchNumber is already set above, so the query can derive the feeder
                // from it.
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - 32 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == temp - NewMatch.MatchNumber && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = false;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 6
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();

            // Matches 289 to 320 each have a single feeder: the winner of the match 96 numbers
            // back, which is 193 to 224. For example, match 289 takes the winner of 193.
            for (int i = 1; i <= 32; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == NewMatch.MatchNumber - (32 + 64) && a.Group == Group).Single();
                // The second slot gets no source match; the finalize loop marks this whole block
                // DrawTarget.
                NewMatch.PlayerTwoFromMatch = null;
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 7
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 321 to 336 pair winners of consecutive matches in 289 to 320: i = 1 gives 2
            // + 287 = 289 and 290, and i = 16 gives 319 and 320.
            for (int i = 1; i <= 16; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 287 && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + 288 && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 7a
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 337 to 344 pair winners from 321 to 336; the offset 32 + 256 + 32 - 1 = 319,
            // so i = 1 takes 321 and 322, and i = 8 takes 335 and 336.
            for (int i = 1; i <= 8; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + (32 + 256 + 32 - 1) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + (32 + 256 + 32) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 8
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 345 to 348 pair winners from 337 to 344; i = 1 takes 2 + 335 = 337 and 338.
            for (int i = 1; i <= 4; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + (32 + 256 + 32 + 16 - 1) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + (32 + 256 + 32 + 16) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            // Group 9
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            // Matches 349 and 350 take winners of 345 with 346, and 347 with 348.
            for (int i = 1; i <= 2; i++)
            {
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + (32 + 256 + 32 + 24 - 1) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) + (32 + 256 + 32 + 24) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }
            // Recounted so the final's number follows the last block; with the full set this makes
            // it 351.
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();

            // Final
            for (int i = 1; i <= 1; i++)
            {
                // The loop runs once. It builds match 351 from the winners of 349 and 350 (32 +
                // 256 + 32 + 28 = 348, plus 1 or 2).
                Match NewMatch = new Match();
                NewMatch.MatchNumber = MatchCount + i;
                NewMatch.Status = Status;
                NewMatch.Group = Group;
                NewMatch.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (32 + 256 + 32 + 28 + 1) && a.Group == Group).Single();
                NewMatch.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (32 + 256 + 32 + 28 + 2) && a.Group == Group).Single();
                NewMatch.PlayerOneWinner = true;
                NewMatch.PlayerTwoWinner = true;
                NewMatch.PlayerOneMissing = false;
                NewMatch.PlayerTwoMissing = false;

                Tournament.Matches.Add(NewMatch);
                NewMatch = null;
            }

            #region Finalize
            // Walks every match of the tournament, not only the group just built, clearing
            // results, table and target and setting the owner before queuing each row with
            // InsertOnSubmit, which writes it when the data context's SubmitChanges runs.
            foreach (Match Match in Tournament.Matches)
            {
                Match.PlayerOneResult = 0;
                Match.PlayerTwoResult = 0;
                Match.Table = null;
                Match.Target = 0;
                Match.Tournament = Tournament;
                // Missing flags survive only on numbers up to 64, so an absent entrant is flagged
                // only in the first round.
                if (Match.MatchNumber > 64)
                {
                    Match.PlayerOneMissing = false;
                    Match.PlayerTwoMissing = false;
                }

                // Draw marks 257 to 288: 64 * 4 + 1 = 257 and 32 + 64 * 4 = 288, the block that
                // mixes earlier winners with losers.
                if (Match.MatchNumber >= (64 * 4) + 1 && Match.MatchNumber <= 32 + (64 * 4))
                {
                    Match.Draw = true;
                }
                else
                {
                    Match.Draw = false;
                }

                // DrawTarget marks 289 to 320, the single-feeder block.
                if (Match.MatchNumber >= 32 + (64 * 4) + 1 && Match.MatchNumber <= (32 * 2) + (64 * 4))
                {
                    Match.DrawTarget = true;
                }
                else
                {
                    Match.DrawTarget = false;
                }

                Context.Matches.InsertOnSubmit(Match);
            }
            #endregion

            // Called only after all matches exist and are queued, so it can see the full linked
            // set.
            FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// Draws the bracket in twelve 200-pixel columns; each block's controls sit at Left =
        /// column * 200 + 11, beside its separator at column * 200. Each separator shows the Target
        /// of the first match of the block drawn in that column, for example 257 in column 0 and
        /// 351 in column 11. Separators are read with Single(), so an ungenerated group throws
        /// here. Column order is 257 to 288, 225 to 256, 129 to 192, 1 to 64, 65 to 128, 193 to
        /// 224, 289 to 320, then the later blocks.
        /// </summary>
        protected ScrollViewer GenerateDkoContent64_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Control Display

            // ScrollViewer
            ScrollViewer ScrollViewer = new ScrollViewer();
            SetMainScroll(ScrollViewer);

            // Canvas
            // 64 - 16
            // with: 2400
            // Height: 4240
            Canvas Canvas = new Canvas();
            // Each call appends a new canvas to the inherited DkoCanvas list rather than replacing
            // an earlier one.
            DkoCanvas.Add(Canvas);
            Canvas.Width = 1200 * 2;
            // 64 rows at 65 pixels need 65 * 64 = 4160, and the label strip and spacer add 50 +
            // 30, giving 4240.
            Canvas.Height = 65 * 4 * 16 + 50 + 30; // Matches + Labels + Spacer

            #region TargetLabels
            // 0: B 2b
            CreateDkoSeparator(Canvas, "B2b", 0 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 2) + (32 * 6) + 1).Single().Target);
            // 1: B 2a
            CreateDkoSeparator(Canvas, "B2a", 1 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 2) + (32 * 5) + 1).Single().Target);
            // 2: B 1
            CreateDkoSeparator(Canvas, "B1", 2 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 2) + (32 * 2) + 1).Single().Target);
            // 3: Fin
            CreateDkoSeparator(Canvas, Session.GetString("ST0000237"), 3 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);
            // 4: A 1
            CreateDkoSeparator(Canvas, "A1", 4 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 2) + 1).Single().Target);
            // 5: A 2a
            CreateDkoSeparator(Canvas, "A2", 5 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 6) + 1).Single().Target);
            // 6: A 2
            CreateDkoSeparator(Canvas, Session.GetString("ST0000007"), 6 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 9) + 1).Single().Target);
            // 7: A 3
            CreateDkoSeparator(Canvas, Session.GetString("ST0000006"), 7 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 10) + 1).Single().Target);
            // 8: A 4
            CreateDkoSeparator(Canvas, Session.GetString("ST0000005"), 8 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 10) + 17).Single().Target);
            // 9: A 5
            CreateDkoSeparator(Canvas, Session.GetString("ST0000003"), 9 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 10) + 25).Single().Target);
            // 10: A 6
            CreateDkoSeparator(Canvas, Session.GetString("ST0000002"), 10 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 10) + 29).Single().Target);
            // 11: A 7
            CreateDkoSeparator(Canvas, Session.GetString("ST0000001"), 11 * 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == (32 * 10) + 31).Single().Target);
            #endregion

            // LeftStart is column 3 (3 * 200 + 11 = 611). Rows start 30 pixels down, below the
            // labels.
            long LeftStart = 6 * 100 + 11;
            long CurrentTop = 30; // Spacer

            #region Display Left Site
            // Final
            List<MatchInfo> DkoMatchInfo = GetMatchInfos(Context, Tournament);
            long Left = LeftStart;
            MatchDisplayDko MatchDisplay;
            // First-round matches 1 to 64 fill column 3 at 65-pixel steps, so the last sits at 30
            // + 63 * 65 = 4125.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 64).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayDko();
                SetDkoControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 65;
            }
            #endregion

            #region A1
            // Matches 65 to 128 use the same tops as the first round, so match 64 + k sits level
            // with match k, whose winner it takes.
            Left = 8 * 100 + 11;
            CurrentTop = 30;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= (64 * 1) + 1 && a.MatchNumber <= 64 * 2).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplayA1 = new MatchDisplayDko();
                SetDkoControl(Canvas, MatchDisplayA1, MatchInfo, Left, CurrentTop);

                CurrentTop += 65;
            }
            #endregion

            #region B1
            // Matches 129 to 192 go in column 2, again at one row per 65 pixels.
            Left = 4 * 100 + 11;
            CurrentTop = 30;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= (64 * 2) + 1 && a.MatchNumber <= 64 * 3).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplayDko MatchDisplayB1 = new MatchDisplayDko();
                SetDkoControl(Canvas, MatchDisplayB1, MatchInfo, Left, CurrentTop);

                CurrentTop += 65;
            }
            #endregion

            #region A2
            // Matches 193 to 224 go in column 5. A top of 63 and steps of 130 centre each match
            // between its two feeders: rows 30 and 95 give about 62.5.
            Left = 10 * 100 + 11;
            CurrentTop = 63;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 6) + 1) && a.MatchNumber <= (32 * 7)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                // Finds the match that takes this one's loser, meaning a feeder slot pointing here
                // with its winner flag false. SingleOrDefault returns null when none does and
                // throws if two do. With the generator's numbering, only matches 193 to 224 have
                // such a match, in the 257 to 288 block.
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                // The extra arguments pass the number of the match that receives the loser, or
                // null when there is none.
                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 130;
            }
            #endregion

            #region B2 a
            // Matches 225 to 256 go in column 1, centred between consecutive pairs from 129 to
            // 192. The lookup below finds no loser destination for these.
            Left = 2 * 100 + 11;
            CurrentTop = 63;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 7) + 1) && a.MatchNumber <= (32 * 8)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 130;
            }
            #endregion

            #region A2_a
            // Matches 257 to 288 go in column 0, the leftmost, at the same 130-pixel spacing.
            Left = 11;
            CurrentTop = 63;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 8) + 1) && a.MatchNumber <= (32 * 9)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 130;
            }
            #endregion

            #region B2_b
            // Matches 289 to 320 go in column 6. They have one feeder each, but keep the 130-pixel
            // rhythm.
            Left = 12 * 100 + 11;
            CurrentTop = 63;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 9) + 1) && a.MatchNumber <= (32 * 10)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 130;
            }
            #endregion

            #region A3
            // Matches 321 to 336 go in column 7. A top of 128 is the midpoint of feeder rows 63
            // and 193, and the spacing doubles to 260.
            Left = 14 * 100 + 11;
            CurrentTop = 128;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 1) && a.MatchNumber <= ((32 * 10) + 16)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 2 * 130;
            }
            #endregion

            #region B3a
            // Matches 337 to 344: 258 is the midpoint of 128 and 388, and the spacing doubles
            // again to 520.
            Left = 16 * 100 + 11;
            CurrentTop = 128 + 130;
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 17) && a.MatchNumber <= ((32 * 10) + 24)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 4 * 130;
            }
            #endregion

            #region A4
            // Matches 345 to 348: 128 + 3 * 130 = 518, the midpoint of 258 and 778, with 1040
            // between rows.
            Left = 18 * 100 + 11;
            CurrentTop = 128 + (3 * 130);
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 25) && a.MatchNumber <= ((32 * 10) + 28)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 8 * 130;
            }
            #endregion

            #region B4
            // Matches 349 and 350: 1038 is the midpoint of 518 and 1558, with 2080 between rows.
            Left = 20 * 100 + 11;
            CurrentTop = 128 + (7 * 130);
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 29) && a.MatchNumber <= ((32 * 10) + 30)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
                CurrentTop += 16 * 130;
            }
            #endregion

            #region Finale
            // Match 351 at 128 + 15 * 130 = 2078, the midpoint of 1038 and 3118.
            Left = 22 * 100 + 11;
            CurrentTop = 128 + (15 * 130);
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber == ((32 * 10) + 31)).OrderBy(a => a.MatchNumber).ToList())
            {
                // Find the Match which goes into this one
                MatchDisplayDko Dko = new MatchDisplayDko();
                MatchInfo FromOtherMatch = DkoMatchInfo.Where(a => (a.PlayerTwoFromMatchID == MatchInfo.MatchID && a.PlayerTwoWinner == false) || (a.PlayerOneFromMatchID == MatchInfo.MatchID && a.PlayerOneWinner == false)).SingleOrDefault();

                SetDkoControl(Canvas, Dko, MatchInfo, Left, CurrentTop, true, FromOtherMatch == null ? null : FromOtherMatch.MatchNumber);
            }
            #endregion

            ScrollViewer.Content = Canvas;

            return ScrollViewer;
        }

        /// <summary>
        /// Awards points by match number only. The loser's points grow with the block where the
        /// loss happens, and only the final also pays the winner.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            int MatchNumber = Match.MatchNumber;

            // Both outputs start at 0. Matches 1 to 128 and 193 to 224, whose losers move on to
            // another match, and any number above 351 award nothing.
            LooserPoints = 0;
            WinnerPoints = 0;

            // 32 * 4 + 1 = 129 to 64 * 3 = 192: a loser here gets 1.
            if (MatchNumber >= (32 * 4) + 1 && MatchNumber <= 64 * 3) // Gruppe 1, 1/2 Gruppe 2
            {
                LooserPoints = 1;
            }
            else if (MatchNumber >= (32 * 7) + 1 && MatchNumber <= 32 * 8) // 1/4 Gruppe 2, 1/2 A2
            {
                // Matches 225 to 256.
                LooserPoints = 2; 
            }
            else if (MatchNumber >= 32 * 8 + 1 && MatchNumber <= (32 * 9)) // A2
            {
                // Matches 257 to 288, the Draw block.
                LooserPoints = 4; // 1/4 A3, 1/4 B2, 1/2 A3, 1/2 B2
            }
            else if (MatchNumber >= (32 * 9) + 1 && MatchNumber <= (32 * 10)) // A3
            {
                // Matches 289 to 320, the single-feeder block. For example, match 300 gives 7 to
                // the loser and 0 to the winner.
                LooserPoints = 7; // 1/8 A4, 1/8 B3a, 1/4 A4, 1/4 B3a
            }
            else if (MatchNumber >= (32 * 10) + 1 && MatchNumber <= (32 * 10) + 16) // A4
            {
                // Matches 321 to 336.
                LooserPoints = 10; // 1/16 A5, 1/16 B4, 1/8 A5, 1/8 B4
            }
            else if (MatchNumber >= ((32 * 10) + 17) && MatchNumber <= (32 * 10) + 24) // A5
            {
                // Matches 337 to 344.
                LooserPoints = 14; // 1/32 A6a, 1/32 A6b, 1/16 A6a, 1/16 A6b
            }
            else if (MatchNumber >= (32 * 10) + 25 && MatchNumber <= (32 * 10) + 28) // A6a, A6b
            {
                // Matches 345 to 348.
                LooserPoints = 19; // 1/32 A7, 1/32 B5a
            }
            else if (MatchNumber >= (32 * 10) + 29 && MatchNumber <= (32 * 10) + 30) // A7, B5a
            {
                // Matches 349 and 350.
                LooserPoints = 25; // 1/32 B5b, 1/32 A8
            }
            else if (MatchNumber == (32 * 10) + 31) // Finale
            {
                // Match 351 is the only case where WinnerPoints is nonzero.
                LooserPoints = 32;
                WinnerPoints = 40;
            }
        }

        /// <summary>
        /// Shows the same blocks as one column of 33-pixel rows, with a labelled separator before
        /// each block, in match-number order rather than bracket position.
        /// </summary>
        protected ScrollViewer GenerateMatchesContent64_16(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // Control Display

            // ScrollViewer
            ScrollViewer ScrollViewer = new ScrollViewer();
            SetMainScroll(ScrollViewer);

            // Canvas
            // 64 - 16
            Canvas Canvas = new Canvas();
            // The inherited ListCanvas field now refers to this canvas, replacing any earlier one.
            ListCanvas = Canvas;

            List<MatchInfo> DkoMatchInfo = GetMatchInfos(Context, Tournament);

            // Calculate Canvas width and height
            Canvas.Width = 620;
            // The count covers all match infos of the tournament, not only this group. With 351
            // matches the height is 351 * 33 + 196 = 11779, enough for the final row at 11711.
            Canvas.Height = (DkoMatchInfo.Count * 33) + 196;

            // Labels
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000237")), 0, 32 * 2); // Finale
            // Each separator sits at the previous one plus rows * 33 + 14, and the last argument
            // is that block's row count. For example, 0 + 64 * 33 + 14 = 2126, and 2126 + 2126 =
            // 4252.
            CreateListSeparator(Canvas, "A\n1", 2126, 32 * 2); // A1
            CreateListSeparator(Canvas, "B\n1", 4252, 32 * 2); // B1
            // The 32-row blocks add 32 * 33 + 14 = 1070 each, giving 7448, 8518 and 9588.
            CreateListSeparator(Canvas, "A\n2", 6378, 16 * 2); // A2
            CreateListSeparator(Canvas, "B\n2\na", 7448, 16 * 2); // B2
            CreateListSeparator(Canvas, "B\n2\nb", 8518, 16 * 2); // B2
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000234")), 9588, 16 * 2);
            // The 16-row block gives 10658 + 16 * 33 + 14 = 11200. The later blocks add 278, 146
            // and 80, reaching 11478, 11624 and 11704.
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000233")), 10658, 8 * 2);
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000232")), 11200, 4 * 2);
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000231")), 11478, 2 * 2);
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000230")), 11624, 1 * 2);
            CreateListSeparator(Canvas, Translate2Vertical(Session.GetString("ST0000229")), 11704, 1);

            #region Display Round 1
            // Group 1
            long Left = 25;
            // Rows in every block start 7 pixels below their separator, so the first block starts
            // at 0 + 7.
            long CurrentTop = 7;

            MatchDisplayList MatchDisplay;
            // Matches 1 to 64, from top 7 to 7 + 63 * 33 = 2086.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 32 * 2).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // A1
            CurrentTop = 2133;
            // Matches 65 to 128 start at 2126 + 7.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 2) + 1) && a.MatchNumber <= 32 * 4).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // B1
            CurrentTop = 4259;
            // Matches 129 to 192 start at 4252 + 7.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 4) + 1) && a.MatchNumber <= 32 * 6).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }
            #endregion

            #region Display Round 2
            // A2
            CurrentTop = 6385;
            // Matches 193 to 224, labelled A 2.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 6) + 1) && a.MatchNumber <= 32 * 7).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // B2 a
            CurrentTop = 7455;
            // Matches 225 to 256, under the "B 2 a" separator.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 7) + 1) && a.MatchNumber <= 32 * 8).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // B2 b
            CurrentTop = 8525;
            // Matches 257 to 288, under the "B 2 b" separator.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 8) + 1) && a.MatchNumber <= 32 * 9).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }
            #endregion

            #region Round Three
            // Group 6
            CurrentTop = 9595;
            // Matches 289 to 320, the 32-row block at 9588.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 9) + 1) && a.MatchNumber <= 32 * 10).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // Group 7
            CurrentTop = 10665;
            // Matches 321 to 336.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 1) && a.MatchNumber <= (32 * 10) + 16).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }
            #endregion

            #region Round Four
            // Group 7a
            CurrentTop = 11207;
            // Matches 337 to 344, starting at 11200 + 7.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 17) && a.MatchNumber <= (32 * 10) + 24).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // Group 8
            CurrentTop = 11485;
            // Matches 345 to 348.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 25) && a.MatchNumber <= (32 * 10) + 28).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            } 
            #endregion

            // Group 9
            CurrentTop = 11631;
            // Matches 349 and 350.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber >= ((32 * 10) + 29) && a.MatchNumber <= (32 * 10) + 30).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
                CurrentTop += 33;
            }

            // Final
            CurrentTop = 11711;
            // Only match 351, one row at 11704 + 7.
            foreach (MatchInfo MatchInfo in DkoMatchInfo.Where(a => a.GroupNumber == Group && a.MatchNumber == (32 * 10) + 31).OrderBy(a => a.MatchNumber).ToList())
            {
                MatchDisplay = new MatchDisplayList();
                SetListControl(Canvas, MatchDisplay, MatchInfo, Left, CurrentTop);
            }

            ScrollViewer.Content = Canvas;

            return ScrollViewer;
        }
    }
}
