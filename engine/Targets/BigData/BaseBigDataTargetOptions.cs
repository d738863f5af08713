/*
 * Groups the settings of a big-data target as plain read/write auto-properties with no logic of
 * their own. Every value keeps its C# default until a caller assigns it: null for strings, the
 * array and the dictionary, false for flags and 0 for integers.
 */
using ZALBEFEN.DataSync;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.BigData
{
    public class BaseBigDataTargetOptions
    {
        public string SystemType
        {
            get;
            set;
        }
        public string SystemTypeDisplay
        {
            get;
            set;
        }
        /// <summary>
        /// Held as an array, so each invalid character is its own element. It stays null, not
        /// empty, until it is assigned.
        /// </summary>
        public char[] InvalidTargetFieldChars
        {
            get;
            set;
        }
        public bool CreateTableIfNeeded
        {
            get;
            set;
        }
        public bool CreateDatabaseIfNeeded
        {
            get;
            set;
        }
        public string SelectedColumns
        {
            get;
            set;
        }
        /// <summary>
        /// Null until assigned rather than an empty dictionary, so any lookup first needs a null
        /// check.
        /// </summary>
        public Dictionary<string,string> ColumnsMapping
        {
            get;
            set;
        }
        /// <summary>
        /// A plain int with no range check, so the setter accepts any value.
        /// </summary>
        public int TargetWriteOptions
        {
            get;
            set;
        }
        public bool UsesKeyField
        {
            get;
            set;
        }
        public string SourceColumnIdField
        {
            get;
            set;
        }
        /// <summary>
        /// Also a plain int; no mapping to named options is enforced here.
        /// </summary>
        public int ColumnIdFieldOption
        {
            get;
            set;
        }
        public string DocumentTemplate
        {
            get;
            set;
        }
        public string KeyFieldName
        {
            get;
            set;
        }
        public string RequiredKeyField
        {
            get;
            set;
        }
        public bool RequiresKeyFieldAsString
        {
            get;
            set;
        }
        public string DisplayKeyField
        {
            get;
            set;
        }
        public string Project
        {
            get;
            set;
        }
        public string Container
        {
            get;
            set;
        }
        public string Table
        {
            get;
            set;
        }
        public string DisplayProjectName
        {
            get;
            set;
        }
        public string DisplayContainerName
        {
            get;
            set;
        }
        public string DisplayTableName
        {
            get;
            set;
        }
        public bool UsesCustomDocumentTemplate
        {
            get;
            set;
        }
    }    
}
