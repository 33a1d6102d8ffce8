/*
 * Maps one row of the Result table with LINQ to SQL: a player's points, wins, losses, matches and
 * optional place, tied to a tournament. The Player and Tournament setters keep both ends of each
 * link in step. They move this result out of the old parent's Results set and into the new one,
 * then copy the parent's key into the foreign-key field. Ratio and RatioFormatted are computed
 * from Wins and Loses and are not mapped columns.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Result")]
    public class Result
    {
        /// <summary>
        /// The database generates the key, and AutoSync.OnInsert copies it back into this field
        /// once an insert is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, Name = "tournamentid")]
        public long? TournamentID;

        [Column(CanBeNull = false, Name = "playerid")]
        public long PlayerID;

        [Column(CanBeNull = false, Name = "points")]
        public int Points;

        [Column(CanBeNull = false, Name = "wins")]
        public int Wins;

        [Column(CanBeNull = false, Name = "loses")]
        public int Loses;

        [Column(CanBeNull = true, Name = "place")]
        public int? Place;

        [Column(CanBeNull = false, Name = "matches")]
        public int Matches;


        #region Associations

        /// <summary>
        /// Holds the loaded or assigned player; PlayerID holds the key that is actually written.
        /// </summary>
        private EntityRef<Player> _player;
        [Association(Name = "Player_Result", Storage = "_player", ThisKey = "PlayerID", OtherKey = "ID", IsForeignKey = true)]
        public Player Player
        {
            get
            {
                return _player.Entity;
            }
            set
            {
                Player previousValue = _player.Entity;
                // The HasLoadedOrAssignedValue test lets the very first assignment run even when
                // it repeats the current value, such as null on a reference that was never loaded.
                if (((previousValue != value)
                            || (_player.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the old player's set is changed, so any
                        // call back into this setter from that set finds null already stored and
                        // does nothing.
                        _player.Entity = null;
                        previousValue.Results.Remove(this);
                    }
                    _player.Entity = value;
                    if ((value != null))
                    {
                        value.Results.Add(this);
                        // Player.ID is nullable, so a player without a key yet leaves PlayerID at
                        // 0 until it is assigned again.
                        this.PlayerID = value.ID ?? 0;
                    }
                    else
                    {
                        this.PlayerID = 0;
                    }
                }
            }
        }

        private EntityRef<Tournament> _tournament;
        /// <summary>
        /// TournamentID is nullable, and a null tournament writes null.
        /// </summary>
        [Association(Name = "Tournament_Result", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get
            {
                return _tournament.Entity;
            }
            set
            {
                Tournament previousValue = _tournament.Entity;
                if (((previousValue != value)
                            || (_tournament.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _tournament.Entity = null;
                        previousValue.Results.Remove(this);
                    }
                    _tournament.Entity = value;
                    if ((value != null))
                    {
                        value.Results.Add(this);
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        this.TournamentID = null;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Wins divided by losses as a double, with two special cases checked in order. Zero wins
        /// gives 0 even when Loses is also 0. Wins with no losses gives 99.9999999 in place of a
        /// division by zero. Example: 3 wins, 2 losses gives 1.5.
        /// </summary>
        public double Ratio
        {
            get
            {
                if (Wins == 0)
                    return 0;
                else if (Loses == 0)
                    return 99.9999999;
                else
                    return 1d * Wins / Loses;
            }
            // Assignments are accepted and dropped; the value is always recomputed from Wins and
            // Loses.
            set { }
        }

        public string RatioFormatted 
        {
            get
            {
                double ratio = Ratio;
                // Rounds to two decimals using the current culture, so 1.5 gives "1.50" and
                // 99.9999999 gives "100.00".
                return String.Format("{0:0.00}", ratio);
            }
            set { }
        }
    }
}
