/*
 * Maps one row of the DoublesMatch table for LINQ to SQL. A match has two sides of two players
 * each, plus per-side results and winner and missing flags, a status, a table, timestamps and
 * optional links to a tournament group, team match, discipline and two Match rows. Each
 * foreign-key column is a public field paired with a private EntityRef and an association
 * property. Setting the property stores the entity and copies its ID into the key field, while
 * writing the key field directly leaves the EntityRef untouched. Only the Tournament property also
 * edits the other end, the tournament's DoublesMatches collection. Every non-key column uses
 * UpdateCheck.Never, so none of them takes part in the optimistic concurrency check on submit.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;


namespace PoolTournament2.Data
{
	[Table(Name="DoublesMatch")]
	public class DoublesMatch
	{
		/// <summary>
		/// The database generates this key, and AutoSync.OnInsert reads it back into the field
		/// after the insert, so a new instance holds null here until it has been submitted.
		/// </summary>
		[Column(Name="id", CanBeNull=false, IsPrimaryKey=true, AutoSync=AutoSync.OnInsert, IsDbGenerated=true)]
		public Nullable<long> ID;
		
		[Column(Name="tournamentid", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long TournamentID;
		
		[Column(Name="tableid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> TableID;
		
		[Column(Name="playerone1id", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> PlayerOne1ID;
		
		[Column(Name="playerone2id", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> PlayerOne2ID;
		
		[Column(Name="playertwo1id", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> PlayerTwo1ID;
		
		[Column(Name="playertwo2id", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> PlayerTwo2ID;
		
		[Column(Name="playeronefrommatchid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> PlayerOneFromMatchID;
		
		[Column(Name="playertwofrommatchid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> PlayerTwoFromMatchID;
		
		[Column(Name="matchnumber", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int MatchNumber;
		
		[Column(Name="playeroneresult", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> PlayerOneResult;
		
		[Column(Name="playertworesult", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<int> PlayerTwoResult;
		
		[Column(Name="statusid", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long StatusID;
		
		[Column(Name="playeronemissing", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool PlayerOneMissing;
		
		[Column(Name="playertwomissing", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool PlayerTwoMissing;
		
		[Column(Name="playeronewinner", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool PlayerOneWinner;
		
		[Column(Name="playertwowinner", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool PlayerTwoWinner;
		
		[Column(Name="target", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public short Target;
		
		[Column(Name="group", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Group;
		
		[Column(Name="draw", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool Draw;
		
		[Column(Name="drawtarget", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public bool DrawTarget;
		
		[Column(Name="accesscode", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public string AccessCode;
		
		[Column(Name="teammatchid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> TeamMatchID;
		
		[Column(Name="disciplineid", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<long> DisciplineID;
		
		[Column(Name="startdate", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<System.DateTime> StartDate;
		
		[Column(Name="loggeddate", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<System.DateTime> LoggedDate;
		
		[Column(Name="enddate", CanBeNull=true, UpdateCheck=UpdateCheck.Never)]
		public Nullable<System.DateTime> EndDate;

		[Column(Name = "tournamentgroupid", CanBeNull = true, UpdateCheck = UpdateCheck.Never)]
		public Nullable<long> TournamentGroupID;
			
		/// <summary>
		/// Each EntityRef holds the loaded or assigned entity behind one association property
		/// below; the Storage name in that property's Association attribute points LINQ to SQL at
		/// the field.
		/// </summary>
		private EntityRef<Player> _playerOne1;
		
		private EntityRef<Player> _playerOne2;
		
		private EntityRef<Player> _playerTwo1;
		
		private EntityRef<Player> _playerTwo2;
		
		private EntityRef<Status> _status;
		
		private EntityRef<Table> _table;
		
		private EntityRef<Tournament> _tournament;
		
		private EntityRef<Match> _playeronefrommatch;
		
		private EntityRef<Match> _playertwofrommatch;
		
		private EntityRef<TeamMatch> _teammatch;
		
		private EntityRef<Discipline> _discipline;

		private EntityRef<TournamentGroup> _tournamentgroup;
		
		/// <summary>
		/// IsForeignKey marks this class as the side holding the key: TournamentGroupID here is
		/// matched against TournamentGroup.ID.
		/// </summary>
		[Association(Name="TournamentGroup_DoublesMatch", Storage="_tournamentgroup", ThisKey="TournamentGroupID", OtherKey="ID", IsForeignKey=true)]
		public TournamentGroup TournamentGroup
		{
			get
			{
				return this._tournamentgroup.Entity;
			}
			set
			{
				TournamentGroup previousValue = this._tournamentgroup.Entity;
				// Reassigning the same entity is skipped, but while HasLoadedOrAssignedValue is
				// false the first assignment always goes through, even null onto null, which marks
				// the EntityRef as assigned so it returns that value instead of loading one.
				if (((previousValue != value) 
							|| (this._tournamentgroup.HasLoadedOrAssignedValue == false)))
				{

					// The old reference is cleared before the new one is stored, the same order
					// the Tournament setter relies on when it detaches from the old parent.
					if ((previousValue != null))
					{
						this._tournamentgroup.Entity = null;
					}
					this._tournamentgroup.Entity = value;
					if ((value != null))
					{
						// The key is copied once, at assignment, so the column written on submit
						// matches the reference; assigning null clears it.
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
		/// The four player properties repeat the TournamentGroup pattern, one per seat: the
		/// PlayerOne pair and the PlayerTwo pair. None of them touches any collection on Player, so
		/// only this side changes.
		/// </summary>
		[Association(Name="Player_DoublesMatchPlayerOne1", Storage="_playerOne1", ThisKey="PlayerOne1ID", OtherKey="ID", IsForeignKey=true)]
		public Player PlayerOne1
		{
			get
			{
				return this._playerOne1.Entity;
			}
			set
			{
				Player previousValue = this._playerOne1.Entity;
				if (((previousValue != value) 
							|| (this._playerOne1.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._playerOne1.Entity = null;
					}
					this._playerOne1.Entity = value;
					if ((value != null))
					{
						this.PlayerOne1ID = value.ID;
					}
					else
					{
						this.PlayerOne1ID = null;
					}
				}
			}
		}
		
		[Association(Name="Player_DoublesMatchPlayerOne2", Storage="_playerOne2", ThisKey="PlayerOne2ID", OtherKey="ID", IsForeignKey=true)]
		public Player PlayerOne2
		{
			get
			{
				return this._playerOne2.Entity;
			}
			set
			{
				Player previousValue = this._playerOne2.Entity;
				if (((previousValue != value) 
							|| (this._playerOne2.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._playerOne2.Entity = null;
					}
					this._playerOne2.Entity = value;
					if ((value != null))
					{
						this.PlayerOne2ID = value.ID;
					}
					else
					{
						this.PlayerOne2ID = null;
					}
				}
			}
		}
		
		[Association(Name="Player_DoublesMatchPlayerTwo1", Storage="_playerTwo1", ThisKey="PlayerTwo1ID", OtherKey="ID", IsForeignKey=true)]
		public Player PlayerTwo1
		{
			get
			{
				return this._playerTwo1.Entity;
			}
			set
			{
				Player previousValue = this._playerTwo1.Entity;
				if (((previousValue != value) 
							|| (this._playerTwo1.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._playerTwo1.Entity = null;
					}
					this._playerTwo1.Entity = value;
					if ((value != null))
					{
						this.PlayerTwo1ID = value.ID;
					}
					else
					{
						this.PlayerTwo1ID = null;
					}
				}
			}
		}
		
		[Association(Name="Player_DoublesMatchPlayerTwo2", Storage="_playerTwo2", ThisKey="PlayerTwo2ID", OtherKey="ID", IsForeignKey=true)]
		public Player PlayerTwo2
		{
			get
			{
				return this._playerTwo2.Entity;
			}
			set
			{
				Player previousValue = this._playerTwo2.Entity;
				if (((previousValue != value) 
							|| (this._playerTwo2.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._playerTwo2.Entity = null;
					}
					this._playerTwo2.Entity = value;
					if ((value != null))
					{
						this.PlayerTwo2ID = value.ID;
					}
					else
					{
						this.PlayerTwo2ID = null;
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; assigning null clears TeamMatchID, which the column allows.
		/// </summary>
		[Association(Name="TeamMatch_DoublesMatch", Storage="_teammatch", ThisKey="TeamMatchID", OtherKey="ID", IsForeignKey=true)]
		public TeamMatch TeamMatch
		{
			get
			{
				return this._teammatch.Entity;
			}
			set
			{
				TeamMatch previousValue = this._teammatch.Entity;
				if (((previousValue != value) 
							|| (this._teammatch.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._teammatch.Entity = null;
					}
					this._teammatch.Entity = value;
					if ((value != null))
					{
						this.TeamMatchID = value.ID;
					}
					else
					{
						this.TeamMatchID = null;
					}
				}
			}
		}
		
		[Association(Name="Discipline_DoublesMatch", Storage="_discipline", ThisKey="DisciplineID", OtherKey="ID", IsForeignKey=true)]
		public Discipline Discipline
		{
			get
			{
				return this._discipline.Entity;
			}
			set
			{
				Discipline previousValue = this._discipline.Entity;
				if (((previousValue != value) 
							|| (this._discipline.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._discipline.Entity = null;
					}
					this._discipline.Entity = value;
					if ((value != null))
					{
						this.DisciplineID = value.ID;
					}
					else
					{
						this.DisciplineID = null;
					}
				}
			}
		}
		
		/// <summary>
		/// This setter differs from the nullable-key ones because StatusID is a non-nullable long.
		/// </summary>
		[Association(Name="Status_DoublesMatch", Storage="_status", ThisKey="StatusID", OtherKey="ID", IsForeignKey=true)]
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
						// Status.ID is nullable here, and .Value throws InvalidOperationException
						// when it is null, so a Status must already have its key before it is
						// assigned.
						this.StatusID = value.ID.Value;
					}
					else
					{
						// StatusID cannot hold null, so removing the status leaves 0 in the
						// column.
						this.StatusID = 0;
					}
				}
			}
		}
		
		[Association(Name="Table_DoublesMatch", Storage="_table", ThisKey="TableID", OtherKey="ID", IsForeignKey=true)]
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
		/// Links to a Match row, not another DoublesMatch, through PlayerOneFromMatchID; like the
		/// other references it updates only this side.
		/// </summary>
		[Association(Name="Match_DoublesMatchPlayerOneFromMatch", Storage="_playeronefrommatch", ThisKey="PlayerOneFromMatchID", OtherKey="ID", IsForeignKey=true)]
		public Match PlayerOneFromMatch
		{
			get
			{
				return this._playeronefrommatch.Entity;
			}
			set
			{
				Match previousValue = this._playeronefrommatch.Entity;
				if (((previousValue != value) 
							|| (this._playeronefrommatch.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._playeronefrommatch.Entity = null;
					}
					this._playeronefrommatch.Entity = value;
					if ((value != null))
					{
						this.PlayerOneFromMatchID = value.ID;
					}
					else
					{
						this.PlayerOneFromMatchID = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Mirror of PlayerOneFromMatch for the second side, using PlayerTwoFromMatchID.
		/// </summary>
		[Association(Name="Match_DoublesMatchPlayerTwoFromMatch", Storage="_playertwofrommatch", ThisKey="PlayerTwoFromMatchID", OtherKey="ID", IsForeignKey=true)]
		public Match PlayerTwoFromMatch
		{
			get
			{
				return this._playertwofrommatch.Entity;
			}
			set
			{
				Match previousValue = this._playertwofrommatch.Entity;
				if (((previousValue != value) 
							|| (this._playertwofrommatch.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._playertwofrommatch.Entity = null;
					}
					this._playertwofrommatch.Entity = value;
					if ((value != null))
					{
						this.PlayerTwoFromMatchID = value.ID;
					}
					else
					{
						this.PlayerTwoFromMatchID = null;
					}
				}
			}
		}
		
		/// <summary>
		/// The only association in this class that keeps both ends in step, by also editing the
		/// DoublesMatches collection of the old and new tournaments.
		/// </summary>
		[Association(Name="Tournament_DoublesMatch", Storage="_tournament", ThisKey="TournamentID", OtherKey="ID", IsForeignKey=true)]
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
						// The reference is cleared before Remove runs. If Remove leads back into
						// this setter with null, the previous and new values are both null and the
						// EntityRef already counts as assigned, so the guard stops the recursion.
						this._tournament.Entity = null;
						previousValue.DoublesMatches.Remove(this);
					}
					// The entity is stored before Add for the same reason: a re-entrant assignment
					// of this same tournament during Add finds it already in place and changes
					// nothing.
					this._tournament.Entity = value;
					if ((value != null))
					{
						value.DoublesMatches.Add(this);
						this.TournamentID = value.ID;
					}
					else
					{
						// TournamentID is non-nullable, so clearing the tournament writes 0.
						this.TournamentID = default(long);
					}
				}
			}
		}
	}
}
#pragma warning restore 1591
