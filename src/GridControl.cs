/*
 * Builds a round-robin results table as the children of a WPF Grid, for either individual or team
 * matches. Each competitor gets one header row and one column, each pairing gets a score cell, and
 * a block of statistics columns is added on the right when stored results exist for the
 * tournament. Assigning Matches or TeamMatches clears the grid, reads the result rows for the
 * first match's tournament from the data context, and lays out rows, columns, labels and cells in
 * one pass. Each score cell is a Canvas holding a Label whose Tag carries the match ID.
 * Double-click and right-button-up on that label are forwarded through MatchDoubleClicked and
 * MatchRightClicked. OnRender can draw lines along the row and column boundaries, using the three
 * dependency properties for brush and thickness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;

namespace PoolTournament2
{
    /// <summary>
    /// Competitors are laid out in the same order down the rows and across the columns, so the
    /// competitor in grid row k owns score column k + 1.
    /// </summary>
    public class GridControl : Grid
    {
        /// <summary>
        /// Backing dependency properties for the wrappers below, registered in the static
        /// constructor with defaults false, Brushes.Black and 1.0.
        /// </summary>
        public static readonly DependencyProperty ShowCustomGridLinesProperty;
        public static readonly DependencyProperty GridLineBrushProperty;
        public static readonly DependencyProperty GridLineThicknessProperty;

        /// <summary>
        /// Raised from a score cell's label. The sender is that Label, whose Tag holds the match ID
        /// as a boxed nullable long, or null for an empty cell.
        /// </summary>
        public event MouseButtonEventHandler MatchDoubleClicked;
        public event MouseButtonEventHandler MatchRightClicked;

        static GridControl()
        {
            ShowCustomGridLinesProperty =
                DependencyProperty.Register("ShowCustomGridLines", typeof(bool), typeof(GridControl), new UIPropertyMetadata(false));

            GridLineBrushProperty =
                DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(GridControl), new UIPropertyMetadata(Brushes.Black));

            GridLineThicknessProperty =
               DependencyProperty.Register("GridLineThickness", typeof(double), typeof(GridControl), new UIPropertyMetadata(1.0));

            // Overriding the default style key makes implicit style lookup use the GridControl
            // type rather than Grid.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridControl), new FrameworkPropertyMetadata(typeof(GridControl)));
        }

        /// <summary>
        /// Read by OnRender to decide whether any lines are drawn.
        /// </summary>
        public bool ShowCustomGridLines
        {
            get
            {
                return (bool)GetValue(ShowCustomGridLinesProperty);
            }
            set
            {
                SetValue(ShowCustomGridLinesProperty, value);
            }
        }

        public Brush GridLineBrush
        {
            get
            {
                return (Brush)GetValue(GridLineBrushProperty);
            }
            set
            {
                SetValue(GridLineBrushProperty, value);
            }
        }

        public double GridLineThickness
        {
            get
            {
                return (double)GetValue(GridLineThicknessProperty);
            }
            set
            {
                SetValue(GridLineThicknessProperty, value);
            }
        }

        /// <summary>
        /// Adds a plain label at the given cell. It is used for the row 0 headers, the name and
        /// letter columns, and the statistics values. Align sets both where the label sits in its
        /// cell and how its content is aligned.
        /// </summary>
        private void CreateHeaderText(string Text, int Column, int Row, HorizontalAlignment Align)
        {
            Label lbl = new Label();
            lbl.Content = Text;
            lbl.HorizontalContentAlignment = Align;
            lbl.VerticalContentAlignment = VerticalAlignment.Center;
            lbl.HorizontalAlignment = Align;
            lbl.VerticalAlignment = VerticalAlignment.Center;
            lbl.Margin = new Thickness(2, 2, 2, 2);
            lbl.FontFamily = new FontFamily("Segoe UI");
            lbl.FontSize = 14;
            Children.Add(lbl);
            // Column and Row are attached properties, so setting them after Children.Add still
            // takes effect at the next layout pass.
            SetColumn(lbl, Column);
            SetRow(lbl, Row);
        }

        /// <summary>
        /// Holds the last list assigned. All layout happens in the setter, so the table changes
        /// only when a new list is assigned, not when items inside the current list change.
        /// </summary>
        private List<Classes.Objects.MatchInfo> _matches = null;
        public List<Classes.Objects.MatchInfo> Matches
        {
            get
            {
                return _matches;
            }
            set
            {
                _matches = value;
                // Children are removed before either branch. Assigning null or an empty list
                // leaves an empty, zero-sized grid, while the old row and column definitions stay
                // until the next non-empty assignment.
                Children.Clear();
                if (value == null || value.Count == 0)
                {
                    Width = 0;
                    Height = 0;
                }
                else
                {
                    // row - 1 indexes this string for the letter labels, so grid row 1 gets A, row
                    // 2 gets B, and so on.
                    string ABCListCigane = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

                    // Fixed pixel sizes: 30 for the header row and letter column, 50 per score
                    // column, 40 per statistics column and 250 for the name column.
                    double HeightFejlec = 30d;
                    double WidthFejlec = 30d;
                    double WidthTargy = 50d;

                    double WidthStatisztika = 40d;

                    double WidthJatekosNev = 250d;

                    // Players are gathered from both sides of every match. Union compares the
                    // anonymous objects by all three properties, so a player in several matches
                    // yields one entry as long as ID, name and club agree.
                    var players = (from a in _matches
                                   select new { PlayerID = a.PlayerOneID, PlayerName = a.PlayerOneName, PlayerClub = a.PlayerOneClub }).Union
                                    (from a in _matches
                                     select new { PlayerID = a.PlayerTwoID, PlayerName = a.PlayerTwoName, PlayerClub = a.PlayerTwoClub });

                    // Sorting by name, then club, fixes each player's row and column position for
                    // the rest of the setter.
                    players = players.Distinct().OrderBy(a => a.PlayerName).ThenBy(a => a.PlayerClub).ToList();

                    // Column 0 holds the name and column 1 the row letter. Each player then adds
                    // one grid row starting at row 1 and one score column starting at column 2, so
                    // player k sits in row k and column k + 1.
                    RowDefinitions.Clear();
                    ColumnDefinitions.Clear();

                    RowDefinitions.Add(new RowDefinition());
                    ColumnDefinitions.Add(new ColumnDefinition());
                    ColumnDefinitions.Add(new ColumnDefinition());

                    RowDefinitions[0].Height = new GridLength(HeightFejlec, GridUnitType.Pixel);
                    ColumnDefinitions[0].Width = new GridLength(WidthJatekosNev, GridUnitType.Pixel);
                    ColumnDefinitions[1].Width = new GridLength(WidthFejlec, GridUnitType.Pixel);

                    foreach (var player in players)
                    {
                        RowDefinitions.Add(new RowDefinition());
                        ColumnDefinitions.Add(new ColumnDefinition());

                        // Count - 1 addresses the definition just added, so every new row and
                        // score column gets its fixed size.
                        RowDefinitions[RowDefinitions.Count - 1].Height = new GridLength(HeightFejlec, GridUnitType.Pixel);
                        ColumnDefinitions[ColumnDefinitions.Count - 1].Width = new GridLength(WidthTargy, GridUnitType.Pixel);
                    }


                    //Statisztika tabla
                    int row = 1;
                    // Stored group results for the tournament of the first match. ToList runs the
                    // query while the data context is still open, before the using block disposes
                    // it.
                    List<Data.GroupResult> gResults = null;
                    using (Data.PoolTournamentDataContext dbHandle = new Data.PoolTournamentDataContext())
                    {
                        gResults = dbHandle.GroupResults.Where(a => a.TournamentID == _matches[0].TournamentID).ToList();
                    }
                    // Five statistics columns are appended after the score columns. Header indices
                    // count back from the last column: # goes in the last one, and the four
                    // localized headers go to its left.
                    if (gResults.Count > 0)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            ColumnDefinitions.Add(new ColumnDefinition());
                            ColumnDefinitions[ColumnDefinitions.Count - 1].Width = new GridLength(WidthStatisztika, GridUnitType.Pixel);
                        }

                        CreateHeaderText("#", ColumnDefinitions.Count - 1, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000014"), ColumnDefinitions.Count - 2, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000015"), ColumnDefinitions.Count - 3, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000016"), ColumnDefinitions.Count - 4, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000017"), ColumnDefinitions.Count - 5, 0, HorizontalAlignment.Center);

                    }

                    // Each player adds a name label with club in column 0 and its letter in column
                    // 1. The same letter also heads the player's own score column, row + 1, in row
                    // 0.
                    foreach (var player in players)
                    {
                        CreateHeaderText(player.PlayerName + " (" + player.PlayerClub + ")", 0, row, HorizontalAlignment.Left);
                        CreateHeaderText(ABCListCigane[row - 1].ToString(), 1, row, HorizontalAlignment.Center);
                        CreateHeaderText(ABCListCigane[row - 1].ToString(), row + 1, 0, HorizontalAlignment.Center);


                        // col is the 1-based position of player2 in the same sorted order, so
                        // player2's grid row is col and its score column is col + 1.
                        int col = 1;
                        foreach (var player2 in players)
                        {
                            Classes.Objects.MatchInfo match = null;
                            // A player is never paired with itself, so the diagonal cell stays
                            // empty. For other pairs the match is found in either orientation.
                            // SingleOrDefault returns null when the pair has no match and throws
                            // out of the setter when more than one match has that pair.
                            if (player.PlayerID != player2.PlayerID)
                            {
                                match = _matches.Where(a =>
                                    (
                                    a.PlayerOneID == player.PlayerID && a.PlayerTwoID == player2.PlayerID
                                    )
                                    ||
                                    (
                                    a.PlayerOneID == player2.PlayerID && a.PlayerTwoID == player.PlayerID
                                    )).SingleOrDefault();
                            }
                            // CreateMatchCell takes the column before the row, so the empty cell
                            // goes to column row + 1, row col. On the diagonal (col == row) this
                            // is the player's own cell.
                            if (match == null)
                            {
                                CreateMatchCell(string.Empty, row + 1, col, "E", default(long?), default(int?), default(DateTime?), default(DateTime?));
                            }
                            else
                            {
                                // Scores are read from the current player's side, and a null score
                                // shows as 0. Example: A is row 1 and B is row 2, and A scored 5
                                // against B's 3. With player A and col 2, the first cell goes to
                                // column 2 (A's column), row 2 (B's row) as "3 : 5". The second
                                // goes to column 3 (B's column), row 1 as "5 : 3". So every row
                                // reads its own player's score first.
                                int? personalRes = match.PlayerOneID == player.PlayerID ? match.PlayerOneResult : match.PlayerTwoResult;
                                int? otherPersonsRes = match.PlayerOneID == player.PlayerID ? match.PlayerTwoResult : match.PlayerOneResult;

                                // The pair is reached again from the other player's row, which
                                // writes the same two cells once more with the same text.
                                CreateMatchCell((otherPersonsRes == null ? "0" : otherPersonsRes.ToString()) + " : " + (personalRes == null ? "0" : personalRes.ToString()), row + 1, col, match.StatusCode, match.MatchID, match.TableNumber, match.LoggedDate, match.EndDate);
                                CreateMatchCell((personalRes == null ? "0" : personalRes.ToString()) + " : " + (otherPersonsRes == null ? "0" : otherPersonsRes.ToString()), col + 1, row, match.StatusCode, match.MatchID, match.TableNumber, match.LoggedDate, match.EndDate);
                            }
                            // col advances for every player2, including the current player, so it
                            // stays aligned with grid row numbers.
                            col++;
                        }

                        // Statistics are looked up by player ID and the group number of the first
                        // match. If no row or more than one row matches, Single throws and the
                        // empty catch leaves the rest of this row's statistics blank; labels added
                        // before the throw stay.
                        if (gResults.Count > 0)
                        {
                            try
                            {
                                CreateHeaderText(gResults.Where(a => a.PlayerID == player.PlayerID && a.GroupNumber == _matches.FirstOrDefault().GroupNumber).Single().Place.ToString(), ColumnDefinitions.Count - 1, row, HorizontalAlignment.Center);
                                CreateHeaderText(gResults.Where(a => a.PlayerID == player.PlayerID && a.GroupNumber == _matches.FirstOrDefault().GroupNumber).Single().Wins.ToString(), ColumnDefinitions.Count - 2, row, HorizontalAlignment.Center);
                                CreateHeaderText(gResults.Where(a => a.PlayerID == player.PlayerID && a.GroupNumber == _matches.FirstOrDefault().GroupNumber).Single().LosesFrames.ToString(), ColumnDefinitions.Count - 3, row, HorizontalAlignment.Center);
                                CreateHeaderText(gResults.Where(a => a.PlayerID == player.PlayerID && a.GroupNumber == _matches.FirstOrDefault().GroupNumber).Single().WinsFrames.ToString(), ColumnDefinitions.Count - 4, row, HorizontalAlignment.Center);

                                // The played count is Wins plus Loses. For example, 3 wins and 2
                                // losses show 5 in the column fifth from the end.
                                int ossz = gResults.Where(a => a.PlayerID == player.PlayerID && a.GroupNumber == _matches.FirstOrDefault().GroupNumber).Single().Wins +
                                    gResults.Where(a => a.PlayerID == player.PlayerID && a.GroupNumber == _matches.FirstOrDefault().GroupNumber).Single().Loses;

                                CreateHeaderText(ossz.ToString(), ColumnDefinitions.Count - 5, row, HorizontalAlignment.Center);
                            }
                            catch { }
                        }

                        row++;
                    }

                    // Example for 4 players with statistics: 50 * 4 + 30 + 250 = 480, plus 5 * 40
                    // = 680 wide, and 30 * 5 = 150 high.
                    Width = WidthTargy * players.Count() + WidthFejlec + WidthJatekosNev;
                    Height = HeightFejlec * (players.Count() + 1);

                    if (gResults.Count > 0)
                    {
                        Width = Width + 5 * WidthStatisztika;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same layout as Matches, but keyed on team IDs, labelled with team name and
        /// country, and with eight statistics columns taken from the team results.
        /// </summary>
        private List<Classes.Objects.TeamMatchInfo> _teammatches = null;
        public List<Classes.Objects.TeamMatchInfo> TeamMatches
        {
            get
            {
                return _teammatches;
            }
            set
            {
                _teammatches = value;
                // As in Matches, null or empty clears the children and zeroes the size but keeps
                // the existing definitions.
                Children.Clear();
                if (value == null || value.Count == 0)
                {
                    Width = 0;
                    Height = 0;
                }
                else
                {
                    string ABCListCigane = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

                    double HeightFejlec = 30d;
                    double WidthFejlec = 30d;
                    double WidthTargy = 50d;

                    double WidthStatisztika = 40d;

                    double WidthCsapatNev = 250d;

                    // Teams are collected from both sides of every match and sorted by name, then
                    // country. This order maps to rows and score columns exactly as players do in
                    // Matches.
                    var teams = (from a in _teammatches
                                 select new { TeamID = a.TeamListOneID, TeamName = a.TeamListOneName, TeamCountry = a.TeamListOneCountry }).Union
                                    (from a in _teammatches
                                     select new { TeamID = a.TeamListTwoID, TeamName = a.TeamListTwoName, TeamCountry = a.TeamListTwoCountry });

                    teams = teams.Distinct().OrderBy(a => a.TeamName).ThenBy(a => a.TeamCountry).ToList();

                    RowDefinitions.Clear();
                    ColumnDefinitions.Clear();

                    RowDefinitions.Add(new RowDefinition());
                    ColumnDefinitions.Add(new ColumnDefinition());
                    ColumnDefinitions.Add(new ColumnDefinition());

                    RowDefinitions[0].Height = new GridLength(HeightFejlec, GridUnitType.Pixel);
                    ColumnDefinitions[0].Width = new GridLength(WidthCsapatNev, GridUnitType.Pixel);
                    ColumnDefinitions[1].Width = new GridLength(WidthFejlec, GridUnitType.Pixel);

                    foreach (var team in teams)
                    {
                        RowDefinitions.Add(new RowDefinition());
                        ColumnDefinitions.Add(new ColumnDefinition());

                        RowDefinitions[RowDefinitions.Count - 1].Height = new GridLength(HeightFejlec, GridUnitType.Pixel);
                        ColumnDefinitions[ColumnDefinitions.Count - 1].Width = new GridLength(WidthTargy, GridUnitType.Pixel);
                    }


                    //Statisztika tabla
                    int row = 1;
                    List<Data.TeamResult> tResults = null;
                    using (Data.PoolTournamentDataContext dbHandle = new Data.PoolTournamentDataContext())
                    {
                        // value is the same list just stored in _teammatches, so this filters on
                        // the first team match's tournament.
                        tResults = dbHandle.TeamResults.Where(a => a.TournamentID == value[0].TournamentID).ToList();
                    }
                    if (tResults.Count > 0)
                    {
                        // Eight statistics columns are added, and their headers are placed
                        // counting back from the last column, with # in the last.
                        for (int i = 0; i < 8; i++)
                        {
                            ColumnDefinitions.Add(new ColumnDefinition());
                            ColumnDefinitions[ColumnDefinitions.Count - 1].Width = new GridLength(WidthStatisztika, GridUnitType.Pixel);
                        }

                        CreateHeaderText("#", ColumnDefinitions.Count - 1, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000018"), ColumnDefinitions.Count - 2, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000019"), ColumnDefinitions.Count - 3, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000020"), ColumnDefinitions.Count - 4, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000021"), ColumnDefinitions.Count - 5, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000022"), ColumnDefinitions.Count - 6, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000023"), ColumnDefinitions.Count - 7, 0, HorizontalAlignment.Center);
                        CreateHeaderText(Classes.Session.GetString("ST0000024"), ColumnDefinitions.Count - 8, 0, HorizontalAlignment.Center);
                    }

                    foreach (var team in teams)
                    {
                        CreateHeaderText(team.TeamName + " (" + team.TeamCountry + ")", 0, row, HorizontalAlignment.Left);
                        CreateHeaderText(ABCListCigane[row - 1].ToString(), 1, row, HorizontalAlignment.Center);
                        CreateHeaderText(ABCListCigane[row - 1].ToString(), row + 1, 0, HorizontalAlignment.Center);


                        int col = 1;
                        foreach (var team2 in teams)
                        {
                            Classes.Objects.TeamMatchInfo match = null;
                            // The diagonal stays empty. A pair with more than one team match makes
                            // SingleOrDefault throw out of the setter.
                            if (team.TeamID != team2.TeamID)
                            {
                                match = _teammatches.Where(a =>
                                    (
                                    a.TeamListOneID == team.TeamID && a.TeamListTwoID == team2.TeamID
                                    )
                                    ||
                                    (
                                    a.TeamListOneID == team2.TeamID && a.TeamListTwoID == team.TeamID
                                    )).SingleOrDefault();
                            }
                            if (match == null)
                            {
                                CreateMatchCell(string.Empty, row + 1, col, "E", default(long?), default(int?),default(DateTime?), default(DateTime?));
                            }
                            else
                            {

                                int? personalRes = match.TeamListOneID == team.TeamID ? match.TeamListOneResult : match.TeamListTwoResult;
                                int? otherPersonsRes = match.TeamListOneID == team.TeamID ? match.TeamListTwoResult : match.TeamListOneResult;

                                // Cell placement and score order work the same as in Matches. Team
                                // cells pass DateTime.Now as the logged date and null as the end
                                // date, so a "P" team cell always gets the second of the two "P"
                                // brushes.
                                CreateMatchCell((otherPersonsRes == null ? "0" : otherPersonsRes.ToString()) + " : " + (personalRes == null ? "0" : personalRes.ToString()), row + 1, col, match.StatusCode, match.MatchID, match.TableNumber, DateTime.Now, null);
                                CreateMatchCell((personalRes == null ? "0" : personalRes.ToString()) + " : " + (otherPersonsRes == null ? "0" : otherPersonsRes.ToString()), col + 1, row, match.StatusCode, match.MatchID, match.TableNumber, DateTime.Now, null);
                            }
                            col++;
                        }

                        // Team results are matched on team ID only, with no group filter. A
                        // missing or duplicate row throws inside Single and leaves the rest of
                        // this row blank.
                        if (tResults.Count > 0)
                        {
                            try
                            {
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().Place.ToString(), ColumnDefinitions.Count - 1, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().LooseFrames.ToString(), ColumnDefinitions.Count - 2, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().WinFrames.ToString(), ColumnDefinitions.Count - 3, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().LooseMatches.ToString(), ColumnDefinitions.Count - 4, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().WinMatches.ToString(), ColumnDefinitions.Count - 5, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().Loses.ToString(), ColumnDefinitions.Count - 6, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().Wins.ToString(), ColumnDefinitions.Count - 7, row, HorizontalAlignment.Center);
                                CreateHeaderText(tResults.Where(a => a.TeamListID == team.TeamID).Single().Matches.ToString(), ColumnDefinitions.Count - 8, row, HorizontalAlignment.Center);
                            }
                            catch { }
                        }

                        row++;
                    }

                    // Example for 3 teams with statistics: 50 * 3 + 30 + 250 = 430, plus 8 * 40 =
                    // 750 wide, and 30 * 4 = 120 high.
                    Width = WidthTargy * teams.Count() + WidthFejlec + WidthCsapatNev;

                    if (tResults.Count > 0)
                    {
                        Width = Width + 8 * WidthStatisztika;
                    }
                    Height = HeightFejlec * (teams.Count() + 1);
                }
            }
        }

        /// <summary>
        /// Builds one score cell: a Canvas with a 1-pixel margin fills the grid cell and holds a
        /// bold Label. Canvas does not stretch its children, so the SizeChanged handler sizes the
        /// label to the canvas to keep the text centred.
        /// </summary>
        private void CreateMatchCell(string Text, int Column, int Row, string Status, long? MatchID, int? TableNumber, DateTime? LoggedDate, DateTime? EndDate)
        {
            Canvas background = new Canvas();
            background.HorizontalAlignment = HorizontalAlignment.Stretch;
            background.VerticalAlignment = VerticalAlignment.Stretch;
            background.Margin = new Thickness(1, 1, 1, 1);

            Label lbl = new Label();
            lbl.Content = Text;
            lbl.FontWeight = FontWeights.Bold;
            lbl.HorizontalContentAlignment = HorizontalAlignment.Center;
            lbl.VerticalContentAlignment = VerticalAlignment.Center;
            lbl.HorizontalAlignment = HorizontalAlignment.Stretch;
            lbl.VerticalAlignment = VerticalAlignment.Stretch;
            lbl.FontFamily = new FontFamily("Segoe UI");
            lbl.FontSize = 12;
            // Storing the match ID in Tag lets event subscribers identify the match from the
            // sender label. Empty cells store null here.
            lbl.Tag = MatchID;

            background.Children.Add(lbl);
            // Both mouse handlers are attached to the label rather than the canvas, so the sender
            // seen by subscribers is always the Label.
            background.SizeChanged += background_SizeChanged;

            lbl.MouseDoubleClick += lbl_MouseDoubleClick;
            lbl.MouseRightButtonUp += lbl_MouseRightButtonUp;

            // With a null MatchID the tooltip ends right after the colon, because null
            // concatenates as an empty string.
            lbl.ToolTip = Classes.Session.GetString("ST0000125") + ": " + MatchID;

            Children.Add(background);
            // The status code picks the cell background, and empty cells are always passed "E".
            // Any code not listed leaves the Canvas without a background.
            switch (Status)
            {
                case "E": background.Background = Brushes.DarkGray; break;
                case "W": background.Background = new SolidColorBrush(Color.FromArgb(55, 68, 128, 255)); break;
                case "P":
                    // For "P", the first brush is used when there is no logged date or an end date
                    // is set. The second is used only while the match is logged and not yet ended.
                    if (LoggedDate == null || EndDate != null)
                            background.Background = new SolidColorBrush(Color.FromArgb(85, 217, 114, 80)); 
                    else
                        background.Background = new SolidColorBrush(Color.FromArgb(55, 68, 169, 68));

                    // The table number line is added only for "P" cells. ToolTip is typed as
                    // object, so += concatenates the text onto the existing tooltip string.
                    if (TableNumber != null)
                    {
                        Label slbl = lbl as Label;
                        slbl.ToolTip += "\n" + Classes.Session.GetString("ST0000025") + ": " + TableNumber.Value.ToString();
                    }
                    break;
                case "D": background.Background = new SolidColorBrush(Color.FromArgb(40, 68, 68, 68)); break;
            }

            // The canvas, not the label, is placed in the grid, which keeps the label inside the
            // canvas's 1-pixel margin.
            SetColumn(background, Column);
            SetRow(background, Row);

            lbl = null;

        }

        /// <summary>
        /// Forwards the label's event unchanged, so subscribers receive the Label as sender.
        /// Nothing is raised when no handler is attached.
        /// </summary>
        void lbl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MatchRightClicked != null)
                MatchRightClicked(sender, e);
        }

        void lbl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MatchDoubleClicked != null)
                MatchDoubleClicked(sender, e);
        }

        /// <summary>
        /// Draws the grid lines and a border around the Grid depending on whether the ShowCustomGridLines
        /// property is true or false
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            // Row and column Offset values come from the last layout pass. Drawing at each
            // definition's offset covers the top and left edges and every inner boundary, and the
            // rectangle adds the right and bottom edges.
            if (ShowCustomGridLines)
            {

                // A new Pen is built for every line from the current brush and thickness values.
                foreach (RowDefinition r in this.RowDefinitions)
                {
                    dc.DrawLine(
                         new Pen(this.GridLineBrush, this.GridLineThickness),
                         new Point(0, r.Offset),
                         new Point(this.ActualWidth, r.Offset));
                }

                foreach (ColumnDefinition c in this.ColumnDefinitions)
                {
                    dc.DrawLine(
                         new Pen(this.GridLineBrush, this.GridLineThickness),
                         new Point(c.Offset, 0),
                         new Point(c.Offset, this.ActualHeight));
                }

                dc.DrawRectangle(Brushes.Transparent, new Pen(this.GridLineBrush, this.GridLineThickness),
                    new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            }
            // Child elements such as the cell canvases and labels render above whatever is drawn
            // here.
            base.OnRender(dc);
        }
        /// <summary>
        /// Each cell's canvas resizes with its grid cell, and the new size is passed on so the
        /// label keeps filling it.
        /// </summary>
        private void background_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Canvas c = sender as Canvas;
            if (c != null)
            {
                CenterCanvasContent(c, e.NewSize);
            }
        }

        /// <summary>
        /// Resizes the controls inside the Canvas to fill it.
        /// </summary>
        private void CenterCanvasContent(Canvas back, Size newSize)
        {
            // Iterating as Control casts each child. CreateMatchCell only ever adds one Label to
            // each canvas.
            foreach (Control child in back.Children)
            {
                child.Height = newSize.Height;
                child.Width = newSize.Width;
            }
        }

    }
}
