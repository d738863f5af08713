using Xunit;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.DataSync.SQLModifier;

namespace Tests.Engine
{
    public class SQLModifierTests
    {
        const string Sql = "SELECT id, name FROM customers;";

        [Theory]
        [InlineData(SourceSystemType.SQLServer, "SELECT TOP 100 * FROM (", "ROW_NUMBER() OVER (ORDER BY id)", "WHERE __ROWNUM__ > 200")]
        [InlineData(SourceSystemType.Generic, "SELECT TOP 100 * FROM (", "ROW_NUMBER() OVER (ORDER BY id)", "WHERE __ROWNUM__ > 200")]
        [InlineData(SourceSystemType.MySQL, "SELECT * FROM (SELECT id, name FROM customers) X", "LIMIT 200, 100", null)]
        [InlineData(SourceSystemType.Oracle, "WHERE ROWNUM <= 300", "\"__ROWNUM__\" > 200", null)]
        [InlineData(SourceSystemType.Teradata, "SELECT TOP 100 * FROM (", "ORDER BY id ASC", "WHERE __ROWNUM__ > 200")]
        public void PagedRewritePerSystem(SourceSystemType system, string part1, string part2, string part3)
        {
            // TOP 100 and > 200 in the expected SQL show a page of 100 rows after 200. For Oracle
            // the upper bound is 200 + 100 = 300.
            ISQLModifier modifier = SQLModifierManager.Get(Sql, 100, "id", null, 200, system);

            Assert.True(modifier.CanTransform);
            string sql = modifier.GetSQL();
            Assert.Contains(part1, sql);
            Assert.Contains(part2, sql);
            if (part3 != null) Assert.Contains(part3, sql);
            Assert.Contains("SELECT id, name FROM customers", sql);
            // The trailing semicolon is dropped, since the query is wrapped as a subquery.
            Assert.DoesNotContain("customers;", sql);
        }

        [Fact]
        public void SqlServerPagingKeepsTheSourceOrderAndOrdersThePage()
        {
            string sql = SQLModifierManager.Get("SELECT id, name FROM customers ORDER BY name", 100, "id", null, 200, SourceSystemType.SQLServer).GetSQL();
            // On SQL Server an ORDER BY inside a derived table needs OFFSET or TOP, so OFFSET 0
            // ROWS keeps the source order legal.
            Assert.Contains("ORDER BY name OFFSET 0 ROWS", sql);
            Assert.EndsWith("ORDER BY __ROWNUM__", sql.Trim());
        }

        [Theory]
        [InlineData(SourceSystemType.SQLServer, "WHERE updated > '2024-01-02 03:04:05'")]
        [InlineData(SourceSystemType.MySQL, "WHERE updated > '2024-01-02 03:04:05'")]
        [InlineData(SourceSystemType.Oracle, "WHERE updated > TO_TIMESTAMP('2024-01-02 03:04:05', 'yyyy-MM-dd HH24:mi:ss.ff3')")]
        [InlineData(SourceSystemType.Teradata, "WHERE updated > TO_DATE('2024-01-02 03:04:05', 'yyyy-MM-dd HH24:mi:ss.ff3')")]
        public void HighWatermarkFilterPerSystem(SourceSystemType system, string where)
        {
            // Filters on the updated column against the given timestamp; Oracle and Teradata wrap
            // it in a conversion with the listed format.
            ISQLModifier modifier = SQLModifierManager.Get(Sql, 0, null, "updated", "2024-01-02 03:04:05", 0, system);

            Assert.Contains(where, modifier.GetSQL());
        }

        [Fact]
        public void IdsOnlySelectsTheKeysAndNonSelectStaysAsWritten()
        {
            var ids = SQLModifierManager.Get(Sql, 0, "id", null, 0, SourceSystemType.SQLServer);
            Assert.StartsWith("SELECT id FROM (", ids.GetSQL(idsOnly: true));

            // A non-SELECT cannot be wrapped, so CanTransform is false and the text is returned as
            // written.
            var exec = SQLModifierManager.Get("EXEC getCustomers", 100, "id", null, 0, SourceSystemType.SQLServer);
            Assert.False(exec.CanTransform);
            Assert.Equal("EXEC getCustomers", exec.GetSQL());
        }
    }
}
