/*
 * Maps the Season table: a name plus a key that the database generates and that is copied back
 * after insert.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Season")]
    public class Season
    {
        [Column(IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, Name = "name")]
        public string Name;
    }
}
