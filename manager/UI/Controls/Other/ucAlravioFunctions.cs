/*
 * Lists expression functions, runtime tokens, job settings, schema fields and dynamic parameters
 * in a tree. Picking an entry shows its description and signatures, and a double-click passes its
 * first signature to a subscriber. InitializeFunctions stores the column and parameter arrays,
 * rebuilds the four catalogue lists in LoadAlravioFunctions, then calls RefreshFunctionsUI, which
 * empties every group node and refills it from those lists and arrays. Each leaf carries its
 * AlravioFunctionDef in Tag, and the selection handlers read it back through
 * SelectedAlravioFunction. The job and parameters roots are detached when they would be empty and
 * kept in fields so the next refresh can restore them. The tree handlers, RefreshSchemaNode and
 * RefreshFunctionsUI swallow every exception, so a failure leaves the tree partly filled without
 * notice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Other
{
    public partial class ucAlravioFunctions : UserControl
    {
        /// <summary>
        /// One tree leaf. group decides which group node the entry is placed under. signatures[0]
        /// is the text handed out on double-click, so every entry needs at least one signature.
        /// </summary>
        public class AlravioFunctionDef
        {
            /// <summary>
            /// Matched against the Name keys of the group nodes, such as dataNode, stringNode or
            /// jobNode. An entry whose group matches no child is skipped and not shown. Schema and
            /// parameter leaves use schema and param, which are never looked up.
            /// </summary>
            public string group { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            /// <summary>
            /// Shown one per line in the description box below the description text.
            /// </summary>
            public string[] signatures { get; set; }
        }

        /// <summary>
        /// Each list is replaced by LoadAlravioFunctions rather than appended to, so reloading
        /// never duplicates entries. Within a group, the tree order follows the order entries are
        /// added here.
        /// </summary>
        List<AlravioFunctionDef> _alravioFunctions = new List<AlravioFunctionDef>();
        /// <summary>
        /// Bracket-style tokens, listed under Runtime Tokens only when the refresh is given a
        /// runtimeOptions value other than None.
        /// </summary>
        List<AlravioFunctionDef> _alravioRuntimeTokens = new List<AlravioFunctionDef>();
        List<AlravioFunctionDef> _alravioJobSettings = new List<AlravioFunctionDef>();
        /// <summary>
        /// Shares the jobNode group with _alravioJobSettings, so its entries land under the same
        /// Job Settings node, after those entries.
        /// </summary>
        List<AlravioFunctionDef> _alravioJobSettings2 = new List<AlravioFunctionDef>();

        ZALBEFEN.DataSync.DataSyncStore _syncStore = null;
        /// <summary>
        /// Schema columns, each of which becomes a leaf of the schema root. Null and an empty array
        /// both count as no schema, and the warning label is then shown on refresh.
        /// </summary>
        ZALBEFEN.Utilities.Data.SourceColumn[] _columns = null;

        /// <summary>
        /// Dynamic parameters. When this is null or empty, the parameters root is detached on
        /// refresh instead of being left empty.
        /// </summary>
        ZALBEFEN.Utilities.Data.SourceColumn[] _parameters = null;

        /// <summary>
        /// Roots detached by RefreshFunctionsUI, with their former positions, so a later refresh
        /// can put them back.
        /// </summary>
        TreeNode _detachedParametersNode = null;
        /// <summary>
        /// Position the root had among the top-level nodes at the moment it was detached. It only
        /// matters while the matching node field is non-null.
        /// </summary>
        int _detachedParametersIndex = 0;
        TreeNode _detachedJobNode = null;
        int _detachedJobIndex = 0;

        /// <summary>
        /// Builds the designer tree with all four roots and their group nodes, every one empty.
        /// Nothing is listed until InitializeFunctions or RefreshFunctionsUI runs.
        /// </summary>
        public ucAlravioFunctions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only hides the label. Showing it is left to RefreshFunctionsUI, which does so when there
        /// are no columns.
        /// </summary>
        public void HideSchemaMissingWarning()
        {
            labelNoSchema.Visible = false;
        }

        /// <summary>
        /// Removes the schema root without recording it, so unlike a detach done by
        /// RefreshFunctionsUI it is never put back. After this, LoadSchemaNode and
        /// RefreshSchemaNode do nothing.
        /// </summary>
        public void RemoveSchemaNode()
        {
            if (RootSchemaNode != null)
                RootSchemaNode.Remove();

            HideSchemaMissingWarning();
        }

        /// <summary>
        /// Removes the parameters root without recording it and leaves the warning label alone. If
        /// a refresh has already detached the root, the property returns null and this does
        /// nothing, yet the detached copy is still restored on the next refresh.
        /// </summary>
        public void RemoveDynamicParametersNode()
        {
            if (RootDynamicParametersNode != null)
                RootDynamicParametersNode.Remove();
        }

        /// <summary>
        /// Rebuilds the schema root's children from _columns. Each column shows its ColumnName
        /// followed by its DataType in parentheses. For example, a column named City gives the
        /// signature {{City}} and a description naming City.
        /// </summary>
        public void LoadSchemaNode()
        {
            if (RootSchemaNode != null)
            {
                // Clearing first means repeated calls never duplicate schema leaves.
                RootSchemaNode.Nodes.Clear();

                // With null or no columns the root is left empty and the warning label is not
                // changed here.
                if (_columns != null && _columns.Length > 0)
                {
                    foreach (var field in _columns)
                    {
                        TreeNode tn = RootSchemaNode.Nodes.Add(field.ColumnName + " (" + field.DataType + ")");
                        tn.Tag = new AlravioFunctionDef()
                        {
                            group = "schema",
                            name = field.ColumnName,
                            signatures = new string[] { "{{" + field.ColumnName + "}}" },
                            description = "Returns the value of the field '" + field.ColumnName + "' from the data source being processed."
                        };
                    }

                    HideSchemaMissingWarning();
                }
            }
        }

        /// <summary>
        /// Replaces the stored columns and reloads only the schema root, leaving the other roots as
        /// they are. Because exceptions are ignored, _columns is already replaced even if reloading
        /// fails.
        /// </summary>
        public void RefreshSchemaNode(ZALBEFEN.Utilities.Data.SourceColumn[] columns)
        {
            try
            {
                _columns = columns;
                LoadSchemaNode();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Raised on double-click with the chosen leaf's first signature. Nothing is raised for
        /// roots, for group nodes, or when no handler is attached.
        /// </summary>
        public event OnExpressionSelectedDelegate OnExpressionSelected;
        public delegate void OnExpressionSelectedDelegate(string expression);

        /// <summary>
        /// None detaches the job root. Simple and Full both fill it with runtime tokens and job
        /// settings, and differ only in whether _alravioJobSettings2 is added as well.
        /// </summary>
        public enum RuntimeDisplayOptions
        {
            None,
            Simple,
            Full
        };

        /// <summary>
        /// Stores the data sources, then rebuilds the lists and the tree. Passing null for columns
        /// or parameters clears what an earlier call stored, which shows the schema warning and
        /// detaches the parameters root.
        /// </summary>
        public void InitializeFunctions(ZALBEFEN.DataSync.DataSyncStore syncStore, ZALBEFEN.Utilities.Data.SourceColumn[] columns = null, 
            ZALBEFEN.Utilities.Data.SourceColumn[] parameters = null,  RuntimeDisplayOptions runtimeOptions = RuntimeDisplayOptions.None)
        {
            _syncStore = syncStore;
            _columns = columns;
            _parameters = parameters;

            LoadAlravioFunctions();

            RefreshFunctionsUI(runtimeOptions);
        }

        /// <summary>
        /// Keeps the columns and parameters stored by an earlier call and only rebuilds the lists
        /// and tree, for example to show the tree with a different runtimeOptions value.
        /// </summary>
        public void InitializeFunctions(RuntimeDisplayOptions runtimeOptions = RuntimeDisplayOptions.None)
        {
            LoadAlravioFunctions();

            RefreshFunctionsUI(runtimeOptions);
        }

        /// <summary>
        /// Replaces all four lists with fixed entries. It builds data only and does not touch the
        /// tree, so RefreshFunctionsUI must run afterwards for the entries to appear.
        /// </summary>
        public void LoadAlravioFunctions()
        {
            //| group | name | description | signature |

            _alravioFunctions = new List<AlravioFunctionDef>();

            // Where an entry has two signatures, the shorter one comes first, so a double-click on
            // decrement inserts #decrement().
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "decrement", signatures = new string[] { "#decrement()", "#decrement(P1)" }, description = "Recudes a number by 1 or a specific decimal value." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "increment", signatures = new string[] { "#increment()", "#increment(P1)" }, description = "Increases a number by 1 or a specific decimal value." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "isnotnull", signatures = new string[] { "#isnotnull('P1','P2')" }, description = "Returns P2 if P1 is NOT null." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "isnotnullorempty", signatures = new string[] { "#isnotnullorempty('P1','P2')" }, description = "Returns P2 if P1 is NOT null or an empty string." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "isnull", signatures = new string[] { "#isnull('P1','P2')" }, description = "Returns P2 if P1 is null." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "isnullorempty", signatures = new string[] { "#isnullorempty('P1','P2')" }, description = "Returns P2 if P1 is null or an empty string." });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "pick", signatures = new string[] { "#pick('P1','P2','P3',...)" }, description = "Randomly selects one of the values provided in the list." });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "rnddouble", signatures = new string[] { "#rnddouble(P1,P2)" }, description = "Generates a random double value between the double values provided." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "rndguid", signatures = new string[] { "#rndguid()" }, description = "Generates a random Guid." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dataNode", name = "rndint", signatures = new string[] { "#rndint(P1,P2)" }, description = "Generates a random integer value between the integer values provided." });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "fromhex64", signatures = new string[] { "#fromhex64(P1)" }, description = "Converts a Hexadecimal string into a string representation." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "left", signatures = new string[] { "#left(P1,P2)" }, description = "Takes the first P2 characters from string P1." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "len", signatures = new string[] { "#len(P1)" }, description = "Returns the length of the string (or object) provider as P1. Ex: #len('{{firstname}}')" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "skip", signatures = new string[] { "#skip(P1, P2)" }, description = "Skips P2 characters from string P1." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "tohex64", signatures = new string[] { "#tohex64(P1)" }, description = "Converts a string into a Hexadecimal representation." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "trim", signatures = new string[] { "#trim(P1)" }, description = "Removes unnecessary spaces before and after P1. Ex: #len(' this is a test   ')" });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "replace", signatures = new string[] { "#replace(P1,P2,P3)" }, description = "Replaces all occurrences of P2 with P3 within string P1." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "stringNode", name = "format", signatures = new string[] { "#format(P1,P2,...)" }, description = "Formats string P1 using the placeholders and parameters provided. Ex: #format('My name is {0}.', 'john')" });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "now", signatures = new string[] { "#now()" }, description = "Returns the current date/time in the current timezone" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "toiso8601", signatures = new string[] { "#toiso8601(P1)" }, description = "Converts the date provided into a UTC ISO 8601 format (1950-01-01 01:00:00 AM). If the date provided has no Timezone specifyer, P1 is assumed to be a local zone date/time." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "utctoiso8601", signatures = new string[] { "#utctoiso8601(P1)" }, description = "Converts the date provided into a UTC ISO 8601 format (1950-01-01 01:00:00 AM). If the date provided has no Timezone specifyer, P1 is assumed to be a UTC date." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "torfc1123", signatures = new string[] { "#torfc1123(P1)" }, description = "Converts the date provided into a RFC 1123 format (Thu, 14 Jul 2011 18:30:00). If the date provided has no Timezone specifyer, P1 is assumed to be a local zone date/time." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "utcrfc1123", signatures = new string[] { "#utctorfc1123(P1)" }, description = "Converts the date provided into a RFC 1123 format (Thu, 14 Jul 2011 18:30:00). If the date provided has no Timezone specifyer, P1 is assumed to be a UTC date." });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "formatdate", signatures = new string[] { "#formatdate(P1,P2)" }, description = "Converts the string provided into a date using the specified format. If the date provided has no Timezone specifyer, P1 is assumed to be a local zone date/time. Ex: #formatDate(11/01/2000T08:00:00.0000, 0:MM/dd/yy H:mm:ss)" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "utcformatdate", signatures = new string[] { "#utcformatdate(P1,P2)" }, description = "Converts the string provided into a date using the specified format. If the date provided has no Timezone specifyer, P1 is assumed to be a UTC date. Ex: #utcformatDate(11/01/2000T08:00:00.0000, 0:MM/dd/yy H:mm:ss)" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "dateNode", name = "utcnow", signatures = new string[] { "#utcnow()" }, description = "Returns the current UTC date/time." });
            
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "otherNode", name = "eval", signatures = new string[] { "#eval(P1)" }, description = "Executes the C# script P1 (provided as a string) and returns the output value. Ex: #eval(System.Math.Abs({{field1}}))" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "otherNode", name = "iif", signatures = new string[] { "#iif(P1, P2, P3)" }, description = "Executes the C# script P1 (provided as a string) and if P1 evaluates to true or 1, P2 is returned; otherwise P3 is returned. Ex: #iif({{field1}} > 0, 'ok', 'warning: value should be positive')" });

            _alravioFunctions.Add(new AlravioFunctionDef() { group = "otherNode", name = "jsonformat", signatures = new string[] { "#jsonformat(P1)" }, description = "Parses the JSON content P1 (provided as a string) and applies JSON formatting settings specified by #setjsonsettings. Ex: #setjsonsettings(nullvaluehandling:ignore) \n#jsonformat({\"id\": 1, \"name\": null})" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "otherNode", name = "parsejson", signatures = new string[] { "#parsejson(P1, P2, P3)" }, description = "Parses the JSON content P1 (provided as a string), using the JSON Path P2 (may be null), and returns the attribute P3 given its name or index. Ex: #parsejson({\"id\": 1, \"name\": \"john\" }, null, name)" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "otherNode", name = "parsexml", signatures = new string[] { "#parsexml(P1, P2, P3)" }, description = "Parses the XML content P1 (provided as a string), using the XML Path P2 (may be null), and returns the node P3 given its name or index. Ex: #parsexml(<root><id>1</id><name>john</name></root>, null, name)" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "otherNode", name = "setjsonsettings", signatures = new string[] { "#setjsonsettings(P1:V1,P2:V2...)" }, description = "JSON formatting options to be used by the next JSON function; must be called immediately before the JSON function. Supports multiple options (see full documentation). \n Ex: #setjsonsettings(nullvaluehandling:ignore,formatting:none,dateformatstring:MM/dd/yyy hh:mm:ss) \n#jsonformat({\"id\": 1, \"name\": null})" });

            // The URL entries list several call shapes. Only the first, the shortest form, is
            // inserted on double-click, and the others appear only in the description box.
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "urlNode", name = "http_delete", signatures = new string[] { "#http_delete(URI)", "#http_delete(HDRS,URI)", "#http_delete(CONN,URI)", "#http_delete(CONN,HDRS,URI)" }, description = "Sends an HTTP DELETE operation. Ex: #http_delete(@conn(myConnectionKey), 'hdr1:val1,hdr2:val2', 'https://...')" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "urlNode", name = "http_get", signatures = new string[] { "#http_get(URI)", "#http_get(HDRS,URI)", "#http_get(CONN,URI)", "#http_get(CONN,HDRS,URI)" }, description = "Sends an HTTP GET operation and returns the response payload as a string, or an image for byte[] responses. Ex: #http_get(@conn(myConnectionKey), 'hdr1:val1,hdr2:val2', 'https://...')" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "urlNode", name = "http_post", signatures = new string[] { "#http_post(BODY,URI)", "#http_get(BODY,HDRS,URI)", "#http_get(CONN,BODY,URI)", "#http_get(CONN,BODY,HDRS,URI)" }, description = "Sends an HTTP POST operation and returns the response payload as a string, or an image for byte[] responses. Ex: #http_post(@conn(myConnectionKey), {{field1}}, 'hdr1:val1,hdr2:val2', 'https://...')" });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "urlNode", name = "http_put", signatures = new string[] { "#http_put(BODY,URI)", "#http_put(BODY,HDRS,URI)", "#http_put(CONN,BODY,URI)", "#http_put(CONN,BODY,HDRS,URI)" }, description = "Sends an HTTP PUT operation and returns the response payload as a string, or an image for byte[] responses. Ex: #http_put(@conn(myConnectionKey), {{field1}}, 'hdr1:val1,hdr2:val2', 'https://...')" });
           
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "urlNode", name = "urlencode", signatures = new string[] { "#urlencode(P1)" }, description = "Encodes a string to its escape representation for URL parameters and content." });
            _alravioFunctions.Add(new AlravioFunctionDef() { group = "urlNode", name = "urldecode", signatures = new string[] { "#urldecode(P1)" }, description = "Decodes a string from its escaped representation." });
            

            _alravioRuntimeTokens = new List<AlravioFunctionDef>();

            // Each token's signature is its name wrapped in square brackets, as in [yyyy].
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "yyyy", signatures = new string[] { "[yyyy]" }, description = "Returns the last job run time Year as a 4-digit value. " });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "yy", signatures = new string[] { "[yy]" }, description = "Returns the last job run time Year as a 2-digit value. " });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "doy", signatures = new string[] { "[doy]" }, description = "Returns the last job run time Day of Year value as a 1, 2 or 3-digit value." });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "dow", signatures = new string[] { "[dow]" }, description = "Returns the last job run time day of the week as a 1-digit value." });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "mm", signatures = new string[] { "[mm]" }, description = "Returns the last job run time month value as a 2-digit value." });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "dd", signatures = new string[] { "[dd]" }, description = "Returns the last job run time day of the month value as a 2-digit value." });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "hh", signatures = new string[] { "[hh]" }, description = "Returns the last job run time hour value as a 2-digit value." });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "nn", signatures = new string[] { "[nn]" }, description = "Returns the last job run time minute value as a 2-digit value." });
            _alravioRuntimeTokens.Add(new AlravioFunctionDef() { group = "runtimeNode", name = "ss", signatures = new string[] { "[ss]" }, description = "Returns the last job run time seconds value as a 2-digit value." });

            _alravioJobSettings = new List<AlravioFunctionDef>();

            // Job settings use an @ prefix, as in @executionid, and are inserted without brackets
            // or braces.
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "executionid", signatures = new string[] { "@executionid" }, description = "Returns the current job's execution id as a long value." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "guid", signatures = new string[] { "@guid" }, description = "Returns the current job's unique identifier as a Guid string value." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "highwatermark", signatures = new string[] { "@highwatermark" }, description = "Returns the current job's high watermark, if available." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "jobkey", signatures = new string[] { "@jobkey" }, description = "Returns the current job's name." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "pagingindex", signatures = new string[] { "@pagingindex" }, description = "Returns the current job's page index (Simple Paging strategy). This value is set to 1 for the first call." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "pagingmarker", signatures = new string[] { "@pagingmarker" }, description = "Returns the current job's paging value, if available." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "recordcount", signatures = new string[] { "@recordcount" }, description = "Returns the current job's total record count (Simple Offset Strategy). This is set to 0 for the first call." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "recordindex", signatures = new string[] { "@recordindex" }, description = "Returns the current job's next record index (Simple Offset Strategy). This is set to 1 for the first call, and recordcount+1 on next calls." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "rundate", signatures = new string[] { "@rundate" }, description = "Returns the current job's execution date/time in the current cultulre." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "sourceexecutionid", signatures = new string[] { "@sourceexecutionid" }, description = "Returns the source job execution id as a long value." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "sourceobject", signatures = new string[] { "@sourceobject" }, description = "Returns the current job's source full object name, if available." });
            _alravioJobSettings.Add(new AlravioFunctionDef() { group = "jobNode", name = "sourceobjectname", signatures = new string[] { "@sourceobjectname" }, description = "Returns the current job's source object name, if available; for files, the file extension is removed." });

            _alravioJobSettings2 = new List<AlravioFunctionDef>();

            _alravioJobSettings2.Add(new AlravioFunctionDef() { group = "jobNode", name = "upsertcolumns", signatures = new string[] { "@upsertcolumns" }, description = "Returns the current job's primary keys used for unique record identification." });
            _alravioJobSettings2.Add(new AlravioFunctionDef() { group = "jobNode", name = "targetobject", signatures = new string[] { "@targetobject" }, description = "Returns the current job's target object name, if available." });
            _alravioJobSettings2.Add(new AlravioFunctionDef() { group = "jobNode", name = "packagefile", signatures = new string[] { "@packagefile" }, description = "Returns the current job's package file, if available." });
            _alravioJobSettings2.Add(new AlravioFunctionDef() { group = "jobNode", name = "status", signatures = new string[] { "@status" }, description = "Returns the current job's execution id execution status (success, failure)." });
            _alravioJobSettings2.Add(new AlravioFunctionDef() { group = "jobNode", name = "totalwrite", signatures = new string[] { "@totalwrite" }, description = "Returns the current job's total number of written records or a pointer to the number of records processed so far." });
            _alravioJobSettings2.Add(new AlravioFunctionDef() { group = "jobNode", name = "startindex", signatures = new string[] { "@startindex" }, description = "Returns the current job's execution next paging index when the written value is a pointer." });
            
        }

        /// <summary>
        /// Looks the root up by the key set in the designer. If the root is absent, the lookup
        /// gives null, and RefreshFunctionsUI dereferences it directly.
        /// </summary>
        public TreeNode RootFunctionsNode
        {
            get
            {
                return (treeViewFunctions.Nodes["rootFunctionNode"]);
            }
        }

        /// <summary>
        /// Returns null while the root is detached. RefreshFunctionsUI restores it before any use,
        /// so its later lookups find it.
        /// </summary>
        public TreeNode RootJobInfoNode
        {
            get
            {
                return (treeViewFunctions.Nodes["rootJobNode"]);
            }
        }

        /// <summary>
        /// Checks ContainsKey first and returns null explicitly when the root has been removed or
        /// detached, so callers must test for null.
        /// </summary>
        public TreeNode RootSchemaNode
        {
            get
            {
                if (treeViewFunctions.Nodes.ContainsKey("rootSchemaNode"))
                    return (treeViewFunctions.Nodes["rootSchemaNode"]);

                return null;
            }
        }

        /// <summary>
        /// Returns null while the parameters root is detached by a refresh or removed by
        /// RemoveDynamicParametersNode.
        /// </summary>
        public TreeNode RootDynamicParametersNode
        {
            get
            {
                if (treeViewFunctions.Nodes.ContainsKey("rootParametersNode"))
                    return (treeViewFunctions.Nodes["rootParametersNode"]);

                return null;
            }
        }
        
        /// <summary>
        /// Restores any detached roots, empties every group node, then refills the schema,
        /// parameters, function and job nodes from the stored arrays and lists. Because everything
        /// is cleared before it is added, calling this repeatedly gives the same tree. Restoring
        /// has to come first, because the clears below dereference the roots.
        /// </summary>
        public void RefreshFunctionsUI(RuntimeDisplayOptions runtimeOptions)
        {
            // Any exception, including one caused by a missing root, stops the refresh and leaves
            // the tree partly built.
            try
            {
                // Roots detached by an earlier refresh are put back first, in reverse order of
                // removal, so their former positions are restored.
                if (_detachedJobNode != null)
                {
                    // Math.Min clamps the index to the current node count. Example: with the roots
                    // at 0 to 3, a refresh with no parameters and None records parameters at 3,
                    // then the job root at 1, leaving two roots. The next refresh inserts the job
                    // root at Min(1,2)=1 and parameters at Min(3,3)=3, which restores the original
                    // order.
                    treeViewFunctions.Nodes.Insert(Math.Min(_detachedJobIndex, treeViewFunctions.Nodes.Count), _detachedJobNode);
                    _detachedJobNode = null;
                }
                if (_detachedParametersNode != null)
                {
                    treeViewFunctions.Nodes.Insert(Math.Min(_detachedParametersIndex, treeViewFunctions.Nodes.Count), _detachedParametersNode);
                    _detachedParametersNode = null;
                }

                // Requires both roots to still be in the tree. After either one has been removed
                // by a caller, this line or the next throws, and the catch ends the refresh before
                // anything is reloaded.
                RootSchemaNode.Nodes.Clear();
                RootDynamicParametersNode.Nodes.Clear();

                // Group nodes are found by the Name keys given to the child nodes in the designer,
                // so renaming a node there breaks these lookups.
                RootFunctionsNode.Nodes["dataNode"].Nodes.Clear();
                RootFunctionsNode.Nodes["dateNode"].Nodes.Clear();
                RootFunctionsNode.Nodes["stringNode"].Nodes.Clear();
                RootFunctionsNode.Nodes["urlNode"].Nodes.Clear();
                RootFunctionsNode.Nodes["otherNode"].Nodes.Clear();

                RootJobInfoNode.Nodes["runtimeNode"].Nodes.Clear();
                RootJobInfoNode.Nodes["jobNode"].Nodes.Clear();

                // Shown for null or empty columns. LoadSchemaNode only ever hides it, so its
                // visibility after a refresh depends on this line.
                labelNoSchema.Visible = _columns == null || _columns.Length == 0;

                // Uses the same loader as RefreshSchemaNode, so both paths build identical schema
                // leaves.
                LoadSchemaNode();

                // A parameter named Region gives the leaf Region with the signature
                // {{@param.Region}}.
                if (_parameters != null && _parameters.Length > 0)
                {
                    foreach (var param in _parameters)
                    {
                        TreeNode tn = RootDynamicParametersNode.Nodes.Add(param.ColumnName);
                        tn.Tag = new AlravioFunctionDef()
                        {
                            group = "param",
                            name = param.ColumnName,
                            signatures = new string[] { "{{@param." + param.ColumnName + "}}" },
                            description = "Returns the value of the Dynamic Parameter '" + param.ColumnName + "'."
                        };
                    }

                   
                }
                else
                {
                    // With no parameters the whole root is detached rather than left empty. A
                    // later call puts it back before reloading.
                    _detachedParametersIndex = RootDynamicParametersNode.Index;
                    _detachedParametersNode = RootDynamicParametersNode;
                    // Called last, after the index and reference are saved, because once the root
                    // is removed the property returns null.
                    RootDynamicParametersNode.Remove();
                }

                // The function leaves are created fresh on each refresh, all sharing the
                // AlravioFunctionDef objects currently in the list, so a reload by
                // LoadAlravioFunctions shows only after another refresh.
                foreach (var alravioFunction in _alravioFunctions)
                {
                    if (RootFunctionsNode.Nodes.ContainsKey(alravioFunction.group))
                    {
                        TreeNode tn = RootFunctionsNode.Nodes[alravioFunction.group].Nodes.Add(alravioFunction.name);
                        tn.Tag = alravioFunction;
                    }
                }

                // Any value other than None fills the job root. Its group nodes were emptied
                // above, so the entries are not duplicated.
                if (runtimeOptions != RuntimeDisplayOptions.None)
                {
                    foreach (var jobInfo in _alravioRuntimeTokens)
                    {
                        if (RootJobInfoNode.Nodes.ContainsKey(jobInfo.group))
                        {
                            TreeNode tn = RootJobInfoNode.Nodes[jobInfo.group].Nodes.Add(jobInfo.name);
                            tn.Tag = jobInfo;
                        }
                    }

                    // Job settings go into the jobNode child after the runtime tokens have been
                    // added to runtimeNode.
                    foreach (var jobinfo in _alravioJobSettings)
                    {
                        if (RootJobInfoNode.Nodes.ContainsKey(jobinfo.group))
                        {
                            TreeNode tn = RootJobInfoNode.Nodes[jobinfo.group].Nodes.Add(jobinfo.name);
                            tn.Tag = jobinfo;
                        }
                    }

                    if (runtimeOptions != RuntimeDisplayOptions.Full)
                    {
                        foreach (var jobinfo in _alravioJobSettings2)
                        {
                            if (RootJobInfoNode.Nodes.ContainsKey(jobinfo.group))
                            {
                                TreeNode tn = RootJobInfoNode.Nodes[jobinfo.group].Nodes.Add(jobinfo.name);
                                tn.Tag = jobinfo;
                            }
                        }
                    }
                }
                else
                {
                    // The job root is detached. A later refresh puts it back before reloading.
                    _detachedJobIndex = RootJobInfoNode.Index;
                    _detachedJobNode = RootJobInfoNode;
                    // After this line, RootJobInfoNode returns null, so the index and reference
                    // must already be saved.
                    RootJobInfoNode.Remove();
                }
            }
            catch
            {
            }
        }

        // no selection, or group selection is considered null
        AlravioFunctionDef SelectedAlravioFunction
        {
            get
            {
                try
                {
                    // Top-level roots have no Parent and are excluded here. Group nodes have a
                    // Parent but a null Tag, so the cast also yields null for them.
                    if (treeViewFunctions.SelectedNode != null && treeViewFunctions.SelectedNode.Parent != null)
                    {
                        // A Tag of another type throws InvalidCastException, which the catch turns
                        // into a null result.
                        var alravioFunction = (AlravioFunctionDef)treeViewFunctions.SelectedNode.Tag;

                        return alravioFunction;
                    }
                }
                catch
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Fills the description box with the description, a blank line, a Signatures heading,
        /// another blank line, then each signature on its own line. When the selection is a root or
        /// group node, the earlier text stays, and treeViewFunctions_MouseClick clears it.
        /// </summary>
        private void treeViewFunctions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                AlravioFunctionDef fx = SelectedAlravioFunction;

                if (fx != null)
                {
                    // This assignment replaces any earlier text, and the following += lines append
                    // to it.
                    textBoxDescr.Text = fx.description;

                    textBoxDescr.Text += Environment.NewLine + Environment.NewLine;

                    textBoxDescr.Text += "Signatures:" + Environment.NewLine + Environment.NewLine;

                    foreach (var sig in fx.signatures)
                    {
                        textBoxDescr.Text += sig + Environment.NewLine;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the description box when nothing is selected or the selection is a root or group
        /// node, which have no entry to describe.
        /// </summary>
        private void treeViewFunctions_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (SelectedAlravioFunction == null)
                    textBoxDescr.Text = "";
            }
            catch
            {
            }
        }

        /// <summary>
        /// For the decrement leaf this passes #decrement(), and for a schema column City it passes
        /// {{City}}.
        /// </summary>
        private void treeViewFunctions_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (SelectedAlravioFunction != null && OnExpressionSelected != null)
                {
                    // Only the first signature is passed. An entry with an empty signatures array
                    // throws here, and the catch swallows the exception.
                    OnExpressionSelected(SelectedAlravioFunction.signatures[0]);
                }
            }
            catch
            {
            }
        }

       
    }
}
