/*
 * Maps the Hall table for LINQ to SQL. A hall belongs to one Country through CountryID and owns
 * five one-to-many collections (tournaments, templates, tables, rights and series), each matched
 * on the child's HallID column. The constructor binds every collection to an attach and a detach
 * callback, so adding an entity sets its Hall to this hall and removing it sets Hall to null. The
 * Country reference, by contrast, updates only CountryID on this side and leaves any collection on
 * Country alone.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    /// <summary>
    /// ID is generated by the database and copied back after insert by AutoSync.OnInsert; as a
    /// plain long it reads 0 on a new hall until then.
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "Hall")]
    public class Hall
    {
        /// <summary>
        /// Id of hall
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        /// <summary>
        /// Back reference to the Country table and the current country id
        /// </summary>
        [Column(Name = "countryid", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public long CountryID;

        /// <summary>
        /// Name of the hall
        /// </summary>
        [Column(Name = "name", CanBeNull = false)]
        public string Name;

        [Column(Name = "nationalleagueallowed", CanBeNull = false)]
        public bool NationalLeagueAllowed;

        [Column(Name = "showonweb", CanBeNull = false)]
        public bool ShowOnWeb;

        [Column(Name = "currency", CanBeNull = false)]
        public string Currency;

        /// <summary>
        /// Holds the parent behind the Country property; unlike the five sets below it has no
        /// callbacks.
        /// </summary>
        private EntityRef<Country> _country;

        /// <summary>
        /// These start as null and are replaced in the constructor, so each hall built through it
        /// has all five sets ready before any association property is read.
        /// </summary>
        private System.Data.Linq.EntitySet<Tournament> _tournaments = null;

        private System.Data.Linq.EntitySet<Template> _templates = null;

        private System.Data.Linq.EntitySet<Table> _tables = null;

        private System.Data.Linq.EntitySet<Right> _rights = null;

        private System.Data.Linq.EntitySet<Serie> _series = null;

        public Hall()
        {
            // Each EntitySet gets this hall's matching Attach and Detach methods, which it calls
            // when an entity is added to or removed from the set.
            _tournaments = new System.Data.Linq.EntitySet<Tournament>(new System.Action<Tournament>(this.AttachTournament), new System.Action<Tournament>(this.DetachTournament));

            _templates = new System.Data.Linq.EntitySet<Template>(new System.Action<Template>(this.AttachTemplate), new System.Action<Template>(this.DetachTemplate));

            _tables = new System.Data.Linq.EntitySet<Table>(new System.Action<Table>(this.AttachTable), new System.Action<Table>(this.DetachTable));

            _rights = new System.Data.Linq.EntitySet<Right>(new System.Action<Right>(this.AttachRight), new System.Action<Right>(this.DetachRight));

            _series = new System.Data.Linq.EntitySet<Serie>(new System.Action<Serie>(this.AttachSerie), new System.Action<Serie>(this.DetachSerie));
        }

        /// <summary>
        /// Drops the references to the five collections when the garbage collector finalizes the
        /// hall.
        /// </summary>
        ~Hall()
        {
            _tournaments = null;
            _templates = null;
            _tables = null;
            _rights = null;
            _series = null;
        }

        [Association(Name = "Country_Hall", Storage = "_country", ThisKey = "CountryID", OtherKey = "ID", IsForeignKey = true)]
        public Country Country
        {
            get
            {
                return this._country.Entity;
            }
            set
            {
                Country previousValue = this._country.Entity;
                // The first assignment always runs, even of null, because HasLoadedOrAssignedValue
                // is still false; later assignments of the same country are skipped.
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
                        this.CountryID = value.ID;
                    }
                    else
                    {
                        // CountryID cannot be null, so clearing the country writes 0.
                        this.CountryID = default(long);
                    }
                }
            }
        }

        /// <summary>
        /// ThisKey is this hall's ID and OtherKey the child's HallID, so the set holds the
        /// tournaments whose HallID equals this hall's ID.
        /// </summary>
        [Association(Name = "Hall_Tournament", Storage = "_tournaments", ThisKey = "ID", OtherKey = "HallID")]
        public System.Data.Linq.EntitySet<Tournament> Tournaments
        {
            get
            {
                return this._tournaments;
            }
            set
            {
                // Assign refills the existing set instead of swapping the set object, so the
                // callbacks bound in the constructor stay attached; the other four collection
                // setters work the same way.
                this._tournaments.Assign(value);
            }
        }

        [Association(Name = "Hall_Template", Storage = "_templates", ThisKey = "ID", OtherKey = "HallID")]
        public System.Data.Linq.EntitySet<Template> Templates
        {
            get
            {
                return this._templates;
            }
            set
            {
                this._templates.Assign(value);
            }
        }

        [Association(Name = "Hall_Table", Storage = "_tables", ThisKey = "ID", OtherKey = "HallID")]
        public System.Data.Linq.EntitySet<Table> Tables
        {
            get
            {
                return this._tables;
            }
            set
            {
                this._tables.Assign(value);
            }
        }

        [Association(Name = "Hall_Right", Storage = "_rights", ThisKey = "ID", OtherKey = "HallID")]
        public System.Data.Linq.EntitySet<Right> Rights
        {
            get
            {
                return this._rights;
            }
            set
            {
                this._rights.Assign(value);
            }
        }

        [Association(Name = "Hall_Serie", Storage = "_series", ThisKey = "ID", OtherKey = "HallID")]
        public System.Data.Linq.EntitySet<Serie> Series
        {
            get
            {
                return this._series;
            }
            set
            {
                this._series.Assign(value);
            }
        }

        /// <summary>
        /// Setting entity.Hall from these callbacks keeps the child's own reference in step with
        /// whichever collection it was added to or removed from.
        /// </summary>
        private void AttachTournament(Tournament entity)
        {
            entity.Hall = this;
        }
        private void DetachTournament(Tournament entity)
        {
            entity.Hall = null;
        }
        private void AttachTemplate(Template entity)
        {
            entity.Hall = this;
        }
        private void DetachTemplate(Template entity)
        {
            entity.Hall = null;
        }
        private void AttachTable(Table entity)
        {
            entity.Hall = this;
        }
        private void DetachTable(Table entity)
        {
            entity.Hall = null;
        }
        private void AttachRight(Right entity)
        {
            entity.Hall = this;
        }
        private void DetachRight(Right entity)
        {
            entity.Hall = null;
        }
        private void AttachSerie(Serie entity)
        {
            entity.Hall = this;
        }
        private void DetachSerie(Serie entity)
        {
            entity.Hall = null;
        }
    }
}
