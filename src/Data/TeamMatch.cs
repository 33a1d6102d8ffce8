/*
 * Maps one row of the TeamMatch table for LINQ to SQL. Each column is a public field, and nine
 * lazily filled EntityRef fields back the associations to a group, two team lists, a status, a
 * hall, a table, two other TeamMatch rows and the tournament. Every association setter follows the
 * same steps: compare with the current entity, clear it, store the new one, then copy its key into
 * the matching foreign-key field, so the key and the object never disagree. Only the Tournament
 * setter also updates the other side's collection; the other eight change this row alone.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="TeamMatch")]
	public class TeamMatch
	{
		/// <summary>
		/// Nullable so a new, unsaved match holds null; IsDbGenerated lets the database assign the
		/// key on insert, and AutoSync.OnInsert writes it back into this field after SubmitChanges.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", CanBeNull=false, AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public long? ID;
		/// <summary>
		/// UpdateCheck.Never keeps this column, and every later column marked the same way, out of
		/// the WHERE clause LINQ to SQL builds for updates. A change made by someone else in the
		/// meantime is overwritten instead of raising a ChangeConflictException.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="tournamentid", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long TournamentID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="tableid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? TableID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlistoneid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? TeamListOneID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlisttwoid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? TeamListTwoID;
		/// <summary>
		/// Points at another row of this same TeamMatch table through the TeamListOneFromMatch
		/// association, so matches can refer to earlier matches.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlistonefrommatchid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? TeamListOneFromMatchID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlisttwofrommatchid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? TeamListTwoFromMatchID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="matchnumber", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int MatchNumber;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlistoneresult", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public int? TeamListOneResult;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlisttworesult", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public int? TeamListTwoResult;
		/// <summary>
		/// Not nullable, so clearing the Status association writes 0 here rather than null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="statusid", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long StatusID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlistonemissing", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool TeamListOneMissing;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlisttwomissing", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool TeamListTwoMissing;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlistonewinner", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool TeamListOneWinner;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="teamlisttwowinner", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool TeamListTwoWinner;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="target", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public short Target;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="tournamentgroupid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? TournamentGroupID;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="group", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Group;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="draw", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool Draw;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="drawtarget", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool DrawTarget;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="accesscode", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public string AccessCode;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="startdate", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<DateTime> StartDate;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="loggeddate", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<DateTime> LoggedDate;
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="enddate", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<DateTime> EndDate;
		/// <summary>
		/// Null until the match is started, and again once the Hall is cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="hallid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public long? HallID;
		/// <summary>
		/// Storage for the associations; each AssociationAttribute below names one of these through
		/// Storage, so LINQ to SQL fills them directly, on first access when loading is deferred.
		/// </summary>
		private EntityRef<TournamentGroup> _tournamentgroup;
		private EntityRef<PoolTournament2.Data.TeamList> _teamListOne;
		private EntityRef<PoolTournament2.Data.TeamList> _teamListTwo;
		private EntityRef<PoolTournament2.Data.Status> _status;
		private EntityRef<PoolTournament2.Data.Hall> _hall;
		private EntityRef<PoolTournament2.Data.Table> _table;
		private EntityRef<TeamMatch> _teamlistonefrommatch;
		private EntityRef<TeamMatch> _teamlisttwofrommatch;
		private EntityRef<Tournament> _tournament;
		/// <summary>
		/// A default EntityRef is empty and reports HasLoadedOrAssignedValue as false, which lets
		/// the first assignment through each setter run even when the value is null.
		/// </summary>
		public TeamMatch()
		{
			this._tournamentgroup = default(EntityRef<TournamentGroup>);
			this._teamListOne = default(EntityRef<PoolTournament2.Data.TeamList>);
			this._teamListTwo = default(EntityRef<PoolTournament2.Data.TeamList>);
			this._status = default(EntityRef<PoolTournament2.Data.Status>);
			this._hall = default(EntityRef<PoolTournament2.Data.Hall>);
			this._table = default(EntityRef<PoolTournament2.Data.Table>);
			this._teamlistonefrommatch = default(EntityRef<TeamMatch>);
			this._teamlisttwofrommatch = default(EntityRef<TeamMatch>);
			this._tournament = default(EntityRef<Tournament>);
		}
		/// <summary>
		/// The HasLoadedOrAssignedValue test makes the first assignment count even when it equals
		/// the current value. For example, assigning null on a fresh match with TournamentGroupID 5
		/// still enters the block and resets the ID to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TournamentGroup_TeamMatch", Storage="_tournamentgroup", ThisKey="TournamentGroupID", OtherKey="ID", IsForeignKey=true)]
		public TournamentGroup TournamentGroup
		{
			get
			{
				return this._tournamentgroup.Entity;
			}
			set
			{
				TournamentGroup previousValue = this._tournamentgroup.Entity;
				if (((previousValue != value) 
							|| (this._tournamentgroup.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._tournamentgroup.Entity = null;
					}
					this._tournamentgroup.Entity = value;
					if ((value != null))
					{
						this.TournamentGroupID = value.ID;
					}
					else
					{
						this.TournamentGroupID = null;
					}
				}
			}
		}
		/// <summary>
		/// Only this side changes; no TeamList collection is updated, so a loaded TeamList's list
		/// of matches will not show this match until it is reloaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TeamList_TeamMatchTeamListOne", Storage="_teamListOne", ThisKey="TeamListOneID", OtherKey="ID", IsForeignKey=true)]
		public TeamList TeamListOne
		{
			get
			{
				return this._teamListOne.Entity;
			}
			set
			{
				TeamList previousValue = this._teamListOne.Entity;
				if (((previousValue != value) 
							|| (this._teamListOne.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._teamListOne.Entity = null;
					}
					this._teamListOne.Entity = value;
					if ((value != null))
					{
						this.TeamListOneID = value.ID;
					}
					else
					{
						this.TeamListOneID = null;
					}
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TeamList_TeamMatchTeamListTwo", Storage="_teamListTwo", ThisKey="TeamListTwoID", OtherKey="ID", IsForeignKey=true)]
		public TeamList TeamListTwo
		{
			get
			{
				return this._teamListTwo.Entity;
			}
			set
			{
				TeamList previousValue = this._teamListTwo.Entity;
				if (((previousValue != value) 
							|| (this._teamListTwo.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._teamListTwo.Entity = null;
					}
					this._teamListTwo.Entity = value;
					if ((value != null))
					{
						this.TeamListTwoID = value.ID;
					}
					else
					{
						this.TeamListTwoID = null;
					}
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Status_TeamMatch", Storage="_status", ThisKey="StatusID", OtherKey="ID", IsForeignKey=true)]
		public Status Status
		{
			get
			{
				return this._status.Entity;
			}
			set
			{
				Status previousValue = this._status.Entity;
				if (((previousValue != value) 
							|| (this._status.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._status.Entity = null;
					}
					this._status.Entity = value;
					if ((value != null))
					{
						// Reads ID.Value, so the Status passed in must already carry an ID when it
						// is assigned.
						this.StatusID = value.ID.Value;
					}
					else
					{
						// The column is non-null, so clearing the association stores 0 rather than
						// leaving the old status ID.
						this.StatusID = default(long);
					}
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Hall_TeamMatch", Storage="_hall", ThisKey="HallID", OtherKey="ID", IsForeignKey=true)]
		public Hall Hall
		{
			get
			{
				return this._hall.Entity;
			}
			set
			{
				Hall previousValue = this._hall.Entity;
				if (((previousValue != value) 
							|| (this._hall.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._hall.Entity = null;
					}
					this._hall.Entity = value;
					if ((value != null))
					{
						// Clearing the Hall writes null here, the state the field comment above
						// describes.
						this.HallID = value.ID;
					}
					else
					{
						this.HallID = null;
					}
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Table_TeamMatch", Storage="_table", ThisKey="TableID", OtherKey="ID", IsForeignKey=true)]
		public Table Table
		{
			get
			{
				return this._table.Entity;
			}
			set
			{
				Table previousValue = this._table.Entity;
				if (((previousValue != value) 
							|| (this._table.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._table.Entity = null;
					}
					this._table.Entity = value;
					if ((value != null))
					{
						this.TableID = value.ID;
					}
					else
					{
						this.TableID = null;
					}
				}
			}
		}
		/// <summary>
		/// Self-association: the other end is another TeamMatch whose ID is copied into
		/// TeamListOneFromMatchID.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TeamMatch_TeamMatchTeamListOneFromMatch", Storage="_teamlistonefrommatch", ThisKey="TeamListOneFromMatchID", OtherKey="ID", IsForeignKey=true)]
		public TeamMatch TeamListOneFromMatch
		{
			get
			{
				return this._teamlistonefrommatch.Entity;
			}
			set
			{
				TeamMatch previousValue = this._teamlistonefrommatch.Entity;
				if (((previousValue != value) 
							|| (this._teamlistonefrommatch.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._teamlistonefrommatch.Entity = null;
					}
					this._teamlistonefrommatch.Entity = value;
					if ((value != null))
					{
						this.TeamListOneFromMatchID = value.ID;
					}
					else
					{
						this.TeamListOneFromMatchID = null;
					}
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TeamMatch_TeamMatchTeamListTwoFromMatch", Storage="_teamlisttwofrommatch", ThisKey="TeamListTwoFromMatchID", OtherKey="ID", IsForeignKey=true)]
		public TeamMatch TeamListTwoFromMatch
		{
			get
			{
				return this._teamlisttwofrommatch.Entity;
			}
			set
			{
				TeamMatch previousValue = this._teamlisttwofrommatch.Entity;
				if (((previousValue != value) 
							|| (this._teamlisttwofrommatch.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._teamlisttwofrommatch.Entity = null;
					}
					this._teamlisttwofrommatch.Entity = value;
					if ((value != null))
					{
						this.TeamListTwoFromMatchID = value.ID;
					}
					else
					{
						this.TeamListTwoFromMatchID = null;
					}
				}
			}
		}
		/// <summary>
		/// Unlike the other associations, this setter keeps both sides in step by moving the match
		/// between the tournaments' TeamMatches collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Tournament_TeamMatch", Storage="_tournament", ThisKey="TournamentID", OtherKey="ID", IsForeignKey=true)]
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
						// The reference is cleared before Remove, so a detach callback on the
						// collection that sets Tournament back to null finds previous and new
						// value both null and returns without recursing.
						this._tournament.Entity = null;
						previousValue.TeamMatches.Remove(this);
					}
					this._tournament.Entity = value;
					if ((value != null))
					{
						// Add runs while the new tournament is already stored, so an attach
						// callback that assigns this tournament again sees no change and stops.
						value.TeamMatches.Add(this);
						this.TournamentID = value.ID;
					}
					else
					{
						// TournamentID is a non-null column, so removing the tournament leaves 0
						// until another tournament is assigned.
						this.TournamentID = default(long);
					}
				}
			}
		}
	}
}
