/*
 * Recomputes standings after an individual match in a team match changes. It first scores the team
 * match from its finished individual matches (status "D"). Only once none of that team match's
 * individual matches remain unfinished does it close the team match, rebuild both teams'
 * TeamResult rows (match and frame totals, wins, losses, points) and refresh the Result rows of
 * every player in it. Missing rows are created and queued with InsertOnSubmit, so they are stored
 * only when the same data context is later submitted.
 */
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace PoolTournament2.Handlers {

    public abstract partial class BaseTournamentSystem : ITournament {

        private void SetResultTeam(PoolTournamentDataContext Context, Tournament Tournament,
                  List<MatchInfo> Matches, TeamMatch TeamMatch) {
            // Each side's score is the count of finished individual matches it won. A drawn
            // individual match (equal results) counts for neither side, so 3 wins, 1 loss and 1
            // draw score 3 to 1.
            TeamMatch.TeamListOneResult = Matches.Where(a => a.StatusCode == "D" &&
                a.PlayerOneResult > a.PlayerTwoResult && a.TeamMatchID == TeamMatch.ID).Count();
            TeamMatch.TeamListTwoResult = Matches.Where(a => a.StatusCode == "D" &&
                a.PlayerOneResult < a.PlayerTwoResult  && a.TeamMatchID == TeamMatch.ID).Count();
            // Any individual match not in status "D" keeps the team match open. The scores above
            // are still stored, but no standings are rebuilt.
            var UnplayedMatches = Matches.Where(a => a.StatusCode != "D" && a.TeamMatchID == TeamMatch.ID).ToList();
            if (UnplayedMatches == null || UnplayedMatches.Count == 0) {
                // Single throws unless exactly one status has code "D".
                TeamMatch.Status = Context.Statuses.Where(a => a.Code == "D").Single();
                // SingleOrDefault throws if a team has more than one row for this tournament. A
                // missing row is created with zeroed counters and queued for insertion.
                var Result1 = Context.TeamResults.Where(a => a.TournamentID == TeamMatch.TournamentID
                    && a.TeamListID == TeamMatch.TeamListOneID).SingleOrDefault();
                if (Result1 == null) {
                    Result1 = new TeamResult();
                    Result1.Loses = 0;
                    Result1.Wins = 0;
                    Result1.Points = 0;
                    Result1.Place = 0;
                    Result1.Matches = 0;
                    // .Value throws here if the team match has no first team list.
                    Result1.TeamListID = TeamMatch.TeamListOneID.Value;
                    Result1.TournamentID = TeamMatch.TournamentID;
                    Context.TeamResults.InsertOnSubmit(Result1);
                }
                var Result2 = Context.TeamResults.Where(a => a.TournamentID == TeamMatch.TournamentID
                 && a.TeamListID == TeamMatch.TeamListTwoID).SingleOrDefault();
                if (Result2 == null) {
                    Result2 = new TeamResult();
                    Result2.Loses = 0;
                    Result2.Wins = 0;
                    Result2.Points = 0;
                    Result2.Place = 0;
                    Result2.Matches = 0;
                    Result2.TeamListID = TeamMatch.TeamListTwoID.Value;
                    Result2.TournamentID = TeamMatch.TournamentID;
                    Context.TeamResults.InsertOnSubmit(Result2);
                }
                // Holds every individual match of this team match, whatever its status. Its
                // players are the ones whose Result rows are refreshed at the end.
                var ChangedMatches = Matches.Where(a => a.TournamentID == TeamMatch.TournamentID && a.TeamMatchID == TeamMatch.ID).ToList();
                var Results = Context.Results.Where(a => a.TournamentID == TeamMatch.TournamentID).ToList();

                // Each entry links a team pairing to its individual matches through MatchID, which
                // the loops below compare with MatchInfo.TeamMatchID.
                var TeamMatchInfos = GetTeamMatchInfos(Context, TeamMatch.Tournament, 0);

                // Match and frame totals are rebuilt from zero on every call rather than
                // incremented, so rerunning after a corrected score does not count twice.
                Result1.WinMatches = 0;
                Result1.LooseMatches = 0;
                Result1.WinFrames = 0;
                Result1.LooseFrames = 0;
                foreach (var teammatch in TeamMatchInfos.ToList()) {
                    if (teammatch.TeamListOneID == TeamMatch.TeamListOneID || teammatch.TeamListTwoID == TeamMatch.TeamListOneID) {
                        foreach (var match in Matches.Where(a => a.TeamMatchID == teammatch.MatchID
                            && a.StatusCode == "D").ToList()) {
                            // When this team was list one in that pairing, player one's results
                            // are its own; otherwise the sides swap. A tied individual match falls
                            // to the else branch, so it counts as a loss when the team is list one
                            // and as a win when it is list two.
                            if (teammatch.TeamListOneID == TeamMatch.TeamListOneID) {
                                if (match.PlayerOneResult > match.PlayerTwoResult) {
                                    Result1.WinMatches++;
                                }
                                else {
                                    Result1.LooseMatches++;
                                }
                                // .Value throws if a finished match has no result recorded.
                                Result1.WinFrames += match.PlayerOneResult.Value;
                                Result1.LooseFrames += match.PlayerTwoResult.Value;
                            }
                            else {
                                if (match.PlayerOneResult > match.PlayerTwoResult) {
                                    Result1.LooseMatches++;
                                }
                                else {
                                    Result1.WinMatches++;
                                }
                                Result1.WinFrames += match.PlayerTwoResult.Value;
                                Result1.LooseFrames += match.PlayerOneResult.Value;
                            }
                        }
                    }
                }
                // Wins count the finished pairings the team won from either side, plus one more if
                // team one leads the current team match. A level team score adds to neither wins
                // nor losses.
                Result1.Wins = TeamMatchInfos.Where(a => a.TeamListOneID == Result1.TeamListID
                      && a.TeamListOneResult > a.TeamListTwoResult && a.StatusCode == "D").Count()
                      + TeamMatchInfos.Where(a => a.TeamListTwoID == Result1.TeamListID
                      && a.TeamListTwoResult > a.TeamListOneResult && a.StatusCode == "D").Count()
                      + (TeamMatch.TeamListOneResult > TeamMatch.TeamListTwoResult ? 1 : 0);
                Result1.Loses = TeamMatchInfos.Where(a => a.TeamListOneID == Result1.TeamListID
                      && a.TeamListOneResult < a.TeamListTwoResult && a.StatusCode == "D").Count()
                      + TeamMatchInfos.Where(a => a.TeamListTwoID == Result1.TeamListID
                      && a.TeamListTwoResult < a.TeamListOneResult && a.StatusCode == "D").Count()
                      + (TeamMatch.TeamListOneResult < TeamMatch.TeamListTwoResult ? 1 : 0);
                // Two points per win and one per loss: 3 wins and 2 losses give 8 points over 5
                // matches.
                Result1.Points = (Result1.Wins * 2) + Result1.Loses ;
                Result1.Matches = Result1.Wins + Result1.Loses;

                // Mirrors the team one block for team two, with the current-match terms in Wins
                // and Loses reversed.
                Result2.WinMatches = 0;
                Result2.LooseMatches = 0;
                Result2.WinFrames = 0;
                Result2.LooseFrames = 0;
                foreach (var teammatch in TeamMatchInfos.ToList()) {
                    if (teammatch.TeamListOneID == TeamMatch.TeamListTwoID || teammatch.TeamListTwoID == TeamMatch.TeamListTwoID) {
                        foreach (var match in Matches.Where(a => a.TeamMatchID == teammatch.MatchID 
                            && a.StatusCode == "D").ToList()) {
                            if (teammatch.TeamListOneID == TeamMatch.TeamListTwoID) {
                                if (match.PlayerOneResult > match.PlayerTwoResult) {
                                    Result2.WinMatches++;
                                }
                                else {
                                    Result2.LooseMatches++;
                                }
                                Result2.WinFrames += match.PlayerOneResult.Value;
                                Result2.LooseFrames += match.PlayerTwoResult.Value;
                            }
                            else {
                                if (match.PlayerOneResult > match.PlayerTwoResult) {
                                    Result2.LooseMatches++;
                                }
                                else {
                                    Result2.WinMatches++;
                                }
                                Result2.WinFrames += match.PlayerTwoResult.Value;
                                Result2.LooseFrames += match.PlayerOneResult.Value;
                            }
                        }
                    }
                }
                Result2.Wins = TeamMatchInfos.Where(a => a.TeamListOneID == Result2.TeamListID
                      && a.TeamListOneResult > a.TeamListTwoResult && a.StatusCode == "D").Count()
                      + TeamMatchInfos.Where(a => a.TeamListTwoID == Result2.TeamListID
                      && a.TeamListTwoResult > a.TeamListOneResult && a.StatusCode == "D").Count()
                      + (TeamMatch.TeamListOneResult < TeamMatch.TeamListTwoResult ? 1 : 0);
                Result2.Loses = TeamMatchInfos.Where(a => a.TeamListOneID == Result2.TeamListID
                      && a.TeamListOneResult < a.TeamListTwoResult && a.StatusCode == "D").Count()
                      + TeamMatchInfos.Where(a => a.TeamListTwoID == Result2.TeamListID
                      && a.TeamListTwoResult < a.TeamListOneResult && a.StatusCode == "D").Count()
                      + (TeamMatch.TeamListOneResult > TeamMatch.TeamListTwoResult ? 1 : 0);
                Result2.Points = (Result2.Wins * 2) + Result2.Loses;
                Result2.Matches = Result2.Wins + Result2.Loses;

                // Each player of this team match is handled once, even if they appear in several
                // of its matches. PlayerID is nullable, and .Value below throws for an empty slot
                // when a new row must be created.
                foreach (var PlayerID in ChangedMatches.Select(a => a.PlayerOneID).Union(
                    ChangedMatches.Select(a => a.PlayerTwoID)).Distinct().ToList()) {
                    // Looks the player up in the list loaded once above. New rows are also added
                    // to that list so it stays in step with what is queued.
                    var Result = Results.Where(a => a.PlayerID == PlayerID).SingleOrDefault();
                    if (Result == null) {
                        Result = new Result();
                        // The new row takes the ID of the Tournament parameter, while the Results
                        // list above was filtered by the team match's tournament ID.
                        Result.TournamentID = Tournament.ID;
                        Result.PlayerID = PlayerID.Value;
                        Results.Add(Result);
                        Context.Results.InsertOnSubmit(Result);
                    }
                    // Totals cover every finished match the player has in Matches, not only this
                    // team match. Wins and Loses hold frames won and lost, while Points counts
                    // individual matches won. For results of 5-3 and 2-5 that gives Matches 2,
                    // Wins 7, Loses 8 and Points 1.
                    Result.Matches = Matches.Where(a => a.PlayerOneID == PlayerID && a.StatusCode == "D").Count()
                         + Matches.Where(a => a.PlayerTwoID == PlayerID && a.StatusCode == "D").Count();
                    // Sum over nullable ints skips nulls and returns 0 for an empty sequence, so
                    // .Value here does not throw.
                    Result.Wins = Matches.Where(a => a.PlayerOneID == PlayerID && a.StatusCode == "D")
                         .Sum(a => a.PlayerOneResult).Value
                         + Matches.Where(a => a.PlayerTwoID == PlayerID && a.StatusCode == "D")
                         .Sum(a => a.PlayerTwoResult).Value;
                    Result.Loses = Matches.Where(a => a.PlayerOneID == PlayerID && a.StatusCode == "D")
                         .Sum(a => a.PlayerTwoResult).Value
                         + Matches.Where(a => a.PlayerTwoID == PlayerID && a.StatusCode == "D")
                         .Sum(a => a.PlayerOneResult).Value;
                    Result.Points = Matches.Where(a => a.PlayerOneID == PlayerID
                        && a.StatusCode == "D" && a.PlayerOneResult > a.PlayerTwoResult).Count()
                        + Matches.Where(a => a.PlayerTwoID == PlayerID
                        && a.StatusCode == "D" && a.PlayerTwoResult > a.PlayerOneResult).Count();
                }
            }
        }
    }
}
