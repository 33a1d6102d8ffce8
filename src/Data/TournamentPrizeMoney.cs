/*
 * Maps one prize-money line of a tournament: a double value, an optional place, and boolean
 * columns SubstractAbsolute, Prize, IsJackpot and StaysInClub. Its Tournament setter removes the
 * line from the old tournament's TournamentPrizeMoneys and adds it to the new one's, storing the
 * reference first. When the tournament's attach or detach callback calls back into the setter, it
 * therefore finds nothing to change.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TournamentPrizeMoney")]
    public class TournamentPrizeMoney
    {
        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        [Column(Name = "tournamentid", CanBeNull = false)]
        public long TournamentID;

        [Column(Name = "name", CanBeNull = false)]
        public string Name;

        [Column(Name = "substractabsolute", CanBeNull = false)]
        public Boolean SubstractAbsolute;

        [Column(Name = "prize", CanBeNull = false)]
        public Boolean Prize;

        [Column(Name = "value", CanBeNull = false)]
        public double Value;

        /// <summary>
        /// Nullable, so a line without a place is stored as NULL.
        /// </summary>
        [Column(Name = "place", CanBeNull = true)]
        public int? Place;

        [Column(Name = "isjackpot", CanBeNull = false)]
        public Boolean IsJackpot;

        [Column(Name = "staysinclub", CanBeNull = false)]
        public Boolean StaysInClub;

        private EntityRef<Tournament> _tournament;
        [Association(Name = "Tournament_TournamentPrizeMoney", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get
            {
                return _tournament.Entity;
            }
            // Example: assigning tournament 5 to a new line (previous value null) stores it and
            // adds the line to tournament 5's set. That set's callback calls back here and returns
            // at once, and then TournamentID is set to 5.
            set
            {
                Tournament previousValue = _tournament.Entity;
                if (((previousValue != value) || (_tournament.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _tournament.Entity = null;
                        previousValue.TournamentPrizeMoneys.Remove(this);
                    }
                    _tournament.Entity = value;
                    if ((value != null))
                    {
                        value.TournamentPrizeMoneys.Add(this);
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        this.TournamentID = default(long);
                    }
                }
            }
        }
    }
}
