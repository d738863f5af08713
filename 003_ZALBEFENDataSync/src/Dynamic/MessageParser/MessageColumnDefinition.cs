using System;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
    public class MessageColumnDefinition
    {
        public string path { get; set; }
        public string columnName { get; set; }
        public Type DataType { get; set; }
        /// <summary>
        /// Maps Boolean, Int32 and Int64 to their C# keywords, and any other type to its lowercased
        /// type name. Throws if DataType is null.
        /// </summary>
        public string FriendlyDataType
        {
            get
            {
                switch (this.DataType.Name.ToLower())
                {
                    case "boolean":
                        return "bool";
                    case "int32":
                        return "int";
                    case "int64":
                        return "long";
                    default: return this.DataType.Name.ToLower();
                }
            }
        }

        public string fullPath { get; set; }
        public bool isSubArray { get; set; }
    }
}
