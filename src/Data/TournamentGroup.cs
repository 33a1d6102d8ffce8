/*
 * Maps a group inside a tournament, optionally tied to a tournament part, and holds the singles,
 * doubles and team matches assigned to it. Its Tournament and TournamentPart setters store the
 * reference and copy the parent's ID into TournamentID or TournamentPartID without touching the
 * parent's collections. The parents' attach callbacks call these setters when a group is added to
 * Tournament.TournamentGroups or TournamentPart.TournamentGroups. Its own three match sets work
 * the same way in the other direction, pointing each added match's TournamentGroup at this group.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TournamentGroup")]
    public class TournamentGroup
    {
        /// <summary>
        /// All three sets get their callbacks here, so a match added to any of them has its
        /// TournamentGroup set from the start.
        /// </summary>
        public TournamentGroup()
        {
            _matches = new EntitySet<Match>(new Action<Match>(this.AttachMatch), new Action<Match>(this.DetachMatch));
            _doublesmatches = new EntitySet<DoublesMatch>(new Action<DoublesMatch>(this.AttachDoublesMatch), new Action<DoublesMatch>(this.DetachDoublesMatch));
            _teammatches = new EntitySet<TeamMatch>(new Action<TeamMatch>(this.AttachTeamMatch), new Action<TeamMatch>(this.DetachTeamMatch));
        }

        [Column(Name = "id", IsPrimaryKey = true, AutoSync = AutoSync.OnInsert, IsDbGenerated = true)]
        public long ID;

        /// <summary>
        /// Required. A group that is never given a Tournament keeps 0 here.
        /// </summary>
        [Column(Name = "tournamentid", CanBeNull = false)]
        public long TournamentID;

        /// <summary>
        /// Nullable, so a group can sit directly under its tournament with no part. The
        /// TournamentPart setter writes null here when cleared.
        /// </summary>
        [Column(Name = "tournamentpartid", CanBeNull = true)]
        public long? TournamentPartID;

        [Column(Name = "name", CanBeNull = false)]
        public string Name;

        [Column(Name = "number", CanBeNull = false)]
        public int Number;

        [Column(Name = "finalgroup", CanBeNull = false)]
        public bool FinalGroup;

        private EntitySet<Match> _matches = null;

        private EntitySet<DoublesMatch> _doublesmatches = null;

        private EntitySet<TeamMatch> _teammatches = null;

        private EntityRef<Tournament> _tournament;
        [Association(Name = "Tournament_TournamentGroup", Storage = "_tournament", ThisKey = "TournamentID", OtherKey = "ID", IsForeignKey = true)]
        public Tournament Tournament
        {
            get
            {
                return _tournament.Entity;
            }
            // This setter never calls Add on Tournament.TournamentGroups, so assigning a
            // tournament here does not put the group in that set. Adding the group to the set,
            // however, does assign this property through the attach callback.
            set
            {
                Tournament previousValue = _tournament.Entity;
                if (((previousValue != value) || (_tournament.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _tournament.Entity = null;
                    }
                    _tournament.Entity = value;
                    if ((value != null))
                    {
                        this.TournamentID = value.ID;
                    }
                    else
                    {
                        this.TournamentID = default(long);
                    }
                }
            }
        }

        private EntityRef<TournamentPart> _tournamentpart;
        [Association(Name = "TournamentPart_TournamentGroup", Storage = "_tournamentpart", ThisKey = "TournamentPartID", OtherKey = "ID", IsForeignKey = true)]
        public TournamentPart TournamentPart
        {
            get
            {
                return _tournamentpart.Entity;
            }
            // Moving a group between parts leaves TournamentID unchanged. The part and the
            // tournament are separate keys, each copied independently.
            set
            {
                TournamentPart previousValue = _tournamentpart.Entity;
                if (((previousValue != value) || (_tournamentpart.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _tournamentpart.Entity = null;
                    }
                    _tournamentpart.Entity = value;
                    if ((value != null))
                    {
                        this.TournamentPartID = value.ID;
                    }
                    else
                    {
                        this.TournamentPartID = null;
                    }
                }
            }
        }

        /// <summary>
        /// Joins this group's ID to each match's TournamentGroupID. Assign keeps the set and its
        /// callbacks in place.
        /// </summary>
        [Association(Name = "TournamentGroup_Match", Storage = "_matches", ThisKey = "ID", OtherKey = "TournamentGroupID")]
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

        [Association(Name = "TournamentGroup_DoublesMatch", Storage = "_doublesmatches", ThisKey = "ID", OtherKey = "TournamentGroupID")]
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

        [Association(Name = "TournamentGroup_TeamMatch", Storage = "_teammatches", ThisKey = "ID", OtherKey = "TournamentGroupID")]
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

        /// <summary>
        /// The Attach and Detach pairs for all three match kinds only set or clear the match's
        /// TournamentGroup.
        /// </summary>
        private void AttachMatch(Match entity)
        {
            entity.TournamentGroup = this;
        }
        private void DetachMatch(Match entity)
        {
            entity.TournamentGroup = null;
        }

        private void AttachTeamMatch(TeamMatch entity)
        {
            entity.TournamentGroup = this;
        }
        private void DetachTeamMatch(TeamMatch entity)
        {
            entity.TournamentGroup = null;
        }

        private void AttachDoublesMatch(DoublesMatch entity)
        {
            entity.TournamentGroup = this;
        }
        private void DetachDoublesMatch(DoublesMatch entity)
        {
            entity.TournamentGroup = null;
        }
    }
}
