/*
 * Maps the program's tables onto LINQ to SQL and runs stored procedures. Each new context reads
 * its connection string again through Session.ReadFromRegistry. Queries on the table properties go
 * through the context's change tracking. CallProcedure uses the context's own connection but sends
 * its command directly, outside that tracking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using PoolTournament2.Classes;

namespace PoolTournament2.Data
{
    /// <summary>
    /// The program's SQL Server database. The connection string is kept in the registry
    /// (Database\ConnectionString) and defaults to a local SQL Server Express database named
    /// PoolTournament.
    /// </summary>
    public class PoolTournamentDataContext : DataContext
    {
        /// <summary>
        /// The registry value is read when each instance is built, so a changed connection string
        /// applies only to contexts created afterwards.
        /// </summary>
        public PoolTournamentDataContext()
            : base(Session.ReadFromRegistry("Database", "ConnectionString", @"Data Source=.\SQLEXPRESS;Initial Catalog=PoolTournament;Integrated Security=True"))
        {
        }

        /// <summary>
        /// Each property returns this context's table for one entity type. Rows loaded, inserted or
        /// deleted through it are written only by SubmitChanges on the same instance.
        /// </summary>
        public Table<Account> Accounts { get { return GetTable<Account>(); } }
        public Table<Attendance> Attendances { get { return GetTable<Attendance>(); } }
        public Table<Club> Clubs { get { return GetTable<Club>(); } }
        public Table<Country> Countries { get { return GetTable<Country>(); } }
        public Table<Discipline> Disciplines { get { return GetTable<Discipline>(); } }
        public Table<DoublesMatch> DoublesMatches { get { return GetTable<DoublesMatch>(); } }
        public Table<GroupResult> GroupResults { get { return GetTable<GroupResult>(); } }
        public Table<Hall> Halls { get { return GetTable<Hall>(); } }
        public Table<LanguageString> LanguageStrings { get { return GetTable<LanguageString>(); } }
        public Table<Language> Languages { get { return GetTable<Language>(); } }
        public Table<Match> Matches { get { return GetTable<Match>(); } }
        public Table<NationalLeague> NationalLeague { get { return GetTable<NationalLeague>(); } }
        public Table<NationalLeagueResult> NationalLeagueResult { get { return GetTable<NationalLeagueResult>(); } }
        public Table<Player> Players { get { return GetTable<Player>(); } }
        public Table<Result> Results { get { return GetTable<Result>(); } }
        public Table<Right> Rights { get { return GetTable<Right>(); } }
        public Table<Season> Seasons { get { return GetTable<Season>(); } }
        public Table<Serie> Series { get { return GetTable<Serie>(); } }
        public Table<Status> Statuses { get { return GetTable<Status>(); } }
        public Table<StringCode> StringCodes { get { return GetTable<StringCode>(); } }
        public Table<Sys> Systems { get { return GetTable<Sys>(); } }
        public Table<Table> Tables { get { return GetTable<Table>(); } }
        public Table<TeamListMember> TeamListMembers { get { return GetTable<TeamListMember>(); } }
        public Table<TeamList> TeamLists { get { return GetTable<TeamList>(); } }
        public Table<TeamMatch> TeamMatches { get { return GetTable<TeamMatch>(); } }
        public Table<TeamResult> TeamResults { get { return GetTable<TeamResult>(); } }
        public Table<Team> Teams { get { return GetTable<Team>(); } }
        public Table<TemplatePayment> TemplatePayments { get { return GetTable<TemplatePayment>(); } }
        public Table<TemplatePrizeMoney> TemplatePrizeMoneys { get { return GetTable<TemplatePrizeMoney>(); } }
        public Table<Template> Templates { get { return GetTable<Template>(); } }
        public Table<TournamentGroup> TournamentGroups { get { return GetTable<TournamentGroup>(); } }
        public Table<TournamentInfo> TournamentInfos { get { return GetTable<TournamentInfo>(); } }
        public Table<TournamentPart> TournamentParts { get { return GetTable<TournamentPart>(); } }
        public Table<TournamentPayment> TournamentPayments { get { return GetTable<TournamentPayment>(); } }
        public Table<TournamentPrizeMoney> TournamentPrizeMoneys { get { return GetTable<TournamentPrizeMoney>(); } }
        public Table<Tournament> Tournaments { get { return GetTable<Tournament>(); } }
        public Table<Version> Versions { get { return GetTable<Version>(); } }
        public Table<WebMessage> WebMessages { get { return GetTable<WebMessage>(); } }

        /// <summary>
        /// Executes the stored procedure ProcedureName, passing each pair as the named parameter
        /// @Item1 with the value Item2.
        /// </summary>
        public void CallProcedure(string ProcedureName, List<Tuple<string, string>> Parameters)
        {
            // The command uses the context's connection, cast to SqlConnection, rather than a new
            // one. It bypasses change tracking: pending changes are not submitted first, and rows
            // the context has already loaded are not refreshed afterwards.
            using (SqlCommand Command = new SqlCommand(ProcedureName, (SqlConnection)Connection))
            {
                Command.CommandType = CommandType.StoredProcedure;
                foreach (var Parameter in Parameters)
                {
                    // Every value is added as a string, so the server converts it to the
                    // parameter's declared type; the pair ("TournamentID", "5") becomes
                    // @TournamentID = "5". An empty list runs the procedure with no parameters.
                    Command.Parameters.AddWithValue("@" + Parameter.Item1, Parameter.Item2);
                }
                // The context may already have the connection open. The command opens it only when
                // it is closed, and closes only a connection it opened itself, so an open
                // connection is left as it was.
                bool wasClosed = Connection.State == ConnectionState.Closed;
                if (wasClosed) { Connection.Open(); }
                // The finally block closes a connection opened here even when the procedure fails;
                // the exception still reaches the caller.
                try { Command.ExecuteNonQuery(); }
                finally { if (wasClosed) { Connection.Close(); } }
            }
        }
    }
}
