/*
 * Writes a DataTable as a delimited or fixed-width text file. Write calls Serialize, which turns
 * the header and each row into a line with BuildCSVLine, appends them to a temporary file and
 * returns that file's path. Write then copies the temporary file over the target and deletes the
 * temporary copy. Options come from the CSVTargetFile built in the constructor, with tab-delimited
 * defaults and a header row when none were configured. Serialize must set FieldCount before any
 * line is built, because BuildCSVLine emits exactly that many fields in delimited mode.
 */
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File.CSV
{
    public class CSVFlatFileWriter : BaseFileWriter, ITargetFileWriter
    {
        public CSVFlatFileWriter(string connectionString,
                           ITargetFileOperation optionsData,
                           CancellationToken token = new CancellationToken(),
                           int numberOfParallelDownloads = 4) : base(connectionString, token, numberOfParallelDownloads)
        {
            // Wrapping the operation data in a CSVTargetFile parses its extended options into
            // CSVOptions once, for every later Serialize call.
            _targetFile = new CSVTargetFile(optionsData);
        }

        public override void CreateEmptyLocalFile(string tmpFileName, DataTable table)
        {
            // The empty file gets no header row, even when the options ask for one.
            System.IO.File.WriteAllText(tmpFileName, "");
        }

        public override void Write(DataTable table, string fileName)
        {
            string tmpFile = Serialize(table, _targetFile);
            // Copy overwrites any existing file at fileName.
            System.IO.File.Copy(tmpFile, fileName, true);

            try
            {
                // A failed delete of the temporary file is ignored, so the write still completes.
                System.IO.File.Delete(tmpFile);
            }
            catch 
            { 
                
            }
        }

        public static string Serialize(DataTable table, ITargetFileOperation operation, string tmpFile=null)
        {
            // Without a path, a fresh unique name under the system temp folder is used, e.g.
            // "<temp>/<guid>.tmp"; a given path is appended to, not replaced.
            if(string.IsNullOrEmpty(tmpFile))
            {
                tmpFile = Path.GetTempPath();
                tmpFile = tmpFile + Guid.NewGuid().ToString() + ".tmp";
            }

            // The operation must be a CSVTargetFile; any other type makes this cast throw
            // InvalidCastException.
            var options = ((CSVTargetFile)operation).CSVOptions;

            if(options == null)
            {
                // use defaults
                options = new CSVFlatFileParser.CSVOptions();
                options.FieldCount = 0; // dynamic/all columns
                options.FieldWidths = "";
                options.QuotedIdentifier = false;
                options.ColumnDelimiters = "\t";
                options.FlattenText = false;
                options.HasHeaderRow = true;
                options.TrimWhitespace = false;
                options.DateTimeFormat = "o";
            }

            List<string> dataRows = new List<string>();

            var newTable = new DataTable();

            // Should use given options to export the records the same way
            List<string> columnsExpected = new List<string>();
            // FieldCount is overwritten on the options object itself, which is the one held by the
            // target file, so every header and data line carries exactly one field per table
            // column.
            options.FieldCount = table.Columns.Count;

            for (int x = 0; x < table.Columns.Count; x++)
            {
                newTable.Columns.Add(table.Columns[x].ColumnName, table.Columns[x].GetType());
                columnsExpected.Add(table.Columns[x].ColumnName);
            }

            // Add header
            if (options.HasHeaderRow)
            {
                // The header is built from the column names with the same quoting and delimiter
                // rules as the data lines.
                string line = BuildCSVLine(options, columnsExpected.ToArray());

                dataRows.Add(line);
            }

            // Add rows
            long rowIndex = 0;
            
            foreach (DataRow row in table.Rows)
            {
                rowIndex++;

                var nextRow = row.ItemArray;
                object[] items = new object[options.FieldCount];

                for (int i = 0; i < options.FieldCount; i++)
                {
                    // handle dates passed through
                    if (nextRow[i] == null)
                        items[i] = "";
                    else
                    {
                        // DateTime values use DateTimeFormat, or the round-trip "o" format when it
                        // is empty. Byte arrays become uppercase hex without separators, e.g.
                        // {0x0A, 0xFF} gives "0AFF". Other values use ToString, so DBNull becomes
                        // an empty string, and are trimmed when TrimWhitespace is set.
                        if(nextRow[i] is DateTime)
                        {
                            items[i] = ((DateTime)nextRow[i]).ToString(string.IsNullOrEmpty(options.DateTimeFormat) ? "o" : options.DateTimeFormat); 
                        }
                        else if (nextRow[i] is byte[])
                        {
                            items[i] = BitConverter.ToString((byte[])nextRow[i]).Replace("-", "");
                        }                        
                        else
                        {
                            items[i] = nextRow[i].ToString();
                            if (options.TrimWhitespace)
                                items[i] = items[i].ToString().Trim();
                        }
                    }
                }

                string line = BuildCSVLine(options, items);

                dataRows.Add(line);

                // Lines are flushed every 1000 entries to keep memory bounded; the header counts
                // as an entry. For example, a header plus 2500 rows is written as 1000, 1000 and
                // then 501 lines after the loop.
                if(dataRows.Count == 1000)
                {
                    System.IO.File.AppendAllLines(tmpFile, dataRows);
                    dataRows.Clear();
                }
            }

            if (dataRows.Count > 0)
                System.IO.File.AppendAllLines(tmpFile, dataRows, Encoding.UTF8);

            return tmpFile; 
        }

        /// <summary>
        /// Turns one row of values into a single line. The line is delimited when Positions is null
        /// or empty and fixed-width otherwise. In delimited mode data must hold at least FieldCount
        /// entries.
        /// </summary>
        public static string BuildCSVLine(CSVFlatFileParser.CSVOptions options, object[] data)
        {
            StringBuilder sb = new StringBuilder("");

            bool quotedIdentifier = options.QuotedIdentifier;

            if (options.Positions == null || options.Positions.Length == 0)
            {
                // delimiters
                StringBuilder sb2 = new StringBuilder();

                for (int i = 0; i <= options.FieldCount - 1; i++)
                {
                    string d = data[i].ToString();

                    if (options.FlattenText)
                        d = d.Replace("\r\n", " ");

                    if (options.TrimWhitespace)
                        d = d.Trim();

                    // A field is quoted when QuotedIdentifier is set or when its text contains the
                    // delimiter; quotes inside it are then doubled, so a"b becomes "a""b".
                    bool surroundWithQuote = quotedIdentifier || d.Contains(options.ColumnDelimiters);

                    if (surroundWithQuote)
                        sb.Append("\"");

                    sb2.Clear();

                    if (i < data.Length)
                        sb2.Append(d);

                    if (surroundWithQuote)
                        sb2 = sb2.Replace("\"", "\"\"");

                    sb.Append(sb2);

                    if (surroundWithQuote)
                        sb.Append("\"");

                    if (i < options.FieldCount - 1)
                    {
                        // A literal backslash-t, as it may arrive from configuration text, is
                        // written as a real tab character; no delimiter follows the last field.
                        if (options.ColumnDelimiters == "\\t")
                            sb.Append("\t"); // Convert to tab
                        else
                            sb.Append(options.ColumnDelimiters);
                    }
                }
            }
            else
            {

                int x = 0;
                // fixed width
                StringBuilder fixedLine = new StringBuilder();
                // Each entry of Positions is the width of one field. The x-th width applies to the
                // x-th value, and widths beyond the data produce blank, space-padded fields.
                foreach (int i in options.Positions)
                {
                    x = x + 1;
                    bool surroundWithQuote = quotedIdentifier;

                    if (x <= data.Length)
                    {
                        sb = new StringBuilder(data[x - 1].ToString());

                        string d = sb.ToString();

                        if (options.FlattenText)
                            d = d.Replace("\r\n", " ");

                        sb = new StringBuilder(d);
                        surroundWithQuote = quotedIdentifier || d.Contains(options.ColumnDelimiters);
                    }
                    else
                        sb = new StringBuilder();

                    if (surroundWithQuote)
                    {
                        sb = sb.Insert(0, "\"");
                        sb.Append("\"");
                    }

                    // Longer text is cut to the width, keeping room for the closing quote when
                    // quoted; shorter text is padded with spaces. With width 5, "abcdefg" gives
                    // "abcde", "ab" gives "ab   ", and the quoted "abcdefg" gives "abc" wrapped in
                    // quotes.
                    if (i < sb.Length)
                    {
                        sb.Length = i - (surroundWithQuote ? 1 : 0);

                        if (surroundWithQuote)
                            sb.Append("\"");
                    }
                    else if (i > sb.Length)
                    {
                        sb.Append("".PadRight(i - sb.Length));
                    }

                    fixedLine.Append(sb);
                }

                // The fixed-width fields are joined with no separator and become the returned
                // line.
                sb = fixedLine;
            }

            return sb.ToString();
        }
    }
}
