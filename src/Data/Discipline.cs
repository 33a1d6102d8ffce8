/*
 * Maps a Discipline row and the tournaments that belong to it, joined on Tournament.DisciplineID.
 * Adding a tournament to the set runs AttachBoundary, which assigns the tournament's Discipline to
 * this row. Removing one runs DetachBoundary, which clears it.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace PoolTournament2.Data
{
    [Table(Name = "Discipline")]
    public class Discipline
    {
        public Discipline()
        {
            _tournaments = new EntitySet<Tournament>(new Action<Tournament>(AttachBoundary), new Action<Tournament>(DetachBoundary));
        }

        #region "data"

            /// <summary>
            /// Filled by the database and copied back on insert.
            /// </summary>
            [Column(Name = "id", IsDbGenerated = true, AutoSync = AutoSync.OnInsert, IsPrimaryKey = true)]
            public long ID;

            /// <summary>
            /// Name and description may be null in the database, but the translation string may
            /// not. All three are left out of update concurrency checks.
            /// </summary>
            [Column(Name = "name", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
            public string Name;

            [Column(Name = "description", UpdateCheck = UpdateCheck.Never, CanBeNull = true)]
            public string Description;

            [Column(Name = "translationstring", UpdateCheck = UpdateCheck.Never, CanBeNull = false)]
            public string TranslationString;

        #endregion

        #region "associations"

            private EntitySet<Tournament> _tournaments;

            [Association(Name = "Discipline_Tournament", Storage = "_tournaments", OtherKey = "DisciplineID", ThisKey = "ID")]
            public EntitySet<Tournament> Tournaments
            {
                get { return this._tournaments; }
                set { this._tournaments.Assign(value); }
            }

            private void AttachBoundary(Tournament entity)
            {
                entity.Discipline = this;
            }

            private void DetachBoundary(Tournament entity)
            {
                entity.Discipline = null;
            }
        #endregion

    }
}
