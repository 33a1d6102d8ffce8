/*
 * Maps the System table as a tree of entries, each with a name, code, class name, optional player
 * limits, a selectable flag and a translation string. ParentSysID with ParentSys points up to a
 * parent row, and ChildSystems lists the rows whose ParentSysID equals this ID. Both associations
 * use the name Sys_ChildSys, which makes them the two ends of one relation.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "System")]
    public class Sys
    {
        public Sys()
        {
            // Built without attach or detach callbacks, so adding a child here does not set that
            // child's ParentSys.
            _childsystems = new EntitySet<Sys>();
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, Name = "name")]
        public string Name;

        [Column(CanBeNull = false, Name = "code")]
        public string Code;

        [Column(CanBeNull = false, Name = "classname")]
        public string ClassName;

        [Column(CanBeNull = true, Name = "minplayers")]
        public int? MinPlayers;

        [Column(CanBeNull = true, Name = "maxplayers")]
        public int? MaxPlayers;

        /// <summary>
        /// Null marks an entry with no parent.
        /// </summary>
        [Column(CanBeNull = true, Name = "parentsystemid")]
        public long? ParentSysID;
        private EntityRef<Sys> _parentsystem = new EntityRef<Sys>();
        [Association(Name = "Sys_ChildSys", Storage = "_parentsystem", ThisKey = "ParentSysID", OtherKey = "ID", IsForeignKey = true)]
        public Sys ParentSys 
        {
            get
            {
                return _parentsystem.Entity;
            }
            set
            {
                // Only stores the reference; ParentSysID is not copied here, and the parent's
                // ChildSystems set is not changed.
                _parentsystem.Entity = value;
            }
        }

        [Column(CanBeNull = false, Name = "selectable")]
        public bool Selectable;

        /// <summary>
        /// Left out of the concurrency comparison on updates.
        /// </summary>
        [Column(CanBeNull = false, UpdateCheck=UpdateCheck.Never, Name = "translationstring")]
        public string TranslationString;

        private EntitySet<Sys> _childsystems;
        [Association(Name = "Sys_ChildSys", Storage = "_childsystems", ThisKey = "ID", OtherKey = "ParentSysID")]
        public EntitySet<Sys> ChildSystems
        {
            get { return _childsystems; }
            set { _childsystems.Assign(value); }
        }
    }
}
