/*
 * Maps one tournament row for LINQ to SQL: its scalar columns, five many-to-one references
 * (series, system, discipline, season, hall) and thirteen one-to-many child collections. Each
 * reference setter stores the related entity in an EntityRef and copies that entity's ID into the
 * matching foreign-key field, so the key and the object agree at the moment of assignment. Every
 * child collection except TournamentInfos is built with an attach and a detach callback. Adding an
 * item to such a set points the item's Tournament back at this instance, and removing it clears
 * that reference. The reference setters here only update this side and never touch a collection on
 * the related series, system, discipline, season or hall.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;

namespace PoolTournament2.Data
{
    /// <summary>
    /// Only members that carry Column or Association attributes are read from and written to the
    /// Tournament table. Plain fields and methods stay in memory only.
    /// </summary>
    [Table(Name = "Tournament")]
    public class Tournament
    {
        /// <summary>
        /// Creates every child set before any property can be read. The association getters return
        /// the fields directly, and the fields start out as null.
        /// </summary>
        public Tournament()
        {
            // Built without callbacks. Adding a TournamentInfo here does not call back into the
            // info, so the info's Tournament and TournamentID change only through
            // TournamentInfo.Tournament.
            _tournamentinfos = new EntitySet<TournamentInfo>();
            // Payments and prize money pair with child setters that themselves call Add and Remove
            // on these same sets. The callbacks wired here call those setters, so membership and
            // back-reference are tied together from both directions.
            _tournamentpayments = new EntitySet<TournamentPayment>(new Action<TournamentPayment>(this.AttachPayment), new Action<TournamentPayment>(this.DetachPayment));
            _tournamentprizemoneys = new EntitySet<TournamentPrizeMoney>(new Action<TournamentPrizeMoney>(this.AttachPrizeMoney), new Action<TournamentPrizeMoney>(this.DetachPrizeMoney));
            _attendances = new EntitySet<Attendance>(new Action<Attendance>(this.AttachAttendance), new Action<Attendance>(this.DetachAttendance));
            _teamattendances = new EntitySet<TeamAttendance>(new Action<TeamAttendance>(this.AttachTeamAttendance), new Action<TeamAttendance>(this.DetachTeamAttendance));
            _results = new EntitySet<Result>(new Action<Result>(this.AttachResult), new Action<Result>(this.DetachResult));
            _groupresults = new EntitySet<GroupResult>(new Action<GroupResult>(this.AttachGroupResult), new Action<GroupResult>(this.DetachGroupResult));
            _teamresults = new EntitySet<TeamResult>(new Action<TeamResult>(this.AttachTeamResult), new Action<TeamResult>(this.DetachTeamResult));
            _matches = new EntitySet<Match>(new Action<Match>(this.AttachMatch), new Action<Match>(this.DetachMatch));
            _doublesmatches = new EntitySet<DoublesMatch>(new Action<DoublesMatch>(this.AttachDoublesMatch), new Action<DoublesMatch>(this.DetachDoublesMatch));
            _teammatches = new EntitySet<TeamMatch>(new Action<TeamMatch>(this.AttachTeamMatch), new Action<TeamMatch>(this.DetachTeamMatch));
            _tournamentparts = new EntitySet<TournamentPart>(new Action<TournamentPart>(this.AttachTournamentPart), new Action<TournamentPart>(this.DetachTournamentPart));            
            _tournamentgroups = new EntitySet<TournamentGroup>(new Action<TournamentGroup>(this.AttachTournamentGroup), new Action<TournamentGroup>(this.DetachTournamentGroup));
        }

        /// <summary>
        /// The database generates this value on insert, and AutoSync.OnInsert reads it back into
        /// this field. On a new, unsubmitted instance it is 0, so any child that copies this ID
        /// before submission copies 0.
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        /// <summary>
        /// UpdateCheck.Never leaves this and the following columns out of the
        /// optimistic-concurrency check. An update therefore does not fail when another writer
        /// changed them after the row was read.
        /// </summary>
        [Column(Name = "serieid", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public long SerieID;

        [Column(Name = "seasonid", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public long SeasonID;

        [Column(Name = "systemid", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public long SystemID;

        [Column(Name = "name", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string Name;

        [Column(Name = "started", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public Boolean Started;

        [Column(Name = "closed", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public Boolean Closed;

        /// <summary>
        /// Non-nullable DateTime. A tournament that is never given a date carries DateTime.MinValue
        /// into the insert. The same holds for DateTo.
        /// </summary>
        [Column(Name = "date", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public DateTime Date;

        [Column(Name = "dateto", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public DateTime DateTo;

        [Column(Name = "hallid", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public long HallID;

        /// <summary>
        /// The only nullable foreign key on this type. The Discipline setter writes null here, not
        /// 0, when the discipline is cleared.
        /// </summary>
        [Column(Name = "disciplineid", CanBeNull = true, UpdateCheck = UpdateCheck.Never)]
        public long? DisciplineID;

        [Column(Name = "usecounters", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public bool UseCounters;

        /// <summary>
        /// Backing stores for the association properties below. Each Storage name in an Association
        /// attribute must match one of these field names exactly, because LINQ to SQL finds the
        /// storage member by name.
        /// </summary>
        private EntitySet<TournamentInfo> _tournamentinfos = null;
        
        private EntitySet<TournamentPayment> _tournamentpayments = null;

        private EntitySet<TournamentPrizeMoney> _tournamentprizemoneys = null;

        private EntitySet<Attendance> _attendances = null;

        private EntitySet<TeamAttendance> _teamattendances = null;

        private EntitySet<Result> _results = null;

        private EntitySet<GroupResult> _groupresults = null;

        private EntitySet<TeamResult> _teamresults = null;

        private EntitySet<Match> _matches = null;

        private EntitySet<DoublesMatch> _doublesmatches = null;

        private EntitySet<TeamMatch> _teammatches = null;

        private EntitySet<TournamentPart> _tournamentparts = null;

        private EntitySet<TournamentGroup> _tournamentgroups = null;

        /// <summary>
        /// Nulls seven of the child-set fields when the garbage collector finalizes the instance.
        /// This only drops in-memory references and writes nothing to the database.
        /// </summary>
        ~Tournament()
        {
            _tournamentinfos = null;
            _tournamentpayments = null;
            _tournamentprizemoneys = null;
            _attendances = null;
            _results = null;
            _matches = null;
            _doublesmatches = null;
        }

        /// <summary>
        /// Holds the loaded or assigned Serie. With deferred loading enabled, the first read of
        /// Serie can trigger a query through this EntityRef.
        /// </summary>
        private EntityRef<Serie> _serie;
        [Association(Name = "Serie_Tournament", Storage = "_serie", ThisKey = "SerieID", OtherKey = "ID", IsForeignKey = true)]
        public Serie Serie
        {
            get
            {
                return _serie.Entity;
            }
            // The body runs when the new value differs from the stored one, or when nothing has
            // been loaded or assigned yet, so even a first assignment of null marks the reference
            // as assigned. Example: assigning a Serie with ID 7 stores it and sets SerieID to 7,
            // and assigning null afterwards sets SerieID to 0.
            set
            {
                Serie previousValue = _serie.Entity;
                if (((previousValue != value) || (_serie.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        // Only this side is updated. No collection on the old or new Serie is told
                        // about the change.
                        _serie.Entity = null;
                    }
                    _serie.Entity = value;
                    if ((value != null))
                    {
                        this.SerieID = value.ID;
                    }
                    else
                    {
                        // SerieID is not nullable, so clearing the series stores 0 rather than
                        // null.
                        this.SerieID = default(long);
                    }
                }
            }
        }

        /// <summary>
        /// Within this class the simple name System binds to this property. Code here that needs
        /// the System namespace must write global::System.
        /// </summary>
        private EntityRef<Sys> _system;
        [Association(Name = "Sys_Tournament", Storage = "_system", ThisKey = "SystemID", OtherKey = "ID", IsForeignKey = true)]
        public Sys System
        {
            get
            {
                return _system.Entity;
            }
            set
            {
                Sys previousValue = _system.Entity;
                if (((previousValue != value) || (_system.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _system.Entity = null;
                    }
                    _system.Entity = value;
                    if ((value != null))
                    {
                        // SystemID follows the assigned Sys at this moment. Later changes to the
                        // Sys object's ID are not copied back here.
                        this.SystemID = value.ID;
                    }
                    else
                    {
                        this.SystemID = default(long);
                    }
                }
            }
        }

        private EntityRef<Discipline> _discipline;
        [Association(Name = "Discipline_Tournament", Storage = "_discipline", ThisKey = "DisciplineID", OtherKey = "ID", IsForeignKey = true)]
        public Discipline Discipline
        {
            get
            {
                return _discipline.Entity;
            }
            // Clearing uses null rather than 0 because DisciplineID is nullable, so a tournament
            // without a discipline is stored with a NULL key.
            set
            {
                Discipline previousValue = _discipline.Entity;
                if (((previousValue != value) || (_discipline.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _discipline.Entity = null;
                    }
                    _discipline.Entity = value;
                    if ((value != null))
                    {
                        this.DisciplineID = value.ID;
                    }
                    else
                    {
                        this.DisciplineID = null;
                    }
                }
            }
        }

        /// <summary>
        /// SeasonID is copied from the Season only when this property is set. Writing SeasonID
        /// directly does not reload or replace a Season already held in this reference.
        /// </summary>
        private EntityRef<Season> _season;
        [Association(Name = "Season_Tournament", Storage = "_season", ThisKey = "SeasonID", OtherKey = "ID", IsForeignKey = true)]
        public Season Season
        {
            get
            {
                return _season.Entity;
            }
            set
            {
                Season previousValue = _season.Entity;
                if (((previousValue != value) || (_season.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _season.Entity = null;
                    }
                    _season.Entity = value;
                    if ((value != null))
                    {
                        this.SeasonID = value.ID;
                    }
                    else
                    {
                        this.SeasonID = default(long);
                    }
                }
            }
        }

        private EntityRef<Hall> _hall;
        [Association(Name = "Hall_Tournament", Storage = "_hall", ThisKey = "HallID", OtherKey = "ID", IsForeignKey = true)]
        public Hall Hall
        {
            get
            {
                return _hall.Entity;
            }
            // If the new Hall has not been inserted yet, its ID is still 0, so HallID becomes 0 at
            // this point.
            set
            {
                Hall previousValue = _hall.Entity;
                if (((previousValue != value) || (_hall.HasLoadedOrAssignedValue == false)))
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
                        this.HallID = default(long);
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns the live set. The setter calls Assign instead of replacing the field,
        /// so this same EntitySet object, with the callbacks given in the constructor, stays in
        /// place.
        /// </summary>
        [Association(Name = "Tournament_Attendance", Storage = "_attendances", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<Attendance> Attendances
        {
            get
            {
                return this._attendances;
            }
            set
            {
                this._attendances.Assign(value);
            }
        }

        /// <summary>
        /// Joins this tournament's ID to each team attendance's TournamentID. The attach callback
        /// points an added team attendance's Tournament at this instance.
        /// </summary>
        [Association(Name = "Tournament_TeamAttendance", Storage = "_teamattendances", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TeamAttendance> TeamAttendances
        {
            get
            {
                return this._teamattendances;
            }
            set
            {
                this._teamattendances.Assign(value);
            }
        }
        
        /// <summary>
        /// Results, GroupResults and TeamResults each join on the child's TournamentID. Their
        /// callbacks only set or clear the child's Tournament.
        /// </summary>
        [Association(Name = "Tournament_Result", Storage = "_results", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<Result> Results
        {
            get
            {
                return this._results;
            }
            set
            {
                this._results.Assign(value);
            }
        }

        [Association(Name = "Tournament_GroupResult", Storage = "_groupresults", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<GroupResult> GroupResults
        {
            get
            {
                return this._groupresults;
            }
            set
            {
                this._groupresults.Assign(value);
            }
        }

        [Association(Name = "Tournament_TeamResult", Storage = "_teamresults", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TeamResult> TeamResults
        {
            get
            {
                return this._teamresults;
            }
            set
            {
                this._teamresults.Assign(value);
            }
        }

        /// <summary>
        /// A Match can also sit in TournamentGroup.Matches. Both sets carry attach callbacks, so a
        /// match added to both gets both its Tournament and its TournamentGroup set.
        /// </summary>
        [Association(Name = "Tournament_Match", Storage = "_matches", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<Match> Matches
        {
            get
            {
                return this._matches;
            }
            set
            {
                this._matches.Assign(value);
            }
        }

        [Association(Name = "Tournament_DoublesMatch", Storage = "_doublesmatches", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<DoublesMatch> DoublesMatches
        {
            get
            {
                return this._doublesmatches;
            }
            set
            {
                this._doublesmatches.Assign(value);
            }
        }

        [Association(Name = "Tournament_TeamMatch", Storage = "_teammatches", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TeamMatch> TeamMatches
        {
            get
            {
                return this._teammatches;
            }
            set
            {
                this._teammatches.Assign(value);
            }
        }

        [Association(Name = "Tournament_TournamentInfo", Storage = "_tournamentinfos", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TournamentInfo> TournamentInfos
        {
            get
            {
                return this._tournamentinfos;
            }
            set
            {
                this._tournamentinfos.Assign(value);
            }
        }

        [Association(Name = "Tournament_TournamentPrizeMoney", Storage = "_tournamentprizemoneys", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TournamentPrizeMoney> TournamentPrizeMoneys
        {
            get
            {
                return this._tournamentprizemoneys;
            }
            set
            {
                this._tournamentprizemoneys.Assign(value);
            }
        }

        /// <summary>
        /// AttachPayment and DetachPayment keep each payment's Tournament in step with membership
        /// here. TournamentPayment.Tournament in turn adds to and removes from this set.
        /// </summary>
        [Association(Name = "Tournament_TournamentPayment", Storage = "_tournamentpayments", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TournamentPayment> TournamentPayments
        {
            get
            {
                return this._tournamentpayments;
            }
            set
            {
                this._tournamentpayments.Assign(value);
            }
        }

        /// <summary>
        /// Parts and groups both hang directly off the tournament. Adding a group here sets only
        /// its Tournament and leaves its TournamentPartID alone.
        /// </summary>
        [Association(Name = "Tournament_TournamentPart", Storage = "_tournamentparts", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TournamentPart> TournamentParts
        {
            get
            {
                return this._tournamentparts;
            }
            set
            {
                this._tournamentparts.Assign(value);
            }
        }

        [Association(Name = "Tournament_TournamentGroup", Storage = "_tournamentgroups", ThisKey = "ID", OtherKey = "TournamentID")]
        public EntitySet<TournamentGroup> TournamentGroups
        {
            get
            {
                return this._tournamentgroups;
            }
            set
            {
                this._tournamentgroups.Assign(value);
            }
        }

        private void AttachNationalLeagueResult(NationalLeagueResult entity)
        {
            entity.Tournament = this;
        }
        private void DetachNationalLeagueResult(NationalLeagueResult entity)
        {
            entity.Tournament = null;
        }

        /// <summary>
        /// Runs inside the payments set's Add. Setting the back-reference makes the payment's
        /// TournamentID equal this tournament's ID.
        /// </summary>
        private void AttachPayment(TournamentPayment entity)
        {
            entity.Tournament = this;
        }
        /// <summary>
        /// Runs inside Remove. The payment's setter then stores 0 as its TournamentID, because that
        /// column is not nullable.
        /// </summary>
        private void DetachPayment(TournamentPayment entity)
        {
            entity.Tournament = null;
        }

        private void AttachPrizeMoney(TournamentPrizeMoney entity)
        {
            entity.Tournament = this;
        }
        private void DetachPrizeMoney(TournamentPrizeMoney entity)
        {
            entity.Tournament = null;
        }

        /// <summary>
        /// Sets only the child's Tournament back-reference. The set itself records the membership.
        /// </summary>
        private void AttachMatch(Match entity)
        {
            entity.Tournament = this;
        }
        private void DetachMatch(Match entity)
        {
            entity.Tournament = null;
        }

        private void AttachDoublesMatch(DoublesMatch entity)
        {
            entity.Tournament = this;
        }
        private void DetachDoublesMatch(DoublesMatch entity)
        {
            entity.Tournament = null;
        }

        private void AttachTeamMatch(TeamMatch entity)
        {
            entity.Tournament = this;
        }
        private void DetachTeamMatch(TeamMatch entity)
        {
            entity.Tournament = null;
        }

        private void AttachResult(Result entity)
        {
            entity.Tournament = this;
        }
        private void DetachResult(Result entity)
        {
            entity.Tournament = null;
        }

        private void AttachGroupResult(GroupResult entity)
        {
            entity.Tournament = this;
        }
        private void DetachGroupResult(GroupResult entity)
        {
            entity.Tournament = null;
        }

        private void AttachTeamResult(TeamResult entity)
        {
            entity.Tournament = this;
        }
        private void DetachTeamResult(TeamResult entity)
        {
            entity.Tournament = null;
        }

        private void AttachAttendance(Attendance entity)
        {
            entity.Tournament = this;
        }
        private void DetachAttendance(Attendance entity)
        {
            entity.Tournament = null;
        }

        private void AttachTeamAttendance(TeamAttendance entity)
        {
            entity.Tournament = this;
        }
        private void DetachTeamAttendance(TeamAttendance entity)
        {
            entity.Tournament = null;
        }

        /// <summary>
        /// Makes an added part's TournamentID follow this tournament's ID. Detaching sets it to 0.
        /// </summary>
        private void AttachTournamentPart(TournamentPart entity)
        {
            entity.Tournament = this;
        }
        private void DetachTournamentPart(TournamentPart entity)
        {
            entity.Tournament = null;
        }

        /// <summary>
        /// Sets the group's Tournament only. A group's place under a part is managed by
        /// TournamentPart.TournamentGroups.
        /// </summary>
        private void AttachTournamentGroup(TournamentGroup entity)
        {
            entity.Tournament = this;
        }
        private void DetachTournamentGroup(TournamentGroup entity)
        {
            entity.Tournament = null;
        }
     
    }
}
