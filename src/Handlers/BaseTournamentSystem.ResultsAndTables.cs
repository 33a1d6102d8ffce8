/*
 * Records match outcomes as per-player result rows, rebuilds the tournament's canvases, and
 * generates round-robin schedules for players and teams. SetResult turns a finished match into
 * loser and winner Result rows, and EvaluateResult recomputes each row's match count and frame
 * totals from the tournament's matches. The winner branch of SetResult then renumbers places. Each
 * Refresh method opens its own data context, loads the tournament by TournamentID and passes it,
 * with a target canvas, to the matching builder. GenerateTables calls GenerateTable once per
 * group, and GenerateTable and GenerateTeamTable split entrants into groups, pair them with the
 * circle method and queue new rows with InsertOnSubmit until the caller submits the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PoolTournament2.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using PoolTournament2.Classes;
using PoolTournament2.Controls;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// Mérkőzés eredményének az elkönyvelése
        /// </summary>
        private void SetResult(PoolTournamentDataContext Context, Data.Match Match)
        {
            // A match with a missing player produces no Result rows.
            if (!Match.PlayerOneMissing && !Match.PlayerTwoMissing)
            {
                Int32 LooserPoints = 0, WinnerPoints = 0;

                // GetPoints fills both values by reference; if the loser's points stay at zero,
                // nothing is recorded, even when the winner would score.
                GetPoints(Context, Match, ref LooserPoints, ref WinnerPoints);

                if (LooserPoints > 0)
                {
                    Player P1, P2;
                    P1 = null;
                    P2 = null;

                    Tournament T = Context.Tournaments.Where(a => a.ID == TournamentID).Single();
                    Result R;

                    // Player one is the winner only with a strictly higher score and both scores
                    // set; a tie or a null score makes player two the winner, so 4-4 books player
                    // one as the loser.
                    if ((Match.PlayerOneResult > Match.PlayerTwoResult) && Match.PlayerOneResult.HasValue && Match.PlayerTwoResult.HasValue)
                    {
                        P1 = Match.PlayerOne;
                        P2 = Match.PlayerTwo;
                    }
                    else
                    {
                        P1 = Match.PlayerTwo;
                        P2 = Match.PlayerOne;
                    }

                    R = new Result();
                    R.Points = LooserPoints;
                    R.PlayerID = P2.ID.Value;
                    R.TournamentID = T.ID;

                    // Adding the row to T.Results lets the ranking loop below include it before
                    // the context is submitted.
                    T.Results.Add(R);

                    EvaluateResult(R, T);

                    Context.Results.InsertOnSubmit(R);

                    // The winner row and the place renumbering happen only when the winner gets
                    // points.
                    if (WinnerPoints > 0)
                    {
                        R = new Result();
                        R.Points = WinnerPoints;
                        R.PlayerID = P1.ID.Value;
                        R.TournamentID = T.ID;

                        T.Results.Add(R);

                        EvaluateResult(R, T);

                        // Places are renumbered 1..n over all results only on this branch. Sorting
                        // starts with each row's current Place, so points, ratio and match count
                        // only order rows that share a Place.
                        Int32 Place = 0;

                        foreach (Result r in T.Results.OrderBy(a => a.Place).ThenByDescending(a => a.Points).ThenByDescending(a => a.Ratio).ThenByDescending(a => a.Matches).ToList())
                        {
                            r.Place = ++Place;
                        }

                        Context.Results.InsertOnSubmit(R);
                    }
                }
            }
        }

        /// <summary>
        /// Results cella tartalom számolása
        /// </summary>
        private void EvaluateResult(Result Result, Tournament Tournament)
        {
            // Totals are rebuilt from zero on every call, so repeated calls overwrite the row
            // rather than add to it.
            Int32 Wins = 0;
            Int32 Loses = 0;
            Int32 Matches = 0;

            foreach (Data.Match M in Tournament.Matches.Where(a => a.PlayerOneID == Result.PlayerID ||
                a.PlayerTwoID == Result.PlayerID).ToList())
            {
                // Lifted comparisons with null are false, so matches with an unset score are
                // skipped, as are those with a missing player. For example, 5-3 and 2-5 give
                // Matches 2, Wins 7 and Loses 8.
                if (!M.PlayerOneMissing && !M.PlayerTwoMissing && M.PlayerOneResult >= 0 && M.PlayerTwoResult >= 0)
                {
                    Matches++;

                    // Wins and Loses sum frame scores from the player's side, not counts of won or
                    // lost matches.
                    if (M.PlayerOne.ID == Result.PlayerID)
                    {
                        Wins += M.PlayerOneResult.Value;
                        Loses += M.PlayerTwoResult.Value;
                    }
                    else
                    {
                        Wins += M.PlayerTwoResult.Value;
                        Loses += M.PlayerOneResult.Value;
                    }
                }
            }

            Result.Matches = Matches;
            Result.Wins = Wins;
            Result.Loses = Loses;
        }

        /// <summary>
        /// Eredményeket tartalamzó részek feltöltése
        /// </summary>
        public void RefreshResults(Int32 CanvasIndex)
        {
            CreateResults(ResultCanvas[CanvasIndex]);
        }

        public void RefreshGroupResults(Int32 CanvasIndex)
        {
            // Canvas indices start at 0 while group numbers start at 1, so canvas 0 shows group 1.
            CreateGroupResults(ResultCanvas[CanvasIndex], CanvasIndex + 1);
        }

        /// <summary>
        /// Meccslista részek feltöltése
        /// </summary>
        public void RefreshList()
        {
            // The context is disposed at the end of the block, so entities loaded here are not
            // reused by later calls.
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament T = Context.Tournaments.Where(a => a.ID == TournamentID).Single();

                // For a big tournament, the tab hosting ListCanvas gets a newly generated
                // ScrollViewer as its content; RefreshListControls still runs on ListCanvas
                // afterward.
                if (this is IBigTournament)
                {
                    TabItem E = ((ListCanvas.Parent as ScrollViewer).Parent as TabItem);
                    ScrollViewer C = (this as IBigTournament).GenerateMatchesContent(Context, T);

                    E.Content = C;
                }

                RefreshListControls(Context, T, ListCanvas);
            }
        }

        public void RefreshTeamList()
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament T = Context.Tournaments.Where(a => a.ID == TournamentID).Single();
                                
                RefreshTeamListControls(Context, T, ListCanvas);
            }
        }

        /// <summary>
        /// Körök részek feltöltése
        /// </summary>
        public void RefreshDko(Int32 CanvasIndex)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament T = Context.Tournaments.Where(a => a.ID == TournamentID).Single();

                RefreshDkoControls(Context, T, DkoCanvas[CanvasIndex]);
            }
        }

        /// <summary>
        /// Döntő futam feltöltése
        /// </summary>
        public void RefreshKo(Int32 CanvasIndex)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament T = Context.Tournaments.Where(a => a.ID == TournamentID).Single();

                // The generated final view is used only while the canvas holds no MatchDisplayDko;
                // once it does, the normal DKO rebuild runs instead.
                if (this is IBigTournament && !KoCanvas[CanvasIndex].Children.OfType<MatchDisplayDko>().Any())
                {
                    // Single throws when there is no final group or more than one, and a missing
                    // ScrollViewer or TabItem parent makes the cast chain throw; any such failure
                    // leaves the tab unchanged.
                    try
                    {
                        TabItem E = ((KoCanvas[CanvasIndex].Parent as ScrollViewer).Parent as TabItem);
                        TournamentGroup K = T.TournamentGroups.Where(a => a.FinalGroup == true).Single();
                        ScrollViewer C = (this as IBigTournament).GenerateFinalContent(Context, T, K);

                        E.Content = C;
                    }
                    catch { }
                    // This branch returns whether or not the content was replaced, so
                    // RefreshDkoControls is skipped here.
                    return;
                }

                RefreshDkoControls(Context, T, KoCanvas[CanvasIndex]);
            }
        }

        /// <summary>
        /// Nagytorna részbontás részeinek feltöltése, iniciálása
        /// </summary>
        public void RefreshBigTPart(Int32 CanvasIndex)
        {
            using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
            {
                Tournament T = Context.Tournaments.Where(a => a.ID == TournamentID).Single();

                RefreshPart(Context, T, DkoCanvas[CanvasIndex]);
            }
        }

        /// <summary>
        /// Információk feltöltése
        /// </summary>
        public void RefreshInfo()
        {
            // Clearing first keeps CreateInfo from adding a second copy of the info to the canvas.
            InfoCanvas.Children.Clear();
            CreateInfo(InfoCanvas);
        }

        protected void GenerateTables(PoolTournamentDataContext Context, Tournament Tournament, Int16 NumberOfGroups, Int16 MatchTarget, Status WaitStatus)
        {
            // With StartNumber 0 and no part, GenerateTable creates no TournamentGroup, so the
            // matches keep a null group and Group equals the plain group number.
            for (int i = 1; i <= NumberOfGroups; i++)
            {
                GenerateTable(Context, Tournament, NumberOfGroups, 0, i, WaitStatus, null, MatchTarget);
            }
        }

        protected void GenerateTable(PoolTournamentDataContext Context, Tournament Tournament, Int16 NumberOfGroups, Int16 StartNumber, Int32 GroupNumber, Status InitialStatus, TournamentPart GroupInPart, Int16 MatchTarget)
        {
            // Players arrive in draw order, which the modulo split in GenerateTable depends on.
            List<Player> Players = (from a in Context.Attendances join b in Context.Players on a.PlayerID equals b.ID
                                        where a.TournamentID == Tournament.ID orderby a.Draw select b).ToList();

            GenerateTable(Context, Tournament, NumberOfGroups, StartNumber, GroupNumber, InitialStatus, GroupInPart, MatchTarget, Players);
        }

        protected void GenerateTable(PoolTournamentDataContext Context, Tournament Tournament, Int16 NumberOfGroups, Int16 StartNumber, Int32 GroupNumber, Status InitialStatus, TournamentPart GroupInPart, Int16 MatchTarget, List<Player> Players)
        {
            TournamentGroup G = null;

            // A TournamentGroup is created only for a part. Its Number and the matches' Group are
            // offset by StartNumber so groups from different parts stay distinct.
            if (GroupInPart != null)
            {
                G = new TournamentGroup();
                G.Tournament = Tournament;
                G.FinalGroup = false;
                G.Name = Session.GetString("ST0000240") + " #" + (StartNumber + GroupNumber);
                G.Number = StartNumber + GroupNumber;
                G.TournamentPart = GroupInPart;
                G.TournamentPartID = GroupInPart.ID;

                Tournament.TournamentGroups.Add(G);
            }

            List<Player> Temp = new List<Player>();

            // The 1-based draw position i goes to the group equal to i modulo NumberOfGroups, with
            // the last group taking remainder 0. With 3 groups and 7 players, group 1 gets
            // positions 1, 4 and 7, group 2 gets 2 and 5, and group 3 gets 3 and 6.
            for (Int32 i = 1; i <= Players.Count; i++)
            {
                if (i % NumberOfGroups == (GroupNumber == NumberOfGroups ? 0 : GroupNumber))
                {
                    Temp.Add(Players[i - 1]);
                }
            }
            
            List<Player> P1 = new List<Player>();
            List<Player> P2 = new List<Player>();
            
            // P1 takes the front half and P2 the back half in reverse, with the middle entrant of
            // an odd count going only to P1. For A..E this gives P1 = A, B, C and P2 = E, D; for
            // A..D it gives P1 = A, B and P2 = D, C.
            for (Int32 i = 0; i < Temp.Count - i; i++)
            {
                P1.Add(Temp[i]);

                if (i != Temp.Count - i - 1)
                {
                    P2.Add(Temp[Temp.Count - i - 1]);
                }
            }

            // For an odd count, a null slot in P2 makes the entrant opposite it sit out that
            // round.
            if (P1.Count > P2.Count)
            {
                P2.Add(null);
            }

            // There are Count rounds for an odd count and Count - 1 for an even one: 5 entrants
            // play 5 rounds with one bye each, while 4 entrants play 3 rounds.
            for (Int32 j = 1; j <= Temp.Count - (Temp.Count % 2 != 0 ? 0 : 1); j++)
            {
                for (Int32 i = 1; i <= P2.Count; i++)
                {
                    if (P2[i - 1] != null && P1[i - 1] != null)
                    {
                        Data.Match M = new Data.Match();
                        M.Group = StartNumber + GroupNumber;
                        // Numbers run per round in blocks of P1.Count, so a bye leaves a gap; with
                        // 5 entrants, round 2 spans numbers 4 to 6 but uses only two of them.
                        M.MatchNumber = (j - 1) * P1.Count + i;
                        M.PlayerOne = P1[i - 1];
                        M.PlayerTwo = P2[i - 1];
                        M.PlayerOneMissing = false;
                        M.PlayerTwoMissing = false;
                        M.PlayerOneFromMatchID = null;
                        M.PlayerTwoFromMatchID = null;
                        M.PlayerOneResult = 0;
                        M.PlayerTwoResult = 0;
                        M.PlayerOneWinner = false;
                        M.PlayerTwoWinner = false;
                        M.Draw = false;
                        M.DrawTarget = false;
                        M.AccessCode = string.Empty;
                        M.Status = InitialStatus;
                        M.TableID = null;
                        M.Target = MatchTarget;
                        M.Tournament = Tournament;
                        M.TournamentGroup = G;

                        if (G != null)
                        {
                            G.Matches.Add(M);
                        }

                        Context.Matches.InsertOnSubmit(M);
                    }
                }

                // In the circle rotation, P1[0] stays fixed, P1[1] moves to the front of P2 and
                // P2's last entry moves to the end of P1. From A, B / D, C this yields A, C / B,
                // D, so 4 entrants meet every pair once over 3 rounds. With one or two entrants P2
                // has a single slot and P1[1] does not exist, so no rotation is done.
                if (P2.Count > 1)
                {
                    List<Player> Temp2 = new List<Player>();

                    Temp2.AddRange(P2);
                    P2.Clear();

                    P2.Add(P1[1]);

                    P2.AddRange(Temp2);

                    // Remove deletes the first equal element, which is the intended one because
                    // each entrant, and the single null, appears only once across the lists.
                    P1.Remove(P1[1]);

                    P1.Add(P2[P2.Count - 1]);

                    P2.Remove(P2[P2.Count - 1]);
                }
            }
        }

        protected void GenerateTeamTable(PoolTournamentDataContext Context, Tournament Tournament, Int16 NumberOfGroups, Int32 GroupNumber, Status InitialStatus, Int16 MatchTarget, Boolean InitialResults, Int32 MatchNumberStart)
        {
            List<TeamList> Temp = new List<TeamList>();
            
            foreach (TeamAttendance A in Tournament.TeamAttendances.OrderBy(a => a.Draw).ToList())
            {
                // Unlike GenerateTable, membership tests each team's Draw value rather than its
                // position, and with a single group every team is taken regardless of Draw.
                if ((A.Draw % NumberOfGroups == (GroupNumber == NumberOfGroups ? 0 : GroupNumber)) || NumberOfGroups == 1)
                {
                    Temp.Add(A.TeamList);
                }
            }

            List<TeamList> P1 = new List<TeamList>();
            List<TeamList> P2 = new List<TeamList>();

            for (Int32 i = 0; i < Temp.Count - i; i++)
            {
                P1.Add(Temp[i]);

                if (i != Temp.Count - i - 1)
                {
                    P2.Add(Temp[Temp.Count - i - 1]);
                }
            }

            if (P1.Count > P2.Count)
            {
                P2.Add(null);
            }

            for (Int32 j = 1; j <= Temp.Count - (Temp.Count % 2 != 0 ? 0 : 1); j++)
            {
                for (Int32 i = 1; i <= P2.Count; i++)
                {
                    if (P2[i - 1] != null && P1[i - 1] != null)
                    {
                        TeamMatch M = new TeamMatch();
                        M.Group = GroupNumber;
                        // Numbers are offset by MatchNumberStart, while Group is the plain group
                        // number with no StartNumber offset.
                        M.MatchNumber = MatchNumberStart + ((j - 1) * P1.Count + i);
                        M.TeamListOne = P1[i - 1];
                        M.TeamListTwo = P2[i - 1];
                        M.TeamListOneMissing = false;
                        M.TeamListTwoMissing = false;
                        M.TeamListOneFromMatchID = null;
                        M.TeamListTwoFromMatchID = null;
                        M.TeamListOneResult = 0;
                        M.TeamListTwoResult = 0;
                        M.TeamListOneWinner = false;
                        M.TeamListTwoWinner = false;
                        M.Draw = false;
                        M.DrawTarget = false;
                        M.AccessCode = string.Empty;
                        M.Status = InitialStatus;
                        M.TableID = null;
                        M.Target = MatchTarget;
                        M.Tournament = Tournament;

                        Tournament.TeamMatches.Add(M);
                        Context.TeamMatches.InsertOnSubmit(M);
                    }
                }

                if (P2.Count > 1)
                {
                    List<TeamList> Temp2 = new List<TeamList>();

                    Temp2.AddRange(P2);
                    P2.Clear();

                    P2.Add(P1[1]);

                    P2.AddRange(Temp2);

                    P1.Remove(P1[1]);

                    P1.Add(P2[P2.Count - 1]);

                    P2.Remove(P2[P2.Count - 1]);
                }
            }

            // Zeroed TeamResult rows are created only on the call for group 1 and only for that
            // group's teams; with a single group, this covers every team.
            if (GroupNumber == 1)
            {
                foreach (TeamList L in Temp)
                {
                    TeamResult R = new TeamResult();
                    R.Loses = 0;
                    R.Wins = 0;
                    R.Points = 0;
                    R.Place = 0;
                    R.Matches = 0;
                    R.TeamListID = L.ID.Value;
                    R.TournamentID = Tournament.ID;

                    Tournament.TeamResults.Add(R);
                    Context.TeamResults.InsertOnSubmit(R);
                }
            }
        }
    }
}
