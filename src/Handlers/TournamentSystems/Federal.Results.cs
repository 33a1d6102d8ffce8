namespace PoolTournament2.Handlers.TournamentSystems
{
	using PoolTournament2.Classes;
	using PoolTournament2.Classes.Objects;
	using PoolTournament2.Controls;
	using PoolTournament2.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	internal partial class Federal
	{
		/// <summary>
		/// Shows the federal standings (the TeamResults of the tournament) on the last results
		/// canvas, the one GenerateFederalResultsContent has just added. The Results tab calls it
		/// by name through its Tag.
		/// </summary>
		public void RefreshFederalResult()
		{
			Canvas ResultContent = ResultCanvas[ResultCanvas.Count - 1];
			ResultContent.Children.Clear();

			using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
			{
				List<TeamResult> results = Context.TeamResults.Where(a => a.TournamentID == TournamentID).ToList();

				if (results.Count > 0)
				{
					// Header row, laid out like the one of CreateResults.
					ResultFederalDisplayTournament ResultDisplay = new ResultFederalDisplayTournament();
					ResultDisplay.Height = 30;
					ResultDisplay.BorderThickness = new Thickness(2);
					ResultDisplay.Place = "#";
					ResultDisplay.TeamName = Session.GetString("ST0000061");
					ResultDisplay.Wins = Session.GetString("ST0000023");
					ResultDisplay.Loses = Session.GetString("ST0000022");
					ResultDisplay.WinFrames = Session.GetString("ST0000019");
					ResultDisplay.LooseFrames = Session.GetString("ST0000018");
					ResultDisplay.Points = Session.GetString("ST0000014");

					ResultContent.Children.Add(ResultDisplay);
					Canvas.SetLeft(ResultDisplay, 0);
					Canvas.SetTop(ResultDisplay, 30);

					int i = 0;

					foreach (TeamResult result in results.OrderBy(a => a.Place).ThenByDescending(a => a.Wins).ThenByDescending(a => a.WinFrames))
					{
						i++;

						ResultFederalDisplayTournament ResultRow = new ResultFederalDisplayTournament();
						ResultRow.Height = 30;
						ResultRow.BorderThickness = new Thickness(2);
						ResultRow.Place = (result.Place.HasValue ? result.Place.Value.ToString() : "?");
						ResultRow.TeamName = result.TeamList.Team.Name;
						ResultRow.Wins = result.Wins.ToString();
						ResultRow.Loses = result.Loses.ToString();
						ResultRow.WinFrames = result.WinFrames.ToString();
						ResultRow.LooseFrames = result.LooseFrames.ToString();
						ResultRow.Points = result.Points.ToString();

						ResultContent.Children.Add(ResultRow);
						Canvas.SetLeft(ResultRow, 0);
						Canvas.SetTop(ResultRow, 58 + 28 * (i - 1));
					}

					ResultContent.Height = 58 + results.Count * 28;
					ResultContent.Width = ResultDisplay.Width;
				}
			}
		}

		/// <summary>
		/// The team match, the doubles and the singles of the tournament as one list of MatchInfo,
		/// ordered by match number (1 = team match). A team match shows the team names, a doubles
		/// match both partners as "A / B" with the first partner's ID.
		/// </summary>
		private List<MatchInfo> GetMixedMatchInfos(PoolTournamentDataContext Context, Tournament Tournament)
		{
			List<MatchInfo> Result = new List<MatchInfo>();

			foreach (TeamMatch Match in Context.TeamMatches.Where(a => a.TournamentID == Tournament.ID).ToList())
			{
				Result.Add(new MatchInfo
				{
					TournamentID = Match.TournamentID,
					MatchID = Match.ID,
					MatchNumber = Match.MatchNumber,
					GroupNumber = Match.Group,
					StatusCode = Match.Status.Code,
					TableNumber = Match.Table != null ? Match.Table.Number : (int?)null,
					Target = Match.Target,
					PlayerOneID = Match.TeamListOneID,
					PlayerOneName = Match.TeamListOne != null ? Match.TeamListOne.Team.Name : null,
					PlayerOneResult = Match.TeamListOneResult,
					PlayerOneMissing = Match.TeamListOneMissing,
					PlayerTwoID = Match.TeamListTwoID,
					PlayerTwoName = Match.TeamListTwo != null ? Match.TeamListTwo.Team.Name : null,
					PlayerTwoResult = Match.TeamListTwoResult,
					PlayerTwoMissing = Match.TeamListTwoMissing,
					StartDate = Match.StartDate,
					LoggedDate = Match.LoggedDate,
					EndDate = Match.EndDate
				});
			}

			foreach (DoublesMatch Match in Context.DoublesMatches.Where(a => a.TournamentID == Tournament.ID).ToList())
			{
				Result.Add(new MatchInfo
				{
					TournamentID = Match.TournamentID,
					MatchID = Match.ID,
					MatchNumber = Match.MatchNumber,
					GroupNumber = Match.Group,
					StatusCode = Match.Status.Code,
					TableNumber = Match.Table != null ? Match.Table.Number : (int?)null,
					Target = Match.Target,
					PlayerOneID = Match.PlayerOne1ID,
					PlayerOneName = string.Join(" / ", new[] { Match.PlayerOne1, Match.PlayerOne2 }.Where(a => a != null).Select(a => a.ShortName)),
					PlayerOneClub = string.Join(" / ", new[] { Match.PlayerOne1, Match.PlayerOne2 }.Where(a => a != null && a.Club != null).Select(a => a.Club.Name).Distinct()),
					PlayerOneResult = Match.PlayerOneResult,
					PlayerOneMissing = Match.PlayerOneMissing,
					PlayerTwoID = Match.PlayerTwo1ID,
					PlayerTwoName = string.Join(" / ", new[] { Match.PlayerTwo1, Match.PlayerTwo2 }.Where(a => a != null).Select(a => a.ShortName)),
					PlayerTwoClub = string.Join(" / ", new[] { Match.PlayerTwo1, Match.PlayerTwo2 }.Where(a => a != null && a.Club != null).Select(a => a.Club.Name).Distinct()),
					PlayerTwoResult = Match.PlayerTwoResult,
					PlayerTwoMissing = Match.PlayerTwoMissing,
					StartDate = Match.StartDate,
					LoggedDate = Match.LoggedDate,
					EndDate = Match.EndDate
				});
			}

			Result.AddRange(GetMatchInfos(Context, Tournament));

			return Result.OrderBy(a => a.MatchNumber).ToList();
		}
	}
}
