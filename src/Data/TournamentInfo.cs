/*
 * Maps one named string value that belongs to a tournament; Name and Value are both required. Its
 * Tournament setter copies the tournament's ID into TournamentID but does not add the info to
 * Tournament.TournamentInfos. That set has no callbacks either, so the caller keeps the two sides
 * consistent.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TournamentInfo")]
    public class TournamentInfo
    {
        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        [Column(Name = "tournamentid", CanBeNull = false)]
        public long TournamentID;

        [Column(Name = "name", CanBeNull = false)]
        public string Name;

        [Column(Name = "value", CanBeNull = false)]
        public string Value;

        private EntityRef<Tournament> _tournament;
        [Association(Name = "Tournament_TournamentInfo", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get
            {
                return _tournament.Entity;
            }
            // Assigning null stores 0 in TournamentID, because the key is not nullable. Assigning
            // a tournament with ID 3 stores 3.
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
    }
}
