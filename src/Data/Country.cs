/*
 * Maps a Country row with two child sets, clubs and halls, both joined on the child's CountryID.
 * The constructor wires each set's attach and detach callbacks, so adding a club or hall assigns
 * its Country property and removing one clears it. For clubs this is the only path that keeps
 * Country.Clubs and Club.Country in step, because the Club setter does not add itself here.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;

namespace PoolTournament2.Data
{
    [Table(Name = "Country")]
    public class Country
    {
        public Country()
        {
            _clubs = new EntitySet<Club>(new Action<Club>(AttachClub), new Action<Club>(DetachClub));
            _halls = new EntitySet<Hall>(new Action<Hall>(AttachHall), new Action<Hall>(DetachHall));
        }

        #region "data"

            /// <summary>
            /// Generated by the database and copied back on insert. Club.CountryID is filled from
            /// this value when a club's Country is set.
            /// </summary>
            [Column(Name = "id", CanBeNull = false, IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
            public long ID;

            [Column(Name = "code", CanBeNull = false)]
            public string Code;

            [Column(Name = "description", CanBeNull = false)]
            public string Description;

        #endregion

        #region "associations"

            #region "Clubs"

                private EntitySet<Club> _clubs = null;

                [Association(Name = "Country_Club", Storage = "_clubs", OtherKey = "CountryID", ThisKey = "ID")]
                public EntitySet<Club> Clubs
                {
                    get { return this._clubs; }
                    // Assign replaces the set's contents, so the detach and attach callbacks run
                    // for the entities removed and added.
                    set { this._clubs.Assign(value); }
                }

                private void AttachClub(Club entity)
                {
                    entity.Country = this;
                }

                private void DetachClub(Club entity)
                {
                    entity.Country = null;
                }

            #endregion

            #region "Halls"

            private EntitySet<Hall> _halls = null;

                [Association(Name = "Country_Hall", Storage = "_halls", OtherKey = "CountryID", ThisKey = "ID")]
                public EntitySet<Hall> Halls
                {
                    get { return this._halls; }
                    set { this._halls.Assign(value); }
                }

                private void AttachHall(Hall entity)
                {
                    entity.Country = this;
                }

                private void DetachHall(Hall entity)
                {
                    entity.Country = null;
                }

            #endregion

        #endregion
    }
}
