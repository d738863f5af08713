// Stand-in for the Google BigQuery client: the datasets and tables it keeps, one JSON file per table under
// <folder>/<project>/<dataset>/<table>.json, and the SELECT queries it answers over them.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Google.Apis.Bigquery.v2.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.Cloud.BigQuery.V2
{
    internal class StoredTable
    {
        public TableSchema Schema { get; set; }
        public List<JToken[]> Rows { get; set; } = new List<JToken[]>();
    }

    internal class TableStore
    {
        readonly string _root;
        public TableStore(string root) { _root = root; }

        public static GoogleApiException NotFound(string what)
        {
            string msg = "Not found: " + what;
            return new GoogleApiException("bigquery", msg) { Error = new Google.Apis.Requests.RequestError { Code = 404, Message = msg }, HttpStatusCode = HttpStatusCode.NotFound };
        }

        public static GoogleApiException Conflict(string what)
        {
            string msg = "Already Exists: " + what;
            return new GoogleApiException("bigquery", msg) { Error = new Google.Apis.Requests.RequestError { Code = 409, Message = msg }, HttpStatusCode = HttpStatusCode.Conflict };
        }

        public string DatasetPath(string project, string dataset) => Path.Combine(_root, project, dataset);
        string TablePath(string project, string dataset, string table) => Path.Combine(DatasetPath(project, dataset), table + ".json");

        public IEnumerable<string> Datasets(string project)
        {
            string dir = Path.Combine(_root, project);
            return Directory.Exists(dir) ? Directory.GetDirectories(dir).Select(Path.GetFileName).OrderBy(d => d) : Enumerable.Empty<string>();
        }

        public IEnumerable<string> Tables(string project, string dataset) =>
            Directory.GetFiles(DatasetPath(project, dataset), "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(t => t);

        public bool DatasetExists(string project, string dataset) => Directory.Exists(DatasetPath(project, dataset));

        public StoredTable Load(string project, string dataset, string table)
        {
            string path = TablePath(project, dataset, table);
            if (!System.IO.File.Exists(path)) throw NotFound($"Table {project}:{dataset}.{table}");
            return JsonConvert.DeserializeObject<StoredTable>(System.IO.File.ReadAllText(path));
        }

        public void Save(string project, string dataset, string table, StoredTable content)
        {
            if (!DatasetExists(project, dataset)) throw NotFound($"Dataset {project}:{dataset}");
            System.IO.File.WriteAllText(TablePath(project, dataset, table), JsonConvert.SerializeObject(content));
        }

        public bool TableExists(string project, string dataset, string table) => System.IO.File.Exists(TablePath(project, dataset, table));

        /// <summary>The .NET value of a stored cell for a field type, as the client library gives it.</summary>
        public static object ToValue(JToken token, string type)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            switch (type.ToUpperInvariant())
            {
                case "INTEGER": case "INT64": case "INT": case "SMALLINT": case "TINYINT": case "BYTEINT": return token.Value<long>();
                case "FLOAT": case "FLOAT64": return token.Value<double>();
                // NUMERIC and BIGNUMERIC give decimal here, whereas the real client gives
                // BigQueryNumeric and BigQueryBigNumeric.
                case "NUMERIC": case "BIGNUMERIC": case "DECIMAL": return token.Value<decimal>();
                case "BOOL": case "BOOLEAN": return token.Value<bool>();
                case "TIMESTAMP": case "DATETIME": case "DATE": return token.ToObject<DateTime>();
                case "BYTES": return Convert.FromBase64String(token.Value<string>());
                // TIME comes back as a string here, whereas the real client gives a TimeSpan.
                default: return token.ToString();
            }
        }

        public static Type ClrType(string type)
        {
            switch (type.ToUpperInvariant())
            {
                case "INTEGER": case "INT64": case "INT": case "SMALLINT": case "TINYINT": case "BYTEINT": return typeof(long);
                case "FLOAT": case "FLOAT64": return typeof(double);
                case "NUMERIC": case "BIGNUMERIC": case "DECIMAL": return typeof(decimal);
                case "BOOL": case "BOOLEAN": return typeof(bool);
                case "TIMESTAMP": case "DATETIME": case "DATE": return typeof(DateTime);
                case "BYTES": return typeof(byte[]);
                default: return typeof(string);
            }
        }

        static readonly Regex Select = new Regex(@"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+`?(?<table>[\w\-\.]+)`?(?:\s+WHERE\s+(?<where>.+?))?(?:\s+ORDER\s+BY\s+(?<order>.+?))?(?:\s+LIMIT\s+(?<limit>\d+))?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>Runs SELECT cols|* FROM [project.]dataset.table [WHERE ...] [ORDER BY ...] [LIMIT n]; the
        /// WHERE and ORDER BY parts are evaluated as DataTable expressions.</summary>
        public (TableSchema Schema, List<object[]> Rows) Query(string defaultProject, string sql)
        {
            Match m = Select.Match(sql ?? "");
            if (!m.Success) throw new NotSupportedException("The BigQuery stand-in answers SELECT ... FROM dataset.table [WHERE] [ORDER BY] [LIMIT] only.");
            string[] parts = m.Groups["table"].Value.Split('.');
            if (parts.Length < 2 || parts.Length > 3) throw NotFound("Table " + m.Groups["table"].Value);
            string project = parts.Length == 3 ? parts[0] : defaultProject;
            StoredTable stored = Load(project, parts[parts.Length - 2], parts[parts.Length - 1]);

            var table = new DataTable();
            foreach (var f in stored.Schema.Fields) table.Columns.Add(f.Name, ClrType(f.Type));
            foreach (var row in stored.Rows)
                table.Rows.Add(stored.Schema.Fields.Select((f, i) => ToValue(row[i], f.Type) ?? DBNull.Value).ToArray());

            DataRow[] selected = table.Select(m.Groups["where"].Success ? m.Groups["where"].Value : null, m.Groups["order"].Success ? m.Groups["order"].Value : null);
            IEnumerable<DataRow> rows = selected;
            if (m.Groups["limit"].Success) rows = rows.Take(int.Parse(m.Groups["limit"].Value));

            string cols = m.Groups["cols"].Value.Trim();
            // An unknown column throws ArgumentException here, whereas the real service fails the
            // query with a GoogleApiException.
            List<TableFieldSchema> fields = cols == "*" ? stored.Schema.Fields.ToList()
                : cols.Split(',').Select(c => c.Trim().Trim('`')).Select(c => stored.Schema.Fields.FirstOrDefault(f => string.Equals(f.Name, c, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Unrecognized name: " + c)).ToList();
            return (new TableSchema { Fields = fields }, rows.Select(r => fields.Select(f => r[f.Name] == DBNull.Value ? null : r[f.Name]).ToArray()).ToList());
        }
    }
}
