/*
 * Checks that SqlBuilderManager picks the right script builder for each source system type. It
 * also checks that those builders write upsert, delete, create and drop scripts with {{Column}}
 * placeholders, where string values are quoted and numbers are not. Columns builds a three-column
 * schema through SourceColumn.Build, and Builder wraps it with Id as the only key. The
 * connection-string guessing of system and driver is tested separately.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;

namespace Tests.Engine
{
    public class ScriptBuilderTests
    {
        /// <summary>
        /// The schema fixture: an int key, a string with MaxLength 50 (the size the SQL Server DDL
        /// test expects as nvarchar(50)) and a decimal.
        /// </summary>
        static List<SourceColumn> Columns()
        {
            var t = new DataTable();
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Name", typeof(string)).MaxLength = 50;
            t.Columns.Add("Amount", typeof(decimal));
            return SourceColumn.Build(t);
        }

        /// <summary>
        /// The key list is just "Id", so upsert matching and the delete's WHERE clause should use
        /// Id and nothing else.
        /// </summary>
        static IScriptBuilder Builder(SourceSystemType type) => new SqlBuilderManager(type, Columns(), new[] { "Id" }).ScriptBuilder;

        [Theory]
        [InlineData(SourceSystemType.SQLServer, typeof(SQLServerScriptBuilder))]
        [InlineData(SourceSystemType.MySQL, typeof(MySQLScriptBuilder))]
        [InlineData(SourceSystemType.Oracle, typeof(OracleScriptBuilder))]
        [InlineData(SourceSystemType.Teradata, typeof(TeradataScriptBuilder))]
        public void EachBuilderScriptsUpsertDeleteAndCreate(SourceSystemType type, Type expected)
        {
            IScriptBuilder b = Builder(type);
            // Each enum value must map to its own builder class, as listed in the InlineData rows.
            Assert.IsType(expected, b);

            string upsert = b.BuildUpsertCommand("sales", "dbo", "orders");
            Assert.Contains("orders", upsert.ToLower());
            Assert.Contains("{{Id}}", upsert);
            // Placeholders are quoted by column type: Name is a string, so it appears as
            // '{{Name}}', while the int Id stays bare as {{Id}}, which the next asserts confirm.
            Assert.Contains("'{{Name}}'", upsert);
            Assert.Contains("{{Amount}}", upsert);
            Assert.DoesNotContain("'{{Id}}'", upsert);

            string delete = b.BuildDeleteCommand("sales", "dbo", "orders");
            Assert.StartsWith("DELETE", delete.Trim(), StringComparison.OrdinalIgnoreCase);
            // The delete targets rows by key only, so the non-key Name placeholder must not
            // appear.
            Assert.Contains("{{Id}}", delete);
            Assert.DoesNotContain("{{Name}}", delete);

            string create = b.BuildCreateTableDDL("dbo.orders");
            // The optional " multiset" lets the Teradata builder's "create multiset table" pass
            // the same check as the others.
            Assert.Matches("create( multiset)? table", create.ToLower());
            Assert.Contains("id", create.ToLower());
            Assert.Contains("name", create.ToLower());
        }

        [Theory]
        [InlineData(SourceSystemType.SQLServer)]
        [InlineData(SourceSystemType.MySQL)]
        [InlineData(SourceSystemType.Oracle)]
        [InlineData(SourceSystemType.Generic)]
        public void UpsertOfAKeyOnlyTableHasNoEmptyUpdate(SourceSystemType type)
        {
            var t = new DataTable();
            t.Columns.Add("Id", typeof(int));
            // With Id as the only column and the key, there is no non-key column left to update.
            string upsert = new SqlBuilderManager(type, SourceColumn.Build(t), new[] { "Id" }).ScriptBuilder.BuildUpsertCommand("sales", "dbo", "tags");
            Assert.Contains("{{Id}}", upsert);
            // Fails if SET or UPDATE is followed straight by WHERE, WHEN, a semicolon or the end,
            // which is what an empty update list would produce.
            Assert.DoesNotMatch(@"(SET|UPDATE)\s*(WHERE|WHEN|;|$)", upsert);
        }

        [Fact]
        public void UpsertKeyInAnotherCaseFindsItsColumn()
        {
            // The key is given as "id" while the column is "Id"; the script must use the column's
            // own spelling.
            string upsert = new SqlBuilderManager(SourceSystemType.SQLServer, Columns(), new[] { "id" }).ScriptBuilder.BuildUpsertCommand("sales", "dbo", "orders");
            Assert.Contains("= {{Id}}", upsert);
            Assert.DoesNotContain("{{id}}", upsert);
        }

        [Fact]
        public void GenericBuilderScriptsUnquotedNames()
        {
            // Its marks are empty: names stay unquoted (PostgreSQL and other ODBC targets).
            IScriptBuilder b = Builder(SourceSystemType.Generic);
            // The Generic builder's name marks are empty, so schema and table are joined bare with
            // a dot.
            Assert.Contains("INSERT INTO public.orders", b.BuildUpsertCommand("sales", "public", "orders"));
            // The whole delete is compared exactly: one key condition and a closing semicolon.
            Assert.Equal("DELETE FROM public.orders WHERE Id = {{Id}};", b.BuildDeleteCommand("sales", "public", "orders"));
            Assert.StartsWith("CREATE TABLE public.orders", b.BuildCreateTableDDL("public.orders").Trim());
            Assert.Equal("DROP TABLE public.orders;", b.BuildDropTableDDL("public.orders"));
        }

        [Fact]
        public void SqlServerDdlUsesSizesAndStringTreatment()
        {
            IScriptBuilder b = Builder(SourceSystemType.SQLServer);
            string ddl = b.BuildCreateTableDDL("dbo.orders");
            Assert.Contains("[Id] int", ddl);
            Assert.Contains("[Name] nvarchar(50)", ddl);
            // Passing TreatStringAs.TreatAsNvarcharMax widens Name from its MaxLength of 50 to
            // nvarchar(max).
            Assert.Contains("[Name] nvarchar(max)", b.BuildCreateTableDDL("dbo.orders", null, "", TreatStringAs.TreatAsNvarcharMax));
            // A list holding "name" leaves the Name column out of the DDL even though the case
            // differs.
            Assert.DoesNotContain("[Name]", b.BuildCreateTableDDL("dbo.orders", new List<string> { "name" }));
        }

        [Theory]
        [InlineData("Server=db1;Database=x;User Id=a;Password=b", SourceSystemType.SQLServer, DriverType.NativeSQL)]
        [InlineData("Driver={MariaDB ODBC 3.1 Driver};Server=127.0.0.1;Database=x", SourceSystemType.MySQL, DriverType.ODBC)]
        [InlineData("Driver={PostgreSQL Unicode};Server=127.0.0.1;Database=x", SourceSystemType.Generic, DriverType.ODBC)]
        [InlineData("Driver={Oracle in OraClient};Dbq=x", SourceSystemType.Oracle, DriverType.ODBC)]
        [InlineData("garbage", SourceSystemType.Generic, DriverType.Unknown)]
        public void GuessesSystemAndDriverFromTheConnectionString(string cs, SourceSystemType system, DriverType driver)
        {
            // The "garbage" row shows the fallback: an unrecognised string gives Generic and
            // DriverType.Unknown, and the PostgreSQL ODBC driver also maps to Generic.
            Assert.Equal(system, SqlBuilderManager.GuessSystemFromConnection(cs));
            Assert.Equal(driver, SqlBuilderManager.GuessDriverType(cs));
        }
    }
}
