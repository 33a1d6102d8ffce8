/*
 * Maps the Team table: a named team from one country, owning a set of TeamList rows. The Country
 * setter copies the country's ID into CountryID, or 0 when cleared, and does not touch the
 * country's collections. Adding a TeamList to TeamLists runs AttachTeamList, which sets that
 * list's Team. TeamList's Team setter then copies this team's ID into the list's TeamID.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Team")]
    public class Team
    {
        public Team()
        {
            // The callbacks run on add and remove, so each TeamList's Team reference always
            // follows membership in this set.
            _teamlists = new EntitySet<TeamList>(new Action<TeamList>(this.AttachTeamList), new Action<TeamList>(this.DetachTeamList));
        }

        /// <summary>
        /// Null until the database generates the key on insert; a TeamList attached before then
        /// copies this null into its TeamID.
        /// </summary>
        [Column(CanBeNull = false, IsPrimaryKey=true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true, Name = "id")]
        public long? ID;

        [Column(CanBeNull = false, Name = "name")]
        public string Name;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "countryid")]
        public long CountryID;

        #region Associations

        private EntityRef<Country> _country; 
        [Association(Name = "Country_Team", Storage = "_country", ThisKey = "CountryID", OtherKey = "ID", IsForeignKey = true)]
        public Country Country
        {
            get
            {
                return _country.Entity;
            }
            set
            {
                Country previousValue = _country.Entity;
                // Also runs the first time a value is assigned, when nothing has been loaded yet.
                if (((previousValue != value) 
                            || (_country.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _country.Entity = null;
                    }
                    _country.Entity = value;
                    if ((value != null))
                    {
                        this.CountryID = value.ID;
                    }
                    else
                    {
                        // CountryID is not nullable, so clearing the country writes 0.
                        this.CountryID = 0;
                    }
                }
            }
        }

        private EntitySet<TeamList> _teamlists;
        [Association(Name = "Team_TeamList", Storage = "_teamlists", ThisKey = "ID", OtherKey = "TeamID")]
        public EntitySet<TeamList> TeamLists
        {
            get { return _teamlists; }
            // Replaces the contents of the existing set rather than the set itself, so the attach
            // and detach callbacks stay wired.
            set { _teamlists.Assign(value); }
        }

        #endregion

        #region Attach / Detach
        private void AttachTeamList(TeamList entity)
        {
            entity.Team = this;
        }

        private void DetachTeamList(TeamList entity)
        {
            entity.Team = null;
        }
        #endregion
    }
}
