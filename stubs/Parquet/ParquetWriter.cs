// Stand-in for the Parquet.Net 3.x library: ParquetWriter and ParquetRowGroupWriter as the engine calls them.
// Writing is handed on to ParquetSharp; the file is created when the first row group starts (or, with none,
// on Dispose), so CompressionMethod and CustomMetadata set after construction still apply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parquet.Data;
using ParquetSharp;
using ParquetSharp.IO;

namespace Parquet
{
    public class ParquetWriter : IDisposable
    {
        readonly DataField[] _fields;
        readonly Stream _output;
        ManagedOutputStream _stream;
        ParquetFileWriter _writer;

        public ParquetWriter(Schema schema, Stream output)
        {
            _fields = schema.GetDataFields();
            _output = output;
        }

        public CompressionMethod CompressionMethod { get; set; } = CompressionMethod.Snappy;
        public Dictionary<string, string> CustomMetadata { get; set; }

        ParquetFileWriter Writer
        {
            get
            {
                if (_writer == null)
                {
                    Column[] columns = _fields.Select(f => f.DataType == DataType.Decimal
                        ? new Column(f.ClrType, f.Name, LogicalType.Decimal(29, 9))
                        : new Column(StoredType(f), f.Name)).ToArray();
                    Compression compression = CompressionMethod == CompressionMethod.None ? Compression.Uncompressed
                        : CompressionMethod == CompressionMethod.Gzip ? Compression.Gzip : Compression.Snappy;
                    _stream = new ManagedOutputStream(_output, leaveOpen: true);
                    _writer = new ParquetFileWriter(_stream, columns, compression, CustomMetadata ?? new Dictionary<string, string>());
                }
                return _writer;
            }
        }

        /// <summary>DateTimeOffset values are stored as UTC timestamps.</summary>
        internal static Type StoredType(DataField f)
        {
            if (f.DataType != DataType.DateTimeOffset) return f.ClrType;
            return f.HasNulls ? typeof(DateTime?) : typeof(DateTime);
        }

        public ParquetRowGroupWriter CreateRowGroup() => new ParquetRowGroupWriter(Writer.AppendRowGroup(), _fields);

        public void Dispose()
        {
            Writer.Close();
            _writer.Dispose();
            _stream.Dispose();
        }
    }

    public class ParquetRowGroupWriter : IDisposable
    {
        readonly RowGroupWriter _group;
        readonly DataField[] _fields;
        int _next;

        internal ParquetRowGroupWriter(RowGroupWriter group, DataField[] fields)
        {
            _group = group;
            _fields = fields;
        }

        /// <summary>Columns are written in schema order, as in Parquet.Net.</summary>
        public void WriteColumn(Data.DataColumn column)
        {
            if (_next >= _fields.Length || _fields[_next].Name != column.Field.Name)
                throw new ParquetException($"column '{column.Field.Name}' is not the next column of the schema");
            DataField field = _fields[_next++];
            Type target = ParquetWriter.StoredType(field);
            Type baseType = Nullable.GetUnderlyingType(target) ?? target;
            Array values = Array.CreateInstance(target, column.Data.Length);
            for (int i = 0; i < values.Length; i++)
            {
                object v = column.Data.GetValue(i);
                if (v is DateTimeOffset dto) v = dto.UtcDateTime;
                else if (v != null && v.GetType() != baseType) v = Convert.ChangeType(v, baseType);
                values.SetValue(v, i);
            }
            using (ColumnWriter writer = _group.NextColumn())
            {
                object logical = typeof(ColumnWriter).GetMethods().First(m => m.Name == "LogicalWriter" && m.IsGenericMethod)
                    .MakeGenericMethod(target).Invoke(writer, new object[] { 4096 });
                using ((IDisposable)logical)
                    logical.GetType().GetMethod("WriteBatch", new[] { values.GetType() }).Invoke(logical, new object[] { values });
            }
        }

        public void Dispose() => _group.Dispose();
    }
}
