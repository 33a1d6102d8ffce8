/*
 * Maps the Right table: each row links one hall to one account by their keys. Both setters store
 * the referenced entity and copy its ID into HallID or AccountID, writing 0 when it is set to
 * null. Neither setter touches any collection on the hall or the account. Both key columns use
 * UpdateCheck.Never, so LINQ to SQL leaves them out of the optimistic-concurrency comparison when
 * it updates a row.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Right")]
    public class Right
    {
        [Column(IsPrimaryKey = true, CanBeNull = false, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, Name = "id")]
        public long ID;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "hallid")]
        public long HallID;
        /// <summary>
        /// Created up front, so HasLoadedOrAssignedValue is false until the first load or
        /// assignment.
        /// </summary>
        private EntityRef<Hall> _hall = new EntityRef<Hall>();
        [Association(Name = "Hall_Right", Storage = "_hall", ThisKey = "HallID", OtherKey = "ID", IsForeignKey = true)]
        public Hall Hall
        {
            get
            {
                return _hall.Entity;
            }
            set
            {
                Hall previousValue = _hall.Entity;
                // Runs on a real change, or on the first assignment even when that assignment
                // repeats the current value.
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
                        // 0 is the key written when the hall is cleared, since HallID is not
                        // nullable.
                        this.HallID = 0;
                    }
                }
            }
        }

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "accountid")]
        public long AccountID;
        private EntityRef<Account> _account = new EntityRef<Account>();
        [Association(Name = "Account_Right", Storage = "_account", ThisKey = "AccountID", OtherKey = "ID", IsForeignKey = true)]
        public Account Account
        {
            get
            {
                return _account.Entity;
            }
            set
            {
                Account previousValue = _account.Entity;
                // Same pattern as Hall: the key is copied from the account, and clearing the
                // account writes 0 to AccountID.
                if (((previousValue != value)
                            || (_account.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _account.Entity = null;
                    }
                    _account.Entity = value;
                    if ((value != null))
                    {
                        this.AccountID = value.ID;
                    }
                    else
                    {
                        this.AccountID = 0;
                    }
                }
            }
        }
    }
}
