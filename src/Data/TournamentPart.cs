/*
 * Maps a part of a tournament that has a start and end date and can hold groups. Adding a group to
 * TournamentGroups calls AttachTournamentGroup, which sets the group's TournamentPart and so its
 * TournamentPartID. The part's own Tournament setter copies the tournament's ID and leaves the
 * tournament's TournamentParts set untouched.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TournamentPart")]
    public class TournamentPart
    {
        public TournamentPart()
        {
            _tournamentGroups = new EntitySet<TournamentGroup>(new Action<TournamentGroup>(this.AttachTournamentGroup), new Action<TournamentGroup>(this.DetachTournamentGroup));
        }

        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        [Column(Name = "tournamentid", CanBeNull = false)]
        public long TournamentID;

        [Column(Name = "description", CanBeNull = false)]
        public string Description;

        /// <summary>
        /// Both dates are non-nullable. A part created without them carries DateTime.MinValue into
        /// the insert.
        /// </summary>
        [Column(Name = "datefrom", CanBeNull = false)]
        public DateTime DateFrom;

        [Column(Name = "dateto", CanBeNull = false)]
        public DateTime DateTo;

        private EntitySet<TournamentGroup> _tournamentGroups = null;

        private EntityRef<Tournament> _tournament;
        [Association(Name = "Tournament_TournamentPart", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get
            {
                return _tournament.Entity;
            }
            // Storing the reference before copying the key keeps TournamentID equal to the
            // assigned tournament's ID at that moment. For example, a tournament with ID 12 gives
            // TournamentID 12, and null gives 0.
            set
            {
                Tournament previousValue = _tournament.Entity;
                if (((previousValue != value) || (_tournament.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _tournament.Entity = null;
                    }
                    _tournament.Entity = value;
                    if ((value != null))
                    {
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        this.TournamentID = default(long);
                    }
                }
            }
        }

        /// <summary>
        /// Groups join on their nullable TournamentPartID, so a group with a NULL key appears in no
        /// part's set.
        /// </summary>
        [Association(Name = "TournamentPart_TournamentGroup", Storage = "_tournamentGroups", ThisKey = "ID", OtherKey = "TournamentPartID")]
        public EntitySet<TournamentGroup> TournamentGroups
        {
            get
            {
                return this._tournamentGroups;
            }
            set
            {
                this._tournamentGroups.Assign(value);
            }
        }

        /// <summary>
        /// Goes through TournamentGroup.TournamentPart, which sets TournamentPartID to this part's
        /// ID and does not add back to this set.
        /// </summary>
        private void AttachTournamentGroup(TournamentGroup entity)
        {
            entity.TournamentPart = this;
        }

        /// <summary>
        /// Detaching a group clears its TournamentPart. This stores null in TournamentPartID.
        /// </summary>
        private void DetachTournamentGroup(TournamentGroup entity)
        {
            entity.TournamentPart = null;
        }        
    }
}
