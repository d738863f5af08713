// Stand-in for the Parquet.Net 3.x library: ParquetReader and ParquetRowGroupReader as the engine calls them.
// Reading is handed on to ParquetSharp. Timestamps come back as DateTimeOffset (UTC), as 3.x gave them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parquet.Data;
using ParquetSharp;
using ParquetSharp.IO;

namespace Parquet
{
    public class ParquetReader : IDisposable
    {
        readonly ManagedRandomAccessFile _file;
        readonly ParquetFileReader _reader;
        readonly List<(DataField Field, Type ElementType)> _columns = new List<(DataField, Type)>();

        public ParquetReader(Stream input)
        {
            try
            {
                input.Position = 0;
                _file = new ManagedRandomAccessFile(input, leaveOpen: true);
                _reader = new ParquetFileReader(_file);
                var schema = _reader.FileMetaData.Schema;
                for (int i = 0; i < schema.NumColumns; i++)
                {
                    ColumnDescriptor column = schema.Column(i);
                    Type elementType = column.GetSystemTypes(LogicalTypeFactory.Default, null).elementType;
                    DataType dataType = (Nullable.GetUnderlyingType(elementType) ?? elementType) == typeof(DateTime) ? DataType.DateTimeOffset : DataField.FromClr(elementType);
                    // Every field is built as a non-repeated field, unlike Parquet.Net 3.x, which
                    // reads a repeated column as an array field, so list columns are not
                    // represented here as they are in the library.
                    _columns.Add((new DataField(column.Name, dataType, column.MaxDefinitionLevel > 0, false), elementType));
                }
                CustomMetadata = _reader.FileMetaData.KeyValueMetadata.ToDictionary(p => p.Key, p => p.Value);
                Schema = new Schema(_columns.Select(c => (Field)c.Field).ToArray());
            }
            catch (Exception ex)
            {
                Dispose();
                throw new ParquetException("not a valid Parquet file: " + ex.Message, ex);
            }
        }

        public Schema Schema { get; }
        public Dictionary<string, string> CustomMetadata { get; }
        public int RowGroupCount => _reader.FileMetaData.NumRowGroups;

        public ParquetRowGroupReader OpenRowGroupReader(int index) => new ParquetRowGroupReader(_reader.RowGroup(index), _columns);

        public void Dispose()
        {
            _reader?.Dispose();
            _file?.Dispose();
        }
    }

    public class ParquetRowGroupReader : IDisposable
    {
        readonly RowGroupReader _group;
        readonly List<(DataField Field, Type ElementType)> _columns;

        internal ParquetRowGroupReader(RowGroupReader group, List<(DataField, Type)> columns)
        {
            _group = group;
            _columns = columns;
        }

        public Data.DataColumn ReadColumn(DataField field)
        {
            int index = _columns.FindIndex(c => c.Field.Name == field.Name);
            if (index < 0) throw new ParquetException($"field '{field.Name}' is not in the file schema");
            Type elementType = _columns[index].ElementType;
            int rows = checked((int)_group.MetaData.NumRows);
            Array values;
            try
            {
                using (ColumnReader column = _group.Column(index))
                {
                    object reader = typeof(ColumnReader).GetMethods().First(m => m.Name == "LogicalReader" && m.IsGenericMethod)
                        .MakeGenericMethod(elementType).Invoke(column, new object[] { 4096 });
                    using ((IDisposable)reader)
                        values = (Array)reader.GetType().GetMethod("ReadAll").Invoke(reader, new object[] { rows });
                }
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                throw new ParquetException(ex.InnerException.Message, ex.InnerException);
            }
            Type baseType = Nullable.GetUnderlyingType(elementType) ?? elementType;
            if (baseType == typeof(DateTime))
                values = values.Cast<object>().Select(v => v == null ? (DateTimeOffset?)null : new DateTimeOffset(DateTime.SpecifyKind((DateTime)v, DateTimeKind.Utc))).ToArray();
            else if (_columns[index].Field.DataType == DataType.String && baseType != typeof(string))
                values = values.Cast<object>().Select(v => v?.ToString()).ToArray();
            return new Data.DataColumn(_columns[index].Field, values);
        }

        public void Dispose() => _group.Dispose();
    }
}
