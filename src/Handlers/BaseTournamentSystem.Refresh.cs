/*
 * Builds and updates the WPF canvas content that shows tournament matches. It covers group grids
 * for one tournament part, list rows for single and team matches, and the framed separators that
 * divide columns and rows. RefreshPart clears its canvas and rebuilds it from scratch.
 * RefreshListControls and RefreshTeamListControls load fresh match data and update only the
 * MatchDisplayList children already on the canvas, matching each one by its Tag. The team-match
 * double-click handler can first run a start dialog that writes hall, status and player pairings,
 * then shows the detail form and refreshes both the team table and the list canvas.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PoolTournament2.Classes;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Controls;
using PoolTournament2.Forms.TournamentForms;
using System.Windows.Threading;
using PoolTournament2.Data;

namespace PoolTournament2.Handlers
{
    public abstract partial class BaseTournamentSystem : ITournament
    {
        #region ControlCreators
        protected void RefreshPart(PoolTournamentDataContext Context, Tournament Tournament, Canvas Canvas)
        {
            // Clearing first means repeated refreshes replace the canvas content instead of
            // stacking new labels and grids on top of the old ones.
            Canvas.Children.Clear();
            // The canvas Tag must hold a boxed long part ID; any other Tag makes the cast yield
            // null and Value throw, and Single throws unless exactly one part has that ID.
            TournamentPart part = (from a in Context.TournamentParts where a.ID == (Canvas.Tag as long?).Value select a).Single();
            var list = GetMatchInfosPart(Context, Tournament, part);
            // groups distinct
            var grplist = (from a in list select new { a.GroupNumber, a.GroupName, a.FinalGroup }).Distinct().ToList();
            // Layout cursor: each shown group adds 35 for its label, then the grid height plus
            // another 35 gap.
            double top = 20;
            foreach (var g in grplist)
            {
                // Final groups get no label or grid on this canvas.
                if (g.FinalGroup == false)
                {
                    Label label = new Label();
                    label.Content = g.GroupName;
                    label.FontSize = 14;
                    Canvas.Children.Add(label);
                    Canvas.SetLeft(label, 0);
                    Canvas.SetTop(label, top);
                    top += 35;
                    GridControl dko = new GridControl();
                    // The filter uses both number and name because groups were made distinct on
                    // the pair.
                    dko.Matches = (from a in list where a.GroupNumber == g.GroupNumber && a.GroupName == g.GroupName select a).ToList();
                    dko.MatchDoubleClicked += DkoControl_MouseDoubleClick;
                    dko.MatchRightClicked += RevertMatchEvent;
                    dko.ShowCustomGridLines = true;
                    dko.GridLineThickness = 2;
                    dko.GridLineBrush = Brushes.DarkSlateGray;
                    Canvas.Children.Add(dko);
                    Canvas.SetLeft(dko, 0);
                    Canvas.SetTop(dko, top);
                    // Example: starting at 20, the label moves top to 55; a grid 200 high is
                    // placed at 55 and top becomes 290.
                    top += Convert.ToInt32(dko.Height) + 35;
                }
            }
            Canvas.Width = 600;
            // Subtracting 15 from the trailing 35 gap leaves a 20-unit bottom margin; in the
            // example above the height is 275, and with no non-final groups it is 5.
            Canvas.Height = top - 15;
        }

        protected void RefreshListControls(PoolTournamentDataContext Context, Tournament Tournament, Canvas Canvas)
        {
            // One load serves the whole refresh; each control is then looked up in this in-memory
            // list.
            var list = GetMatchInfos(Context, Tournament, -1);
            // ToList snapshots the children, and only MatchDisplayList rows are touched, so
            // separator borders and labels stay as they are.
            foreach (MatchDisplayList c in Canvas.Children.OfType<MatchDisplayList>().ToList())
            {
                long ID = Convert.ToInt64(c.Tag);
                // The Tag must hold the match ID; Single throws if that match is absent from the
                // loaded list or appears more than once.
                MatchInfo info = (from a in list where a.MatchID == ID select a).Single();
                RefreshListControl(info, c);
            }
        }
        protected void RefreshTeamListControls(PoolTournamentDataContext Context, Tournament Tournament, Canvas Canvas)
        {
            var list = GetTeamMatchInfos(Context, Tournament, -1);
            foreach (MatchDisplayList c in Canvas.Children.OfType<MatchDisplayList>().ToList())
            {
                long ID = Convert.ToInt64(c.Tag);
                // Same lookup as for single matches, but against team match infos, so the canvas
                // must hold team rows.
                TeamMatchInfo info = (from a in list where a.MatchID == ID select a).Single();
                RefreshTeamListControl(info, c);
            }
        }

        /// <summary>
        /// Each player slot takes one of three forms: a known player shows name and club, a missing
        /// player shows a placeholder text and keeps the previous club, and an empty slot clears
        /// both.
        /// </summary>
        private void RefreshDkoControl(MatchInfo Match, MatchDisplayDko Control)
        {
            if (Match.PlayerOneID.HasValue)
            {
                Control.PlayerOne = Match.PlayerOneName;
                Control.PlayerOneClub = Match.PlayerOneClub;
            }
            else if (Match.PlayerOneMissing)
            {
                Control.PlayerOne = Session.GetString("ST0000274");
            }
            else
            {
                Control.PlayerOne = string.Empty;
                Control.PlayerOneClub = string.Empty;
            }
            if (Match.PlayerTwoID.HasValue)
            {
                Control.PlayerTwo = Match.PlayerTwoName;
                Control.PlayerTwoClub = Match.PlayerTwoClub.ToString();
            }
            else if (Match.PlayerTwoMissing)
            {
                Control.PlayerTwo = Session.GetString("ST0000274");
            }
            else
            {
                Control.PlayerTwo = string.Empty;
                Control.PlayerTwoClub = string.Empty;
            }
            // Colour rules: in play ("P") is red when counters are on and both logged and end
            // dates exist, otherwise green; "D" is gray; any other code is blue once both players
            // are known and gray while a slot is still open.
            switch (Match.StatusCode)
            {
                case "P":
                    if (UseCounters && Match.LoggedDate.HasValue && Match.EndDate.HasValue)
                    {
                        Control.DisplayColor = Brushes.Red;
                    }
                    else
                    {
                        Control.DisplayColor = Brushes.Green;
                    }
                    break;
                case "D":
                    Control.DisplayColor = Brushes.Gray;
                    break;
                default:
                    if (Match.PlayerOneID.HasValue && Match.PlayerTwoID.HasValue)
                    {
                        Control.DisplayColor = Brushes.Blue;
                    }
                    else
                    {
                        Control.DisplayColor = Brushes.Gray;
                    }
                    break;
            }
            // Results are copied only when both players are known; otherwise the control keeps
            // whatever results it already showed.
            if (Match.PlayerOneID.HasValue && Match.PlayerTwoID.HasValue)
            {
                Control.PlayerOneResult = Match.PlayerOneResult;
                Control.PlayerTwoResult = Match.PlayerTwoResult;
            }
            // The tooltip always names the match ID and gains a table line only for matches in
            // play that have a table.
            Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();
            if (Match.StatusCode == "P" && Match.TableNumber.HasValue) Control.ToolTip += "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber.ToString();
        }
        /// <summary>
        /// Follows the same slot and colour rules as the grid version, but also sets table number,
        /// status code and start and end dates on the row.
        /// </summary>
        private void RefreshListControl(MatchInfo Match, MatchDisplayList Control)
        {
            if (Match.PlayerOneID.HasValue)
            {
                Control.PlayerOne = Match.PlayerOneName;
                Control.PlayerOneClub = Match.PlayerOneClub;
            }
            else if (Match.PlayerOneMissing)
            {
                Control.PlayerOne = Session.GetString("ST0000274");
            }
            else
            {
                Control.PlayerOne = string.Empty;
                Control.PlayerOneClub = string.Empty;
            }
            if (Match.PlayerTwoID.HasValue)
            {
                Control.PlayerTwo = Match.PlayerTwoName;
                Control.PlayerTwoClub = Match.PlayerTwoClub;
            }
            else if (Match.PlayerTwoMissing)
            {
                Control.PlayerTwo = Session.GetString("ST0000274");
            }
            else
            {
                Control.PlayerTwo = string.Empty;
                Control.PlayerTwoClub = string.Empty;
            }
            switch (Match.StatusCode)
            {
                case "P":
                    if (UseCounters && Match.LoggedDate.HasValue && Match.EndDate.HasValue)
                    {
                        Control.DisplayColor = Brushes.Red;
                    }
                    else
                    {
                        Control.DisplayColor = Brushes.Green;
                    }
                    // Only matches in play show a table; the other branches clear it so a finished
                    // row does not keep its old table.
                    Control.TableNumber = Match.TableNumber;
                    break;
                case "D":
                    Control.DisplayColor = Brushes.Gray;
                    Control.TableNumber = null;
                    break;
                default:
                    if (Match.PlayerOneID.HasValue && Match.PlayerTwoID.HasValue)
                    {
                        Control.DisplayColor = Brushes.Blue;
                    }
                    else
                    {
                        Control.DisplayColor = Brushes.Gray; ;
                    }
                    Control.TableNumber = null;
                    break;
            }
            // Results are gated on both names being non-empty rather than on the IDs, so a slot
            // with an ID but an empty name shows no score.
            if (!string.IsNullOrEmpty(Match.PlayerOneName) && !string.IsNullOrEmpty(Match.PlayerTwoName))
            {
                Control.PlayerOneResult = Match.PlayerOneResult;
                Control.PlayerTwoResult = Match.PlayerTwoResult;
            }
            Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();
            if (Match.StatusCode == "P" && Match.TableNumber.HasValue) Control.ToolTip = Control.ToolTip + "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber.ToString();
            // Status and dates are copied last so the row holds the same state that its colour and
            // tooltip were built from.
            Control.StatusCode = Match.StatusCode;
            Control.EndDate = Match.EndDate;
            Control.StartDate = Match.StartDate;
        }
        /// <summary>
        /// Unlike the single-match versions, an empty team slot has no clearing branch, so it keeps
        /// whatever name and country the row held before. The in-play colour has no counter-based
        /// red.
        /// </summary>
        private void RefreshTeamListControl(TeamMatchInfo Match, MatchDisplayList Control)
        {
            if (Match.TeamListOneID.HasValue)
            {
                Control.PlayerOne = Match.TeamListOneName;
                Control.PlayerOneClub = Match.TeamListOneCountry;
            }
            else if (Match.TeamListOneMissing)
            {
                Control.PlayerOne = Session.GetString("ST0000274");
            }
            if (Match.TeamListTwoID.HasValue)
            {
                Control.PlayerTwo = Match.TeamListTwoName;
                Control.PlayerTwoClub = Match.TeamListTwoCountry;
            }
            else if (Match.TeamListTwoMissing)
            {
                Control.PlayerTwo = Session.GetString("ST0000274");
            }
            switch (Match.StatusCode)
            {
                case "P":
                    Control.DisplayColor = Brushes.Green;
                    Control.TableNumber = Match.TableNumber;
                    break;
                case "D":
                    Control.DisplayColor = Brushes.Gray;
                    Control.TableNumber = null;
                    break;
                default:
                    if (Match.TeamListOneID.HasValue && Match.TeamListTwoID.HasValue)
                    {
                        Control.DisplayColor = Brushes.Blue;
                    }
                    else
                    {
                        Control.DisplayColor = Brushes.Gray; ;
                    }
                    Control.TableNumber = null;
                    break;
            }
            // As with single rows, results show only when both team names are present.
            if (!string.IsNullOrEmpty(Match.TeamListOneName) && !string.IsNullOrEmpty(Match.TeamListTwoName))
            {
                Control.PlayerOneResult = Match.TeamListOneResult;
                Control.PlayerTwoResult = Match.TeamListTwoResult;
            }
            Control.ToolTip = Session.GetString("ST0000125") + ": " + Match.MatchID.ToString();
            if (Match.StatusCode == "P" && Match.TableNumber.HasValue) Control.ToolTip = Control.ToolTip + "\n" + Session.GetString("ST0000025") + ": " + Match.TableNumber.ToString();
        }

        /// <summary>
        /// Draws one column frame: an outline 196 wide, inset 2 from Left, then a 20-high filled
        /// header strip and a bold centred label laid on top. Example: Left 200 puts the frame at x
        /// 202 to 398, so columns sit 200 apart.
        /// </summary>
        protected void CreateDkoSeparator(Canvas Canvas, string Header, double Left, int Target)
        {
            Brush brush = Brushes.DarkGray;
            Border border = new Border();
            border.BorderBrush = brush;
            border.BorderThickness = new Thickness(1);
            border.Width = 196;
            // Reads Canvas.Height, so the canvas height must be set before this is called for the
            // frame to span the column.
            border.Height = Canvas.Height - 4;
            Canvas.Children.Add(border);
            Canvas.SetLeft(border, Left + 2);
            Canvas.SetTop(border, 2);
            border = new Border();
            border.Background = brush;
            border.BorderThickness = new Thickness(2);
            border.Width = 196;
            border.Height = 20;
            Canvas.Children.Add(border);
            Canvas.SetLeft(border, Left + 2);
            Canvas.SetTop(border, 2);
            Label label = new Label();
            label.Content = Header;
            // A positive Target appends a suffix to the shown text; zero or negative shows the
            // plain header.
            if (Target > 0) label.Content += " (" + Session.GetString("ST0000275") + " " + Target.ToString() + ")";
            label.Background = brush;
            label.FontWeight = FontWeights.Bold;
            label.Width = 196;
            label.Height = 20;
            // The Tag keeps the plain header, without any target suffix added to the content.
            label.Tag = Header;
            label.HorizontalContentAlignment = HorizontalAlignment.Center;
            label.VerticalContentAlignment = VerticalAlignment.Center;
            label.Padding = new Thickness(0);
            Canvas.Children.Add(label);
            Canvas.SetLeft(label, Left + 2);
            Canvas.SetTop(label, 2);
        }
        /// <summary>
        /// Draws one row block for a run of list matches: a 701-wide outline and a 20-wide filled
        /// strip with the header label on the left. Each match takes 33 units plus 10 overall, so 4
        /// matches give a block 142 high starting 2 below Top.
        /// </summary>
        protected void CreateListSeparator(Canvas Canvas, string Header, double Top, int MatchCount)
        {
            Brush brush = Brushes.DarkGray;
            Border border = new Border();
            border.BorderBrush = brush;
            border.BorderThickness = new Thickness(1);
            border.Width = 701;
            border.Height = MatchCount * 33 + 10;
            Canvas.Children.Add(border);
            Canvas.SetLeft(border, 0);
            Canvas.SetTop(border, Top + 2);
            border = new Border();
            border.Background = brush;
            border.BorderThickness = new Thickness(2);
            border.Width = 20;
            border.Height = MatchCount * 33 + 10;
            Canvas.Children.Add(border);
            Canvas.SetLeft(border, 0);
            Canvas.SetTop(border, Top + 2);
            Label label = new Label();
            label.Content = Header;
            label.Background = brush;
            label.FontWeight = FontWeights.Bold;
            label.Width = 20;
            label.Height = MatchCount * 33 + 10;
            label.Tag = Header;
            label.HorizontalContentAlignment = HorizontalAlignment.Center;
            label.VerticalContentAlignment = VerticalAlignment.Center;
            Canvas.Children.Add(label);
            Canvas.SetLeft(label, 0);
            Canvas.SetTop(label, Top + 2);
        }
        #endregion
        #region MouseEvents
        protected void AltenexOverview_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender's Tag must hold the team match ID as a boxed long.
            long ID = ((sender as Control).Tag as long?).Value;
            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                TeamMatch match = (from a in context.TeamMatches where a.ID == ID select a).Single();
                // A match without a hall has not been started, so the start dialog runs first; an
                // already started match goes straight to the detail form.
                if (!match.HallID.HasValue)
                {
                    AltenexTeamMatchStart form = new AltenexTeamMatchStart(context, match);
                    form.ShowDialog();
                    // A hall ID of 0 after the dialog is treated as a cancel: nothing is saved and
                    // the handler returns before the detail form opens.
                    if (form.HallID == 0)
                    {
                        form.Close();
                        form = null;
                        return;
                    }
                    else
                    {
                        match.HallID = form.HallID;
                        // Starting the match sets it to the status with code "P", the same code
                        // the list rows colour green.
                        match.StatusID = (from a in context.Statuses where a.Code == "P" select a).Single().ID.Value;
                        List<Match> singles = (from a in context.Matches where a.TeamMatchID == match.ID select a).ToList();
                        List<Discipline> discs = context.Disciplines.ToList();

                        // For each of the disciplines named "8", "9" and "10", the single matches
                        // are ordered by match number and given a rotated pairing. "8" pairs home
                        // 1-2-3 with away 1-2-3, "9" with away 2-3-1, and "10" with away 3-1-2, so
                        // each home player meets each away player once. Each discipline needs at
                        // least three single matches or the indexing throws.
                        Discipline disc = (from a in discs where a.Name == "8" select a).Single();
                        var s8 = (from a in singles where a.DisciplineID == disc.ID orderby a.MatchNumber select a).ToList();
                        s8[0].PlayerOneID = form.PlayerOne1ID;
                        s8[0].PlayerTwoID = form.PlayerTwo1ID;
                        s8[1].PlayerOneID = form.PlayerOne2ID;
                        s8[1].PlayerTwoID = form.PlayerTwo2ID;
                        s8[2].PlayerOneID = form.PlayerOne3ID;
                        s8[2].PlayerTwoID = form.PlayerTwo3ID;

                        disc = (from a in discs where a.Name == "9" select a).Single();
                        s8 = (from a in singles where a.DisciplineID == disc.ID orderby a.MatchNumber select a).ToList();
                        s8[0].PlayerOneID = form.PlayerOne1ID;
                        s8[0].PlayerTwoID = form.PlayerTwo2ID;
                        s8[1].PlayerOneID = form.PlayerOne2ID;
                        s8[1].PlayerTwoID = form.PlayerTwo3ID;
                        s8[2].PlayerOneID = form.PlayerOne3ID;
                        s8[2].PlayerTwoID = form.PlayerTwo1ID;

                        disc = (from a in discs where a.Name == "10" select a).Single();
                        s8 = (from a in singles where a.DisciplineID == disc.ID orderby a.MatchNumber select a).ToList();
                        s8[0].PlayerOneID = form.PlayerOne1ID;
                        s8[0].PlayerTwoID = form.PlayerTwo3ID;
                        s8[1].PlayerOneID = form.PlayerOne2ID;
                        s8[1].PlayerTwoID = form.PlayerTwo1ID;
                        s8[2].PlayerOneID = form.PlayerOne3ID;
                        s8[2].PlayerTwoID = form.PlayerTwo2ID;
                    }
                    // One SubmitChanges writes the hall, the status and all nine pairings
                    // together.
                    context.SubmitChanges();
                    form.Close();
                }
            }
            // The detail form gets only the ID, since the first context has already been disposed;
            // double-clicks inside it are passed on to MatchTeamDoubleClicked.
            AltenexTeamMatchDetail form2 = new AltenexTeamMatchDetail(ID);
            form2.MatchDoubleClicked += MatchTeamDoubleClicked;
            form2.ShowDialog();
            // These refreshes run after the modal detail form closes, so the team table and list
            // rows show any changes made in it.
            RefreshTeamTable();
            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
            {
                Canvas canvas = ListCanvas;
                // A fresh context reloads the tournament so the list refresh reads data saved by
                // the dialogs rather than cached entities.
                Tournament tournament = (from a in context.Tournaments where a.ID == TournamentID select a).Single();
                RefreshTeamListControls(context, tournament, canvas);
            }
        }
        #endregion
    }
}
