/*
 * A LINQ to SQL mapping of the WebMessage table. It holds a header, a message text and a creation
 * time, and links to an Account through AccountID.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "WebMessage")]
    public class WebMessage
    {
        /// <summary>
        /// The database generates the key, and AutoSync.OnInsert reads it back into this field
        /// after an insert.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true,
            CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public long ID;

        [Column(Name = "accountid", CanBeNull = false)]
        public long AccountID;

        [Column(Name = "header", CanBeNull = false)]
        public string Header;

        [Column(Name = "message", CanBeNull = false)]
        public string Message;

        [Column(Name = "dtcr", CanBeNull = false)]
        public DateTime DtCr;

        /// <summary>
        /// This holds the related Account for the Account property, matched on AccountID against
        /// the account's ID.
        /// </summary>
        private EntityRef<Account> _account;

        [Association(Name = "Account_WebMessage", Storage = "_account", ThisKey = "AccountID", OtherKey = "ID", IsForeignKey = true)]
        public Account Account
        {
            get
            {
                return this._account.Entity;
            }
            set
            {
                Account previousValue = this._account.Entity;
                // Assigning the same loaded entity again is skipped. The first assignment runs
                // even with null, because nothing has been loaded or assigned yet.
                if (((previousValue != value) || (this._account.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        this._account.Entity = null;
                    }

                    this._account.Entity = value;
                    if ((value != null))
                    {
                        // The foreign key is kept in step with the entity, and a null account sets
                        // AccountID to 0.
                        this.AccountID = value.ID;
                    }
                    else
                    {
                        this.AccountID = default(global::System.Int64);
                    }
                }
            }
        }

    }
}
