/*
 * Maps the Serie table: a named series belonging to one hall, with an optional BestTournaments
 * count and a CountUnfinished flag. The Hall setter stores the hall and copies its ID into HallID,
 * or writes 0 when the hall is cleared. It does not add the series to any collection on the hall.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Serie")]
    public class Serie
    {
        [Column(IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, Name = "name")]
        public string Name;

        /// <summary>
        /// Nullable, so leaving it unset stores NULL in the column.
        /// </summary>
        [Column(CanBeNull = true, Name = "besttournaments")]
        public int? BestTournaments;

        /// <summary>
        /// UpdateCheck.Never keeps the hall key out of the concurrency check when a row is updated.
        /// </summary>
        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "hallid")]
        public long HallID;

        [Column(CanBeNull = false, Name = "countunfinished")]
        public bool CountUnfinished;

        #region Associations

        private EntityRef<Hall> _hall = new EntityRef<Hall>();
        [Association(Name = "Hall_Serie", Storage = "_hall", ThisKey = "HallID", OtherKey = "ID", IsForeignKey = true)]
        public Hall Hall
        {
            get
            {
                return _hall.Entity;
            }
            set
            {
                Hall previousValue = _hall.Entity;
                // The first assignment always runs, even with an unchanged value, because nothing
                // has been loaded or assigned yet.
                if (((previousValue != value)
                            || (_hall.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _hall.Entity = null;
                    }
                    _hall.Entity = value;
                    if ((value != null))
                    {
                        this.HallID = value.ID;
                    }
                    else
                    {
                        this.HallID = 0;
                    }
                }
            }
        }

        #endregion
    }
}
