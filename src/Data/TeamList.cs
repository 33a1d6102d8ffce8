/*
 * Maps the TeamList table: one team's roster entry with an Active flag, owning sets of members,
 * attendances and results. Each set is built with callbacks that set the child's TeamList when it
 * is added and clear it when it is removed. That child setter then copies this ID into the child's
 * TeamListID. The Team setter copies the team's ID into TeamID, or null when cleared, and does not
 * change Team.TeamLists.
 */
using System;

using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace PoolTournament2.Data
{
    [Table(Name = "TeamList")]
    public class TeamList
    {
        public TeamList()
        {
            // All three sets need their callbacks before any row is added; otherwise children
            // added to a set would keep a stale back-reference and key.
            _teamlistmembers = new EntitySet<TeamListMember>(new Action<TeamListMember>(this.AttachTeamListMember), new Action<TeamListMember>(this.DetachTeamListMember));
            _teamattendances = new EntitySet<TeamAttendance>(new Action<TeamAttendance>(this.AttachTeamAttendance), new Action<TeamAttendance>(this.DetachTeamAttendance));
            _teamresults = new EntitySet<TeamResult>(new Action<TeamResult>(this.AttachTeamResult), new Action<TeamResult>(this.DetachTeamResult));

        }

        /// <summary>
        /// Null until the insert fills it. TeamAttendance casts this value to long when it links to
        /// this list, so that link needs a saved list.
        /// </summary>
        [Column(CanBeNull = false, IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert, Name = "id")]
        public long? ID;

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "teamid")]
        public long? TeamID;
        private EntityRef<Team> _team = new EntityRef<Team>();
        [Association(Name = "Team_TeamList", Storage = "_team", ThisKey = "TeamID", OtherKey = "ID", IsForeignKey = true)]
        public Team Team
        {
            get
            {
                return _team.Entity;
            }
            set
            {
                Team previousValue = _team.Entity;
                // Team.AttachTeamList calls this setter as the list is added to a team; a repeated
                // call with the same team and an assigned reference is skipped.
                if (((previousValue != value)
                            || (_team.HasLoadedOrAssignedValue == false)))
                {
                    if ((previousValue != null))
                    {
                        _team.Entity = null;
                    }
                    _team.Entity = value;
                    if ((value != null))
                    {
                        this.TeamID = value.ID;
                    }
                    else
                    {
                        // TeamID is nullable, so clearing the team writes null rather than 0.
                        this.TeamID = null;
                    }
                }
            }
        }

        [Column(CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "active")]
        public bool Active;

        private EntitySet<TeamListMember> _teamlistmembers;
        [Association(Name = "TeamList_TeamListMember", Storage = "_teamlistmembers", ThisKey = "ID", OtherKey = "TeamListID")]
        public EntitySet<TeamListMember> TeamListMembers
        {
            get { return _teamlistmembers; }
            // Assign refills the existing set, keeping its callbacks.
            set { _teamlistmembers.Assign(value); }
        }

        private EntitySet<TeamAttendance> _teamattendances;
        [Association(Name = "TeamList_TeamAttendance", Storage = "_teamattendances", ThisKey = "ID", OtherKey = "TeamListID")]
        public EntitySet<TeamAttendance> TeamAttendances
        {
            get { return _teamattendances; }
            set { _teamattendances.Assign(value); }
        }

        private EntitySet<TeamResult> _teamresults;
        [Association(Name = "TeamList_TeamResult", Storage = "_teamresults", ThisKey = "ID", OtherKey = "TeamListID")]
        public EntitySet<TeamResult> TeamResults
        {
            get { return _teamresults; }
            set { _teamresults.Assign(value); }
        }

        #region Attach / Detach
        private void AttachTeamListMember(TeamListMember entity)
        {
            // Runs when a member is added to TeamListMembers; the member's setter copies this ID
            // into its TeamListID but does not add the member to the set again.
            entity.TeamList = this;
        }

        private void DetachTeamListMember(TeamListMember entity)
        {
            entity.TeamList = null;
        }


        private void AttachTeamAttendance(TeamAttendance entity)
        {
            // TeamAttendance's setter adds the row to this set again, but by then its reference
            // already equals this list, so the Add does not repeat the cycle.
            entity.TeamList = this;
        }

        private void DetachTeamAttendance(TeamAttendance entity)
        {
            entity.TeamList = null;
        }


        private void AttachTeamResult(TeamResult entity)
        {
            entity.TeamList = this;
        }

        private void DetachTeamResult(TeamResult entity)
        {
            entity.TeamList = null;
        }


        #endregion
    }
}
