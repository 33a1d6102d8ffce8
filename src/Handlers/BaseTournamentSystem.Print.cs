/*
 * Prints a finished group's results for big tournaments only. It reads the group ID from a sibling
 * combo box tagged "printgroups" and loads that group's matches. It prints only when none are
 * pending; otherwise it shows a localized notice.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PoolTournament2.Classes.Objects;
using PoolTournament2.Data;
using PoolTournament2.Classes;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Windows.Media.Animation;
using PoolTournament2.Handlers;
using System.Data.Linq;

namespace PoolTournament2.Handlers
{
	public abstract partial class BaseTournamentSystem : ITournament
	{
		private async void Print_Click(object sender, RoutedEventArgs e)
		{
			var cbList = (sender as Button).Parent as Grid;
			var list = cbList.Children.OfType<ComboBox>().ToList();

			long GroupID = 0L;

			if (this is IBigTournament)
			{
				foreach (ComboBox cb in list)
				{
					if (cb.Tag.ToString() == "printgroups")
					{
						try
						{
							// A missing selection or a tag that is not a long throws here and is
							// swallowed, so GroupID stays 0 and nothing prints.
							GroupID = ((cb.SelectedItem as ComboBoxItem).Tag as long?).Value;
						}
						catch { }
					}
				}

				if (GroupID > 0)
				{
					using (var db = new PoolTournamentDataContext())
					{
						var TournamentGroup = db.TournamentGroups.SingleOrDefault(a => a.ID == GroupID);
						// Single throws if no tournament row matches TournamentID.
						var Tournament = db.Tournaments.Single(a => a.ID == this.TournamentID);

						if (TournamentGroup != null)
						{
							var list2 = this.GetMatchInfosGroup(db, Tournament, TournamentGroup);

							// An empty match list counts as finished, so printing goes ahead.
							bool MatchesLeft = list2.Any(a => a.StatusCode != "D");

							if (MatchesLeft == true)
								await DialogManager.ShowMessageAsync(this.BoundWindow, "PoolTournament v2.0", Session.GetString("ST0000270"), MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
							else
							{
								var Pdf = new Print();
								string FilesPresent = Pdf.PdfGroupResult(GroupID);

								// Any text returned by PdfGroupResult is shown; an empty string
								// shows nothing.
								if (FilesPresent.Length > 0)
								{
									await DialogManager.ShowMessageAsync(this.BoundWindow, "PoolTournament v2.0", FilesPresent, MessageDialogStyle.Affirmative, new MetroDialogSettings() { AnimateShow = true, AnimateHide = true });
								}
							}
						}
					}
				}
			}
		}
	}
}
