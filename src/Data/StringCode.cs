/*
 * Maps the StringCode table: a code with an optional default string and a set of LanguageString
 * rows. The set is built with attach and detach callbacks. Adding an entry points its StringCode
 * back at this object; removing one clears that back-reference.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "StringCode")]
    public class StringCode
    {
        private EntitySet<LanguageString> _languageStrings;
        public StringCode()
        {
            // The callbacks run as entries are added to or removed from the set, which keeps each
            // child's back-reference in step.
            _languageStrings = new EntitySet<LanguageString>(new Action<LanguageString>(this.AttachLanguageString), new Action<LanguageString>(this.DetachLanguageString));
        }

        [Column(AutoSync = AutoSync.OnInsert, CanBeNull = false, IsDbGenerated = true, IsPrimaryKey = true, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, Name = "code")]
        public string Code;

        [Column(CanBeNull = true, Name = "defaultstring")]
        public string DefaultString;

        /// <summary>
        /// Children are matched on their StringCodeID column against this ID.
        /// </summary>
        [Association(Name = "StringCode_LanguageString", Storage = "_languageStrings", ThisKey = "ID", OtherKey = "StringCodeID")]
        public EntitySet<LanguageString> LanguageStrings
        {
            get { return _languageStrings; }
            // Assign replaces the contents but keeps the same set instance, so the callbacks wired
            // in the constructor stay in place.
            set { _languageStrings.Assign(value); }
        }

        #region Attach / Detach
        private void AttachLanguageString(LanguageString entity)
        {
            entity.StringCode = this;
        }

        private void DetachLanguageString(LanguageString entity)
        {
            entity.StringCode = null;
        }
        #endregion
    }
}
