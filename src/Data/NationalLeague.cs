/*
 * Maps the NationalLeague table for LINQ to SQL: each row belongs to one country through CountryID
 * and owns a collection of NationalLeagueResult rows keyed by their NationalLeagueID. The Country
 * setter and the result set's attach and detach callbacks keep object references and foreign key
 * columns in step, so code can link entities by reference and let the keys follow.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace PoolTournament2.Data
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="NationalLeague")]
	public class NationalLeague
	{
		
		private System.Data.Linq.EntityRef<Country> _country;
		
		/// <summary>
		/// The database generates the key and AutoSync copies it back into ID on insert, so a
		/// league that has not been submitted yet still has ID 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", CanBeNull=false, IsPrimaryKey=true, AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, IsDbGenerated=true)]
		public long ID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="bestTournaments", CanBeNull=false)]
		public long bestTournaments;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="method", CanBeNull=false)]
		public string Method;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="countryId", CanBeNull=false)]
		public long CountryID;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="name", CanBeNull=false)]
		public string Name;
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="maxTournamentPoints", CanBeNull=false)]
		public int MaxTournamentPoints;
		
		private EntitySet<NationalLeagueResult> _nationalLeagueResults = null;

		public NationalLeague()
		{
			// The callbacks run as results are added to or removed from the set, pointing each
			// result's NationalLeague at this league or clearing it.
			this._nationalLeagueResults = new EntitySet<NationalLeagueResult>(this.AttachNationalLeagueResult, this.DetachNationalLeagueResult);
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Country_NationalLeague", Storage="_country", ThisKey="CountryID", OtherKey="ID", IsForeignKey=true)]
		public Country Country
		{
			get
			{
				return this._country.Entity;
			}
			set
			{
				Country previousValue = this._country.Entity;
				// Entered on a real change, and also on the first assignment even when the value
				// is the current null, so the reference counts as assigned and is no longer loaded
				// on demand from CountryID.
				if (((previousValue != value) 
							|| (this._country.HasLoadedOrAssignedValue == false)))
				{
					if ((previousValue != null))
					{
						this._country.Entity = null;
					}
					this._country.Entity = value;
					if ((value != null))
					{
						// Keeps the key column in step: a country with ID 5 sets CountryID to 5,
						// and null sets it to 0.
						this.CountryID = value.ID;
					}
					else
					{
						this.CountryID = 0;
					}
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="NationalLeague_NationalLeagueResult", Storage="_nationalLeagueResults", ThisKey="ID", OtherKey="NationalLeagueID")]
		public EntitySet<NationalLeagueResult> NationalLeagueResults
		{
			get
			{
				return this._nationalLeagueResults;
			}
			set
			{
				// Assign replaces the contents of the existing set, not the set object, so the
				// callbacks wired in the constructor stay in place.
				this._nationalLeagueResults.Assign(value);
			}
		}
		
		private void AttachNationalLeagueResult(NationalLeagueResult entity)
		{
			entity.NationalLeague = this;
		}
		
		private void DetachNationalLeagueResult(NationalLeagueResult entity)
		{
			entity.NationalLeague = null;
		}
	}
}
