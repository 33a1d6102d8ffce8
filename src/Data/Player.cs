/*
 * Maps the Player table: a player belongs to a club through ClubID and owns three collections,
 * results, attendances and national league results, each keyed by the player's ID. The Club setter
 * keeps ClubID in step with the club reference, and the attach and detach callbacks set or clear
 * the player on entities added to or removed from the collections. ShortName and FullName build
 * display strings from the name columns, and FullName also from the club.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Player")]
	public class Player
	{
		
		private System.Data.Linq.EntityRef<Club> _club;
		
		/// <summary>
		/// ID is nullable here, unlike the league and result keys; it stays null until the database
		/// generates it and AutoSync copies it back on insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", CanBeNull=false, IsPrimaryKey=true, AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, IsDbGenerated=true)]
		public System.Nullable<long> ID;
		
		/// <summary>
		/// UpdateCheck.Never leaves ClubID out of the optimistic concurrency check when the row is
		/// updated, so a differing stored club does not make the update conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="clubid", CanBeNull=false, UpdateCheck=global::System.Data.Linq.Mapping.UpdateCheck.Never)]
		public System.Nullable<long> ClubID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="name", CanBeNull=false)]
		public string Name;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="surname", CanBeNull=false)]
		public string Surname;
		
		private EntitySet<Result> _results = null;
		
		private EntitySet<Attendance> _attendances = null;
		
		private EntitySet<NationalLeagueResult> _nationalLeagueResults = null;

		public Player()
		{
			// Each set is created with attach and detach callbacks, so adding an entity here sets
			// its player.
			this._results = new EntitySet<Result>(this.AttachResult, this.DetachResult);
			this._attendances = new EntitySet<Attendance>(this.AttachAttendance, this.DetachAttendance);
			this._nationalLeagueResults = new EntitySet<NationalLeagueResult>(this.AttachNationalLeagueResults, this.DetachNationalLeagueResults);
		}

		~Player()
		{
			_results = null;
			_attendances = null;
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Club_Player", Storage="_club", ThisKey="ClubID", OtherKey="ID", IsForeignKey=true)]
		public Club Club
		{
			get
			{
				return this._club.Entity;
			}
			set
			{
				Club previousValue = this._club.Entity;
				// Also entered on the first assignment when the reference was never loaded or
				// assigned, so assigning null still marks it as assigned.
				if (((previousValue != value) 
							|| (this._club.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._club.Entity = null;
					}
					this._club.Entity = value;
					if ((value != null))
					{
						// Club.ID is read with .Value, so assigning a club whose ID is still null
						// throws InvalidOperationException; the result's Player setter uses
						// GetValueOrDefault instead.
						ClubID = value.ID.Value;
					}
					else
					{
						// Clearing the club sets ClubID to null rather than 0, since this key is
						// nullable.
						ClubID = null;
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Player_NationalLeagueResult", Storage="_nationalLeagueResults", ThisKey="ID", OtherKey="PlayerID")]
		public EntitySet<NationalLeagueResult> NationalLeagueResults
		{
			get
			{
				return this._nationalLeagueResults;
			}
			set
			{
				this._nationalLeagueResults.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Player_Result", Storage="_results", ThisKey="ID", OtherKey="PlayerID")]
		public EntitySet<Result> Results
		{
			get
			{
				return this._results;
			}
			set
			{
				this._results.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Player_Attendance", Storage="_attendances", ThisKey="ID", OtherKey="PlayerID")]
		public EntitySet<Attendance> Attendances
		{
			get
			{
				return this._attendances;
			}
			set
			{
				this._attendances.Assign(value);
			}
		}

		public string ShortName
		{
			get
			{
				// Surname first, then name, joined by one space: surname A and name B give "A B".
				return Surname + " " + Name;
			}
		}

		public string FullName
		{
			get
			{
				// Needs the club to be loaded or assigned, since a null Club makes reading Name
				// throw NullReferenceException; surname A, name B and club C give "A B (C)".
				return Surname + " " + Name + " (" + this.Club.Name + ")"; 
			}
		}
		
		private void AttachResult(Result entity)
		{
			entity.Player = this;
		}
		
		private void DetachResult(Result entity)
		{
			entity.Player = null;
		}
		
		private void AttachAttendance(Attendance entity)
		{
			entity.Player = this;
		}
		
		private void DetachAttendance(Attendance entity)
		{
			entity.Player = null;
		}
		
		private void AttachNationalLeagueResults(NationalLeagueResult entity)
		{
			// Goes through NationalLeagueResult.Player, which sets PlayerID from this player's ID,
			// or to 0 while that ID is still null.
			entity.Player = this;
		}
		
		private void DetachNationalLeagueResults(NationalLeagueResult entity)
		{
			// On removal the result's player reference is cleared and its PlayerID is reset to 0
			// by that setter.
			entity.Player = null;
		}
	}
}
