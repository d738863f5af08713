/*
 * Describes one column of a parsed message: where its value is found (path, fullPath), the column
 * name, the CLR type, and whether it lies in a nested array. Parse builds an array of these from a
 * schema written by hand, and ToType turns each type name into a Type. FriendlyDataType gives the
 * lowercase short type name back.
 */
using System;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
    public class MessageColumnDefinition
    {
        public string path { get; set; }
        public string columnName { get; set; }
        public Type DataType { get; set; }
        public string FriendlyDataType
        {
            get
            {
                // DataType must be set before this is read. Int32 gives "int", and DateTime falls
                // through to "datetime".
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

        /// <summary>
        /// Reads a column schema given by hand: a JSON array of definitions (DataType as a type
        /// name), or a list "name:type:path, ..." where type (default string) and path (default
        /// the name) may be left out. Type names may be short ("int", "datetime") or full.
        /// </summary>
        public static MessageColumnDefinition[] Parse(string schemaDef)
        {
            var result = new System.Collections.Generic.List<MessageColumnDefinition>();
            // Null or blank input gives an empty array, not null.
            if (string.IsNullOrWhiteSpace(schemaDef)) return result.ToArray();
            schemaDef = schemaDef.Trim();
            if (schemaDef.StartsWith("["))
            {
                foreach (var item in Newtonsoft.Json.Linq.JArray.Parse(schemaDef))
                {
                    string name = (string)item["columnName"];
                    // A missing path falls back to the column name, and a missing fullPath falls
                    // back to the path.
                    string path = (string)item["path"] ?? name;
                    result.Add(new MessageColumnDefinition() { columnName = name, path = path, fullPath = (string)item["fullPath"] ?? path, DataType = ToType((string)item["DataType"]), isSubArray = (bool?)item["isSubArray"] ?? false });
                }
                return result.ToArray();
            }
            // Entries end at a comma, semicolon or newline, and empty pieces are dropped. For
            // "id:int, name", id becomes an int at path "id" and name becomes a string at path
            // "name".
            foreach (string entry in schemaDef.Split(new[] { ',', ';', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the first three parts are read, so a path that holds a colon is cut at that
                // colon.
                string[] parts = entry.Split(':');
                string name = parts[0].Trim();
                // Entries with a blank name, such as ":int", are skipped.
                if (name.Length == 0) continue;
                string path = parts.Length > 2 && parts[2].Trim().Length > 0 ? parts[2].Trim() : name;
                result.Add(new MessageColumnDefinition() { columnName = name, path = path, fullPath = path, DataType = ToType(parts.Length > 1 ? parts[1].Trim() : null) });
            }
            return result.ToArray();
        }

        private static Type ToType(string name)
        {
            // Null or blank names become string.
            switch ((name ?? "").Trim().ToLower())
            {
                case "": case "string": return typeof(string);
                case "int": case "int32": return typeof(int);
                case "long": case "int64": return typeof(long);
                case "short": case "int16": return typeof(short);
                case "bool": case "boolean": return typeof(bool);
                case "double": return typeof(double);
                case "float": case "single": return typeof(float);
                case "decimal": return typeof(decimal);
                case "datetime": return typeof(DateTime);
                case "datetimeoffset": return typeof(DateTimeOffset);
                case "guid": return typeof(Guid);
            }
            // The lookup is case-insensitive and does not throw. It tries the name as given, then
            // with "System." in front, so "byte" resolves to System.Byte. Unknown names become
            // string.
            return Type.GetType(name, false, true) ?? Type.GetType("System." + name, false, true) ?? typeof(string);
        }
    }
}
