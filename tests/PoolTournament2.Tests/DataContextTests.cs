using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PoolTournament2.Data;
using Xunit;

namespace PoolTournament2.Tests
{
    public class DataContextTests
    {
        private static IEnumerable<MetaType> MappedTypes(DataContext context)
        {
            Type[] types;
            try { types = typeof(PoolTournamentDataContext).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            return types.Where(a => a != null && a.GetCustomAttribute<TableAttribute>() != null)
                .Select(a => context.Mapping.GetMetaType(a));
        }

        /// <summary>
        /// Every Table property of the context maps to a table with a key, and each of its
        /// associations resolves its keys and the type on the other side.
        /// </summary>
        [Fact]
        public void MappingBuildsForEveryExposedTable()
        {
            using (var context = new PoolTournamentDataContext())
            {
                var tables = typeof(PoolTournamentDataContext).GetProperties().Where(a => a.PropertyType.IsGenericType && a.PropertyType.GetGenericTypeDefinition() == typeof(Table<>)).ToList();
                Assert.Equal(38, tables.Count);
                foreach (var property in tables)
                {
                    var metaType = context.Mapping.GetMetaType(property.PropertyType.GetGenericArguments()[0]);
                    Assert.NotNull(metaType.Table);
                    Assert.NotEmpty(metaType.IdentityMembers);
                    foreach (var association in metaType.Associations)
                    {
                        Assert.NotEmpty(association.ThisKey);
                        Assert.NotEmpty(association.OtherKey);
                        Assert.NotNull(association.OtherType.Table);
                    }
                }
            }
        }

        /// <summary>
        /// The schema script creates each mapped table with each mapped column, and a column is
        /// nullable wherever the mapping lets the program write null (keys aside).
        /// </summary>
        [Fact]
        public void SchemaScriptDefinesEveryMappedColumn()
        {
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PoolTournament.sql"));
            var columns = new Dictionary<string, Dictionary<string, bool>>(StringComparer.OrdinalIgnoreCase);
            foreach (System.Text.RegularExpressions.Match table in Regex.Matches(script, @"CREATE TABLE \[(\w+)\] \((.*?)\n\);", RegexOptions.Singleline))
            {
                columns[table.Groups[1].Value] = Regex.Matches(table.Groups[2].Value, @"^\s*\[(\w+)\][^\n]*?\b(NOT NULL|NULL)\b", RegexOptions.Multiline)
                    .Cast<System.Text.RegularExpressions.Match>().ToDictionary(a => a.Groups[1].Value, a => a.Groups[2].Value == "NULL", StringComparer.OrdinalIgnoreCase);
            }

            using (var context = new PoolTournamentDataContext())
            {
                foreach (var metaType in MappedTypes(context))
                {
                    Assert.True(columns.ContainsKey(metaType.Table.TableName), metaType.Table.TableName);
                    foreach (var member in metaType.PersistentDataMembers.Where(a => !a.IsAssociation))
                    {
                        string name = metaType.Table.TableName + "." + member.MappedName;
                        Assert.True(columns[metaType.Table.TableName].ContainsKey(member.MappedName), name);
                        if (member.CanBeNull && !member.IsPrimaryKey)
                        {
                            Assert.True(columns[metaType.Table.TableName][member.MappedName], name + " must be nullable");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// LINQ to SQL pairs each association with the member on the other side that carries the
        /// same name, and with no other.
        /// </summary>
        [Fact]
        public void AssociationsPairWithTheirDeclaredReverseMember()
        {
            using (var context = new PoolTournamentDataContext())
            {
                foreach (var metaType in MappedTypes(context).Where(a => a.Type != typeof(Boundary) && a.Type != typeof(BoundaryType)))
                {
                    foreach (var association in metaType.Associations)
                    {
                        string name = association.ThisMember.Member.GetCustomAttribute<AssociationAttribute>().Name;
                        var declared = association.OtherType.Type.GetMembers()
                            .FirstOrDefault(a => a.GetCustomAttribute<AssociationAttribute>() != null && a.GetCustomAttribute<AssociationAttribute>().Name == name && a != association.ThisMember.Member);
                        string where = metaType.Type.Name + "." + association.ThisMember.Name;
                        Assert.False(string.IsNullOrEmpty(name), where);
                        Assert.Equal(declared == null ? null : declared.Name, association.OtherMember == null ? null : association.OtherMember.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Registering a player for a tournament queues exactly one insert and nothing else, so
        /// the submit would write only the attendance.
        /// </summary>
        [Fact]
        public void RegisteringAPlayerQueuesOneInsert()
        {
            using (var context = new PoolTournamentDataContext())
            {
                var player = new Player { ID = 1, ClubID = 1, Name = "Jan", Surname = "Novak" };
                var tournament = new Tournament { ID = 2, Name = "Open" };
                context.Players.Attach(player);
                context.Tournaments.Attach(tournament);

                var attendance = new Attendance { Player = player, Tournament = tournament };
                context.Attendances.InsertOnSubmit(attendance);

                var changes = context.GetChangeSet();
                Assert.Same(attendance, Assert.Single(changes.Inserts));
                Assert.Empty(changes.Updates);
                Assert.Empty(changes.Deletes);
            }
        }
    }
}
