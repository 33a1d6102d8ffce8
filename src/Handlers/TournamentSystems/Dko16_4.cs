/*
 * Builds a fixed 29-match bracket for up to sixteen seeded players, in which losers of the early
 * rounds drop into a second path, and draws it in two ways. StartTournament calls
 * GenerateMatchesDko16_4 once for group 1. That method appends the matches in blocks, links each
 * later match to the earlier matches feeding its two slots, and queues every row on the data
 * context. GetUI then builds four tabs. The bracket tab is a canvas of columns, and the list tab
 * stacks rows by match number. Both views, and the point table in GetPoints, rely on the same
 * hard-coded match numbers 1 to 29.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers.TournamentSystems
{
    /// <summary>
    /// Everything here depends on the group holding exactly the 29 matches this class generates.
    /// Changing how many matches a block has means updating the generator's lookups, both layouts
    /// and GetPoints together.
    /// </summary>
    class Dko16_4 : BaseTournamentSystem
    {
        public Dko16_4()
        {
            // Sixteen fits the seed tables in the generator: eight first-round matches with two
            // seeds each.
            this.MaxPlayers = 16;
            this.FinalGroup = 4;
        }

        /// <summary>
        /// Generation runs before Started is set. If a Single() lookup inside generation throws,
        /// the tournament stays unstarted.
        /// </summary>
        public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
        {
            this.GenerateMatchesDko16_4(Context, Tournament, 1);
            Tournament.Started = true;
        }

        /// <summary>
        /// Returns the tabs in the order bracket, match list, results, info. Each Tag holds a
        /// refresh command string for the tab's content.
        /// </summary>
        public override System.Collections.Generic.List<System.Windows.Controls.TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
        {
            System.Collections.Generic.List<System.Windows.Controls.TabItem> Uis = new System.Collections.Generic.List<System.Windows.Controls.TabItem>();
            System.Windows.Controls.TabItem DkoUi = new System.Windows.Controls.TabItem();
            System.Windows.Controls.TabItem MatchesUi = new System.Windows.Controls.TabItem();
            System.Windows.Controls.TabItem ResultsUi = new System.Windows.Controls.TabItem();
            System.Windows.Controls.TabItem InfoUi = new System.Windows.Controls.TabItem();

            // GenerateDkoContent16_4 adds its canvas to DkoCanvas, and the Tag "RefreshDko(0)"
            // below refers to the first entry of that list.
            DkoUi.Content = this.GenerateDkoContent16_4(Context, Tournament, 1);
            MatchesUi.Content = this.GenerateMatchesContent16_4(Context, Tournament, 1);
            ResultsUi.Content = this.GenerateResultsContent();
            InfoUi.Content = this.GenerateInfoContent();

            DkoUi.Header = PoolTournament2.Classes.Session.GetString("ST0000236");
            MatchesUi.Header = PoolTournament2.Classes.Session.GetString("ST0000225");
            ResultsUi.Header = PoolTournament2.Classes.Session.GetString("ST0000226");
            InfoUi.Header = PoolTournament2.Classes.Session.GetString("ST0000227");

            DkoUi.Tag = "RefreshDko(0)";
            MatchesUi.Tag = "RefreshList";
            // The index is computed after GenerateResultsContent has run, so ResultCanvas.Count
            // reflects that call.
            ResultsUi.Tag = "RefreshResults(" + (this.ResultCanvas.Count - 1).ToString() + ")";
            InfoUi.Tag = "RefreshInfo";

            Uis.Add(DkoUi);
            Uis.Add(MatchesUi);
            Uis.Add(ResultsUi);
            Uis.Add(InfoUi);

            return Uis;
        }

        /// <summary>
        /// Each block numbers its matches from the group's current count, but the feeder lookups
        /// use absolute numbers. The group must therefore be empty on entry. With an empty group,
        /// the blocks get 1-8, 9-12, 13-16, 17-20, 21-22, 23-24, 25-26, 27-28 and 29. A Winner flag
        /// of true makes that slot take the feeder's winner. A flag of false makes it take the
        /// feeder's loser, which is also how the bracket view finds where a loser goes.
        /// </summary>
        public void GenerateMatchesDko16_4(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            // The pairs are 1-16, 9-8, 5-12, 13-4, 3-14, 11-6, 7-10 and 15-2, so each pair of
            // seeds sums to 17. Adjacent matches meet again in the next block.
            int[] Round1PlayerOne = { 1, 9, 5, 13, 3, 11, 7, 15 };
            int[] Round1PlayerTwo = { 16, 8, 12, 4, 14, 6, 10, 2 };

            // Single() throws unless exactly one status has code "W". Every generated match starts
            // with that status.
            Status W_Status = Context.Statuses.Where(a => a.Code == "W").Single();

            Data.Match TempHelper;
            int MatchCount;

            #region B2b
            // With an empty group MatchCount is 0, so these eight matches become 1 to 8.
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 8; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // When GetPlayer yields null for a seed, for example with fewer than sixteen
                // entrants, that slot is flagged as missing instead.
                TempHelper.PlayerOne = GetPlayer(Context, Tournament, Round1PlayerOne[i - 1]);
                TempHelper.PlayerTwo = GetPlayer(Context, Tournament, Round1PlayerTwo[i - 1]);

                if (TempHelper.PlayerOne == null)
                    TempHelper.PlayerOneMissing = true;
                if (TempHelper.PlayerTwo == null)
                    TempHelper.PlayerTwoMissing = true;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }

            #endregion

            #region B2a

            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // For i = 1 this takes the winners of matches 1 and 2 into match 9, and so on up
                // to winners of 7 and 8 into match 12.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) - 1 && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = true;
                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }

            #endregion

            #region B1b

            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // Same feeders as the previous block, but with both flags false: match 13 gets the
                // losers of 1 and 2, and match 16 the losers of 7 and 8.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) - 1 && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = false;
                TempHelper.PlayerTwoWinner = false;
                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }

            #endregion

            #region B1a

            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 4; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // TempHelper is captured by the lambda, but Single() runs at once, so it sees the
                // new match's number. Match 17 pairs the winner of 13 with the loser of 29 - 17 =
                // 12, and match 20 pairs the winner of 16 with the loser of 9. The losers enter in
                // reverse order.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (TempHelper.MatchNumber - 4) && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (29 - TempHelper.MatchNumber) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = false;

                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }

            #endregion

            #region 3rdPlace
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 2; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // For i = 1 this gives match 21 as the winner of 9 against the winner of 10. For i
                // = 2 it gives match 22 as the winner of 11 against the winner of 12.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2 + 7) && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2 + 8) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = true;
                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }
            #endregion

            #region SemiFinal

            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 2; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // Match 23 takes the winners of 17 and 18, and match 24 the winners of 19 and 20.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2 + 15) && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i * 2 + 16) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = true;

                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }


            #region Nogo
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 2; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // Match 25 pairs the winner of 23 with the loser of 47 - 25 = 22. Match 26 pairs
                // the winner of 24 with the loser of 21, again crossing the dropped players.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (TempHelper.MatchNumber - 2) && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (47 - TempHelper.MatchNumber) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = false;

                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }


            #endregion
            #endregion

            #region Final
            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 2; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // Match 27 gets only the winner of 21 and match 28 only the winner of 22. The
                // second slot of each has no feeder match.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (i + 20) && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = null;
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = true;

                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }

            MatchCount = Tournament.Matches.Where(a => a.Group == Group).Count();
            for (int i = 1; i <= 1; i++)
            {
                TempHelper = new Data.Match();

                TempHelper.MatchNumber = MatchCount + i;
                TempHelper.Status = W_Status;
                TempHelper.Group = Group;
                // The last match, 29, takes the winners of 27 and 28.
                TempHelper.PlayerOneFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (27) && a.Group == Group).Single();
                TempHelper.PlayerTwoFromMatch = Tournament.Matches.Where(a => a.MatchNumber == (28) && a.Group == Group).Single();
                TempHelper.PlayerOneWinner = true;
                TempHelper.PlayerTwoWinner = true;

                TempHelper.PlayerOneMissing = false;
                TempHelper.PlayerTwoMissing = false;

                Tournament.Matches.Add(TempHelper);

                TempHelper = null;
            }
            #endregion

            // The loop is not filtered by group, so every match in the tournament's collection is
            // reset, linked to the tournament and queued for insertion.
            foreach (Data.Match CurrMatch in Tournament.Matches)
            {
                CurrMatch.PlayerOneResult = 0;
                CurrMatch.PlayerTwoResult = 0;
                CurrMatch.Table = null;
                CurrMatch.Target = 0;
                CurrMatch.Tournament = Tournament;

                // Only first-round matches keep the missing flags derived from the seeds. All
                // later slots are filled from feeder matches and are cleared.
                if (CurrMatch.MatchNumber > 8)
                {
                    CurrMatch.PlayerOneMissing = false;
                    CurrMatch.PlayerTwoMissing = false;
                }

                // Draw is set only on matches 25 and 26, and DrawTarget only on 27 and 28. Every
                // other match gets false for both.
                if (CurrMatch.MatchNumber >= 25 && CurrMatch.MatchNumber <= 26)
                    CurrMatch.Draw = true;
                else
                    CurrMatch.Draw = false;

                if (CurrMatch.MatchNumber >= 27 && CurrMatch.MatchNumber <= 28)
                    CurrMatch.DrawTarget = true;
                else
                    CurrMatch.DrawTarget = false;

                // LINQ to SQL only queues the row here. It is written when SubmitChanges is called
                // on this context.
                Context.Matches.InsertOnSubmit(CurrMatch);
            }

            // Runs after every row is queued and linked, so FinishMatches sees the whole bracket.
            this.FinishMatches(Context, Tournament, Group);
        }

        /// <summary>
        /// Draws the bracket on a 2000 by 560 canvas of nine columns, each 200 wide. PositionY is
        /// the horizontal offset of a column (its separator x plus 11), and CurrNumber is the
        /// vertical offset of each match box. Losers' columns sit left of the first round, and
        /// winners' columns sit to the right.
        /// </summary>
        protected System.Windows.Controls.ScrollViewer GenerateDkoContent16_4(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            System.Windows.Controls.ScrollViewer DisplayScreen = new System.Windows.Controls.ScrollViewer();
            this.SetMainScroll(DisplayScreen);

            System.Windows.Controls.Canvas DisplayCanvas = new System.Windows.Controls.Canvas();
            // Registered in DkoCanvas so later refresh commands can find the canvas by index.
            this.DkoCanvas.Add(DisplayCanvas);
            DisplayCanvas.Width = 2000;
            DisplayCanvas.Height = 560;

            // Liste zum Filtern erstellen, da das "List"-Objekt immer voll geladen wird, wenn man direkt auf "Tournament.Matches" filtert
            System.Collections.Generic.List<PoolTournament2.Classes.Objects.MatchInfo> FilterList = this.GetMatchInfos(Context, Tournament, -1);


            // Each separator shows the Target of a match drawn in that column. For example, the
            // column at x 0 holds matches 25 and 26, which are drawn at x 11.
            this.CreateDkoSeparator(DisplayCanvas, "B2b", 0, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 25).Single().Target);
            this.CreateDkoSeparator(DisplayCanvas, "B2a", 200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 23).Single().Target);

            this.CreateDkoSeparator(DisplayCanvas, "B1b", 400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 17).Single().Target);
            this.CreateDkoSeparator(DisplayCanvas, "B1a", 600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 13).Single().Target);

            this.CreateDkoSeparator(DisplayCanvas, PoolTournament2.Classes.Session.GetString("ST0000237"), 800, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 1).Single().Target);

            this.CreateDkoSeparator(DisplayCanvas, "A1", 1000, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 9).Single().Target);
            this.CreateDkoSeparator(DisplayCanvas, "A2", 1200, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 21).Single().Target);

            this.CreateDkoSeparator(DisplayCanvas, PoolTournament2.Classes.Session.GetString("ST0000002"), 1400, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 27).Single().Target);
            this.CreateDkoSeparator(DisplayCanvas, PoolTournament2.Classes.Session.GetString("ST0000001"), 1600, Tournament.Matches.Where(a => a.Group == Group && a.MatchNumber == 29).Single().Target);

            // The first round sits in the centre column at x 811. Its eight boxes start at y 30
            // and step 65: 30, 95 and so on up to 485, which fits the 560 height.
            Int64 PositionY = 811;
            Int64 CurrNumber = 30;

            #region B2b

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 8).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 65;
            }

            #endregion

            #region B2a

            // Each of 9 to 12 sits midway between its two feeders. Matches 1 and 2 are at y 30 and
            // 95, so match 9 goes at 63, and a step of 130 keeps that alignment (193, 323, 453).
            PositionY = 1011;
            CurrNumber = 63;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 9 && a.MatchNumber <= 12).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                // The last argument is the number of the match that takes this match's loser. It
                // is found by searching for a slot fed by this match with its Winner flag false.
                // Match 9 yields 20. When no such match exists the result is null. SingleOrDefault
                // throws if two matches take the same loser.
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 130;
            }

            #endregion

            #region B1b

            // Matches 13 to 16 go in the column at x 611, level with the first-round pairs that
            // feed them.
            PositionY = 611;
            CurrNumber = 63;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 13 && a.MatchNumber <= 16).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 130;
            }

            #endregion

            #region B1a

            // Matches 17 to 20 go one column further left, at x 411, on the same four heights.
            PositionY = 411;
            CurrNumber = 63;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 20).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 130;
            }

            #endregion

            #region 3rdPlace

            // Two-match columns start at 128, midway between 63 and 193, and step 260 to 388,
            // midway between 323 and 453.
            PositionY = 1211;
            CurrNumber = 128;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 21 && a.MatchNumber <= 22).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 260;
            }

            #endregion

            #region SemiFinal

            // Matches 23 and 24 go in the column at x 211.
            PositionY = 211;
            CurrNumber = 128;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 23 && a.MatchNumber <= 24).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 260;
            }

            #endregion

            #region SemiFinal

            // Matches 25 and 26 form the leftmost column at x 11, under the separator at x 0.
            PositionY = 11;
            CurrNumber = 128;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 26).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 260;
            }


            #endregion

            #region NoGo

            // Matches 27 and 28 go at x 1411, right of the 21-22 column that feeds them.
            PositionY = 1411;
            CurrNumber = 128;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 27 && a.MatchNumber <= 28).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
                CurrNumber = CurrNumber + 260;
            }

            #endregion

            #region Final

            // The final goes at y 258, midway between matches 27 and 28 at 128 and 388.
            PositionY = 1611;
            CurrNumber = 258;

            foreach (Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber == 29).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayDko TempDisplay = new PoolTournament2.Controls.MatchDisplayDko();
                this.SetDkoControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber, true, FilterList.SingleOrDefault(a => (a.PlayerTwoFromMatchID == CurrMatch.MatchID && !a.PlayerTwoWinner) || (a.PlayerOneFromMatchID == CurrMatch.MatchID && !a.PlayerOneWinner))?.MatchNumber);
            }

            #endregion

            DisplayScreen.Content = DisplayCanvas;

            return DisplayScreen;
        }


        #region Helper
        /// <summary>
        /// Only the loser gets points, except in the final. The band is chosen from the match
        /// number alone, so it relies on the fixed numbering from the generator.
        /// </summary>
        protected override void GetPoints(PoolTournamentDataContext Context, Data.Match Match, ref int LooserPoints, ref int WinnerPoints)
        {
            // Examples: the loser of match 15 gets 7, and the loser of match 27 gets 25. In match
            // 29 the loser gets 32 and the winner 40. Matches 1 to 12, 21 and 22 leave both values
            // at 0.
            int Number = Match.MatchNumber;

            WinnerPoints = 0;
            LooserPoints = 0;

            // Achte Platz
            if (Number >= 13 && Number <= 16)
                LooserPoints = 7;

            // Fuenfte Platz
            else if (Number >= 17 && Number <= 20)
                LooserPoints = 10;

            // Dritter Platz
            else if (Number >= 23 && Number <= 24)
                LooserPoints = 14;

            // Zweiter Platz
            else if (Number >= 25 && Number <= 26)
                LooserPoints = 19;

            // NoGo
            else if (Number >= 27 && Number <= 28)
                LooserPoints = 25;

            // Erster Platz
            else if (Number == 29)
            {
                LooserPoints = 32;
                WinnerPoints = 40;
            }

        }
        #endregion

        /// <summary>
        /// Lays out the group's matches as rows on a 620-wide canvas in match-number order, with a
        /// labelled separator before each block. PositionY is a fixed horizontal offset, and
        /// CurrNumber is each row's vertical offset.
        /// </summary>
        protected System.Windows.Controls.ScrollViewer GenerateMatchesContent16_4(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            System.Windows.Controls.ScrollViewer DisplayScreen = new System.Windows.Controls.ScrollViewer();
            this.SetMainScroll(DisplayScreen);

            System.Windows.Controls.Canvas DisplayCanvas = new System.Windows.Controls.Canvas();
            // Replaces whatever canvas ListCanvas held before, so only the most recent list view
            // is tracked.
            this.ListCanvas = DisplayCanvas;

            // Liste zum Filtern erstellen, da das "List"-Objekt immer voll geladen wird, wenn man direkt auf "Tournament.Matches" filtert
            System.Collections.Generic.List<PoolTournament2.Classes.Objects.MatchInfo> FilterList = this.GetMatchInfos(Context, Tournament, Group);


            DisplayCanvas.Width = 620;
            // Each row takes 33 pixels, plus 140 spare. For 29 matches this gives 33 * 29 + 140 =
            // 1097.
            DisplayCanvas.Height = 33 * FilterList.Count + 140;

            // The second number is a block's top, and the third is its row count. Each block is
            // count * 33 + 14 tall, so eight rows end at 278, and four rows add 146 to reach 424.
            // The labels agree with the bracket view's columns, for example B1a over matches 13 to
            // 16.
            this.CreateListSeparator(DisplayCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000237")), 0, 8);
            this.CreateListSeparator(DisplayCanvas, "A\n1", 139*2, 4);
            this.CreateListSeparator(DisplayCanvas, "B\n1\na", 212*2, 4);
            this.CreateListSeparator(DisplayCanvas, "B\n1\nb", 285*2, 4);
            this.CreateListSeparator(DisplayCanvas, "A\n2", 358*2, 2);
            this.CreateListSeparator(DisplayCanvas, "B\n2\na", 398*2, 2);
            this.CreateListSeparator(DisplayCanvas, "B\n2\nb", 438*2, 2);
            this.CreateListSeparator(DisplayCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000230")), 478*2, 2);
            this.CreateListSeparator(DisplayCanvas, Translate2Vertical(PoolTournament2.Classes.Session.GetString("ST0000229")), 518*2, 1);


            // Rows start 7 pixels below their block's separator and step 33.
            Int64 PositionY = 25;
            Int32 CurrNumber = 7;

            #region Spiel 1 bis 8


            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => (a.GroupNumber == Group && a.MatchNumber >= 1 && a.MatchNumber <= 8)).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 9 bis 12

            // 285 is the separator at 278 plus the 7-pixel offset.
            CurrNumber = 285;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => (a.GroupNumber == Group && a.MatchNumber >= 9 && a.MatchNumber <= 12)).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 13 bis 16

            // 431 is 424 plus 7, matching the separator above matches 13 to 16.
            CurrNumber = 431;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 13 && a.MatchNumber <= 16).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 17 bis 20

            // 577 is 570 plus 7, under the separator for matches 17 to 20.
            CurrNumber = 577;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 17 && a.MatchNumber <= 20).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 21 bis 22

            // Two-row blocks begin here: 723 is 716 plus 7, and each such block is 2 * 33 + 14 =
            // 80 tall.
            CurrNumber = 723;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 21 && a.MatchNumber <= 22).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 23 bis 24

            // 803 is 796 plus 7, one 80-pixel block below the previous start.
            CurrNumber = 803;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 23 && a.MatchNumber <= 24).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 25 bis 26

            // 883 is 876 plus 7, under the separator for matches 25 and 26.
            CurrNumber = 883;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 25 && a.MatchNumber <= 26).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 27 bis 28

            // 963 is 956 plus 7, under the separator for matches 27 and 28.
            CurrNumber = 963;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber >= 27 && a.MatchNumber <= 28).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            #region Spiel 29 bis 29

            // 1043 is 1036 plus 7. The single final row ends at 1076, inside the 1097 canvas
            // height.
            CurrNumber = 1043;

            foreach (PoolTournament2.Classes.Objects.MatchInfo CurrMatch in FilterList.Where(a => a.GroupNumber == Group && a.MatchNumber == 29).OrderBy(a => a.MatchNumber).ToList())
            {
                PoolTournament2.Controls.MatchDisplayList TempDisplay = new PoolTournament2.Controls.MatchDisplayList();
                this.SetListControl(DisplayCanvas, TempDisplay, CurrMatch, PositionY, CurrNumber);
                CurrNumber = CurrNumber + 33;
            }

            #endregion

            DisplayScreen.Content = DisplayCanvas;
            return DisplayScreen;
        }
    }
}
