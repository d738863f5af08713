using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using ZALBEFEN.Utilities.Data;
using ZALBEFEN.DataSync.AlravioFunctions;
using ZALBEFEN.DataSync.Connections;

namespace ZALBEFEN.DataSync.Targets.BigData
{
    public class BaseBigDataWriteOperation
    {
        public event ExecutionDebugOutputDelegate OnOutput;
        public string LastResponseString { get; set; }

        internal CancellationToken _token = default;

        /// <summary>
        /// Performs target-side data type conversions to match the schema of the target table
        /// </summary>
        /// <param name="sourceRow"></param>
        /// <param name="targetRow"></param>
        /// <param name="reverseColumnMapping"></param>
        public void FillTargetRowFromSource(DataRow sourceRow, DataRow targetRow, Dictionary<string, string> reverseColumnMapping)
        {
            // target columns are iterated, so that insert operations get the requested behavior

            foreach (DataColumn dc in targetRow.Table.Columns)

            {
                // The try is per column, so one failed conversion is only logged and skips that
                // column, while the rest of the row is still filled.
                try
                {
                    string targetColName = dc.ColumnName;

                    // Only target columns that have an entry in the reverse mapping (target name
                    // to source name) are filled; a target column with no entry keeps the value
                    // the row already had, such as its default.
                    if (!reverseColumnMapping.ContainsKey(targetColName))
                        continue; // unknown source column to target column mapping, so it will be skipped

                    string sourceColName = reverseColumnMapping[targetColName];

                    if (sourceRow.Table.Columns.Contains(sourceColName))
                    {
                        object sourceElement = sourceRow[sourceColName];

                        Type tCol = targetRow.Table.Columns[targetColName].DataType;
                        Type sCol = sourceRow.Table.Columns[sourceColName].DataType;

                        // Types are compared by their short Name, so a source Int32 feeding an
                        // Int32 target is copied as is, with no conversion.
                        if (tCol.Name != sCol.Name)
                        {
                            if (tCol.Name.ToLower() == "string")
                            {
                                // For string targets, values become their ToString() text, so an
                                // Int32 42 becomes "42", while DBNull or null becomes null rather
                                // than the text of DBNull.
                                if (sourceElement != null && sourceElement != DBNull.Value)
                                    sourceElement = sourceElement.ToString();
                                else
                                    sourceElement = null;
                            }
                            else
                            {
                                // Any other mismatch goes through Convert.ChangeType, so a string
                                // "7" becomes the Int32 7 for an Int32 target; a DBNull or text
                                // that cannot be parsed throws here and the target column is left
                                // unset.
                                sourceElement = Convert.ChangeType(sourceElement, tCol);
                            }
                        }

                        targetRow[targetColName] = sourceElement;
                    }
                }
                catch (Exception e)
                {
                    // Conversion failures are reported only at Debug level through OnOutput, with
                    // no sender or context objects, and nothing is rethrown to the caller.
                    OnOutput?.Invoke(null, null, MessageLevel.Debug, "Data type conversion error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Manipulates/creates the data's designated unique id column based on the options, mirrors the behavior of the Dynamo Operation
        /// </summary>
        /// <param name="targetTable"></param>
        /// <returns></returns>
        public DataTable ApplyKeyColumnOptions(DataTable targetTable, IBigDataTargetOptions options, List<ConnectionItem> pipelineConnections, CancellationToken token)
        {
            // All removals and additions below act on this copy, so the caller's table keeps its
            // own columns.
            DataTable returnTable = targetTable.Copy();

            // When no key field is used, the options below are ignored, including the string
            // conversion.
            if (!options.UsesKeyField)
                return returnTable;

            switch (options.ColumnIdFieldOption)
            {
                case 0: // Do Nothing
                    break;
                case 1: // Create Uids
                        // this generates new IDs for every object, not needed for update mode, but doesn't hurt

                    DataColumn dc = returnTable.Columns.Find(options.RequiredKeyField, false);
                    // An existing key column is dropped first, so the key column added next holds
                    // a new GUID string for each row.
                    if (dc != null)
                        returnTable.Columns.Remove(dc);

                    Func<DataRow, object> addFuncGuid = (r) =>
                    {
                        return Guid.NewGuid().ToString();
                    };

                    returnTable = returnTable.AddColumnIfMissing(options.RequiredKeyField, typeof(string), addFuncGuid, false);
                    break;
                case 2: // use source column

                    // If SourceColumnIdField names the same column as RequiredKeyField, that
                    // column is kept as the key and the generator does not run.
                    dc = returnTable.Columns.Find(options.RequiredKeyField, false);
                    // The name check is case-insensitive, so a source id field "id" keeps an
                    // existing key column named "Id".
                    if (dc != null && !string.Equals(dc.ColumnName, options.SourceColumnIdField, StringComparison.OrdinalIgnoreCase))
                        returnTable.Columns.Remove(dc);

                    Func<DataRow, object> addFuncColumn = (r) =>
                    {
                        object value = null;

                        string columnName = options.SourceColumnIdField;

                        // A source id field that names a column gives each row its own value.
                        // Otherwise the text is evaluated as a function expression for every row,
                        // using the pipeline connections and the token passed to this method.
                        if (r.Table.Columns.Contains(columnName))
                        {
                            value = r[columnName];
                            if (value == null)
                                Debug.WriteLine("NULL detected");
                        }
                        else
                        {
                            // try and treat it as a function

                            value = FunctionProcessor.EvalFunctions(options.SourceColumnIdField, pipelineConnections, null, token);
                        }

                        return value;
                    };

                    // add the new uid column that we'll use as the ID field

                    returnTable = returnTable.AddColumnIfMissing(options.RequiredKeyField, typeof(string), addFuncColumn, false);

                    break;
                default:
                    // Only option values 0, 1 and 2 are accepted; any other value stops the
                    // operation instead of writing rows with an undefined key.
                    throw new InvalidOperationException($"ApplyKeyColumnOptions: Invalid Field Option Value {options.ColumnIdFieldOption}");

            }

            // This runs after every switch branch, so with option 0 an existing numeric key column
            // is also turned into strings.
            if (options.RequiresKeyFieldAsString)
            {
                DataColumn dc = returnTable.Columns.Find(options.RequiredKeyField, false);

                if ((dc != null) && (dc.DataType != typeof(string)))
                {
                    returnTable.ConvertColumnToDataType(typeof(string), dc, false);
                }
            }
            return returnTable;
        }
    }

    public class BigDataConnectionManager
    {
        public static IBigDataConnection Get(string connection)
        {
            // The connection JSON is parsed without a fixed type, and its "service" property
            // chooses the implementation.
            dynamic t = Newtonsoft.Json.JsonConvert.DeserializeObject(connection);

            if (t.service != null)
            {
                Type interFace = typeof(IBigDataConnection);

                // Both the service value and the type names are lowercased, so the match ignores
                // case: "ABC" and "abc" select the same type.
                string serviceName = t.service.ToString().ToLower();

                // locate services whose name contains the service name

                var service = from s in AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes())
                              where interFace.IsAssignableFrom(s)
                              select s;

                // All IBigDataConnection types in every loaded assembly are scanned, and the first
                // type whose name contains the service text wins. A service of "abc" therefore
                // matches any type whose name contains "abc", in the order the assemblies list
                // them.
                foreach (Type x in service)
                {
                    if (x.Name.ToLower().Contains(serviceName))
                    {
                        // The raw JSON string is passed to the matched type, so it needs a public
                        // constructor that takes a single string.
                        Object instance = Activator.CreateInstance(x, connection);

                        return (IBigDataConnection)instance;
                    }
                }
            }

            // Reached both when the JSON has no service and when no loaded type name contains it.
            throw new Exception("BigDataConnection Manager: Connection invalid -- missing connection type or connection type not found");
        }
    }

    public class BigDataOperationManager
    {
        public static IBigDataOperation Get(IBigDataConnection connection, IBigDataTargetOptions options, CancellationToken token)
        {
            // This uses the same substring rule as BigDataConnectionManager, so a connection and
            // its operation pair up by sharing the service text in their type names.
            string search = connection.service?.ToString().ToLower();

            Type interFace = typeof(IBigDataOperation);

            var service = from s in AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes())
                          where interFace.IsAssignableFrom(s)
                          select s;

            foreach (Type x in service)
            {
                if (x.Name.ToLower().Contains(search))
                {
                    // The matched operation type needs a constructor taking the connection, the
                    // target options and the cancellation token, in that order.
                    Object instance = Activator.CreateInstance(x, connection, options, token);

                    return (IBigDataOperation)instance;
                }
            }

            throw new Exception("BigDataOperation: Unknown service '" + connection.service.ToString().ToLower() + "'");

        }
    }
}
