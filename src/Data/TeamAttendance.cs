/*
 * Maps the TeamAttendance table: one team list's entry in one tournament, with an optional payment
 * and a Draw number. Each of the three setters keeps both sides in step. It drops this row from
 * the old parent's TeamAttendances, adds it to the new one, and copies the parent's key. All
 * columns use UpdateCheck.Never, so none of them take part in the concurrency check on update.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TeamAttendance")]
    public class TeamAttendance
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "teamlistid")]
        public long TeamListID;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "tournamentid")]
        public long TournamentID;

        /// <summary>
        /// Null or 0 means no payment; clearing the payment writes null.
        /// </summary>
        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "tournamentpaymentid")]
        public long? TournamentPaymentID;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "draw")]
        public int Draw;

        #region associations

        /// <summary>
        /// Paired with TeamList.TeamAttendances, whose attach and detach callbacks call back into
        /// the setter below.
        /// </summary>
        private EntityRef<TeamList> _teamlist;
        [Association(Name = "TeamList_TeamAttendance", Storage = "_teamlist", ThisKey = "TeamListID", OtherKey = "ID", IsForeignKey = true)]
        public TeamList TeamList
        {
            get
            {
                return _teamlist.Entity;
            }
            set
            {
                TeamList previousValue = _teamlist.Entity;
                // Because of the order of steps below, these re-entrant calls end here. Adding
                // this row to a list's set runs AttachTeamAttendance, which sets TeamList back to
                // the same list; previousValue already equals value and the reference is marked
                // assigned, so the setter does nothing.
                if (((previousValue != value)
                            || (_teamlist.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // Cleared first, so when Remove runs DetachTeamAttendance and that sets
                        // TeamList to null, the setter sees null stored already and stops.
                        _teamlist.Entity = null;
                        previousValue.TeamAttendances.Remove(this);
                    }
                    _teamlist.Entity = value;
                    if ((value != null))
                    {
                        value.TeamAttendances.Add(this);
                        // The explicit cast throws if the list's ID is still null, so the team
                        // list must have a key before it is assigned here.
                        this.TeamListID = (long)value.ID;
                    }
                    else
                    {
                        this.TeamListID = 0;
                    }
                }
            }
        }

        private EntityRef<Tournament> _tournament;
        [Association(Name = "Tournament_TeamAttendance", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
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
                        previousValue.TeamAttendances.Remove(this);
                    }
                    _tournament.Entity = value;
                    if ((value != null))
                    {
                        value.TeamAttendances.Add(this);
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        // TournamentID is not nullable, so removing the tournament writes 0.
                        this.TournamentID = 0;
                    }
                }
            }
        }

        private EntityRef<TournamentPayment> _tournamentpayment;
        [Association(Name = "TournamentPayment_TeamAttendance", Storage = "_tournamentpayment", ThisKey = "TournamentPaymentID", OtherKey = "ID", IsForeignKey = true)]
        public TournamentPayment TournamentPayment
        {
            get
            {
                return _tournamentpayment.Entity;
            }
            set
            {
                TournamentPayment previousValue = _tournamentpayment.Entity;
                // Same pattern as TeamList, here against the payment's TeamAttendances set.
                if (((previousValue != value)
                            || (_tournamentpayment.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _tournamentpayment.Entity = null;
                        previousValue.TeamAttendances.Remove(this);
                    }
                    _tournamentpayment.Entity = value;
                    if ((value != null))
                    {
                        value.TeamAttendances.Add(this);
                        // The payment's ID is copied as it is into the nullable key.
                        this.TournamentPaymentID = value.ID;
                    }
                    else
                    {
                        this.TournamentPaymentID = null;
                    }
                }
            }
        }

        #endregion
    }
}
