// Stand-in for the Parquet.Net 3.x library: the exception its reader and writer throw.
using System;

namespace Parquet
{
    public class ParquetException : Exception
    {
        public ParquetException(string message, Exception inner = null) : base(message, inner) { }
    }

    public enum CompressionMethod { None, Snappy, Gzip }
}
