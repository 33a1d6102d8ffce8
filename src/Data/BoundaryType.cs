/*
 * Maps the BoundaryType table, a named category, and exposes the Boundary rows that reference it
 * through an EntitySet whose attach and detach callbacks keep each boundary's BoundaryType link
 * and key field in step.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace PoolTournament2.Data
{
    [Table(Name = "BoundaryType")]
    public class BoundaryType
    {
        public BoundaryType()
        {
            // The callbacks are set here so that adding a boundary to Boundaries sets its
            // BoundaryType to this type, and removing it sets it to null.
            _boundaries = new EntitySet<Boundary>(new Action<Boundary>(AttachBoundary), new Action<Boundary>(DetachBoundary));
        }

        #region "data"

            [Column(Name = "id", IsDbGenerated = true, AutoSync = AutoSync.OnInsert, IsPrimaryKey = true)]
            public long ID;

            [Column(Name = "name", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
            public string Name;

        #endregion

        #region "associations"

            private EntitySet<Boundary> _boundaries;

            [Association(Name = "BoundaryType_Boundary", Storage = "_boundaries", OtherKey = "BoundaryTypeId", ThisKey = "ID")]
            public EntitySet<Boundary> Boundaries
            {
                get { return this._boundaries; }
                set { this._boundaries.Assign(value); }
            }

            private void AttachBoundary(Boundary entity)
            {
                entity.BoundaryType = this;
            }

            private void DetachBoundary(Boundary entity)
            {
                entity.BoundaryType = null;
            }
            
        #endregion

    }
}
