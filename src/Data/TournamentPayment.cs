/*
 * Maps a named payment amount for a tournament, together with the individual and team attendances
 * linked to it. Its Tournament setter keeps both sides in step itself: it removes the payment from
 * the old tournament's TournamentPayments and adds it to the new one's. Those Add and Remove calls
 * fire the tournament's attach and detach callbacks, which call this setter again. Because the
 * reference has already been updated by then, the nested call changes nothing. The two attendance
 * sets in turn set each added attendance's TournamentPayment.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TournamentPayment")]
    public class TournamentPayment
    {
        public TournamentPayment()
        {
            _attendances = new EntitySet<Attendance>(new Action<Attendance>(this.AttachAttendance), new Action<Attendance>(this.DetachAttendance));
            _teamattendances = new EntitySet<TeamAttendance>(new Action<TeamAttendance>(this.AttachTeamAttendance), new Action<TeamAttendance>(this.DetachTeamAttendance));
        }

        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        [Column(Name = "tournamentid", CanBeNull = false)]
        public long TournamentID;

        [Column(Name = "name", CanBeNull = false)]
        public string Name;

        [Column(Name = "amount", CanBeNull = false)]
        public int Amount;

        private EntitySet<Attendance> _attendances = null;

        private EntitySet<TeamAttendance> _teamattendances = null;

        private EntityRef<Tournament> _tournament;
        [Association(Name = "Tournament_TournamentPayment", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get
            {
                return _tournament.Entity;
            }
            // Example: moving a payment from tournament A to tournament B first stores null and
            // removes it from A's set, and A's detach callback calls back with null, which matches
            // and does nothing. It then stores B and adds it to B's set, where B's attach callback
            // calls back with B, already stored, so again nothing happens. Finally B's ID is
            // copied.
            set
            {
                Tournament previousValue = _tournament.Entity;
                if (((previousValue != value) || (_tournament.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // Must come before Remove, so the re-entrant call from DetachPayment finds
                        // null already stored.
                        _tournament.Entity = null;
                        previousValue.TournamentPayments.Remove(this);
                    }
                    // Must come before Add, so the re-entrant call from AttachPayment finds the
                    // same tournament and returns.
                    _tournament.Entity = value;
                    if ((value != null))
                    {
                        value.TournamentPayments.Add(this);
                        // Copied after Add. If the tournament has not been inserted yet, its ID,
                        // and so this key, is still 0.
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        this.TournamentID = default(long);
                    }
                }
            }
        }

        [Association(Name = "TournamentPayment_Attendance", Storage = "_attendances", ThisKey = "ID", OtherKey = "TournamentPaymentID")]
        public EntitySet<Attendance> Attendances
        {
            get
            {
                return this._attendances;
            }
            set
            {
                this._attendances.Assign(value);
            }
        }

        [Association(Name = "TournamentPayment_TeamAttendance", Storage = "_teamattendances", ThisKey = "ID", OtherKey = "TournamentPaymentID")]
        public EntitySet<TeamAttendance> TeamAttendances
        {
            get
            {
                return this._teamattendances;
            }
            set
            {
                this._teamattendances.Assign(value);
            }
        }

        /// <summary>
        /// Public, so these can be called directly as well as by the sets. They only set or clear
        /// the attendance's TournamentPayment.
        /// </summary>
        public void AttachAttendance(Attendance entity)
        {
            entity.TournamentPayment = this;
        }
        public void DetachAttendance(Attendance entity)
        {
            entity.TournamentPayment = null;
        }

        public void AttachTeamAttendance(TeamAttendance entity)
        {
            entity.TournamentPayment = this;
        }
        public void DetachTeamAttendance(TeamAttendance entity)
        {
            entity.TournamentPayment = null;
        }
    }
}
