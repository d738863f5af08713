/*
 * Replaces each non-null value in one column of a copy of the table with the uppercase hexadecimal
 * hash of that value's UTF-8 text. HashName selects MD5, SHA1, SHA256, SHA384 or SHA512
 * case-insensitively, and any other name throws before rows are touched. When TruncateIfNeeded is
 * set, the hex string is shortened to the original value's length. The caller's table is left
 * unchanged, and the copy is returned.
 */
using ZALBEFEN.DataSync.Connections;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    public class DataHashing : BaseTransformation<DataHashing>, ITransformation, ITransformationExternal
    {
        #region Member Declarations

        /// <summary>
        /// Token used by the short Apply overload.
        /// </summary>
        private CancellationToken DefaultCancellationToken = CancellationToken.None;

        #endregion Member Declarations

        [DebuggerNonUserCode()]
        public DataHashing()
        {
            Name = nameof(DataHashing);
        }

        public string ColumnName { get; set; }
        public string HashName { get; set; }
        public bool TruncateIfNeeded { get; set; }

        public List<ConnectionItem> PipelineConnections { get; set; }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections = null)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken, null, null);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate onOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            PipelineConnections = pipelineConnections;
            // All hashing is done on this copy, so the input table keeps its original values even
            // if an exception is thrown later.
            DataTable cloned = table.Copy();
            string colName = ColumnName;
            if (string.IsNullOrEmpty(colName))
                throw new Exception("DataHashing: A column name must be specified");

            if (!cloned.Columns.Contains(colName))
                throw new Exception("DataHashing: column '" + colName + "' was not found");

            // One algorithm instance is created per Apply call and reused for every row.
            HashAlgorithm algorithm = null;
            switch (HashName.ToLower())
            {
                case "md5":
                    algorithm = HashAlgorithm.Create("MD5");
                    break;

                case "sha1":
                    algorithm = HashAlgorithm.Create("SHA1");
                    break;

                case "sha256":
                    algorithm = HashAlgorithm.Create("SHA256");
                    break;

                case "sha384":
                    algorithm = HashAlgorithm.Create("SHA384");
                    break;

                case "sha512":
                    algorithm = HashAlgorithm.Create("SHA512");
                    break;

                default:
                    throw new Exception("Hashing algorythm not implemented.");
            }

            foreach (DataRow row in cloned.Rows)
            {
                // Cancelling returns the copy with only the rows processed so far hashed.
                if (token.IsCancellationRequested)
                    return cloned;
                // DBNull values are left as they are rather than hashed.
                if (row[colName] != DBNull.Value)
                {
                    string originalValue = row[colName].ToString();
                    byte[] inputBytes = Encoding.UTF8.GetBytes(originalValue);
                    byte[] hash = algorithm.ComputeHash(inputBytes);

                    // convert hash bytes to a hexadecimal string
                    string hashValue = BitConverter.ToString(hash).Replace("-", "");
                    // Truncation only shortens the hash; e.g. SHA256 yields 64 hex characters, so
                    // "abc" becomes the first 3 of them, while values longer than the hash keep
                    // the full hash.
                    if (TruncateIfNeeded)
                    {
                        if (hashValue.Length > originalValue.Length)
                        {
                            hashValue = hashValue.Substring(0, originalValue.Length);
                        }
                    }
                    // The hex text is written back into the same column, so that column has to
                    // accept a string value.
                    row[colName] = hashValue;
                }
            }
            return cloned;
        }
    }
}
