using System.Collections.Generic;
using System.Linq;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// One MatchInfo per match of the tournament; a Group of 0 or below means all groups. The
        /// rows are read from the database, so changes not yet submitted are not seen.
        /// </summary>
        protected List<MatchInfo> GetMatchInfos(PoolTournamentDataContext Context, Tournament Tournament, int Group = -1)
        {
            var Matches = Context.Matches.Where(a => a.TournamentID == Tournament.ID);
            if (Group > 0) Matches = Matches.Where(a => a.Group == Group);
            return ToMatchInfos(Matches);
        }

        /// <summary>
        /// The matches of one tournament part, or of the whole tournament when Part is null.
        /// </summary>
        protected List<MatchInfo> GetMatchInfosPart(PoolTournamentDataContext Context, Tournament Tournament, TournamentPart Part = null)
        {
            var Matches = Context.Matches.Where(a => a.TournamentID == Tournament.ID);
            if (Part != null) Matches = Matches.Where(a => a.TournamentGroup.TournamentPartID == Part.ID);
            return ToMatchInfos(Matches);
        }

        /// <summary>
        /// The matches of one tournament group in bracket order, that is by match number.
        /// </summary>
        protected List<MatchInfo> GetMatchInfosGroup(PoolTournamentDataContext Context, Tournament Tournament, TournamentGroup Group)
        {
            return ToMatchInfos(Context.Matches.Where(a => a.TournamentID == Tournament.ID && a.TournamentGroupID == Group.ID).OrderBy(a => a.MatchNumber));
        }

        /// <summary>
        /// One TeamMatchInfo per team match of the tournament; a Group of 0 or below means all
        /// groups. Like GetMatchInfos it reads the database, not pending changes.
        /// </summary>
        protected List<TeamMatchInfo> GetTeamMatchInfos(PoolTournamentDataContext Context, Tournament Tournament, int Group)
        {
            var Matches = Context.TeamMatches.Where(a => a.TournamentID == Tournament.ID);
            if (Group > 0) Matches = Matches.Where(a => a.Group == Group);
            return (from a in Matches
                    select new TeamMatchInfo
                    {
                        TournamentID = a.TournamentID,
                        TeamListOneID = a.TeamListOne.ID,
                        TeamListOneName = a.TeamListOne.Team.Name,
                        TeamListOneCountry = a.TeamListOne.Team.Country.Code,
                        TeamListTwoID = a.TeamListTwo.ID,
                        TeamListTwoName = a.TeamListTwo.Team.Name,
                        TeamListTwoCountry = a.TeamListTwo.Team.Country.Code,
                        TeamListOneResult = a.TeamListOneResult,
                        TeamListTwoResult = a.TeamListTwoResult,
                        MatchID = a.ID,
                        StatusCode = a.Status.Code,
                        TableNumber = (int?)a.Table.Number,
                        GroupNumber = a.Group,
                        MatchNumber = a.MatchNumber,
                        TeamListOneMissing = a.TeamListOneMissing,
                        TeamListTwoMissing = a.TeamListTwoMissing,
                        TeamListOneFromMatchID = a.TeamListOneFromMatchID,
                        TeamListTwoFromMatchID = a.TeamListTwoFromMatchID,
                        TeamListOneWinner = a.TeamListOneWinner,
                        TeamListTwoWinner = a.TeamListTwoWinner
                    }).ToList();
        }

        /// <summary>
        /// Projects the matches in one query. Player IDs come from the joined player rows, so an
        /// empty slot gives null; names are "Surname Name" like Player.ShortName, the club apart.
        /// </summary>
        private List<MatchInfo> ToMatchInfos(IQueryable<Match> Matches)
        {
            return (from a in Matches
                    select new MatchInfo
                    {
                        TournamentID = a.TournamentID,
                        PlayerOneID = a.PlayerOne.ID,
                        PlayerOneName = a.PlayerOne.Surname + " " + a.PlayerOne.Name,
                        PlayerOneClub = a.PlayerOne.Club.Name,
                        PlayerTwoID = a.PlayerTwo.ID,
                        PlayerTwoName = a.PlayerTwo.Surname + " " + a.PlayerTwo.Name,
                        PlayerTwoClub = a.PlayerTwo.Club.Name,
                        PlayerOneResult = a.PlayerOneResult,
                        PlayerTwoResult = a.PlayerTwoResult,
                        MatchID = a.ID,
                        StatusCode = a.Status.Code,
                        TableNumber = (int?)a.Table.Number,
                        GroupNumber = a.Group,
                        MatchNumber = a.MatchNumber,
                        PlayerOneMissing = a.PlayerOneMissing,
                        PlayerTwoMissing = a.PlayerTwoMissing,
                        PlayerOneFromMatchID = a.PlayerOneFromMatchID,
                        PlayerTwoFromMatchID = a.PlayerTwoFromMatchID,
                        PlayerOneWinner = a.PlayerOneWinner,
                        PlayerTwoWinner = a.PlayerTwoWinner,
                        DisciplineName = a.Discipline.Name,
                        FinalGroup = (bool?)a.TournamentGroup.FinalGroup,
                        GroupName = a.TournamentGroup.Name,
                        Target = a.Target,
                        TeamMatchID = a.TeamMatchID,
                        StartDate = a.StartDate,
                        EndDate = a.EndDate,
                        LoggedDate = a.LoggedDate
                    }).ToList();
        }
    }
}
