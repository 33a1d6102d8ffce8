/*
 * Builds the info tab of a tournament view on a Canvas, as two columns of stacked group boxes,
 * from data read through one PoolTournamentDataContext. CreateInfo joins attendances to their
 * payment options and loads the tournament's prize-money rules. It copies both into mutable
 * Payment and Prize objects and splits the paid amounts among the prizes: fixed amounts first,
 * then percentages of what each payment has left. The left column shows the resulting totals, a
 * form for name, series and season, group printing for IBigTournament, and a national-league panel
 * when the hall allows it. The right column holds stage controls for IBigTournament and a team
 * button for ITeamConfigurable, each wired to handlers of the same partial class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PoolTournament2.Data;
using PoolTournament2.Classes;
using System.Data.Linq.SqlClient;
using PoolTournament2.Classes.Objects;

namespace PoolTournament2.Handlers
{
    /// <summary>
    /// base class for a tournament system
    /// </summary>
    public abstract partial class BaseTournamentSystem : ITournament
    {
        /// <summary>
        /// create the info part of a tournament
        /// </summary>
        /// <param name="InfoContent">reference to the canvas which holds the content</param>
        private void CreateInfo(Canvas InfoContent)
        {

            //info box
            GroupBox gbox = new GroupBox();
            // The info box starts 55 high, with room for a single row; it is enlarged once the
            // prize rows are known, and its final height decides where the next box in the left
            // column begins.
            gbox.Width = 400;
            gbox.Height = 55;
            // Headers and captions are looked up by key through Session.GetString, so the text
            // shown depends on those entries and not on this code.
            gbox.Header = Session.GetString("ST0000246");
            InfoContent.Children.Add(gbox);
            // Canvas.SetLeft and SetTop are attached properties that place the box on the canvas;
            // the left column uses x 0 and the right column uses x 420.
            Canvas.SetLeft(gbox, 0);
            Canvas.SetTop(gbox, 0);

            // Two fixed columns, 350 for captions and 40 for amounts, fit together inside the
            // 400-wide box.
            Grid infoGrid = new Grid();
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition());
            infoGrid.ColumnDefinitions[0].Width = new GridLength(350);
            infoGrid.ColumnDefinitions[1].Width = new GridLength(40);

            gbox.Content = infoGrid;

            //get payments and prize money
            using (PoolTournamentDataContext dc = new PoolTournamentDataContext())
            {
                // These hold mutable copies, because anonymous-type properties are read-only in
                // C#; FinalValue and Used can only be accumulated on these objects.
                List<Payment> pay = new List<Payment>();
                List<Prize> prize = new List<Prize>();

                //get payments
                var payments = (from a in dc.Attendances
                                join b in dc.TournamentPayments on a.TournamentPaymentID equals b.ID
                                where a.TournamentID == TournamentID
                                select new
                                {
                                    // The inner join keeps only this tournament's attendances
                                    // whose TournamentPaymentID matches a TournamentPayments row.
                                    // Each such attendance gives one row with the player and the
                                    // Amount of the chosen payment option, and Used starts at 0
                                    // for the split below.
                                    PlayerID = a.PlayerID,
                                    Amount = b.Amount,
                                    Used = 0d
                                }).ToList();

                //get prize moneys
                var prizemoneys =
                    (from a in dc.TournamentPrizeMoneys
                     where a.TournamentID == TournamentID
                     select new
                     {
                         // Every prize-money rule of the tournament is loaded with FinalValue 0.
                         // SubstractAbsolute picks the fixed or the percentage stage of the split,
                         // and the StaysInClub, IsJackpot and Prize flags pick the display groups
                         // the rule appears in.
                         Value = a.Value,
                         SubstractAbsolute = a.SubstractAbsolute,
                         StaysInClub = a.StaysInClub,
                         IsJackpot = a.IsJackpot,
                         Prize = a.Prize,
                         Place = a.Place,
                         Name = a.Name,
                         FinalValue = 0d
                     }).ToList();

                //get tournament, seasons and series
                Tournament t = (from a in dc.Tournaments where a.ID == TournamentID select a).Single();
                // The Single query just above throws unless exactly one tournament has
                // TournamentID. Seasons are loaded unfiltered, series only for the current hall,
                // and both lists fill the combo boxes of the settings box.
                List<Season> seasons = (from a in dc.Seasons select a).ToList();
                List<Serie> series = (from a in dc.Series where a.HallID == Session.HallID select a).ToList();

                //copy the results into editable objects
                foreach (var p in prizemoneys)
                {
                    // Fields are copied one to one; the rule's Prize flag becomes PrizeMoney,
                    // which selects the third display group.
                    Prize cpy = new Prize();
                    cpy.FinalValue = p.FinalValue;
                    cpy.IsJackpot = p.IsJackpot;
                    cpy.Name = p.Name;
                    cpy.Place = p.Place;
                    cpy.PrizeMoney = p.Prize;
                    cpy.StaysInClub = p.StaysInClub;
                    cpy.SubstractAbsolute = p.SubstractAbsolute;
                    cpy.Value = p.Value;
                    prize.Add(cpy);
                }

                // Payments are copied the same way as the prizes.
                foreach (var p in payments)
                {
                    Payment cpy = new Payment();
                    cpy.Amount = p.Amount;
                    cpy.PlayerID = p.PlayerID;
                    cpy.Used = p.Used;
                    // PercentBase starts at the full Amount, so when there are no fixed prizes the
                    // percentages are taken of the whole payment.
                    cpy.PercentBase = p.Amount;
                    pay.Add(cpy);
                }

                // Total of all payments; zero means there is nothing to split.
                int sum = pay.Sum(a => a.Amount);

                // The split and the prize rows are built only when something was paid and at least
                // one rule exists. Otherwise the else branch shows one text row and the box keeps
                // its 55 height.
                if (sum > 0 && prize.Count > 0)
                {

                    //calculate the actual value of prize money
                    //first calculate all absolute prize moneys
                    foreach (Prize p in prize.Where(a => a.SubstractAbsolute).ToList())
                    {
                        // A fixed prize takes its Value from every payment, capped at what remains
                        // of that payment. For example, with payments of 10 and 5 and a fixed
                        // Value of 3, both payments have enough, so FinalValue becomes 3 + 3 = 6
                        // and Used is 3 on each.
                        foreach (Payment py in pay)
                        {
                            if (py.Amount - py.Used >= p.Value)
                            {
                                p.FinalValue += p.Value;
                                py.Used += p.Value;
                            }
                            else
                            {
                                // A payment that cannot cover the Value gives only its remainder.
                                // For example, a payment of 2 with Used 0 and Value 3 adds 2 to
                                // FinalValue and is then fully used.
                                p.FinalValue += py.Amount - py.Used;
                                py.Used = py.Amount;
                            }
                            // After all fixed prizes have run, PercentBase holds what each payment
                            // has left; in the example above that is 10 - 3 = 7 and 5 - 3 = 2.
                            py.PercentBase = py.Amount - py.Used;
                        }
                    }

                    //then calculate all percentage prize moneys
                    foreach (Prize p in prize.Where(a => !a.SubstractAbsolute).ToList())
                    {
                        // Percentage prizes are computed payment by payment from PercentBase. This
                        // loop reads Used but does not change it, so every percentage prize is
                        // measured against the same remainder left by the fixed stage, whatever
                        // the order of the rules.
                        foreach (Payment py in pay)
                        {
                            // The cast makes the division by 100 fractional. Continuing the
                            // example, a Value of 50 gives m = 7 / 100 * 50 = 3.5 for the first
                            // payment and 2 / 100 * 50 = 1.0 for the second, so FinalValue ends at
                            // 4.5.
                            double m = ((double)py.PercentBase / 100) * p.Value;
                            if (py.Amount - py.Used >= m)
                            {
                                p.FinalValue += m;
                            }
                            else
                            {
                                // When the share m exceeds what is left of the payment, only the
                                // remainder Amount - Used is added.
                                p.FinalValue += py.Amount - py.Used;
                            }
                        }
                    }

                    //resize gbox
                    gbox.Height = 55 + prize.Count * 25;

                    //payment total
                    infoGrid.RowDefinitions.Add(new RowDefinition());
                    // Each line of the info grid gets its own 25-high row. The height rule for the
                    // box grows by 25 per prize rule, on top of the 55 base.
                    infoGrid.RowDefinitions.Last().Height = new GridLength(25);
                    // The first row pairs a caption with the total of all payments.
                    Label name = new Label();
                    name.Margin = new Thickness(5);
                    name.Padding = new Thickness(0);
                    name.Content = Session.GetString("ST0000247");
                    infoGrid.Children.Add(name);
                    // RowDefinitions.Count - 1 is the index of the row just added, so each label
                    // lands in the new last row.
                    Grid.SetRow(name, infoGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(name, 0);

                    Label paymenttotal = new Label();
                    paymenttotal.Margin = new Thickness(5);
                    paymenttotal.Padding = new Thickness(0);
                    // This total equals the sum computed before the split and is shown as a whole
                    // number.
                    paymenttotal.Content = pay.Sum(a => a.Amount).ToString();
                    infoGrid.Children.Add(paymenttotal);
                    Grid.SetRow(paymenttotal, infoGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(paymenttotal, 1);


                    //Stays in Club
                    foreach (Prize p in prize.Where(a => a.StaysInClub))
                    {
                        // One row for each prize flagged StaysInClub. A rule with several flags is
                        // listed once in each matching group, and a rule with none of the three
                        // flags gets no row.
                        infoGrid.RowDefinitions.Add(new RowDefinition());
                        infoGrid.RowDefinitions.Last().Height = new GridLength(25);

                        Label pname = new Label();
                        pname.Content = p.Name;
                        pname.Margin = new Thickness(5);
                        pname.Padding = new Thickness(0);
                        infoGrid.Children.Add(pname);
                        Grid.SetRow(pname, infoGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(pname, 0);

                        Label pvalue = new Label();
                        // Math.Round uses banker's rounding by default, so the 4.5 from the
                        // example shows as 4, while 5.5 would show as 6.
                        pvalue.Content = Math.Round(p.FinalValue);
                        pvalue.Margin = new Thickness(5);
                        pvalue.Padding = new Thickness(0);
                        infoGrid.Children.Add(pvalue);
                        Grid.SetRow(pvalue, infoGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(pvalue, 1);

                    }

                    //Jackpot
                    foreach (Prize p in prize.Where(a => a.IsJackpot))
                    {
                        // Jackpot rules get the same two-label row layout as the group above.
                        infoGrid.RowDefinitions.Add(new RowDefinition());
                        infoGrid.RowDefinitions.Last().Height = new GridLength(25);

                        Label pname = new Label();
                        pname.Content = p.Name;
                        pname.Margin = new Thickness(5);
                        pname.Padding = new Thickness(0);
                        infoGrid.Children.Add(pname);
                        Grid.SetRow(pname, infoGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(pname, 0);

                        Label pvalue = new Label();
                        pvalue.Content = Math.Round(p.FinalValue);
                        pvalue.Margin = new Thickness(5);
                        pvalue.Padding = new Thickness(0);
                        infoGrid.Children.Add(pvalue);
                        Grid.SetRow(pvalue, infoGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(pvalue, 1);
                    }

                    //Prize money
                    foreach (Prize p in prize.Where(a => a.PrizeMoney))
                    {
                        // Rules flagged as prize money are listed last, in the same layout.
                        infoGrid.RowDefinitions.Add(new RowDefinition());
                        infoGrid.RowDefinitions.Last().Height = new GridLength(25);

                        Label pname = new Label();
                        pname.Content = p.Name;
                        pname.Margin = new Thickness(5);
                        pname.Padding = new Thickness(0);
                        infoGrid.Children.Add(pname);
                        Grid.SetRow(pname, infoGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(pname, 0);

                        Label pvalue = new Label();
                        pvalue.Content = Math.Round(p.FinalValue);
                        pvalue.Margin = new Thickness(5);
                        pvalue.Padding = new Thickness(0);
                        infoGrid.Children.Add(pvalue);
                        Grid.SetRow(pvalue, infoGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(pvalue, 1);
                    }

                }
                else
                {
                    // Fallback when nothing was paid or no rules exist: a single row with an
                    // explanatory text in the caption column.
                    infoGrid.RowDefinitions.Add(new RowDefinition());
                    infoGrid.RowDefinitions.Last().Height = new GridLength(25);

                    Label text = new Label();
                    text.Content = Session.GetString("ST0000248");
                    text.Padding = new Thickness(0);
                    text.Margin = new Thickness(5);
                    infoGrid.Children.Add(text);
                    Grid.SetRow(text, infoGrid.RowDefinitions.Count - 1);
                    Grid.SetColumn(text, 0);
                }

                // Running top offset for the left column. The next box starts 5 below the info
                // box; for example, a 130-high info box gives 135.
                double midOfInfoBox = gbox.Height + 5;

                {
                    //basic settings
                    GroupBox configbox = new GroupBox();
                    // The settings box has a fixed height of 165.
                    configbox.Width = 400;
                    configbox.Height = 165;
                    configbox.Header = Session.GetString("ST0000249");

                    Grid configGrid = new Grid();
                    configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    // Star widths 60:280:60 divide the grid's width in those proportions, with the
                    // wide middle column for the inputs.
                    configGrid.ColumnDefinitions[0].Width = new GridLength(60, GridUnitType.Star);
                    configGrid.ColumnDefinitions[1].Width = new GridLength(280, GridUnitType.Star);
                    configGrid.ColumnDefinitions[2].Width = new GridLength(60, GridUnitType.Star);

                    configGrid.RowDefinitions.Add(new RowDefinition());
                    configGrid.RowDefinitions.Add(new RowDefinition());
                    configGrid.RowDefinitions.Add(new RowDefinition());
                    configGrid.RowDefinitions.Add(new RowDefinition());

                    // Three rows of 28 stars and a last row of 31 share the box height; the last
                    // row holds the two buttons.
                    configGrid.RowDefinitions[0].Height = new GridLength(28, GridUnitType.Star);
                    configGrid.RowDefinitions[1].Height = new GridLength(28, GridUnitType.Star);
                    configGrid.RowDefinitions[2].Height = new GridLength(28, GridUnitType.Star);
                    configGrid.RowDefinitions[3].Height = new GridLength(31, GridUnitType.Star);

                    //header
                    Label label1 = new Label();
                    // Captions for name, series and season go in column 0 of rows 0 to 2. Only the
                    // variable label1 is reused; each caption is a new Label.
                    label1.Content = Session.GetString("ST0000061");
                    label1.Margin = new Thickness(2);
                    label1.Padding = new Thickness(0);
                    configGrid.Children.Add(label1);
                    Grid.SetColumn(label1, 0);
                    Grid.SetRow(label1, 0);

                    label1 = new Label();
                    label1.Content = Session.GetString("ST0000055");
                    label1.Margin = new Thickness(2);
                    label1.Padding = new Thickness(0);
                    configGrid.Children.Add(label1);
                    Grid.SetColumn(label1, 0);
                    Grid.SetRow(label1, 1);

                    label1 = new Label();
                    label1.Content = Session.GetString("ST0000056");
                    label1.Margin = new Thickness(2);
                    label1.Padding = new Thickness(0);
                    configGrid.Children.Add(label1);
                    Grid.SetColumn(label1, 0);
                    Grid.SetRow(label1, 2);

                    // The name box is filled from the tournament row and spans columns 1 and 2.
                    TextBox tournamentName = new TextBox();
                    tournamentName.Text = t.Name;
                    tournamentName.Margin = new Thickness(2);
                    configGrid.Children.Add(tournamentName);
                    Grid.SetColumn(tournamentName, 1);
                    Grid.SetRow(tournamentName, 0);
                    Grid.SetColumnSpan(tournamentName, 2);

                    // The series combo lists the hall's series, with the name as Content and the
                    // series ID in Tag. The tournament's current SerieID is preselected; if no
                    // series matches, nothing is selected.
                    ComboBox combo = new ComboBox();
                    combo.Margin = new Thickness(2);
                    combo.Padding = new Thickness(0);
                    combo.Tag = "series";
                    foreach (Serie s in series)
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = s.Name;
                        item.Tag = s.ID;
                        combo.Items.Add(item);
                        if (s.ID == t.SerieID) combo.SelectedItem = item;
                    }
                    configGrid.Children.Add(combo);
                    Grid.SetColumn(combo, 1);
                    Grid.SetRow(combo, 1);
                    Grid.SetColumnSpan(combo, 2);

                    // The seasons combo is built the same way and preselects the item whose ID
                    // equals SeasonID.
                    combo = new ComboBox();
                    combo.Margin = new Thickness(2);
                    combo.Padding = new Thickness(0);
                    combo.Tag = "seasons";
                    foreach (Season s in seasons)
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = s.Name;
                        item.Tag = s.ID;
                        combo.Items.Add(item);
                        if (s.ID == t.SeasonID) combo.SelectedItem = item;
                    }
                    configGrid.Children.Add(combo);

                    Grid.SetColumn(combo, 1);
                    Grid.SetRow(combo, 2);
                    Grid.SetColumnSpan(combo, 2);

                    // The save button sits alone in column 2 of the last row and is wired to
                    // SaveNameSerieSeason_Click.
                    Button savebutton = new Button();
                    savebutton.Content = Session.GetString("ST0000250");
                    savebutton.Click += SaveNameSerieSeason_Click;
                    savebutton.Margin = new Thickness(2);
                    configGrid.Children.Add(savebutton);
                    Grid.SetColumn(savebutton, 2);
                    Grid.SetRow(savebutton, 3);

                    // A left margin of 180 pushes this button toward the right edge of the middle
                    // column, beside the save button. Its click runs DeleteDraw.
                    Button unstarttournament = new Button();
                    unstarttournament.Content = Session.GetString("ST0000251");
                    unstarttournament.Click += DeleteDraw;
                    unstarttournament.Margin = new Thickness(180, 2, 2, 2);
                    configGrid.Children.Add(unstarttournament);
                    Grid.SetColumn(unstarttournament, 1);
                    Grid.SetRow(unstarttournament, 3);

                    configbox.Content = configGrid;
                    InfoContent.Children.Add(configbox);
                    Canvas.SetLeft(configbox, 0);
                    Canvas.SetTop(configbox, midOfInfoBox);
                    // The offset advances by box height plus a 5 gap; continuing the example, 135
                    // + 165 + 5 = 305.
                    midOfInfoBox += configbox.Height + 5;


                    // Group printing is offered only for tournaments that implement
                    // IBigTournament.
                    if (this is IBigTournament)
                    {
                        //group printing
                        GroupBox grpBox = new GroupBox();
                        // The print box is 65 high and holds one row with a group list and a PDF
                        // button.
                        grpBox.Width = 400;
                        grpBox.Height = 65;
                        grpBox.Header = Session.GetString("ST0000252");

                        configGrid = new Grid();
                        configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        configGrid.ColumnDefinitions[0].Width = new GridLength(340, GridUnitType.Star);
                        configGrid.ColumnDefinitions[1].Width = new GridLength(60, GridUnitType.Star);

                        configGrid.RowDefinitions.Add(new RowDefinition());

                        configGrid.RowDefinitions[0].Height = new GridLength(10, GridUnitType.Star);

                        grpBox.Content = configGrid;

                        ComboBox box = new ComboBox();

                        // Only non-final groups of this tournament are listed, in order of their
                        // Number.
                        List<TournamentGroup> grps = (from g in dc.TournamentGroups
                                                     where g.TournamentID == this.TournamentID && g.FinalGroup == false
                                                     orderby g.Number
                                                     select g).ToList();

                        // Combo items show the group name, and each item's Tag holds the group ID.
                        box.Height = 23;
                        box.Tag = "printgroups";
                        box.Padding = new Thickness(0);
                        foreach (TournamentGroup g in grps)
                        {
                            box.Items.Add(new ComboBoxItem { Content = g.Name, Tag = g.ID });
                            // The first group is selected on the first pass and later passes leave
                            // the selection alone; with no groups the combo stays empty and
                            // unselected.
                            if (box.SelectedItem == null) box.SelectedItem = box.Items[0];
                        }
                        configGrid.Children.Add(box);
                        Grid.SetColumn(box, 0);
                        Grid.SetRow(box, 0);

                        // The PDF button shares the row with the group list and is wired to
                        // Print_Click.
                        Button printPdfButton = new Button();
                        printPdfButton.Content = "PDF";
                        printPdfButton.Click += Print_Click;
                        configGrid.Children.Add(printPdfButton);
                        Grid.SetColumn(printPdfButton, 1);
                        Grid.SetRow(printPdfButton, 0);

                        InfoContent.Children.Add(grpBox);
                        Canvas.SetLeft(grpBox, 0);
                        Canvas.SetTop(grpBox, midOfInfoBox);
                        // The next box starts 65 + 5 lower, for example at 305 + 70 = 375.
                        midOfInfoBox += grpBox.Height + 5;
                    }


                    //check if user is allowed to config a national league
                    Hall h = (from a in dc.Halls where a.ID == Session.HallID select a).Single();
                    // The Single query just above throws unless exactly one hall has
                    // Session.HallID. Its NationalLeagueAllowed flag decides whether the
                    // national-league panel is built.
                    if (h.NationalLeagueAllowed)
                    {
                        //national league
                        GroupBox nationalLeagueGroup = new GroupBox();
                        // The panel is placed at the current offset, which is not advanced
                        // afterward because this is the last box in the left column and the offset
                        // is reset below.
                        nationalLeagueGroup.Width = 400;
                        nationalLeagueGroup.Height = 115;
                        nationalLeagueGroup.Header = Session.GetString("ST0000253");
                        InfoContent.Children.Add(nationalLeagueGroup);
                        Canvas.SetLeft(nationalLeagueGroup, 0);
                        Canvas.SetTop(nationalLeagueGroup, midOfInfoBox);

                        // Two fixed 196-wide columns split the 400-wide box.
                        Grid NativeLeagueGrid = new Grid();
                        NativeLeagueGrid.Name = "InGrpGridNL";
                        NativeLeagueGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        NativeLeagueGrid.ColumnDefinitions.Add(new ColumnDefinition());

                        NativeLeagueGrid.ColumnDefinitions[0].Width = new GridLength(196);
                        NativeLeagueGrid.ColumnDefinitions[1].Width = new GridLength(196);

                        nationalLeagueGroup.Content = NativeLeagueGrid;

                        ComboBox nationalLeaguesBox = new ComboBox();
                        nationalLeaguesBox.Name = "cmbNationalLeague";
                        nationalLeaguesBox.HorizontalAlignment = HorizontalAlignment.Center;
                        nationalLeaguesBox.VerticalAlignment = VerticalAlignment.Center;
                        nationalLeaguesBox.Width = 188;
                        // The combo is kept in the cmdNationalLeague field so that other members
                        // can reach it after this method returns.
                        cmdNationalLeague = nationalLeaguesBox;
                        {
                            // The leagues are limited to the country of the session's hall and
                            // sorted by name. The hall comes from dc, while the leagues come from
                            // this second context, which is disposed at the end of the block.
                            using (PoolTournamentDataContext context = new PoolTournamentDataContext())
                            {
                                long countryId = (from a in dc.Halls where a.ID == Session.HallID select a).SingleOrDefault().CountryID;

                                foreach (NationalLeague league in (from a in context.NationalLeague where a.CountryID == countryId orderby a.Name select a).ToList())
                                {
                                    ComboBoxItem item = new ComboBoxItem { Content = league.Name, Tag = league.ID };
                                    nationalLeaguesBox.Items.Add(item);
                                    // The first league becomes the selected item; when the country
                                    // has no leagues, the combo stays empty.
                                    if (nationalLeaguesBox.SelectedItem == null) nationalLeaguesBox.SelectedItem = item;
                                }
                            }
                        }

                        // A 1-high spacer row comes first, followed by a 30-high row for the
                        // caption and the league combo.
                        NativeLeagueGrid.RowDefinitions.Add(new RowDefinition());
                        NativeLeagueGrid.RowDefinitions.Last().Height = new GridLength(1);

                        NativeLeagueGrid.RowDefinitions.Add(new RowDefinition());
                        NativeLeagueGrid.RowDefinitions.Last().Height = new GridLength(30);

                        Label nationalLeagueLabel = new Label();
                        nationalLeagueLabel.Content = Session.GetString("ST0000253");
                        nationalLeagueLabel.Margin = new Thickness(5);
                        nationalLeagueLabel.Padding = new Thickness(0);
                        NativeLeagueGrid.Children.Add(nationalLeagueLabel);
                        Grid.SetRow(nationalLeagueLabel, NativeLeagueGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(nationalLeagueLabel, 0);
                        NativeLeagueGrid.Children.Add(nationalLeaguesBox);
                        Grid.SetRow(nationalLeaguesBox, NativeLeagueGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(nationalLeaguesBox, 1);

                        //save button
                        NativeLeagueGrid.RowDefinitions.Add(new RowDefinition());
                        // The save button goes in column 0 of a new row and is wired to
                        // WriteResultButton_Click.
                        Button savebuttonnl = new Button();
                        savebuttonnl.Name = "doResultButton";
                        savebuttonnl.Width = 195;
                        savebuttonnl.Height = 25;
                        savebuttonnl.Content = Session.GetString("ST0000250");
                        savebuttonnl.HorizontalAlignment = HorizontalAlignment.Center;
                        savebuttonnl.Click += WriteResultButton_Click;
                        NativeLeagueGrid.Children.Add(savebuttonnl);
                        Grid.SetRow(savebuttonnl, NativeLeagueGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(savebuttonnl, 0);
                        // The height of the button row is set to 35 after the button is placed;
                        // the row is already the last one, so this has the same effect as setting
                        // it earlier.
                        NativeLeagueGrid.RowDefinitions.Last().Height = new GridLength(35);

                        //remove button
                        Button removeButtonnl = new Button();
                        // The remove button shares the save button's row in column 1 and is wired
                        // to removeButton_Click.
                        removeButtonnl.Name = "doResultButton";
                        removeButtonnl.Width = 188;
                        removeButtonnl.Height = 25;
                        removeButtonnl.Content = Session.GetString("ST0000254");
                        removeButtonnl.Click += removeButton_Click;
                        removeButtonnl.HorizontalAlignment = HorizontalAlignment.Center;
                        NativeLeagueGrid.Children.Add(removeButtonnl);
                        Grid.SetRow(removeButtonnl, NativeLeagueGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(removeButtonnl, 1);

                        // Both buttons are kept in fields so that other members can reach them
                        // after this method returns.
                        writeResultsButton = savebuttonnl;
                        removeResultsButton = removeButtonnl;

                        //Add Error Message Label
                        NativeLeagueGrid.RowDefinitions.Add(new RowDefinition());
                        NativeLeagueGrid.RowDefinitions.Last().Height = new GridLength(25);
                        // The error label starts empty and red in its own 25-high row and is
                        // stored in ErrLabel so that other members can set its text.
                        Label errmessage = new Label();
                        errmessage.Content = "";
                        errmessage.Margin = new Thickness(5);
                        errmessage.Foreground = new SolidColorBrush(Colors.Red);
                        NativeLeagueGrid.Children.Add(errmessage);
                        Grid.SetRow(errmessage, NativeLeagueGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(errmessage, 0);

                        ErrLabel = errmessage;

                        // SetActiveButton is called only after both buttons and the error label
                        // have been stored in their fields.
                        SetActiveButton();
                    }
                    // Resetting the offset to 0 starts the right column at the top of the canvas.
                    midOfInfoBox = 0;

                    if (this is IBigTournament)
                    {
                        // All parts of this tournament feed both combo boxes of the stage box.
                        List<TournamentPart> parts = (from a in dc.TournamentParts where a.TournamentID == TournamentID select a).ToList();

                        configbox = new GroupBox();
                        // The stage box is 420 wide at x 420, which leaves a 20 gap after the
                        // 400-wide left boxes.
                        configbox.Width = 420;
                        configbox.Height = 200;
                        configbox.Header = Session.GetString("ST0000255");
                        InfoContent.Children.Add(configbox);
                        Canvas.SetLeft(configbox, 420);
                        Canvas.SetTop(configbox, 0);

                        configGrid = new Grid();
                        configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        // Star widths of 340 and 80 give the combos the wide column and the
                        // buttons the narrow one.
                        configGrid.ColumnDefinitions[0].Width = new GridLength(340, GridUnitType.Star);
                        configGrid.ColumnDefinitions[1].Width = new GridLength(80, GridUnitType.Star);

                        // Six equal rows hold caption and control pairs: part caption and combo in
                        // rows 0 and 1, group caption and combo in rows 2 and 3, and the last
                        // caption and button in rows 4 and 5.
                        configGrid.RowDefinitions.Add(new RowDefinition());
                        configGrid.RowDefinitions.Add(new RowDefinition());
                        configGrid.RowDefinitions.Add(new RowDefinition());
                        configGrid.RowDefinitions.Add(new RowDefinition());
                        configGrid.RowDefinitions.Add(new RowDefinition());
                        configGrid.RowDefinitions.Add(new RowDefinition());

                        configGrid.RowDefinitions[0].Height = new GridLength(30, GridUnitType.Star);
                        configGrid.RowDefinitions[1].Height = new GridLength(30, GridUnitType.Star);
                        configGrid.RowDefinitions[2].Height = new GridLength(30, GridUnitType.Star);
                        configGrid.RowDefinitions[3].Height = new GridLength(30, GridUnitType.Star);
                        configGrid.RowDefinitions[4].Height = new GridLength(30, GridUnitType.Star);
                        configGrid.RowDefinitions[5].Height = new GridLength(30, GridUnitType.Star);

                        // The captions sit at the bottom of rows 0, 2 and 4, so each stays close
                        // to the control below it.
                        Label parttxt = new Label();
                        parttxt.Content = Session.GetString("ST0000256");
                        parttxt.HorizontalContentAlignment = HorizontalAlignment.Left;
                        parttxt.VerticalContentAlignment = VerticalAlignment.Bottom;
                        parttxt.Padding = new Thickness(0);
                        configGrid.Children.Add(parttxt);
                        Grid.SetColumn(parttxt, 0);
                        Grid.SetRow(parttxt, 0);
                        parttxt = new Label();
                        parttxt.Content = Session.GetString("ST0000257");
                        parttxt.HorizontalContentAlignment = HorizontalAlignment.Left;
                        parttxt.VerticalContentAlignment = VerticalAlignment.Bottom;
                        parttxt.Padding = new Thickness(0);
                        configGrid.Children.Add(parttxt);
                        Grid.SetColumn(parttxt, 0);
                        Grid.SetRow(parttxt, 2);
                        parttxt = new Label();
                        parttxt.Content = Session.GetString("ST0000258");
                        parttxt.HorizontalContentAlignment = HorizontalAlignment.Left;
                        parttxt.VerticalContentAlignment = VerticalAlignment.Bottom;
                        parttxt.Padding = new Thickness(0);
                        configGrid.Children.Add(parttxt);
                        Grid.SetColumn(parttxt, 0);
                        Grid.SetRow(parttxt, 4);

                        // Both combos list the same parts, each item with the part ID in Tag, and
                        // the first part is preselected in each. With no parts, both combos stay
                        // empty.
                        ComboBox partCombo = new ComboBox();
                        ComboBox groupCombo = new ComboBox();
                        partCombo.Tag = "part";
                        groupCombo.Tag = "group";
                        foreach (TournamentPart part in parts)
                        {
                            ComboBoxItem item = new ComboBoxItem();
                            item.Content = part.Description;
                            item.Tag = part.ID;
                            partCombo.Items.Add(item);
                            if (partCombo.SelectedItem == null) partCombo.SelectedItem = item;

                            item = new ComboBoxItem();
                            item.Content = part.Description;
                            item.Tag = part.ID;
                            groupCombo.Items.Add(item);
                            if (groupCombo.SelectedItem == null) groupCombo.SelectedItem = item;
                        }

                        configGrid.Children.Add(partCombo);
                        Grid.SetColumn(partCombo, 0);
                        Grid.SetRow(partCombo, 1);

                        configGrid.Children.Add(groupCombo);
                        Grid.SetColumn(groupCombo, 0);
                        Grid.SetRow(groupCombo, 3);

                        // This button starts the part chosen in the combo beside it, through
                        // StartPart_Click.
                        Button addpartbutton = new Button();
                        addpartbutton.Content = Session.GetString("ST0000259");
                        addpartbutton.HorizontalAlignment = HorizontalAlignment.Stretch;
                        addpartbutton.Click += StartPart_Click;
                        configGrid.Children.Add(addpartbutton);
                        Grid.SetColumn(addpartbutton, 1);
                        Grid.SetRow(addpartbutton, 1);

                        // This button sits next to the group combo and is wired to
                        // AddPlayerToGroup_Click.
                        Button addgroupbutton = new Button();
                        addgroupbutton.Content = Session.GetString("ST0000259");
                        addgroupbutton.HorizontalAlignment = HorizontalAlignment.Stretch;
                        addgroupbutton.Click += AddPlayerToGroup_Click;
                        configGrid.Children.Add(addgroupbutton);
                        Grid.SetColumn(addgroupbutton, 1);
                        Grid.SetRow(addgroupbutton, 3);

                        // The button is 60 wide and left-aligned in the narrow column.
                        Button autobutton = new Button();
                        autobutton.Content = Session.GetString("ST0000259");
                        autobutton.HorizontalAlignment = HorizontalAlignment.Left;
                        autobutton.Width = 60;
                        // This button sits in row 5 with the stage-list caption and advances to the
                        // KO, although its text comes from the same string as the two add buttons.
                        autobutton.Click += (s, ev) => AdvanceToKo();
                        configGrid.Children.Add(autobutton);
                        Grid.SetColumn(autobutton, 1);
                        Grid.SetRow(autobutton, 5);

                        configbox.Content = configGrid;

                        // The stage box is 200 high plus a 5 gap, so the team box below starts at
                        // 205.
                        midOfInfoBox += 205;
                    }

                    if (this is ITeamConfigurable)
                    {
                        // The team box starts at 205 under the stage box, or at 0 when the
                        // tournament is not an IBigTournament.
                        configbox = new GroupBox();
                        configbox.Width = 420;
                        configbox.Height = 65;
                        configbox.Header = Session.GetString("ST0000101");
                        InfoContent.Children.Add(configbox);
                        Canvas.SetLeft(configbox, 420);
                        Canvas.SetTop(configbox, midOfInfoBox);

                        configGrid = new Grid();
                        configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        configGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        configGrid.ColumnDefinitions[0].Width = new GridLength(340, GridUnitType.Star);
                        configGrid.ColumnDefinitions[1].Width = new GridLength(80, GridUnitType.Star);

                        configGrid.RowDefinitions.Add(new RowDefinition());
                        configGrid.RowDefinitions[0].Height = new GridLength(30, GridUnitType.Star);

                        Button autobutton = new Button();
                        autobutton.Content = Session.GetString("ST0000102");
                        autobutton.HorizontalAlignment = HorizontalAlignment.Stretch;
                        // The click goes to the btnConfigure handler of ITeamConfigurable; the
                        // cast cannot yield null because the type check above has already passed.
                        autobutton.Click += (this as ITeamConfigurable).btnConfigure;
                        configGrid.Children.Add(autobutton);
                        Grid.SetColumn(autobutton, 1);
                        Grid.SetRow(autobutton, 0);

                        configbox.Content = configGrid;

                        // The offset advances by the 65 box height plus a 5 gap.
                        midOfInfoBox += 70;
                    }
                }
            }
        }
    }
}
