/*
 * Runs FieldManager against the database named by the fieldConnection connection string, rebuilt
 * for each test, and checks that a field type loads as a tree, keeps added and deleted fields
 * through Save, and reports unknown types and parents.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using Century;
using Xunit;

namespace Tests
{
    public class FieldManagerTests
    {
        /// <summary>
        /// Creates the database from the shipped schema with a type Color: red, and under it dark
        /// and light.
        /// </summary>
        public FieldManagerTests()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["fieldConnection"];
            // xUnit builds a new instance for each test, so deleting the file here gives every
            // test a fresh database from the script below.
            File.Delete(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "field.db"));
            using (DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                Execute(connection, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "FieldSet.sql")));
                Execute(connection, "INSERT INTO FieldType (Name) VALUES (@p0)", "Color");
                const string insertField = "INSERT INTO Field (FieldID, ParentFieldID, Name, Value, FieldType) VALUES (@p0, @p1, @p2, @p3, @p4)";
                // Red has no parent; Execute turns the null into DBNull.
                Execute(connection, insertField, 1, null, "Red", "red", "Color");
                Execute(connection, insertField, 2, 1, "Dark red", "dark", "Color");
                Execute(connection, insertField, 3, 1, "Light red", "light", "Color");
            }
        }

        private static void Execute(DbConnection connection, string sql, params object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                // Names run @p0, @p1 and on, matching the placeholders by position in values.
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i] ?? System.DBNull.Value;
                command.Parameters.Add(parameter);
            }
            command.ExecuteNonQuery();
        }

        private static string[] Values(IEnumerable<Field> fields)
        {
            // Sorting makes the comparisons independent of row order.
            return fields.Select(field => field.Value).OrderBy(value => value).ToArray();
        }

        [Fact]
        public void ChangesAreSavedAndReadBackAsATree()
        {
            FieldType color = FieldManager.GetFieldType("Color");
            Field red = Assert.Single(color.RootFields);
            Assert.Equal(new[] { "dark", "light" }, Values(red.Children));
            // Fields is keyed by Value, and Parent is the same Field object that RootFields
            // returned.
            Assert.Same(red, color.Fields["dark"].Parent);

            // The first argument is the parent's Value, null for a new root; navy goes under blue,
            // which was just added.
            color.AddField("dark", "Very dark red", "darker");
            color.AddField(null, "Blue", "blue");
            color.AddField("blue", "Navy", "navy");
            color.AddField("light", "Pale red", "pale");
            // Deleting light also drops pale beneath it, as the checks below show.
            color.DeleteField("light");
            Assert.Equal(new[] { "dark" }, Values(red.Children));
            Assert.False(color.Fields.ContainsKey("pale"));
            FieldManager.Save(color);

            // Fetching again must show blue and red as roots with the full tree, including the
            // grandchild darker.
            color = FieldManager.GetFieldType("Color");
            Assert.Equal(new[] { "blue", "red" }, Values(color.RootFields));
            Assert.Equal(new[] { "blue", "dark", "darker", "navy", "red" }, color.Fields.Keys.OrderBy(value => value).ToArray());
            Assert.Equal("dark", color.Fields["darker"].Parent.Value);
            Assert.Equal("red", color.Fields["dark"].Parent.Value);
            Assert.Equal("blue", color.Fields["navy"].Parent.Value);
            // A type missing from the store yields null rather than an exception.
            Assert.Null(FieldManager.GetFieldType("Size"));
        }

        [Fact]
        public void AddFieldUnderAnUnknownValueThrows()
        {
            // The parent value none matches no field, so the lookup throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => FieldManager.GetFieldType("Color").AddField("none", "Name", "value"));
        }
    }
}
