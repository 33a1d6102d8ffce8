/*
 * Maps the TeamListMember table: links one player to one team list. Both setters store the
 * referenced entity and copy its nullable ID into TeamListID or PlayerID, writing null when it is
 * cleared. Neither setter changes a collection on the other side. Adding a member to
 * TeamList.TeamListMembers sets TeamList here through the list's attach callback, and that path
 * fills TeamListID.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TeamListMember")]
    public class TeamListMember
    {
        /// <summary>
        /// Null until the database generates the key on insert.
        /// </summary>
        [Column(CanBeNull = false, IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, Name = "id")]
        public long? ID;

        /// <summary>
        /// Typed nullable so it can take a parent's ID before that parent is saved; the column
        /// itself is declared non-null.
        /// </summary>
        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "teamlistid")]
        public long? TeamListID;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "playerid")]
        public long? PlayerID;

        #region Associations

        private EntityRef<TeamList> _teamlist;
        [Association(Name = "TeamList_TeamListMember", Storage = "_teamlist", ThisKey = "TeamListID", OtherKey = "ID", IsForeignKey = true)]
        public TeamList TeamList
        {
            get
            {
                return _teamlist.Entity;
            }
            set
            {
                TeamList previousValue = _teamlist.Entity;
                // Also runs on the first assignment, since nothing has been loaded yet.
                if (((previousValue != value)
                            || (_teamlist.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _teamlist.Entity = null;
                    }
                    _teamlist.Entity = value;
                    if ((value != null))
                    {
                        // Copied as is, so a team list that has not been saved yet gives a null
                        // key here.
                        this.TeamListID = value.ID;
                    }
                    else
                    {
                        this.TeamListID = null;
                    }
                }
            }
        }

        private EntityRef<Player> _player;
        [Association(Name = "Player_TeamListMember", Storage = "_player", ThisKey = "PlayerID", OtherKey = "ID", IsForeignKey = true)]
        public Player Player
        {
            get
            {
                return _player.Entity;
            }
            set
            {
                Player previousValue = _player.Entity;
                // Same pattern for the player; the player's own collections are left unchanged.
                if (((previousValue != value)
                            || (_player.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _player.Entity = null;
                    }
                    _player.Entity = value;
                    if ((value != null))
                    {
                        this.PlayerID = value.ID;
                    }
                    else
                    {
                        // Clearing the player writes null to PlayerID rather than 0.
                        this.PlayerID = null;
                    }
                }
            }
        }

        #endregion
    }
}
