// Stand-in for the Parquet.Net 3.x library (namespace Parquet.Data): the schema and column types the engine calls.
// The file work is handed on to ParquetSharp (see ParquetReader.cs and ParquetWriter.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Parquet.Data
{
    /// <summary>Parquet.Net 3.x data types (names as the 3.x enum has them).</summary>
    public enum DataType
    {
        Unspecified, Boolean, Byte, SignedByte, UnsignedByte, Short, UnsignedShort, Int16, UnsignedInt16, Int32, UnsignedInt32,
        Int64, UnsignedInt64, Int96, ByteArray, String, Float, Double, Decimal, DateTimeOffset, Interval, TimeSpan
    }

    public abstract class Field
    {
        protected Field(string name) { Name = name; }
        public string Name { get; }
    }

    public class DataField : Field
    {
        static readonly Dictionary<Type, DataType> ClrToData = new Dictionary<Type, DataType>
        {
            { typeof(bool), DataType.Boolean }, { typeof(byte), DataType.Byte }, { typeof(sbyte), DataType.SignedByte },
            { typeof(short), DataType.Int16 }, { typeof(ushort), DataType.UnsignedInt16 }, { typeof(int), DataType.Int32 },
            { typeof(uint), DataType.UnsignedInt32 }, { typeof(long), DataType.Int64 }, { typeof(ulong), DataType.UnsignedInt64 },
            { typeof(float), DataType.Float }, { typeof(double), DataType.Double }, { typeof(decimal), DataType.Decimal },
            { typeof(DateTimeOffset), DataType.DateTimeOffset }, { typeof(DateTime), DataType.DateTimeOffset },
            { typeof(TimeSpan), DataType.TimeSpan }, { typeof(string), DataType.String }, { typeof(byte[]), DataType.ByteArray },
        };

        public DataField(string name, Type clrType) : base(name)
        {
            Type baseType = Nullable.GetUnderlyingType(clrType) ?? clrType;
            if (!ClrToData.TryGetValue(baseType, out DataType dataType))
                throw new NotSupportedException($"Parquet: type {clrType} is not supported");
            DataType = dataType;
            HasNulls = !clrType.IsValueType || Nullable.GetUnderlyingType(clrType) != null;
        }

        public DataField(string name, DataType dataType, bool hasNulls = true, bool isArray = false) : base(name)
        {
            // Repeated fields throw here, whereas Parquet.Net 3.x accepts isArray and writes them
            // as repeated columns.
            if (isArray) throw new NotSupportedException("Parquet: repeated fields are not supported");
            DataType = dataType;
            HasNulls = hasNulls;
        }

        public DataType DataType { get; }
        public bool HasNulls { get; }

        /// <summary>The CLR type of one value of this field (nullable for value types when HasNulls).</summary>
        internal Type ClrType
        {
            get
            {
                Type t;
                switch (DataType)
                {
                    case DataType.Short: t = typeof(short); break;
                    case DataType.UnsignedShort: t = typeof(ushort); break;
                    case DataType.UnsignedByte: t = typeof(byte); break;
                    default:
                        t = ClrToData.Where(p => p.Value == DataType && p.Key != typeof(DateTime)).Select(p => p.Key).FirstOrDefault();
                        if (t == null) throw new NotSupportedException($"Parquet: data type {DataType} is not supported");
                        break;
                }
                return HasNulls && t.IsValueType ? typeof(Nullable<>).MakeGenericType(t) : t;
            }
        }

        internal static DataType FromClr(Type t)
        {
            Type baseType = Nullable.GetUnderlyingType(t) ?? t;
            return ClrToData.TryGetValue(baseType, out DataType d) ? d : DataType.String;
        }
    }

    public class Schema
    {
        readonly Field[] _fields;
        public Schema(params Field[] fields) { _fields = fields; }
        public DataField[] GetDataFields() => _fields.OfType<DataField>().ToArray();
    }

    public class DataColumn
    {
        public DataColumn(DataField field, Array data)
        {
            Field = field;
            Data = data;
        }
        public DataField Field { get; }
        public Array Data { get; }
    }
}
