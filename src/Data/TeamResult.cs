/*
 * Maps a TeamResult row holding one team list's tallies in a tournament: points, wins and losses,
 * matches and frames won and lost, and an optional place. Its two association setters keep the key
 * fields in step and also add or remove this row from the TeamResults collections on both the team
 * list and the tournament. The Ratio properties have no ColumnAttribute, so LINQ to SQL neither
 * reads nor stores them; they are computed from the counts each time.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="TeamResult")]
	public class TeamResult
	{
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public long ID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="tournamentid", CanBeNull=false)]
		public long? TournamentID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlistid", CanBeNull=false)]
		public long TeamListID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="points", CanBeNull=false)]
		public int Points;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="wins", CanBeNull=false)]
		public int Wins;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="loses", CanBeNull=false)]
		public int Loses;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="place", CanBeNull=true)]
		public int? Place;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="matches", CanBeNull=false)]
		public int Matches;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="winmatches", CanBeNull=false)]
		public int WinMatches;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="loosematches", CanBeNull=false)]
		public int LooseMatches;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="winframes", CanBeNull=false)]
		public int WinFrames;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="looseframes", CanBeNull=false)]
		public int LooseFrames;
		private EntityRef<TeamList> _teamlist;
		private EntityRef<Tournament> _tournament;
		public TeamResult()
		{
			this._teamlist = default(EntityRef<TeamList>);
			this._tournament = default(EntityRef<Tournament>);
		}
		/// <summary>
		/// Two-way setter: the result moves out of the old team list's TeamResults and into the new
		/// one's before TeamListID is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TeamList_TeamResult", Storage="_teamlist", ThisKey="TeamListID", OtherKey="ID", IsForeignKey=true)]
		public TeamList TeamList
		{
			get
			{
				return this._teamlist.Entity;
			}
			set
			{
				TeamList previousValue = this._teamlist.Entity;
				if (((previousValue != value) 
							|| (this._teamlist.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._teamlist.Entity = null;
						previousValue.TeamResults.Remove(this);
					}
					this._teamlist.Entity = value;
					if ((value != null))
					{
						value.TeamResults.Add(this);
						// ID.Value requires the team list to already have an ID.
						this.TeamListID = value.ID.Value;
					}
					else
					{
						this.TeamListID = default(long);
					}
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Tournament_TeamResult", Storage="_tournament", ThisKey="TournamentID", OtherKey="ID", IsForeignKey=true)]
		public Tournament Tournament
		{
			get
			{
				return this._tournament.Entity;
			}
			set
			{
				Tournament previousValue = this._tournament.Entity;
				if (((previousValue != value) 
							|| (this._tournament.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._tournament.Entity = null;
						previousValue.TeamResults.Remove(this);
					}
					this._tournament.Entity = value;
					if ((value != null))
					{
						value.TeamResults.Add(this);
						this.TournamentID = value.ID;
					}
					else
					{
						this.TournamentID = null;
					}
				}
			}
		}
		/// <summary>
		/// Wins per loss. No wins gives 0 even when there are no losses either; wins with no losses
		/// give 99.9999999 instead of dividing by zero. For example, 3 wins and 2 losses give 1.5.
		/// </summary>
		public double Ratio
		{
			get
			{
				if (this.Wins == 0)
				{
					return 0d;
				}
				if (this.Loses == 0)
				{
					return 99.9999999;
				}
				return (double)this.Wins / this.Loses;
			}
		}
		/// <summary>
		/// Same rule applied to frames: 7 won and 0 lost give 99.9999999, while 0 won gives 0
		/// whatever the losses.
		/// </summary>
		public double RatioFrames
		{
			get
			{
				if (this.WinFrames == 0)
				{
					return 0d;
				}
				if (this.LooseFrames == 0)
				{
					return 99.9999999;
				}
				return (double)this.WinFrames / this.LooseFrames;
			}
		}
		/// <summary>
		/// Same rule applied to matches, for example 4 won and 8 lost give 0.5.
		/// </summary>
		public double RatioMatches
		{
			get
			{
				if (this.WinMatches == 0)
				{
					return 0d;
				}
				if (this.LooseMatches == 0)
				{
					return 99.9999999;
				}
				return (double)this.WinMatches / this.LooseMatches;
			}
		}
		/// <summary>
		/// Two decimals in the current culture; the 99.9999999 value for an unbeaten team rounds to
		/// 100.00.
		/// </summary>
		public string RatioFormatted
		{
			get
			{
				return string.Format("{0:0.00}", this.Ratio);
			}
		}
	}
}
