/*
 * Maps rows of the Version table, each holding a version number kept as a string plus a Mandatory
 * flag. It has no associations to other entities.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Version")]
    public class Version
    {
        [Column(Name = "id", CanBeNull = false, IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        [Column(Name = "number", CanBeNull = false)]
        public string Number;

        [Column(Name = "mandatory", CanBeNull = false)]
        public Boolean Mandatory;
    }
}
