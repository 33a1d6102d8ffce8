/*
 * Maps a Club row, which belongs to one country and owns a set of players joined on Player.ClubID.
 * Unlike the setters in Attendance, the Country setter only updates the reference and CountryID
 * and never touches Country.Clubs. The link in both directions comes from Country.Clubs.Add, whose
 * callback assigns through this setter. The players set is kept in step through its attach and
 * detach callbacks.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;

namespace PoolTournament2.Data
{
    [Table(Name = "Club")]
    public class Club
    {
        public Club()
        {
            // The callbacks are wired before any player can be added, so each add or remove
            // reaches the player's Club property.
            _players = new EntitySet<Player>(new Action<Player>(AttachPlayer), new Action<Player>(DetachPlayer));
        }

        #region "data"

            /// <summary>
            /// Nullable so that a club not yet inserted has no key; the database fills it on
            /// insert.
            /// </summary>
            [Column(Name = "id", CanBeNull = false, IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
            public Nullable<long> ID;

            [Column(Name = "countryid", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public long CountryID;

            [Column(Name = "name", CanBeNull = false)]
            public string Name;

        #endregion

        #region "associations"

            #region "Country"

                [Association(Name = "Country_Club", Storage = "_country", OtherKey = "ID", ThisKey = "CountryID", IsForeignKey = true)]
                public Country Country
                {
                    get { return this._country.Entity; }
                    set
                    {
                        Country previousValue = this._country.Entity;
                        if (((previousValue != value) ||
                        (this._country.HasLoadedOrAssignedValue == false)))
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
                                // Clearing the country writes 0, since the column is a non-null
                                // long.
                                this.CountryID = default(long);
                            }
                        }
                    }
                }

                private EntityRef<Country> _country;

            #endregion

            private EntitySet<Player> _players = null;

            /// <summary>
            /// Adding a player here runs AttachPlayer, which points the player's Club at this club.
            /// Removing a player runs DetachPlayer, which clears it.
            /// </summary>
            [Association(Name = "Club_Player", Storage = "_players", OtherKey = "ClubID", ThisKey = "ID")]
            public EntitySet<Player> Players
            {
                get { return this._players; }
                set { this._players.Assign(value); }
            }

            private void AttachPlayer(Player entity)
            {
                entity.Club = this;
            }

            private void DetachPlayer(Player entity)
            {
                entity.Club = null;
            }

        #endregion

    }
}
