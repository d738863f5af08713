using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Xunit;
using ZALBEFEN.DataSync.Transformation;

namespace Tests.Engine
{
    public class TransformationPipelineTests
    {
        [Fact]
        public void SerializedPipelineFiltersAndMasks()
        {
            var pipeline = new List<ITransformation>
            {
                new DataFilter() { Filter = "Amount > 10", FilterType = DataFilter.DataFilterTypes.SQL },
                new DataMasking() { ColumnName = "Email", MaskingType = "Email" }
            };
            // The round trip must keep each concrete type and the list order.
            string json = TransformationManager.SerializeAll(pipeline);
            List<ITransformation> restored = TransformationManager.DeserializeAll(json);

            Assert.IsType<DataFilter>(restored[0]);
            Assert.IsType<DataMasking>(restored[1]);
            Assert.Equal("Amount > 10", ((DataFilter)restored[0]).Filter);

            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("Email", typeof(string));
            table.Rows.Add(1, 5m, "ann@example.org");
            table.Rows.Add(2, 50m, "bob@example.org");
            table.Rows.Add(3, 500m, "cy@example.org");

            // Filter runs before masking, so only rows with Amount over 10 reach the mask.
            DataTable result = table.ApplyTxPipeline(restored, null, CancellationToken.None);

            Assert.Equal(new[] { 2, 3 }, result.Rows.Cast<DataRow>().Select(r => (int)r["Id"]));
            Assert.Equal(new[] { "bXX@XXX.com", "cXX@XXX.com" }, result.Rows.Cast<DataRow>().Select(r => (string)r["Email"]));
            Assert.Equal("ann@example.org", table.Rows[0]["Email"]); // the input is left as it was
        }

        [Fact]
        public void UnknownMaskingTypeFails()
        {
            var table = new DataTable();
            table.Columns.Add("Email", typeof(string));
            table.Rows.Add("a@b.c");
            var mask = new DataMasking() { ColumnName = "Email", MaskingType = "rot13" };
            // The unknown type fails when the pipeline is applied, not when the object is built.
            Assert.ThrowsAny<System.Exception>(() => table.ApplyTxPipeline(new List<ITransformation> { mask }, null, CancellationToken.None));
        }
    }
}
