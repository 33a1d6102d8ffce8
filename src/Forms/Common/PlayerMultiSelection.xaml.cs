/*
 * Builds a grid of players at run time, one 25-pixel row each, with an optional selection column
 * of check boxes or radio buttons and an optional editable priority column. It then turns the
 * user's input into a list of player ID and priority pairs. Every control in a row carries the
 * player ID in its Tag, and that is how Save pairs a checked box with its priority text box. The
 * flags and required count are fixed in the constructor and read again by Save.
 */
using MahApps.Metro.Controls;
using PoolTournament2.Classes;
using PoolTournament2.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PoolTournament2.Forms.Common
{
    public partial class PlayerMultiSelection : MetroWindow
    {
        /// <summary>
        /// Pairs of player ID and priority, where a priority of 0 stands for an empty, unreadable
        /// or absent box.
        /// </summary>
        public List<Tuple<long, int>> Result = new List<Tuple<long, int>>();

        bool _multiSelect = false;
        bool _selection = false;
        bool _priority = false;
        int _numberSelected = 0;

        /// <summary>
        /// Each Players item holds a display name, a player ID and an optional priority. A
        /// NumberSelected above zero makes Save require exactly that many checked players, but only
        /// in multi-select mode.
        /// </summary>
        public PlayerMultiSelection(PoolTournamentDataContext Context, List<Tuple<string, long, int?>> Players, bool Selection, bool MultiSelect, bool Priority, int NumberSelected = 0)
        {
            InitializeComponent();
            this._multiSelect = MultiSelect;
            this._selection = Selection;
            this._priority = Priority;
            this._numberSelected = NumberSelected;

            // Sorted by name so rows appear alphabetically; since controls are added in this
            // order, it is also the order of Result.
            Players = Players.OrderBy(a => a.Item1).ToList();

            if (_selection)
            { 
                // The selection column comes first, so when it exists the label and priority
                // columns shift right by one, matching the offsets used in SetColumn below.
                grdPlayers.ColumnDefinitions.Add(new ColumnDefinition());
                grdPlayers.ColumnDefinitions[0].Width = new GridLength(25);                
            }

            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = new GridLength(250, GridUnitType.Star);
            grdPlayers.ColumnDefinitions.Add(cd);

            if (_priority)
            {
                cd = new ColumnDefinition();
                cd.Width = new GridLength(45);
                grdPlayers.ColumnDefinitions.Add(cd);
            }

            foreach (var Player in Players)
            {
                // extend grid
                RowDefinition rd = new RowDefinition();
                rd.Height = new GridLength(25);
                grdPlayers.RowDefinitions.Add(rd);
                int x = grdPlayers.RowDefinitions.Count - 1;

                // selection
                if (_selection)
                {
                    if (_multiSelect)
                    {
                        CheckBox c = new CheckBox();
                        c.Tag = Player.Item2;
                        grdPlayers.Children.Add(c);
                        Grid.SetRow(c, x);
                        Grid.SetColumn(c, 0);
                    }
                    else
                    {
                        // Radio buttons without a group name that share the grid as parent are
                        // grouped by WPF, so only one of them can be checked at a time.
                        RadioButton r = new RadioButton();
                        r.Tag = Player.Item2;
                        grdPlayers.Children.Add(r);
                        Grid.SetRow(r, x);
                        Grid.SetColumn(r, 0);
                    }
                }

                Label l = new Label();
                l.Content = Player.Item1;
                l.Tag = Player.Item2;
                grdPlayers.Children.Add(l);
                Grid.SetRow(l, x);
                Grid.SetColumn(l, _selection ? 1 : 0);

                // priority
                if (_priority)
                {
                    TextBox t = new TextBox();
                    // A null priority shows as an empty box, which Save reads back as 0.
                    t.Text = Player.Item3 == null ? string.Empty : Player.Item3.ToString();
                    t.Tag = Player.Item2;
                    grdPlayers.Children.Add(t);
                    Grid.SetRow(t, x);
                    Grid.SetColumn(t, _selection ? 2 : 1);
                }
            }

            // resize grid
            grdPlayers.Height = Players.Count * 25;

            // translate
            List<Visual> v = new List<Visual>();
            v.Add(button1);
            v.Add(button2);
            v.Add(tabPlayer);
            Session.TranslateWindow(this, v);
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (Save())
            {
                this.Close();
            }
        }

        private bool Save()
        {
            // Starts empty so a repeated click after an error does not keep pairs from the earlier
            // attempt.
            Result.Clear();

            if (_selection)
            {
                if (_multiSelect)
                {
                    foreach (CheckBox CheckB in grdPlayers.Children.OfType<CheckBox>())
                    {
                        if (CheckB.IsChecked != null && CheckB.IsChecked.Value)
                        {
                            int Priority = 0;
                            try
                            {
                                // Finds the priority box whose Tag equals this check box's ID.
                                // When there is no priority column, Single throws and the empty
                                // catch leaves the priority at 0, as it also does for text such as
                                // "abc".
                                Priority = Convert.ToInt32(grdPlayers.Children.OfType<TextBox>().Where(a => (a.Tag as long?) == (CheckB.Tag as long?)).Single().Text);
                            }
                            catch { };
                            Result.Add(Tuple.Create((CheckB.Tag as long?).Value, Priority));
                        }
                    }
                }
                else
                {
                    foreach (RadioButton RadioB in grdPlayers.Children.OfType<RadioButton>())
                    {
                        if (RadioB.IsChecked != null && RadioB.IsChecked.Value)
                        {
                            int Priority = 0;
                            try
                            {
                                Priority = Convert.ToInt32(grdPlayers.Children.OfType<TextBox>().Where(a => (a.Tag as long?) == (RadioB.Tag as long?)).Single().Text);
                            }
                            catch { };
                            Result.Add(Tuple.Create((RadioB.Tag as long?).Value, Priority));
                        }
                    }
                }
            }
            else
            {
                // Without a selection column, every player with a priority box is returned. If the
                // priority column is also absent, there are no boxes, Result stays empty and the
                // save is rejected.
                foreach (TextBox TextB in grdPlayers.Children.OfType<TextBox>())
                {
                    int Priority = 0;
                    try
                    {
                        Priority = Convert.ToInt32(TextB.Text);
                    }
                    catch { };
                    Result.Add(Tuple.Create((TextB.Tag as long?).Value, Priority));
                }
            }

            if (Result.Count == 0)
            {
                lblError.Visibility = Visibility.Visible;
                lblError.Content = Session.GetString("ST0000173");
                return false;
            }

            // For example, with NumberSelected 2 and three boxes checked, the count check fails,
            // the error names 2 and Result is cleared again. Single-selection mode skips this
            // check.
            if (_numberSelected > 0)
            {
                if (_multiSelect)
                {
                    if (Result.Count != _numberSelected)
                    {
                        lblError.Visibility = Visibility.Visible;
                        lblError.Content = string.Format(Session.GetString("ST0000174"), _numberSelected.ToString());
                        Result.Clear();
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
