/*
 * Sets up and runs a fixed 21-match fixture between two team lists. StartTournament builds one
 * team match in group 1, and CreateBlock builds 20 singles and doubles matches across groups 2 to
 * 12, all with the same starting status and zero scores. GetUI builds the match list, results and
 * info tabs, and GenerateMatchesContent stores its canvas in ListCanvas, which RefreshFederalList
 * and matchDblClick later redraw through RefreshFederalListControls. Double-clicking a row moves a
 * match from status W to P by assigning a table, then records scores and can move it to D. After
 * each score entry SetFederalResult rebuilds both TeamResult rows and the tournament's Closed
 * flag.
 */
namespace PoolTournament2.Handlers.TournamentSystems
{
	using PoolTournament2.Classes;
	using PoolTournament2.Classes.Objects;
	using PoolTournament2.Controls;
	using PoolTournament2.Data;
	using MahApps.Metro.Controls.Dialogs;
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	internal partial class Federal : BaseTournamentSystem, ITeamConfigurable
	{
		public Federal()
		{
			// Set for every instance at construction; matchDblClick assigns a table to a match
			// through TableSelection before it can be scored.
			TableSystem = true;
		}

		/// <summary>
		/// Queues the whole fixture on Context: one part, twelve groups, 21 matches and two
		/// TeamResult rows. Nothing is submitted here, so every insert and the Started flag stay
		/// pending until the caller submits Context.
		/// </summary>
		public override void StartTournament(PoolTournamentDataContext Context, Tournament Tournament)
		{
			TeamMatch Match = null;
			TournamentGroup Group = null;
			TournamentPart Part = new TournamentPart();
			// Only the first two attendances by ID take part; the rest are ignored. With fewer
			// than two, the index access throws before anything is queued for matches.
			List<TeamAttendance> Attendances = Tournament.TeamAttendances.OrderBy(a => a.ID).ToList();
			// Single throws unless exactly one status has code W; every match created below shares
			// this status object.
			Status Status = Context.Statuses.Where(a => a.Code == "W").Single();

			Part.DateFrom = Tournament.Date;
			Part.DateTo = Tournament.DateTo;
			Part.Description = String.Empty;
			Part.TournamentID = Tournament.ID;
			Context.TournamentParts.InsertOnSubmit(Part);

			Group = new TournamentGroup();
			Group.Name = "";
			Group.Number = 1;
			Group.Tournament = Tournament;
			Group.TournamentPart = Part;
			Context.TournamentGroups.InsertOnSubmit(Group);

			// The team match is always match number 1 in group 1. SetFederalResult later finds it
			// with Single, so a tournament must hold exactly one team match.
			Match = new TeamMatch();
			Match.TeamListOneID = Attendances[0].TeamListID;
			Match.TeamListTwoID = Attendances[1].TeamListID;
			Match.MatchNumber = 1;
			Match.Group = Group.Number;
			Match.Status = Status;
			Match.TeamListOneResult = 0;
			Match.TeamListTwoResult = 0;
			Match.Tournament = Tournament;
			Match.TournamentGroup = Group;
			Context.TeamMatches.InsertOnSubmit(Match);

			// The fourth numeric argument is the last match number already used, and the block's
			// matches continue from it. For example, (2,1,0,2) gives doubles 2 and 3, and
			// (3,3,1,1) gives single 4 and doubles 5. The final (12,20,1,0) gives single 21. Any
			// change here must also be made to the number table in SetFederalListControl.
			this.CreateBlock(Context, Part, Tournament, Status, 2, 1, 0, 2);
			this.CreateBlock(Context, Part, Tournament, Status, 3, 3, 1, 1);
			this.CreateBlock(Context, Part, Tournament, Status, 4, 5, 2, 0);
			this.CreateBlock(Context, Part, Tournament, Status, 5, 7, 2, 0);
			this.CreateBlock(Context, Part, Tournament, Status, 6, 9, 1, 1);
			this.CreateBlock(Context, Part, Tournament, Status, 7, 11, 0, 2);
			this.CreateBlock(Context, Part, Tournament, Status, 8, 13, 2, 0);
			this.CreateBlock(Context, Part, Tournament, Status, 9, 15, 2, 0);
			this.CreateBlock(Context, Part, Tournament, Status, 10, 17, 1, 1);
			this.CreateBlock(Context, Part, Tournament, Status, 11, 19, 0, 1);
			this.CreateBlock(Context, Part, Tournament, Status, 12, 20, 1, 0);

			// Both teams start level at place 1 with no points until SetFederalResult recomputes
			// them.
			TeamResult Result = new TeamResult();

			Result.TeamListID = Attendances[0].TeamListID;
			Result.TournamentID = Tournament.ID;
			Result.Place = 1;
			Result.Points = 0;
			Context.TeamResults.InsertOnSubmit(Result);

			Result = new TeamResult();
			Result.TeamListID = Attendances[1].TeamListID;
			Result.TournamentID = Tournament.ID;
			Result.Place = 1;
			Result.Points = 0;
			Context.TeamResults.InsertOnSubmit(Result);

			Tournament.Started = true;
		}

		/// <summary>
		/// Returns the three tabs in a fixed order: match list, results, info.
		/// </summary>
		public override List<TabItem> GetUI(PoolTournamentDataContext Context, Tournament Tournament)
		{
			List<TabItem> Result = new List<TabItem>();
			TabItem tabGeneration = new TabItem();
			TabItem tabResult = new TabItem();
			TabItem tabInfo = new TabItem();

			// Builds ListCanvas, which matchDblClick and RefreshFederalList redraw later.
			tabGeneration.Content = this.GenerateMatchesContent(Context, Tournament);
			// Each Tag string matches the name of the refresh method for that tab.
			tabGeneration.Tag = "RefreshFederalList";
			tabGeneration.Header = Session.GetString("ST0000225");

			tabResult.Content = this.GenerateFederalResultsContent();
			tabResult.Tag = "RefreshFederalResult";
			tabResult.Header = Session.GetString("ST0000226");
			tabInfo.Content = this.GenerateInfoContent();
			tabInfo.Tag = "RefreshInfo";
			tabInfo.Header = Session.GetString("ST0000227");

			Result.Add(tabGeneration);
			Result.Add(tabResult);
			Result.Add(tabInfo);

			return Result;
		}

		/// <summary>
		/// Opens the configuration dialog modally for the current TournamentID.
		/// </summary>
		public void btnConfigure(object sender, System.Windows.RoutedEventArgs e)
		{
			PoolTournament2.Forms.TournamentForms.FederalConfiguration configuration = new Forms.TournamentForms.FederalConfiguration(TournamentID);

			configuration.ShowDialog();
		}

		/// <summary>
		/// Drives a match through its states. On status W with all players known, a chosen table
		/// moves the match to P. On status P the entered scores are saved, and if the finish box is
		/// checked the match moves to D. In both cases the team standings are rebuilt and the list
		/// is redrawn.
		/// </summary>
		public void matchDblClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The Tag is the tuple set in SetFederalListControl: a kind letter (T, S or D) and the
			// row's database ID.
			string MatchType = (((sender as MatchDisplayList).Tag) as Tuple<string, long>).Item1;
			long MatchID = (((sender as MatchDisplayList).Tag) as Tuple<string, long>).Item2;

			// Each click uses its own context, so only what SubmitChanges writes below outlives
			// this method.
			using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
			{
				try
				{
					Match Match = null;
					DoublesMatch DMatch = null;
					TeamMatch TMatch = null;
					Tournament Tournament = null;

					string Status = String.Empty;
					long? FirstPlayer = null;
					long? SecondPlayer = null;
					long? FirstDoublesPlayer = null;
					long? SecondDoublesPlayer = null;

					// For a team match, FirstPlayer and SecondPlayer hold team list IDs rather
					// than player IDs.
					switch (MatchType)
					{
						case "T":
							TMatch = Context.TeamMatches.Where(a => a.ID == MatchID).Single();
							Status = TMatch.Status.Code;
							FirstPlayer = TMatch.TeamListOneID;
							SecondPlayer = TMatch.TeamListTwoID;
							Tournament = TMatch.Tournament;
							break;

						case "S":
							Match = Context.Matches.Where(a => a.ID == MatchID).Single();
							Status = Match.Status.Code;
							FirstPlayer = Match.PlayerOneID;
							SecondPlayer = Match.PlayerTwoID;
							Tournament = Match.Tournament;
							break;

						case "D":
							DMatch = Context.DoublesMatches.Where(a => a.ID == MatchID).Single();
							Status = DMatch.Status.Code;
							FirstPlayer = DMatch.PlayerOne1ID;
							SecondPlayer = DMatch.PlayerTwo1ID;
							FirstDoublesPlayer = DMatch.PlayerOne2ID;
							SecondDoublesPlayer = DMatch.PlayerTwo2ID;
							Tournament = DMatch.Tournament;
							break;
					}

					if (Status == "W")
					{
						// Team and singles matches need both sides set; doubles matches also need
						// both partners.
						if (FirstPlayer != null && SecondPlayer != null && (((MatchType == "T" || MatchType == "S") || (FirstDoublesPlayer != null && SecondDoublesPlayer != null))))
						{
							Forms.TournamentForms.TableSelection SelectionForm = new Forms.TournamentForms.TableSelection(Context, Tournament);

							SelectionForm.ShowDialog();

							// Closing the selection without a table leaves TableID empty, and the
							// match is left unchanged.
							if (SelectionForm.TableID.HasValue)
							{
								Table Table = Context.Tables.Where(a => a.ID == SelectionForm.TableID.Value).Single();
								Status Status1 = Context.Statuses.Where(a => a.Code == "P").Single();

								switch (MatchType)
								{
									case "T":
										TMatch.Table = Table;
										TMatch.Status = Status1;
										TMatch.StartDate = DateTime.Now;

										// When the tournament does not use counters, LoggedDate is
										// filled in right away. RefreshFederalControl shows a P
										// match as green rather than red when it has a LoggedDate
										// and no EndDate.
										if (!Tournament.UseCounters)
											TMatch.LoggedDate = DateTime.Now;

										TMatch.AccessCode = String.Empty;

										break;

									case "S":
										Match.Table = Table;
										Match.Status = Status1;
										Match.StartDate = DateTime.Now;

										if (!Tournament.UseCounters)
											Match.LoggedDate = DateTime.Now;

										Match.AccessCode = String.Empty;

										break;

									case "D":
										DMatch.Table = Table;
										DMatch.Status = Status1;
										DMatch.StartDate = DateTime.Now;

										if (!Tournament.UseCounters)
											DMatch.LoggedDate = DateTime.Now;

										DMatch.AccessCode = String.Empty;

										break;
								}

								Context.SubmitChanges();
							}

							SelectionForm = null;
						}
					}
					else if (Status == "P")
					{
						// For P matches, OKPressed saves the scores even when the finish box is
						// unchecked, so a match can be updated several times before it ends.
						switch (MatchType)
						{
							case "S":
								Forms.TournamentForms.SetResult Form = new Forms.TournamentForms.SetResult(Match);

								Form.ShowDialog();

								if (Form.OKPressed)
								{
									// Non-numeric text makes Convert.ToInt32 throw; the catch
									// below shows the message, and nothing after the throw is
									// submitted.
									Match.PlayerOneResult = Convert.ToInt32(Form.txtResultOne.Text);
									Match.PlayerTwoResult = Convert.ToInt32(Form.txtResultTwo.Text);

									if ((bool)Form.checkBox1.IsChecked)
									{
										Match.EndDate = DateTime.Now;
										Match.Status = Context.Statuses.Where(a => a.Code == "D").Single();
									}

									// This first submit is needed before SetFederalResult. Its
									// queries filter on StatusID in the database, so a match just
									// moved to D would otherwise be left out of the totals.
									Context.SubmitChanges();

									// The second submit saves the recomputed TeamResult rows and
									// Tournament.Closed.
									SetFederalResult(Context, Tournament);
									Context.SubmitChanges();
								}

								Form = null;
								break;

							case "D":
								Forms.TournamentForms.SetResult SetResultDForm = new Forms.TournamentForms.SetResult(DMatch);

								SetResultDForm.ShowDialog();

								if (SetResultDForm.OKPressed)
								{
									DMatch.PlayerOneResult = Convert.ToInt32(SetResultDForm.txtResultOne.Text);
									DMatch.PlayerTwoResult = Convert.ToInt32(SetResultDForm.txtResultTwo.Text);

									if ((bool)SetResultDForm.checkBox1.IsChecked)
									{
										DMatch.EndDate = DateTime.Now;
										DMatch.Status = Context.Statuses.Where(a => a.Code == "D").Single();
									}

									Context.SubmitChanges();

									SetFederalResult(Context, Tournament);
									Context.SubmitChanges();
								}

								SetResultDForm = null;
								break;

							case "T":
								Forms.TournamentForms.SetResult SetResultTForm = new Forms.TournamentForms.SetResult(TMatch);

								SetResultTForm.ShowDialog();

								if (SetResultTForm.OKPressed)
								{
									TMatch.TeamListOneResult = Convert.ToInt32(SetResultTForm.txtResultOne.Text);
									TMatch.TeamListTwoResult = Convert.ToInt32(SetResultTForm.txtResultTwo.Text);

									if ((bool)SetResultTForm.checkBox1.IsChecked)
									{
										TMatch.EndDate = DateTime.Now;
										TMatch.Status = Context.Statuses.Where(a => a.Code == "D").Single();
									}

									Context.SubmitChanges();

									SetFederalResult(Context, Tournament);
									Context.SubmitChanges();
								}

								SetResultTForm = null;
								break;
						}
					}

					// Runs after every branch, including when nothing changed, so the rows match
					// the database.
					this.RefreshFederalListControls(Context, Tournament, ListCanvas);
				}
				catch (Exception ex)
				{
					// Any failure, including a Single that finds no row, is shown in the bound
					// window; the dialog is not awaited.
					BoundWindow.ShowMessageAsync("PoolTournament v2.0", Session.GetString("ST0000261") + ": " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Reloads the tournament by TournamentID and redraws the rows already on ListCanvas
		/// without creating new ones.
		/// </summary>
		public void RefreshFederalList()
		{
			using (PoolTournamentDataContext Context = new PoolTournamentDataContext())
			{
				Tournament Tournament = Context.Tournaments.Where(a => a.ID == TournamentID).Single();

				RefreshFederalListControls(Context, Tournament, ListCanvas);
			}
		}

		/// <summary>
		/// The canvas is added to ResultCanvas before RefreshFederalResult runs, and only then set
		/// as the scroll content.
		/// </summary>
		protected ScrollViewer GenerateFederalResultsContent()
		{
			// Creates a new ScroolViewer, sets his Style properties and creates a new Canvas
			ScrollViewer Result = new ScrollViewer();

			SetMainScroll(Result);
			Canvas contentCanvas = new Canvas();
			ResultCanvas.Add(contentCanvas);
			this.RefreshFederalResult();

			Result.Content = contentCanvas;

			return Result;
		}

		/// <summary>
		/// Creates one MatchDisplayList per match, sorted by match number and then group, and
		/// stacks them 33 units apart.
		/// </summary>
		protected ScrollViewer GenerateMatchesContent(PoolTournamentDataContext Context, Tournament Tournament)
		{
			long X, Y;
			ScrollViewer Result = new ScrollViewer();

			// Creates a new ScroolViewer, sets his Style properties and creates a new Canvas
			SetMainScroll(Result);
			Canvas contentCanvas = new Canvas();
			ListCanvas = contentCanvas;

			List<MatchInfo> MatchInfos = GetMixedMatchInfos(Context, Tournament);

			contentCanvas.Width = 620;

			// Height is 33 per row plus a margin; 21 matches give 21 × 33 + 14 = 707.
			contentCanvas.Height = (MatchInfos.Count() * 33) + 14;

			CreateListSeparator(contentCanvas, Translate2Vertical(Session.GetString("ST0000238")), 0, MatchInfos.Count());

			// Rows start 25 in from the left and 7 down, which leaves room for the separator drawn
			// at the left edge.
			X = 5 * 5; Y = 7;

			// Create user control for all matches and adds them to the canvas
			foreach (MatchInfo Info in MatchInfos.OrderBy(a => a.MatchNumber).ThenBy(a => a.GroupNumber).ToList())
			{
				MatchDisplayList ListComponent = new MatchDisplayList();

				SetFederalListControl(contentCanvas, ListComponent, Info, X, Y);

				// Row n is placed at 7 + 33 × (n − 1); match 21 sits at 667 and ends at 700,
				// inside the 707 height.
				Y += 33;
			}

			// Sets the created canvas to ScrollViewer content
			Result.Content = contentCanvas;

			return Result;
		}

		/// <summary>
		/// Recomputes both TeamResult rows from the stored matches, on the rule that side one of
		/// every match scores for team one and side two for team two. Only finished singles and
		/// doubles (status D) count. The team match counts only once it is finished.
		/// </summary>
		private void SetFederalResult(PoolTournamentDataContext Context, Tournament Tournament)
		{
			Status Status = Context.Statuses.Where(a => a.Code == "D").Single();
			// Single relies on StartTournament having created exactly one team match for this
			// tournament.
			TeamMatch TeamMatch = Context.TeamMatches.Where(a => a.TournamentID == this.TournamentID).Single();
			List<Match> Matches = Context.Matches.Where(a => a.TournamentID == this.TournamentID && a.StatusID == Status.ID).ToList();
			List<DoublesMatch> DoublesMatches = Context.DoublesMatches.Where(a => a.TournamentID == this.TournamentID && a.StatusID == Status.ID).ToList();

			TeamResult Result1 = Context.TeamResults.Where(a => a.TournamentID == this.TournamentID && a.TeamListID == TeamMatch.TeamListOneID).SingleOrDefault();
			TeamResult Result2 = Context.TeamResults.Where(a => a.TournamentID == this.TournamentID && a.TeamListID == TeamMatch.TeamListTwoID).SingleOrDefault();

			// Missing rows are created and queued so the totals below always have a target.
			if (Result1 == null)
			{
				Result1 = new TeamResult();
				Result1.TeamListID = TeamMatch.TeamListOneID.Value;
				Result1.TournamentID = TournamentID;
				Context.TeamResults.InsertOnSubmit(Result1);
			}

			if (Result2 == null)
			{
				Result2 = new TeamResult();
				Result2.TeamListID = TeamMatch.TeamListTwoID.Value;
				Result2.TournamentID = TournamentID;
				Context.TeamResults.InsertOnSubmit(Result2);
			}

			// An unfinished team match resets both teams to zero wins and frames, so earlier
			// totals never carry over.
			if (TeamMatch.StatusID == Status.ID)
			{
				Result1.Wins = (TeamMatch.TeamListOneResult > TeamMatch.TeamListTwoResult) ? 1 : 0;
				Result2.Wins = (TeamMatch.TeamListOneResult < TeamMatch.TeamListTwoResult) ? 1 : 0;

				Result1.WinFrames = (int)TeamMatch.TeamListOneResult;
				Result2.WinFrames = (int)TeamMatch.TeamListTwoResult;
			}
			else
			{
				Result1.Wins = 0;
				Result2.Wins = 0;

				Result1.WinFrames = 0;
				Result2.WinFrames = 0;
			}

			// Equal scores give no win to either side.
			Result1.Wins += Matches.Where(a => a.PlayerOneResult > a.PlayerTwoResult).Count();
			Result1.Wins += DoublesMatches.Where(a => a.PlayerOneResult > a.PlayerTwoResult).Count();

			Result2.Wins += Matches.Where(a => a.PlayerOneResult < a.PlayerTwoResult).Count();
			Result2.Wins += DoublesMatches.Where(a => a.PlayerOneResult < a.PlayerTwoResult).Count();

			// Each team's losses are the other team's wins, so a drawn match counts as neither.
			Result1.Loses = Result2.Wins;
			Result2.Loses = Result1.Wins;

			// Summing the int? results skips nulls and gives 0 for an empty list. For example:
			// team match 5-3, singles 3-1 and 2-3, doubles 3-0. Team one has 3 wins and 5+3+2+3 =
			// 13 frames, and team two has 1 win and 3+1+3+0 = 7 frames.
			Result1.WinFrames += Matches.Sum(a => a.PlayerOneResult).Value;
			Result1.WinFrames += DoublesMatches.Sum(a => a.PlayerOneResult).Value;

			Result2.WinFrames += Matches.Sum(a => a.PlayerTwoResult).Value;
			Result2.WinFrames += DoublesMatches.Sum(a => a.PlayerTwoResult).Value;

			Result1.LooseFrames = Result2.WinFrames;
			Result2.LooseFrames = Result1.WinFrames;

			// More wins gives place 1. Equal wins put both teams at place 1, as at the start.
			if (Result1.Wins > Result2.Wins)
			{
				Result1.Place = 1;
				Result2.Place = 2;
			}
			else if (Result1.Wins < Result2.Wins)
			{
				Result1.Place = 2;
				Result2.Place = 1;
			}
			else if (Result1.Wins == Result2.Wins)
			{
				Result1.Place = 1;
				Result2.Place = 1;
			}

			// There are 21 matches in total, so 11 wins is a majority that cannot be caught. Closed
			// stays false while neither team has 11.
			Tournament.Closed = Result1.Wins >= 11 || Result2.Wins >= 11;
		}

		/// <summary>
		/// Updates the existing rows in place. Tags and the double-click handler stay as set when
		/// each row was created.
		/// </summary>
		private void RefreshFederalListControls(PoolTournamentDataContext Context, Tournament Tournament, Canvas Canvas)
		{
			List<MatchInfo> MatchInfos = GetMixedMatchInfos(Context, Tournament);

			foreach (MatchDisplayList Control in Canvas.Children.OfType<MatchDisplayList>().ToList())
			{
				// Single requires exactly one MatchInfo per match number; a row whose number is
				// missing, or is shared, throws.
				MatchInfo Match = MatchInfos.Where(a => a.MatchNumber == Control.MatchNumber).Single();

				RefreshFederalControl(Match, Control);
			}
		}

		/// <summary>
		/// Adds one row to the canvas, fixes its size and position, attaches its kind tag and
		/// handler, then fills it through RefreshFederalControl.
		/// </summary>
		private void SetFederalListControl(Canvas Parent, MatchDisplayList Control, MatchInfo Info, long X, long Y)
		{
			Parent.Children.Add(Control);

			Canvas.SetLeft(Control, X);
			Canvas.SetTop(Control, Y);

			Control.Width = 671;
			Control.Height = 33;

			// This table must match the numbers CreateBlock assigns: 1 is the team match, and the
			// eight doubles and twelve singles follow the StartTournament layout. Numbers outside
			// 1 to 21 leave Tag unset.
			switch (Info.MatchNumber)
			{
				case 1:
					Control.Tag = new Tuple<string, long>("T", (long)Info.MatchID);
					break;

				case 2:
				case 3:
				case 5:
				case 11:
				case 12:
				case 13:
				case 19:
				case 20:
					Control.Tag = new Tuple<string, long>("D", (long)Info.MatchID);
					break;

				case 4:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 21:
					Control.Tag = new Tuple<string, long>("S", (long)Info.MatchID);
					break;
			}

			Control.MatchNumber = Info.MatchNumber;
			// The handler is attached only here, so refreshing a row never adds a second handler.
			Control.MouseDoubleClick += new MouseButtonEventHandler(matchDblClick);
			Control.ToolTip = Session.GetString("ST0000125") + ": " + Info.MatchID.ToString();

			if (Info.StatusCode == "P" && Info.TableNumber != null)
				Control.ToolTip = Control.ToolTip + "\n" + Session.GetString("ST0000025") + ": " + Info.TableNumber.ToString();

			RefreshFederalControl(Info, Control);
		}

		/// <summary>
		/// Copies one MatchInfo onto a row: names, colour, table, results, tooltip, status and
		/// dates.
		/// </summary>
		private void RefreshFederalControl(MatchInfo Match, MatchDisplayList Control)
		{
			if (Match.PlayerOneID != null)
			{
				Control.PlayerOne = Match.PlayerOneName;
				Control.PlayerOneClub = Match.PlayerOneClub;
			}
			else
			{
				// When a side has no ID and is not flagged missing, the row keeps its previous
				// name text.
				if (Match.PlayerOneMissing)
					Control.PlayerOne = Session.GetString("ST0000274");
			}

			if (Match.PlayerTwoID != null)
			{
				Control.PlayerTwo = Match.PlayerTwoName;
				Control.PlayerTwoClub = Match.PlayerTwoClub;
			}
			else
			{
				if (Match.PlayerTwoMissing)
					Control.PlayerTwo = Session.GetString("ST0000274");
			}

			switch (Match.StatusCode)
			{
				case "P":
					// UseCounters here is this object's member, not Tournament.UseCounters. A P
					// match is red if it has no LoggedDate yet or already has an EndDate, and
					// green otherwise.
					if (UseCounters && (Match.LoggedDate == null || Match.EndDate != null))
						Control.DisplayColor = Brushes.Red;
					else
						Control.DisplayColor = Brushes.Green;

					Control.TableNumber = Match.TableNumber;
					break;
				case "D":
					Control.DisplayColor = Brushes.Gray;
					Control.TableNumber = null;
					break;
				default:
					// An unplayed match is blue only when both sides are known; otherwise it is
					// grey like a finished one.
					if (Match.PlayerOneID != null && Match.PlayerTwoID != null)
						Control.DisplayColor = Brushes.Blue;
					else
						Control.DisplayColor = Brushes.Gray;

					Control.TableNumber = null;
					break;
			}

			// Scores are shown only when both names are non-blank; otherwise both result fields
			// are cleared.
			if (!String.IsNullOrWhiteSpace(Match.PlayerOneName) && !String.IsNullOrWhiteSpace(Match.PlayerTwoName))
			{
				Control.PlayerOneResult = Match.PlayerOneResult;
				Control.PlayerTwoResult = Match.PlayerTwoResult;
			}
			else
			{
				Control.PlayerOneResult = null;
				Control.PlayerTwoResult = null;
			}

			Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();

			if (Match.StatusCode == "P" && Match.TableNumber != null)
			{
				Control.ToolTip = Control.ToolTip + "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber.ToString();
			}

			Control.StatusCode = Match.StatusCode;
			Control.EndDate = Match.EndDate;
			Control.StartDate = Match.StartDate;
		}

		/// <summary>
		/// Queues one group and its matches. The first match gets NumberOfMatches + 1 and a second
		/// gets NumberOfMatches + 2, with singles added before doubles when a block holds one of
		/// each.
		/// </summary>
		private TournamentGroup CreateBlock(PoolTournamentDataContext Context, TournamentPart Part, Tournament Tournament, Status Status, int GroupNumber, int NumberOfMatches, int SinglesCount, int DoublesCount)
		{
			TournamentGroup Group = new TournamentGroup();
			Group.Name = "";
			Group.Number = GroupNumber;
			Group.Tournament = Tournament;
			Group.TournamentPart = Part;

			// Checks run in order, so SinglesCount 2 wins over any DoublesCount. Any pair not
			// handled here, such as (0,0), still yields an empty group.
			if (SinglesCount == 2)
			{
				Match Match = new Match();
				Match.Status = Status;
				Match.PlayerOneResult = 0;
				Match.PlayerTwoResult = 0;
				Match.Group = GroupNumber;
				Match.MatchNumber = NumberOfMatches + 1;
				Match.Tournament = Tournament;
				Match.TournamentGroup = Group;
				Tournament.Matches.Add(Match);

				Match = new Match();
				Match.Status = Status;
				Match.PlayerOneResult = 0;
				Match.PlayerTwoResult = 0;
				Match.Group = GroupNumber;
				Match.MatchNumber = NumberOfMatches + 2;
				Match.Tournament = Tournament;
				Match.TournamentGroup = Group;
				Tournament.Matches.Add(Match);
			}
			else if (DoublesCount == 2)
			{
				DoublesMatch Doubles = new DoublesMatch();
				Doubles.Status = Status;
				Doubles.PlayerOneResult = 0;
				Doubles.PlayerTwoResult = 0;
				Doubles.Group = GroupNumber;
				Doubles.MatchNumber = NumberOfMatches + 1;
				Doubles.Tournament = Tournament;
				Doubles.TournamentGroup = Group;
				Tournament.DoublesMatches.Add(Doubles);

				Doubles = new DoublesMatch();
				Doubles.Status = Status;
				Doubles.PlayerOneResult = 0;
				Doubles.PlayerTwoResult = 0;
				Doubles.Group = GroupNumber;
				Doubles.MatchNumber = NumberOfMatches + 2;
				Doubles.Tournament = Tournament;
				Doubles.TournamentGroup = Group;
				Tournament.DoublesMatches.Add(Doubles);
			}
			else if (SinglesCount == 0 && DoublesCount == 1)
			{
				DoublesMatch Doubles = new DoublesMatch();
				Doubles.Status = Status;
				Doubles.PlayerOneResult = 0;
				Doubles.PlayerTwoResult = 0;
				Doubles.Group = GroupNumber;
				Doubles.MatchNumber = NumberOfMatches + 1;
				Doubles.Tournament = Tournament;
				Doubles.TournamentGroup = Group;
				Tournament.DoublesMatches.Add(Doubles);
			}
			else if (SinglesCount == 1 && DoublesCount == 0)
			{
				Match Match = new Match();
				Match.Status = Status;
				Match.PlayerOneResult = 0;
				Match.PlayerTwoResult = 0;
				Match.Group = GroupNumber;
				Match.MatchNumber = NumberOfMatches + 1;
				Match.Tournament = Tournament;
				Match.TournamentGroup = Group;
				Tournament.Matches.Add(Match);
			}
			else if (SinglesCount == 1 && DoublesCount == 1)
			{
				Match Match = new Match();
				Match.Status = Status;
				Match.PlayerOneResult = 0;
				Match.PlayerTwoResult = 0;
				Match.Group = GroupNumber;
				Match.MatchNumber = NumberOfMatches + 1;
				Match.Tournament = Tournament;
				Match.TournamentGroup = Group;
				Tournament.Matches.Add(Match);

				DoublesMatch Doubles = new DoublesMatch();
				Doubles.Status = Status;
				Doubles.PlayerOneResult = 0;
				Doubles.PlayerTwoResult = 0;
				Doubles.Group = GroupNumber;
				Doubles.MatchNumber = NumberOfMatches + 2;
				Doubles.Tournament = Tournament;
				Doubles.TournamentGroup = Group;
				Tournament.DoublesMatches.Add(Doubles);
			}

			// The group is queued even when no match was added to it.
			Context.TournamentGroups.InsertOnSubmit(Group);

			return Group;
		}
	}
}
