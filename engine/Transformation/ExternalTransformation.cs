/*
 * Runs a table through a transformation loaded from an external assembly. Apply asks the
 * ExternalDLLLoader delegate for the loaded object, resolves an optional named pipeline
 * connection, and calls Apply on the object's first instance with the table and that connection.
 * The loaded object is dynamic, so its members are bound at runtime. Reflection type-load errors
 * are flattened into one exception message, and other errors propagate to the caller.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.Utilities.Data;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.CSharp.Scripting.Hosting;
using Microsoft.CodeAnalysis.Scripting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    public class ExternalTransformation : BaseTransformation<ExternalTransformation>, ITransformation, ITransformationExternal
    {
        CancellationToken DefaultCancellationToken = CancellationToken.None;

        /// <summary>
        /// Supplied by the host; Apply invokes it with the chosen path, so it must be set before
        /// Apply runs.
        /// </summary>
        public ExternalDLLLoaderDelegate ExternalDLLLoader = null;

        public ExternalTransformation()
        {
            Name = "ExternalTransformation";
        }

        public string DLLPath { get; set; }
        /// <summary>
        /// When set, this path is passed to the loader instead of DLLPath.
        /// </summary>
        public string ServerDLLPath { get; set; }
        public string ShadowDLLPath { get; set; }
        public string ClassName { get; set; }
        public string MethodSignature { get; set; }

        public string DLLVersion { get; set; }
        public string Company { get; set; }
        public long FileSize { get; set; }

        /// <summary>
        /// Matched against ConnectionItem.Key in the pipeline connections.
        /// </summary>
        public string Connection { get; set; }

        public string[] AllClassNames { get; set; }
        public Dictionary<string,string[]> AllMethodSignatures { get; set; }

        public List<ConnectionItem> PipelineConnections { get; set; }


        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate OnOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            PipelineConnections = pipelineConnections;

            try
            {
                try
                {
                    dynamic DLL = string.IsNullOrEmpty(ServerDLLPath) ? ExternalDLLLoader.Invoke(DLLPath) : ExternalDLLLoader.Invoke(ServerDLLPath);

                    // When the loader returns null, the input table is returned unchanged.
                    if (DLL != null)
                    {

                        // Stays null, and is passed to the external Apply as null, when no
                        // Connection is configured, no pipeline connections are given, or none has
                        // a matching Key.
                        string expandedConnection = null;
                        // in some instances this will be autowired by scripts if the connection parameter is configured
                        if (!string.IsNullOrEmpty(Connection) && pipelineConnections?.Count > 0)
                        {
                            // Only the first item with a matching Key is used.
                            var cObj = pipelineConnections.FirstOrDefault(p => p.Key == this.Connection);
                            if (cObj != null)
                            {
                                // String connections are passed as they are; any other value goes
                                // through JsonConvert.DeserializeObject first.
                                if (cObj.Connection is string)
                                    expandedConnection = cObj.Connection;
                                else
                                    expandedConnection = JsonConvert.DeserializeObject(cObj.Connection);
                            }
                        }

                        // The table returned by the external object replaces the input and becomes
                        // this method's result.
                        table = DLL.ObjectInstances[0].Apply(table, expandedConnection);    // we always want to use the prime instance --> which should always be in the first position

                    }

                }
                catch (Exception x)
                {
                    // Type-load failures keep their causes in LoaderExceptions, so those messages
                    // are joined on separate lines into one new exception, and the outer message
                    // is not included.
                    if (x is ReflectionTypeLoadException)
                    {
                        ReflectionTypeLoadException rx = x as ReflectionTypeLoadException;
                        Exception[] exceptions = rx.LoaderExceptions;
                        string msg = "Loader Exception: ";
                        foreach (Exception e in exceptions) msg += Environment.NewLine + e.Message;
                        throw new Exception(msg);
                    }

                    throw x;
                }
                finally { }
            }
            catch { throw; }
            return table;
        }
    }
}
