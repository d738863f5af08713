/*
 * Validates one configured column row by row and builds a new table from the rows that are kept.
 * Each row is checked for NULL, empty and non-numeric values. If those checks pass, it is then
 * checked against a comma-separated list of allowed values, or of forbidden values when OptOutList
 * is set. A failing row throws, is dropped, or is still copied, depending on the two fail flags.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    public class DataQuality : BaseTransformation<DataQuality>, ITransformation, ITransformationExternal
    {
        CancellationToken DefaultCancellationToken = CancellationToken.None;

        public DataQuality()
        {
            Name = "DataQuality";
        }

        public string ColumnName { get; set; }
        public string AllowedValues { get; set; }
        /// <summary>
        /// Turns on the list check, which runs only when AllowedValues is also non-empty.
        /// </summary>
        public bool CheckListFlag { get; set; }
        public bool AllowNull { get; set; }
        public bool AllowEmpty { get; set; }
        public bool NumericRequired { get; set; }
        /// <summary>
        /// This flag is tested before SkipRowOnFail, so with both set the first failing row throws
        /// instead of being skipped.
        /// </summary>
        public bool ThrowExceptionOnFail { get; set; }
        public bool SkipRowOnFail { get; set; }
        /// <summary>
        /// Inverts the list check, so values found in AllowedValues fail and all other values pass.
        /// </summary>
        public bool OptOutList { get; set; }

        public List<ConnectionItem> PipelineConnections { get; set; }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections = null)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate onOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            PipelineConnections = pipelineConnections;

            string colName = ColumnName;

            // Check if required fields/configurations are missing
            if (string.IsNullOrEmpty(colName))
                throw new Exception("DataQuality component: column name is missing.");

            // A missing column stops the whole run before any row is copied.
            if (!table.Columns.Contains(colName))
                throw new Exception("DataQuality component: column '" + colName + "' was not found in the source table");

            // Clone copies the schema but no rows, so kept rows are added one by one through
            // ImportRow below.
            DataTable result = table.Clone();

            foreach (DataRow row in table.Rows)
            {
                // Reset for each row; when several checks fail, the message comes from the last
                // check that ran.
                string errorDescription = "";
                bool failedValidation = false;
                // On cancellation the rows validated so far are returned instead of throwing.
                if (token.IsCancellationRequested)
                    return result;

                // Check if nulls are allowed
                if (!AllowNull && row[colName] == DBNull.Value)
                {
                    errorDescription = "Column '" + colName + "' has NULL values";
                    failedValidation = true;
                }

                // Check if empty values are allowed
                if (!AllowEmpty && row[colName]?.ToString() == "")
                {
                    // DBNull.Value.ToString() is an empty string, so a NULL cell with both
                    // AllowNull and AllowEmpty false fails here too, and the NULL message is
                    // replaced by this one.
                    errorDescription = "Column '" + colName + "' has empty values";
                    failedValidation = true;
                }

                // Check if numeric values are required
                if (NumericRequired && !double.TryParse(row[colName]?.ToString(), out double num))
                {
                    // double.TryParse fails on NULL and empty text, so with NumericRequired those
                    // cells fail whatever AllowNull or AllowEmpty say; for example, a NULL cell
                    // ends with the message "has non-numeric values ()".
                    errorDescription = "Column '" + colName + "' has non-numeric values (" + row[colName]?.ToString() + ")";
                    failedValidation = true;
                }

                // The list check runs only for rows that passed the earlier checks.
                if (!failedValidation)
                {
                    // Check if there is a check list 
                    if (CheckListFlag && AllowedValues != null && AllowedValues.Length > 0)
                    {
                        // cell value to check
                        if (row[colName] != DBNull.Value)
                        {
                            // Reached only for non-NULL cells; NULL cells skip the list check and
                            // pass it, even with OptOutList.
                            string val = row[colName].ToString();
                            // Each comma-separated entry of AllowedValues is compared with the
                            // whole cell value, ignoring case, so with "red,blue" the value "Blue" passes.
                            failedValidation = !Array.Exists(AllowedValues.Split(','), v => string.Equals(v.Trim(), val, StringComparison.OrdinalIgnoreCase));
                            if (OptOutList)
                                failedValidation = !failedValidation;
                            if (failedValidation)
                            {
                                errorDescription = "Column '" + colName + "' has a value not found in the list (" + val + ")";
                            }
                        }
                    }

                }

                if (failedValidation && ThrowExceptionOnFail)
                    throw new Exception("DataQuality component - data validation failed:" + errorDescription);

                if (failedValidation && SkipRowOnFail)
                    continue;

                // Failing rows also reach this line when neither fail flag is set, so they are
                // kept unchanged.
                result.ImportRow(row);
            }

            return result;
        }
    }
}
