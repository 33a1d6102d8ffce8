/*
 * Maps the NationalLeagueResult table: each row ties one player and one tournament to one national
 * league and carries a decimal Value and a short Rating. The references to NationalLeague, Player
 * and Tournament share one setter pattern, where the EntityRef holds the object and the matching
 * key column is rewritten on each change. The NationalLeague and Player setters are also what the
 * attach and detach callbacks in those classes call, so adding a result to a league's or player's
 * collection fills in its key here.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="NationalLeagueResult")]
	public class NationalLeagueResult
	{
		
		/// <summary>
		/// These EntityRef fields are the storage named by the association attributes below; LINQ
		/// to SQL fills them when loading, and the setters write through them.
		/// </summary>
		private System.Data.Linq.EntityRef<Player> _player;
		
		private System.Data.Linq.EntityRef<NationalLeague> _nationalLeague;
		
		private System.Data.Linq.EntityRef<Tournament> _tournament;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", CanBeNull=false, IsPrimaryKey=true, AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, IsDbGenerated=true)]
		public long ID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="nationalLeagueId", CanBeNull=false)]
		public long NationalLeagueID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="playerId", CanBeNull=false)]
		public long PlayerID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="tournamentId", CanBeNull=false)]
		public long TournamentID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="value", CanBeNull=false)]
		public decimal Value;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="rating", CanBeNull=false)]
		public short Rating;

		public NationalLeagueResult()
		{
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="NationalLeague_NationalLeagueResult", Storage="_nationalLeague", ThisKey="NationalLeagueID", OtherKey="ID", IsForeignKey=true)]
		public NationalLeague NationalLeague
		{
			get
			{
				return this._nationalLeague.Entity;
			}
			set
			{
				NationalLeague previousValue = this._nationalLeague.Entity;
				// Also entered when the reference has never been loaded or assigned, so a first
				// assignment of null still marks it as assigned.
				if (((previousValue != value) 
							|| (this._nationalLeague.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						// The old league is cleared first, then the new one is set.
						this._nationalLeague.Entity = null;
					}
					this._nationalLeague.Entity = value;
					if ((value != null))
					{
						this.NationalLeagueID = value.ID;
					}
					else
					{
						// With no league the key falls back to 0 rather than keeping the old
						// league's ID; moving a result from league 3 to null leaves
						// NationalLeagueID at 0.
						this.NationalLeagueID = 0;
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Player_NationalLeagueResult", Storage="_player", ThisKey="PlayerID", OtherKey="ID", IsForeignKey=true)]
		public Player Player
		{
			get
			{
				return this._player.Entity;
			}
			set
			{
				Player previousValue = this._player.Entity;
				if (((previousValue != value) 
							|| (this._player.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._player.Entity = null;
					}
					this._player.Entity = value;
					if ((value != null))
					{
						// Player.ID is nullable and stays null until the player has been inserted,
						// so the key holds 0 until then.
						this.PlayerID = value.ID.GetValueOrDefault();
					}
					else
					{
						// Clearing the player resets the key to 0, the same value used for a
						// player that has not been inserted yet.
						this.PlayerID = 0;
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Tournament_NationalLeagueResult", Storage="_tournament", ThisKey="TournamentID", OtherKey="ID", IsForeignKey=true)]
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
					}
					this._tournament.Entity = value;
					if ((value != null))
					{
						// The tournament key is copied as is, with no null fallback like the one
						// the player key uses.
						this.TournamentID = value.ID;
					}
					else
					{
						// With no tournament, TournamentID becomes 0.
						this.TournamentID = 0;
					}
				}
			}
		}
	}
}
