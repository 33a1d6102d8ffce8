/*
 * Maps a row of the Boundery table to a LINQ to SQL entity holding a From–To range and its Value,
 * optionally tied to a boundary type and a national league. Each association setter stores the
 * related entity and copies its ID into the matching nullable key field, so object links and key
 * columns stay in step.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace PoolTournament2.Data
{
    [Table(Name = "Boundery")]
    public class Boundary
    {
        public Boundary()
        {
        }

        #region "data"

            /// <summary>
            /// The database assigns the key, and AutoSync.OnInsert reads it back into ID once the
            /// row is inserted.
            /// </summary>
            [Column(Name = "id", IsDbGenerated = true, AutoSync = AutoSync.OnInsert, IsPrimaryKey = true)]
            public long ID;

            /// <summary>
            /// UpdateCheck.Never keeps From, To and Value out of the optimistic concurrency check
            /// on update.
            /// </summary>
            [Column(Name = "from", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public decimal From;

            [Column(Name = "to", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public decimal To;

            [Column(Name = "value", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public decimal Value;

            [Column(Name = "boundaryId", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
            public long? BoundaryTypeId;

            [Column(Name = "nationalLeagueId", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
            public long? NationalLeagueId;

        #endregion

        #region "associations"

        [Association(Name = "BoundaryType_Boundary", Storage = "_boundaryType", OtherKey = "ID", ThisKey = "BoundaryTypeId", IsForeignKey = true)]
        public BoundaryType BoundaryType
        {
            get { return this._boundaryType.Entity; }
            set
            {
                BoundaryType previousValue = this._boundaryType.Entity;
                // The setter also runs when nothing has been loaded or assigned yet, so a first
                // assignment, even of null, still sets the key field.
                if (((previousValue != value) ||
                (this._boundaryType.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._boundaryType.Entity = null;
                    }
                    this._boundaryType.Entity = value;
                    if ((value != null))
                    {
                        // For example, assigning a type whose ID is 3 sets BoundaryTypeId to 3,
                        // and assigning null clears it.
                        this.BoundaryTypeId = value.ID;
                    }
                    else
                    {
                        this.BoundaryTypeId = null;
                    }
                }
            }
        }

        [Association(Name = "NationalLeague_Boundary", Storage = "_nationalLeague", OtherKey = "ID", ThisKey = "NationalLeagueId", IsForeignKey = true)]
        public NationalLeague NationalLeague
        {
            get { return this._nationalLeague.Entity; }
            set
            {
                NationalLeague previousValue = this._nationalLeague.Entity;
                if (((previousValue != value) ||
                (this._nationalLeague.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._nationalLeague.Entity = null;
                    }
                    this._nationalLeague.Entity = value;
                    if ((value != null))
                    {
                        // The same as the BoundaryType setter: the league's ID becomes
                        // NationalLeagueId, or null when no league is assigned.
                        this.NationalLeagueId = value.ID;
                    }
                    else
                    {
                        this.NationalLeagueId = null;
                    }
                }
            }
        }

        /// <summary>
        /// The Storage names in the association attributes point at these fields.
        /// </summary>
        private EntityRef<BoundaryType> _boundaryType;
        private EntityRef<NationalLeague> _nationalLeague;

        #endregion
    }
}
