/*
 * Checks the LINQ to SQL mapping of PoolTournamentDataContext against the PoolTournament.sql
 * script in the test output folder, the program's source tree and the context's own change
 * tracking. The two schema tests parse the script with regular expressions, one into per-table
 * column facts and one into a set of seeded codes, and compare those with the mapping or the
 * source. The association test walks the mapping metadata that MappedTypes yields. The last test
 * attaches entities and inspects the pending change set without submitting it.
 */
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
        /// <summary>
        /// Returns the context's meta type for every type in the data assembly that carries
        /// TableAttribute, so each mapped entity is checked even if it has no Table property on the
        /// context.
        /// </summary>
        private static IEnumerable<MetaType> MappedTypes(DataContext context)
        {
            Type[] types;
            try { types = typeof(PoolTournamentDataContext).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            return types.Where(a => a != null && a.GetCustomAttribute<TableAttribute>() != null)
                .Select(a => context.Mapping.GetMetaType(a));
        }

        /// <summary>
        /// The schema script creates each mapped table with each mapped column, in the SQL type
        /// LINQ to SQL reads for the member's C# type, IDENTITY exactly where the mapping says
        /// IsDbGenerated, and NULL wherever the mapping lets the program write null (keys aside).
        /// A member that the mapping lets be null has a type that can hold the null it reads.
        /// </summary>
        [Fact]
        public void SchemaScriptDefinesEveryMappedColumn()
        {
            // The key is the member type with any Nullable wrapper removed, and the value is the
            // type word as written in the script. A member whose type is not listed here fails the
            // test.
            var sqlTypes = new Dictionary<Type, string>
            {
                { typeof(long), "bigint" }, { typeof(int), "int" }, { typeof(short), "smallint" }, { typeof(bool), "bit" },
                { typeof(double), "float" }, { typeof(decimal), "decimal" }, { typeof(string), "nvarchar" }, { typeof(DateTime), "datetime" },
            };
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PoolTournament.sql"));
            // Both levels ignore case, so table and column names match the mapping even when the
            // script capitalises them differently.
            var columns = new Dictionary<string, Dictionary<string, (string Type, bool Identity, bool Null)>>(StringComparer.OrdinalIgnoreCase);
            // The body is taken lazily up to the first newline followed by ");", so each CREATE
            // TABLE must close its column list that way.
            foreach (System.Text.RegularExpressions.Match table in Regex.Matches(script, @"CREATE TABLE \[(\w+)\] \((.*?)\n\);", RegexOptions.Singleline))
            {
                // Captures name, type word, IDENTITY and nullability, and drops any length such as
                // (50) or (18,2). For example, "[ID] bigint IDENTITY(1,1) NOT NULL" gives
                // ("bigint", true, false). A column written without an explicit NULL or NOT NULL
                // is not captured, so the lookup below fails for it.
                columns[table.Groups[1].Value] = Regex.Matches(table.Groups[2].Value, @"^\s*\[(\w+)\] (\w+)(?:\([\w,]+\))?( IDENTITY\(\d+,\d+\))? (NOT NULL|NULL)\b", RegexOptions.Multiline)
                    .Cast<System.Text.RegularExpressions.Match>().ToDictionary(a => a.Groups[1].Value, a => (a.Groups[2].Value, a.Groups[3].Success, a.Groups[4].Value == "NULL"), StringComparer.OrdinalIgnoreCase);
            }

            using (var context = new PoolTournamentDataContext())
            {
                foreach (var metaType in MappedTypes(context))
                {
                    Assert.True(columns.ContainsKey(metaType.Table.TableName), metaType.Table.TableName);
                    // Association members are skipped because they are not columns.
                    foreach (var member in metaType.PersistentDataMembers.Where(a => !a.IsAssociation))
                    {
                        string name = metaType.Table.TableName + "." + member.MappedName;
                        Assert.True(columns[metaType.Table.TableName].TryGetValue(member.MappedName, out var column), name);
                        // A member of type int? is looked up as int and so must be declared "int".
                        Assert.True(sqlTypes.TryGetValue(Nullable.GetUnderlyingType(member.Type) ?? member.Type, out string sqlType), name + ": no SQL type for " + member.Type);
                        // Fails when the mapping allows null on a plain value type such as int,
                        // which could not receive a null read from the database.
                        Assert.True(!member.CanBeNull || !member.Type.IsValueType || Nullable.GetUnderlyingType(member.Type) != null, name + " can be null, but " + member.Type.Name + " cannot hold it");
                        Assert.True(column.Type == sqlType, name + " must be " + sqlType + ", not " + column.Type);
                        Assert.True(column.Identity == member.IsDbGenerated, name + (member.IsDbGenerated ? " must be IDENTITY" : " must not be IDENTITY"));
                        // Keys are left out, so a key the mapping allows to be null may still be
                        // NOT NULL in the script.
                        if (member.CanBeNull && !member.IsPrimaryKey)
                        {
                            Assert.True(column.Null, name + " must be nullable");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The schema script gives every string code used in the program's source a default text,
        /// so no window shows a bare code.
        /// </summary>
        [Fact]
        public void SchemaScriptGivesEveryStringCodeADefaultText()
        {
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PoolTournament.sql"));
            // A code counts as seeded only when it is followed by a non-empty text, because [^']
            // needs at least one character after N'.
            var seeded = new HashSet<string>(Regex.Matches(script, @"\(N'(ST\d{7})', N'[^']").Cast<System.Text.RegularExpressions.Match>().Select(a => a.Groups[1].Value));
            // Walks five levels up from the output folder to reach src, so this depends on the
            // build output layout.
            string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "src");
            var used = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).Concat(Directory.GetFiles(src, "*.xaml", SearchOption.AllDirectories))
                .SelectMany(a => Regex.Matches(File.ReadAllText(a), @"ST\d{7}").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value));
            // On failure the message lists each code that has no seeded text.
            Assert.Empty(used.Distinct().Where(a => !seeded.Contains(a)));
        }

        /// <summary>
        /// Every Table property of the context maps to a table with a key, and LINQ to SQL pairs
        /// each association with the member on the other side whose keys mirror its own
        /// (ThisKey and OtherKey swapped) and whose element type is this type, and with no other.
        /// Setting a reference to null empties its key wherever the key can hold null.
        /// </summary>
        [Fact]
        public void AssociationsPairWithTheirDeclaredReverseMember()
        {
            using (var context = new PoolTournamentDataContext())
            {
                var tables = typeof(PoolTournamentDataContext).GetProperties().Where(a => a.PropertyType.IsGenericType && a.PropertyType.GetGenericTypeDefinition() == typeof(Table<>)).ToList();
                // The count is fixed, so adding or removing a Table property means changing this
                // number.
                Assert.Equal(38, tables.Count);
                foreach (var property in tables)
                {
                    var metaType = context.Mapping.GetMetaType(property.PropertyType.GetGenericArguments()[0]);
                    Assert.NotNull(metaType.Table);
                    // An empty IdentityMembers means the type has no primary key.
                    Assert.NotEmpty(metaType.IdentityMembers);
                }

                // Names are joined in order, so key lists match only when the same members appear
                // in the same order.
                Func<IEnumerable<MetaDataMember>, string> keys = members => string.Join(",", members.Select(a => a.Name));
                // Unwraps EntitySet<T> to T so that a collection side can be compared with a
                // single entity type.
                Func<Type, Type> element = type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(EntitySet<>) ? type.GetGenericArguments()[0] : type;
                foreach (var metaType in MappedTypes(context))
                {
                    foreach (var association in metaType.Associations)
                    {
                        string where = metaType.Type.Name + "." + association.ThisMember.Name;
                        Assert.NotEmpty(association.ThisKey);
                        Assert.NotEmpty(association.OtherKey);
                        Assert.NotNull(association.OtherType.Table);
                        // A candidate has this association's keys swapped and points back at this
                        // type. Excluding this very member keeps a self-referencing type from
                        // mirroring itself.
                        var mirrored = association.OtherType.Associations
                            .Where(a => keys(a.ThisKey) == keys(association.OtherKey) && keys(a.OtherKey) == keys(association.ThisKey) && element(a.ThisMember.Type) == metaType.Type && a.ThisMember.Member != association.ThisMember.Member)
                            .Select(a => a.ThisMember.Name).ToList();
                        Assert.True(mirrored.Count <= 1, where + " mirrors " + string.Join(", ", mirrored));
                        string expected = mirrored.SingleOrDefault();
                        string paired = association.OtherMember == null ? null : association.OtherMember.Name;
                        // Both sides may be null, which means an association with no mirror must
                        // be declared with no reverse member.
                        Assert.True(expected == paired, where + " is paired with " + (paired ?? "nothing") + ", its mirrored keys are on " + (expected ?? "nothing"));

                        // Single throws if an association uses a composite key.
                        var key = association.ThisKey.Single();
                        if (!association.IsMany && Nullable.GetUnderlyingType(key.Type) != null)
                        {
                            object entity = Activator.CreateInstance(metaType.Type), other = Activator.CreateInstance(association.OtherType.Type);
                            // Gives the other entity a non-default key so that assigning the
                            // reference visibly copies it into this entity's key.
                            association.OtherKey.Single().MemberAccessor.SetBoxedValue(ref other, 5L);
                            var reference = (PropertyInfo)association.ThisMember.Member;
                            reference.SetValue(entity, other);
                            // Assigning null after the copy must clear the foreign key again,
                            // otherwise the stale ID would be written.
                            reference.SetValue(entity, null);
                            Assert.True(key.MemberAccessor.GetBoxedValue(entity) == null, where + " = null leaves " + key.Name + " set");
                        }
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
                // Attach registers both as existing and unchanged, so only what happens afterwards
                // can appear in the change set.
                context.Players.Attach(player);
                context.Tournaments.Attach(tournament);

                var attendance = new Attendance { Player = player, Tournament = tournament };
                context.Attendances.InsertOnSubmit(attendance);

                var changes = context.GetChangeSet();
                // Assert.Single returns the only insert, and Assert.Same checks that it is this
                // very object.
                Assert.Same(attendance, Assert.Single(changes.Inserts));
                // Setting Player and Tournament on the new attendance must not mark the attached
                // entities as updated.
                Assert.Empty(changes.Updates);
                Assert.Empty(changes.Deletes);
            }
        }
    }
}
