using System;
using System.Data;
using Xunit;
using ZALBEFEN.DataSync.Stage;

namespace Tests.Engine
{
    public class StageHashTests
    {
        static DataTable Table()
        {
            var t = new DataTable();
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Updated", typeof(DateTime));
            t.Rows.Add(1, "a", new DateTime(2024, 1, 2));
            // Rows 0 and 1 are equal; row 2 differs only in Name, and row 3 has a null Name.
            t.Rows.Add(1, "a", new DateTime(2024, 1, 2));
            t.Rows.Add(1, "b", new DateTime(2024, 1, 2));
            t.Rows.Add(1, DBNull.Value, new DateTime(2024, 1, 2));
            return t;
        }

        [Fact]
        public void RowHashSeesAChangedValueOnly()
        {
            var t = Table();
            Assert.Equal(StageHash.CalculateHash(t.Rows[0]), StageHash.CalculateHash(t.Rows[1]));
            Assert.NotEqual(StageHash.CalculateHash(t.Rows[0]), StageHash.CalculateHash(t.Rows[2]));
            // A null value hashes differently from a string value.
            Assert.NotEqual(StageHash.CalculateHash(t.Rows[0]), StageHash.CalculateHash(t.Rows[3]));
            // excluding the changed column hides the change
            Assert.Equal(StageHash.CalculateHash(t.Rows[0], "[Name]", true), StageHash.CalculateHash(t.Rows[2], "[Name]", true));
        }

        [Fact]
        public void SchemaHashSeesTypeChangesButNotCaseOrOrder()
        {
            var a = Table().Clone();
            var b = new DataTable();
            b.Columns.Add("updated", typeof(DateTime));
            b.Columns.Add("ID", typeof(int));
            b.Columns.Add("NAME", typeof(string));
            // By default the schema hash ignores column order and name case.
            Assert.Equal(StageHash.CalculateSchemaHash(a), StageHash.CalculateSchemaHash(b));
            Assert.NotEqual(StageHash.CalculateSchemaHash(a), StageHash.CalculateSchemaHash(b, caseInsensitive: false));

            b.Columns.Remove("ID");
            // Same name but int becomes long, so the hash changes.
            b.Columns.Add("ID", typeof(long));
            Assert.NotEqual(StageHash.CalculateSchemaHash(a), StageHash.CalculateSchemaHash(b));
        }
    }
}
