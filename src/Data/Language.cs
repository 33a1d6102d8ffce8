/*
 * Maps the Language table for LINQ to SQL: a code, an optional description and a generated key,
 * plus the LanguageStrings collection matched on each string's LanguageID. The EntitySet built in
 * the constructor sets a string's Language to this object when the string is added and to null
 * when it is removed.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
	[Table(Name="Language")]
	public class Language
	{
		[Column(Name="id", CanBeNull=false, IsPrimaryKey=true, AutoSync=AutoSync.OnInsert, IsDbGenerated=true)]
		public long ID;
		
		[Column(Name="code", CanBeNull=false)]
		public string Code;
		
		[Column(Name="description", CanBeNull=true)]
		public string Description;

        private System.Data.Linq.EntitySet<LanguageString> _languageStrings = null;

        public Language()
        {
        _languageStrings=new System.Data.Linq.EntitySet<LanguageString>(new System.Action<LanguageString>(this.AttachLanguageString), new System.Action<LanguageString>(this.DetachLanguageString));
        }

        [Association(Name = "Language_LanguageString", Storage = "_languageStrings", ThisKey = "ID", OtherKey = "LanguageID")]
public System.Data.Linq.EntitySet<LanguageString> LanguageStrings
      {
        get
        {
            return this._languageStrings;
        }
        set
        {
            // Assign refills the existing set, so the callbacks set up in the constructor stay in
            // place.
            this._languageStrings.Assign(value);
        }
    }

private void AttachLanguageString(LanguageString entity)
    {
        entity.Language = this;
    }
    private void DetachLanguageString(LanguageString entity)
    {
        entity.Language = null;
    }
	}
}
#pragma warning restore 1591
