/*
 * Maps an Attendance row that links one player to one tournament, with an optional tournament
 * payment and draw and pause values. Each of the three foreign-key properties keeps three things
 * in step: its object reference, the parent's Attendances set and the matching ID column.
 * Assigning a parent through the property therefore both registers this row with that parent and
 * fills the key that is stored.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Attendance")]
    public class Attendance
    {
        public Attendance()
        {
        }

        #region "data"

            [Column(Name = "id", IsDbGenerated = true, AutoSync = AutoSync.OnInsert, IsPrimaryKey = true)]
            public long ID;

            /// <summary>
            /// UpdateCheck.Never keeps this column and the other data columns out of the
            /// concurrency check when an update is submitted.
            /// </summary>
            [Column(Name = "playerid", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public long PlayerID;

            [Column(Name = "tournamentid", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public long TournamentID;

            [Column(Name = "tournamentpaymentid", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public Nullable<long> TournamentPaymentID;

            [Column(Name = "draw", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public int Draw;

            [Column(Name = "pause", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public Boolean Pause;

        #endregion

        #region "associations"

        [Association(Name = "Player_Attendance", Storage = "_player", OtherKey = "ID", ThisKey = "PlayerID", IsForeignKey = true)]
        public Player Player
        {
            get { return this._player.Entity; }
            set
            {
                Player previousValue = this._player.Entity;
                // A default EntityRef reports no loaded or assigned value, so the first assignment
                // always runs, even when it assigns null. Later assignments of the same parent are
                // skipped.
                if (((previousValue != value) ||
                (this._player.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the old parent's set is changed, so the
                        // link is already gone if that change calls back into this setter.
                        this._player.Entity = null;
                        previousValue.Attendances.Remove(this);
                    }
                    this._player.Entity = value;
                    if ((value != null))
                    {
                        value.Attendances.Add(this);
                        // Player.ID is nullable, so a player that has not been inserted yet gives
                        // a PlayerID of 0 until its key is known.
                        this.PlayerID = value.ID.GetValueOrDefault();
                    }
                    else
                    {
                        // The column is a non-null long, so removing the player writes 0 rather
                        // than null.
                        this.PlayerID = default(long);
                    }
                }
            }
        }

        [Association(Name = "Tournament_Attendance", Storage = "_tournament", OtherKey = "ID", ThisKey = "TournamentID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get { return this._tournament.Entity; }
            set
            {
                Tournament previousValue = this._tournament.Entity;
                if (((previousValue != value) ||
                (this._tournament.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._tournament.Entity = null;
                        previousValue.Attendances.Remove(this);
                    }
                    this._tournament.Entity = value;
                    if ((value != null))
                    {
                        value.Attendances.Add(this);
                        // Tournament.ID is a plain long, so it is copied directly.
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        this.TournamentID = default(long);
                    }
                }
            }
        }

        [Association(Name = "TournamentPayment_Attendance", Storage = "_tournamentpayment", OtherKey = "ID", ThisKey = "TournamentPaymentID", IsForeignKey = true)]
        public TournamentPayment TournamentPayment
        {
            get { return this._tournamentpayment.Entity; }
            set 
            {
                TournamentPayment previousValue = this._tournamentpayment.Entity;
                if (((previousValue != value) || 
                            (this._tournamentpayment.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._tournamentpayment.Entity = null;
                        previousValue.Attendances.Remove(this);
                    }
                    this._tournamentpayment.Entity = value;
                    if ((value != null))
                    {
                        value.Attendances.Add(this);
                        // The payment key is the one nullable reference here. Clearing the payment
                        // stores null, while clearing the player or tournament stores 0.
                        this.TournamentPaymentID = value.ID;
                    }
                    else
                    {
                        this.TournamentPaymentID = null;
                    }
                }
            }
        }
        /// <summary>
        /// These are the storage targets named in the association attributes, and those string
        /// names must match these fields.
        /// </summary>
        private EntityRef<Player> _player;
        private EntityRef<Tournament> _tournament;
        private EntityRef<TournamentPayment> _tournamentpayment;


        #endregion
    }
}
