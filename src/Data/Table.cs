/*
 * Maps the Table table: a numbered, named entry in one hall with an enabled flag, a password and
 * an optional live-stream URL. Key columns are plain fields; most other columns are
 * auto-properties, which LINQ to SQL maps the same way. The Hall setter copies the hall's ID into
 * HallID, writes 0 when the hall is cleared, and leaves the hall's own collections unchanged.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Table")]
    public class Table
    {
        /// <summary>
        /// Nullable, so the key stays null until an insert fills it through AutoSync.OnInsert.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, CanBeNull = false, Name = "id")]
        public long? ID;

        [Column(CanBeNull = false, Name = "name")]
        public string Name { set; get; }

        [Column(CanBeNull = false, Name = "number")]
        public int Number { set; get; }

        [Column(CanBeNull = false, Name = "enabled")]
        public bool Enabled { set; get; }

        [Column(CanBeNull = false, Name = "password")]
        public string Password { set; get; }

        /// <summary>
        /// Excluded from the update concurrency check.
        /// </summary>
        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "hallid")]
        public long HallID;

        [Column(CanBeNull = true, Name = "livestreamurl")]
        public string LiveStreamUrl { get; set; }

        #region Associations

        private EntityRef<Hall> _hall = new EntityRef<Hall>();
        [Association(Name = "Hall_Table", Storage = "_hall", ThisKey = "HallID", OtherKey = "ID", IsForeignKey = true)]
        public Hall Hall
        {
            get
            {
                return _hall.Entity;
            }
            set
            {
                Hall previousValue = _hall.Entity;
                // The first assignment runs even if it repeats the current value, since nothing
                // has been loaded yet.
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
                        // HallID is not nullable, so a cleared hall is stored as 0.
                        this.HallID = 0;
                    }
                }
            }
        }

        #endregion
    }
}
