/*
 * Maps the Account table for LINQ to SQL. Login, name, surname, password and admin flag are
 * columns, and the account's Right rows are joined on Right.AccountID. The constructor gives the
 * rights set callbacks, so adding a Right points its Account back at this object and removing one
 * clears it.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "Account")]
    public class Account
    {
        public Account()
        {
            _rights = new EntitySet<Right>(new Action<Right>(AttachRight), new Action<Right>(DetachRight));
        }

        /// <summary>
        /// Filled by the database. AutoSync.OnInsert copies the new key into this field when the
        /// insert is submitted.
        /// </summary>
        [Column(Name = "id", IsDbGenerated = true, AutoSync = AutoSync.OnInsert, CanBeNull = false, IsPrimaryKey = true)]
        public long ID;

        [Column(Name = "login", CanBeNull = false)]
        public string Login;

        [Column(Name = "name", CanBeNull = false)]
        public string Name;

        [Column(Name = "surname", CanBeNull = false)]
        public string Surname;

        [Column(Name = "password", CanBeNull = false)]
        public string Password;

        [Column(Name = "isadmin", CanBeNull = false)]
        public Boolean IsAdmin;

        private EntitySet<Right> _rights = null;
        [Association(Name = "Account_Right", Storage = "_rights", ThisKey = "ID", OtherKey = "AccountID")]
        public EntitySet<PoolTournament2.Data.Right> Rights
        {
            get { return this._rights; }
            set { this._rights.Assign(value); }
        }

        private void AttachRight(Right entity)
        {
            entity.Account = this;
        }

        private void DetachRight(Right entity)
        {
            entity.Account = null;
        }
    }
}
