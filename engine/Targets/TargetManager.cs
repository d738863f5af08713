/*
 * Chooses a target writer implementation from the operation's TargetSystemType and exposes it
 * through TargetSystem. The constructor reads operations.TargetSystemType, so operations must not
 * be null. Only the HTTP writer has its token-change event forwarded, so OnTokenBearerChange2 is
 * raised only for HTTP targets.
 */
using ZALBEFEN.DataSync.Connections;
using System.Collections.Generic;
using System.Data;

namespace ZALBEFEN.DataSync.Targets
{
    public class TargetManager
    {
        public event Http.OnTokenBearerChangeDelegate2 OnTokenBearerChange2;

        //fields
        ITargetSystem _targetSystem = null;

        public TargetManager(IStagingArea stgArea,
string connectionTo, string defaultDB, string targetObject, TargetCustomOperations operations, DataTable sourceSchema = null, string pipelineDefinition = null, List<ConnectionItem> pipelineConnections = null)
        {

            //instantiate the correct target system logically        
            switch (operations.TargetSystemType)
            {

                // Drive targets use the writer in the File namespace.
                case ZALBEFEN.DataSync.Targets.TargetSystem.Drive:
                    _targetSystem = new File.TargetDriveEndpoint(stgArea, connectionTo, defaultDB, targetObject, sourceSchema, operations, pipelineDefinition, pipelineConnections);
                    break;
                case ZALBEFEN.DataSync.Targets.TargetSystem.HttpEndpoint:
                    // The cast is needed to reach the HTTP-specific token event, which
                    // ITargetSystem does not expose.
                    _targetSystem = new TargetHttpEndpoint(stgArea, connectionTo, defaultDB, targetObject, sourceSchema, operations, pipelineDefinition, pipelineConnections);
                    ((TargetHttpEndpoint)_targetSystem).OnTokenBearerChange += TargetManager_OnTokenBearerChange;
                    break;
                case ZALBEFEN.DataSync.Targets.TargetSystem.Messaging:
                    _targetSystem = new TargetMessagingEndpoint(stgArea, connectionTo, defaultDB, targetObject, sourceSchema, operations, pipelineDefinition, pipelineConnections);
                    break;
                case ZALBEFEN.DataSync.Targets.TargetSystem.BigData:
                    _targetSystem = new TargetBigData(stgArea, connectionTo, defaultDB, targetObject, sourceSchema, operations, pipelineDefinition, pipelineConnections);
                    break;
                // All three custom SQL types share one writer.
                case ZALBEFEN.DataSync.Targets.TargetSystem.SQLServerCustom:
                case ZALBEFEN.DataSync.Targets.TargetSystem.ODBCCustom:
                case ZALBEFEN.DataSync.Targets.TargetSystem.OleDBCustom:
                    _targetSystem = new TargetSQLCustom(stgArea, connectionTo, defaultDB, targetObject, sourceSchema, operations, pipelineDefinition, pipelineConnections);
                    break;
                // Any type not listed above, including new enum values, falls back to the SQL
                // Server writer.
                default:
                    _targetSystem = new TargetSQLServer(stgArea, connectionTo, defaultDB, targetObject, sourceSchema, operations, pipelineDefinition, pipelineConnections);
                    break;


            }

        }

        /// <summary>
        /// Forwards the HTTP writer's token change to this manager's listeners.
        /// </summary>
        private void TargetManager_OnTokenBearerChange(string key, Http.OAuth.BearerTokenResult tokenResult)
        {
            OnTokenBearerChange2?.Invoke(key, tokenResult);
        }

        /// <summary>
        /// Returns the writer chosen in the constructor.
        /// </summary>
        public ITargetSystem TargetSystem
        {
            get
            {
                return _targetSystem;
            }
        }

        public void PurgeUnchangedSTGData()
        {
        }


    }
}
