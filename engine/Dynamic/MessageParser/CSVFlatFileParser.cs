/*
 * Reads delimited or fixed-width flat text into DataTables with TextFieldParser. AutoDetectOptions
 * tries candidate separators, guesses whether the first row is a header, and produces the
 * CSVOptions that GetParser turns into parser settings. Parse samples the rows to infer a name and
 * a type for each column. ToDataTable builds the schema from these and fills rows, widening a
 * column to string when a value fails to convert. Options is auto-detected on the first
 * ToDataTable call and then reused by later calls on the same instance.
 */
using System;
using System.Data;
using Microsoft.VisualBasic.FileIO;
using ZALBEFEN.Utilities.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.IO;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
	public class CSVFlatFileParser : IMessageParser
	{
		public event ExecutionDebugOutputDelegate OnOutput;

		public string Message { get; private set; }

		public string RootPath { get; private set; }

		public MessageContentType MessageType { get; private set; }

		public CSVFlatFileParser(string message)
		{
			Message = message;
			RootPath = null;
			MessageType = MessageContentType.FlatFile;
		}

		public CSVFlatFileParser(string message, string rootPath)
		{
			Message = message;
			RootPath = rootPath;
			MessageType = MessageContentType.FlatFile;
		}


		/// <summary>
		/// These settings are read by GetParser. A non-empty FieldWidths switches the parser to
		/// fixed width and overrides ColumnDelimiters.
		/// </summary>
		public class CSVOptions
		{
			public CSVOptions() { }

			public int FieldCount { get; set; }

			public bool QuotedIdentifier { get; set; }

			public string FieldWidths { get; set; }

			public int[] Positions
			{
				// The comma-separated widths are parsed, so "3, 5" gives [3, 5]. The result is
				// null when FieldWidths is null or empty.
				get => !string.IsNullOrEmpty(FieldWidths) ? (from p in (FieldWidths??"").Split(',') select int.Parse(p.Trim())).ToArray() : null;
			}

			public string[] CommentTokens { get; set; }

			public string ColumnDelimiters { get; set; }

			public bool FlattenText { get; set; }

			public bool HasHeaderRow { get; set; }

			public bool TrimWhitespace { get; set; }

			public string DateTimeFormat { get; set; }

		}

		public CSVOptions Options { get; set; }

		/// <summary>
		/// New objects are built on every read, so AutoDetectOptions can set HasHeaderRow on one
		/// without touching later calls. Order matters: the first separator that occurs in the
		/// content and reads without error wins, with tab first and space last.
		/// </summary>
		public static CSVOptions[] DefaultOptionsToTry
		{
			get
			{
				List<CSVOptions> list = new List<CSVOptions>();

				string[] seps = { "\t", ",", ";", "|", " " };

				foreach (string sep in seps)
				{
					CSVOptions co = new CSVOptions() { ColumnDelimiters = sep, QuotedIdentifier = true };

					list.Add(co);
				}

				return list.ToArray();
			}
		}

		/// <summary>
		/// Returns the first candidate whose separator occurs in the content and whose first record
		/// reads without an exception. If no separator occurs, it returns the first candidate that
		/// read without error, and null if none did. For "a,b\n1,2", tab is not found and is kept
		/// as the fallback; comma occurs twice and the header cells "a" and "b" parse as nothing,
		/// so comma is returned with HasHeaderRow true.
		/// </summary>
		internal static CSVOptions AutoDetectOptions(string content)
		{
			List<CSVOptions> optionsToTry = new List<CSVOptions>();

			optionsToTry.AddRange(DefaultOptionsToTry);

			CSVOptions fallback = null;

			foreach (CSVOptions options in optionsToTry)
			{
				TextFieldParser tfp = GetParser(content, options);

				try
				{
					string restOfStream = tfp.PeekChars(int.MaxValue);

					// This counts separator characters across the whole text, not per line, so it
					// is only a rough measure of quoting density.
					int maxFields = restOfStream.Count(p => p == options.ColumnDelimiters[0]);

					// try reading the header row
					string[] headers = tfp.ReadFields();

					bool hasHeaders = true;

					// A row counts as data when any unquoted cell parses as a decimal, GUID, date
					// or boolean. For example, "1,2" means there is no header.
					if (restOfStream.Count(p => p == '"') < maxFields * 2) // fewer quotes than columns: values are unquoted, so inspect the first row
					{
						foreach (string s in headers)
						{
							if (!s.StartsWith("\"")) // not text qualified
							{
								if (decimal.TryParse(s, out _)) // is it a number?
								{
									hasHeaders = false;
									break;
								}

								if (System.Guid.TryParse(s, out _))
								{
									hasHeaders = false;
									break;
								}

								if (DateTime.TryParse(s, out _))
								{
									hasHeaders = false;
									break;
								}

								if (bool.TryParse(s, out _))
								{
									hasHeaders = false;
									break;
								}
							}
						}
					}
					else hasHeaders = true; // assume header row and let  user skip it if wrong

					options.HasHeaderRow = hasHeaders;

					// A separator that never appears can still read one whole line as a single
					// field. It is therefore kept only as a fallback rather than accepted.
					if (maxFields == 0)
					{
						fallback = fallback ?? options;
						continue;
					}

					return options;
				}
				catch { }
			}

			return fallback;
		}


		/// <summary>
		/// Returns null when no options are given and auto-detection finds none. AutoDetectOptions
		/// always passes explicit options, so the two methods do not recurse into each other.
		/// </summary>
		internal static TextFieldParser GetParser(string content, CSVOptions options = null)
		{
			MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content));

			TextFieldParser ret = new TextFieldParser(stream, Encoding.UTF8, true);

			options = options ?? AutoDetectOptions(content);

			if (options != null)
			{
				ret.HasFieldsEnclosedInQuotes = options.QuotedIdentifier;
				if (options.CommentTokens != null) ret.CommentTokens = options.CommentTokens;

				if (!string.IsNullOrEmpty(options.FieldWidths))
				{
					ret.FieldWidths = Array.ConvertAll(options.FieldWidths.Split(','), s => int.Parse(s));
					ret.TextFieldType = FieldType.FixedWidth;
				}
				else
				{
					ret.TextFieldType = FieldType.Delimited;

					// An empty delimiter defaults to tab. A literal backslash-t sequence in the
					// options is also turned into a real tab character.
					if (options.ColumnDelimiters == "")
						ret.Delimiters = new string[] { "\t" };
					else
						ret.Delimiters = new string[] { options.ColumnDelimiters.Replace("\\t", "\t") };
				}

				ret.TrimWhiteSpace = options.TrimWhitespace;
			}
			else return null;

			return ret;
		}


		/// <summary>
		/// Content counts as flat text when its first record reads without an exception. A null
		/// parser makes ReadFields throw inside the try block, which also gives false.
		/// </summary>
		public static bool IsFlatFile(string content, CSVOptions options = null)
		{
			bool isCSV = false;

			using (TextFieldParser tfp = GetParser(content, options))
			{
				try
				{
					string[] currentLine = tfp.ReadFields();
					isCSV = true;
				}
				catch
				{
					isCSV = false;
				}
			}

			return isCSV;
		}


		public DataTable BuildDataTableSchema(string message, string rootPath, string msgContentColumn = null, string schemaDef = null)
		{
			MessageColumnDefinition[] defs = Parse(message, Options);
			DataTable ret = null;

			if (defs != null)
			{
				ret = new DataTable();

				foreach (MessageColumnDefinition def in defs)
				{
					DataColumn dc = new DataColumn(def.columnName, def.DataType);
					ret.Columns.Add(dc);
				}
			}

			return ret;
		}

		public DataTable AsDataTableSchema
		{
			get { return this.BuildDataTableSchema(this.Message, this.RootPath); }
		}

		/// <summary>
		/// Flat text has no document objects to select with a path (DataFilter skips FlatFile content).
		/// </summary>
		public object GetObjectsForDocument(string content, string rootPath)
		{
			throw new NotSupportedException("A flat file has no document objects to query.");
		}

		public DataTable ToDataTable(string content, string rootPath, int maxRows = -1, string msgContentColumn = null, string schemaDef = null)
		{
			// Options is detected only if nothing was set before, so an instance keeps the first
			// document's settings for every later call.
			Options = Options ?? AutoDetectOptions(content);
			DataTable dt = BuildDataTableSchema(content, null);

			if (dt != null)
			{
				using (TextFieldParser tfp = GetParser(content, Options))
				{
					int maxOutColumns = dt.Columns.Count;
					while (!tfp.EndOfData)
					{
						string[] fields = tfp.ReadFields();

						// After the first record has been read, LineNumber is 2, so this drops
						// only that header record.
						if (tfp.LineNumber == 2 && Options != null && Options.HasHeaderRow)
						{
							// column names already came from the header row
							continue;
						}


						DataRow dr = dt.NewRow();

						bool refill;
						// The row is cleared and refilled whenever a column had to be widened to
						// string. This is needed because values already stored for that column
						// were converted with the old type.
						do
						{
							refill = false;

							for (int f = 0; f < maxOutColumns; f++)
								dr[f] = DBNull.Value;

							for (int f = 0; f < fields.Length; f++)
							{
								object val = null;
								try
								{
									string sv = fields[f];
									if (sv.StartsWith("\"") && sv.EndsWith("\"") && sv.Length > 1) sv = sv.Substring(1, sv.Length - 2);

									// Fields beyond the schema get new string columns named col
									// plus the index. If that name already exists, a suffix is
									// added, so field 3 becomes "col3_1" when "col3" exists.
									if (f >= dt.Columns.Count)
									{
										string nextCol = "col" + f.ToString();
										int colSuffix = 1;

										while (dt.Columns.Contains(nextCol)) nextCol = "col" + f.ToString() + "_" + (colSuffix++).ToString();

										dt.Columns.Add(nextCol);
									}

									val = Convert.ChangeType(sv, dt.Columns[f].DataType);
								}
								catch
								{
									// Only non-string columns are widened. A failed conversion on
									// a column that is already string leaves the cell as DBNull.
									if (dt.Columns[f].DataType != typeof(string))
									{
										if (dt.ConvertColumnToDataType<string>(dt.Columns[f].ColumnName, true))
										{
											refill = true;
											break;
										}
									}
								}

								if (val != null) dr[f] = val;
							}
						} while (refill);

						dt.Rows.Add(dr);

						if (maxRows > 0 && dt.Rows.Count == maxRows)
						{
							break;
						}
					}
				}
			}

			return dt;
		}

		public MessageColumnDefinition[] Parse(string message, object options)
		{
			MessageColumnDefinition[] ret = null;
			List<MessageColumnDefinition> outv = new List<MessageColumnDefinition>();

			// Without a header row, the first record is kept as data, and the header cells become
			// names only when HasHeaderRow is set.
			options = options ?? AutoDetectOptions(message);

			List<string[]> lines = new List<string[]>();

			// get first row
			using (TextFieldParser tfp = GetParser(message, (CSVOptions)options))
			{
				string[] fields = tfp.ReadFields();

				bool hasHeaderRow = options != null && ((CSVOptions)options).HasHeaderRow;

				if (lines.Count() == 0)
				{
					if (!hasHeaderRow) lines.Add(fields);

					// At most 9,999 further records are sampled for type inference, however long
					// the content is.
					int attemptCount = 0;
					while (!tfp.EndOfData && ++attemptCount < 10000) lines.Add(tfp.ReadFields()); // sample data to try and work out types
				}


				string mask = "col";
				int ndx = -1;
				foreach (string colname in fields)
				{
					ndx++;
					MessageColumnDefinition col = new MessageColumnDefinition();
					// Column count and names come from the first record only. Columns that appear
					// first in later rows are added by ToDataTable as text.
					col.columnName = hasHeaderRow ? colname : (mask + ndx.ToString());

					if (col.columnName.StartsWith("\"") && col.columnName.EndsWith("\"")) col.columnName = col.columnName.Substring(1, col.columnName.Length - 2);

					Type lastType = typeof(string);
					Type nextType = typeof(string);


					foreach (string[] line in lines)
					{
						string datum = ndx < line.Length ? line[ndx] : null;
						if (datum != null && datum.StartsWith("\"") && datum.EndsWith("\"")) datum = datum.Substring(1, datum.Length - 2);

						// A row shorter than this column has no value for it and is ignored for
						// type inference.
						if (datum == null)
						{
						}
						else if (StringConverter.Default.TryConvert(datum, out object sv))
						{
							Type type = sv.GetType();
							if (type != typeof(string))
							{
								// When the current type differs from the type seen before, the
								// branches either keep the wider type with continue or adopt the
								// new one. For values 1 then 2.5, int gives way to double; a later
								// 3 then hits continue and double stays. Any pairing not listed
								// makes the column string.
								if (nextType != typeof(string) && type != nextType)
								{
									if (type == typeof(long) && (nextType == typeof(short) || nextType == typeof(int))) { }
									else if (type == typeof(int) && nextType == typeof(short)) { }
									else if (type == typeof(int) && nextType == typeof(long)) { continue; }
									else if (type == typeof(short) && (nextType == typeof(long) || nextType == typeof(int))) { continue; }
									else if (type == typeof(float) && (nextType == typeof(short) || nextType == typeof(int) || nextType == typeof(long))) { }
									else if (type == typeof(double) && (nextType == typeof(short) || nextType == typeof(int) || nextType == typeof(long) || nextType == typeof(float))) { }
									else if (type == typeof(float) && nextType == typeof(double)) { continue; }
									else if (type == typeof(int) || type == typeof(long) || type == typeof(short) && nextType == typeof(double)) { continue; }
									else
									{
										nextType = typeof(string);
										break;
									}

									nextType = type;
								}

								nextType = lastType = type;
							}
							else break;
						}
						else
						{
							// A value the converter cannot handle makes the whole column string,
							// and sampling for it stops.
							nextType = typeof(string);
							break;
						}
					}

					col.DataType = nextType;
					col.path = "";

					outv.Add(col);
				}

				ret = outv.ToArray();
			}

			return ret;
		}

		public MessageColumnDefinition[] Parse(string message, string rootPath)
		{
			// rootPath has no meaning for flat text, so this overload uses the instance's Options.
			return Parse(message, Options);
		}
	}
}
