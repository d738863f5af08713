/*
 * Turns a table whose rows hold message text into one merged table of parsed content. Each row's
 * text from the chosen column, looked up by name or by index, goes to the parser that
 * MessageParserManager picks for it. When the first row of several is not recognised, the text of
 * all rows is joined and parsed once at the last row. Each parsed table is merged into the result
 * until maxRows is reached. LastDocument and ColumnConcatenationHeuristic are reset on every call
 * and describe only the latest run.
 */
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using ZALBEFEN.Utilities.Data;
using System.CodeDom;
using System.Data;

namespace ZALBEFEN.DataSync.Dynamic.DataColumnParser
{
	public class DataColumnParser
	{
		public event ExecutionDebugOutputDelegate OnOutput;

		public string LastDocument { get; private set; }

		public string LastErrorMessage { get; private set; }

		public bool ColumnConcatenationHeuristic { get; private set; }

		public DataColumnParser() { }


		public DataTable ToDataTable(DataTable sourceTable, object sourceColumn, string rootPath = null, int maxRows = -1, string msgContentColumn = null, string msgColumnSchema = null)
		{
			DataTable outTable = new DataTable();
			LastDocument = "";
			LastErrorMessage = "";

			ColumnConcatenationHeuristic = false;

			if (sourceTable != null)
			{
				int ndx = 0;
				int totalRowsSource = sourceTable.Rows.Count;

				string document = null;
				foreach (DataRow dr in sourceTable.Rows)
				{
					ndx++;

					// Once concatenation is on, `document` still holds the first row's text, so
					// every later row is appended to it. The parser is tried only on the last row:
					// with 3 rows, row 2 is appended and skipped, and row 3 completes the
					// document.
					if (ColumnConcatenationHeuristic)
					{
						string lastBit = document; // we could split on line break so it was always the same type of length
						document = lastBit + ((sourceColumn is string) ? dr[(string)sourceColumn] : dr[(int)sourceColumn]).ToString();

						if (ndx != totalRowsSource) continue;
					}
					else
					{
						document = ((sourceColumn is string) ? dr[(string)sourceColumn] : dr[(int)sourceColumn]).ToString();
					}

					IMessageParser parser = MessageParserManager.Get(document);

					// This is decided from the first row alone. A single-row table is never
					// concatenated, so an unrecognised single row is simply skipped.
					if (ndx == 1 && parser == null && totalRowsSource > 1) // if we've tried the first row, assume we need to concat the rest of them together to make a doc
					{
						ColumnConcatenationHeuristic = true;
						continue;
					}

					if (parser == null) continue; // unsupported type
						// Parser messages are forwarded with the area prefixed by
						// "DataColumnParser:", so the caller sees them on this class's event.
						parser.OnOutput += (jobKeyNotNeeded, area, level, message) => { 
							OnOutput(jobKeyNotNeeded, "DataColumnParser:" + area, level, message);
						};

					LastDocument = document;

					DataTable parsedTable = parser.ToDataTable(document, rootPath, maxRows, msgContentColumn, null);
					if (parsedTable != null) 
						outTable.Merge2(parsedTable, MissingSchemaAction.Add);

					// The check runs after the merge, so one parsed document can push the result
					// past maxRows.
					if (maxRows > 0 && outTable.Rows.Count >= maxRows)
					{
						break;
					}
				}
			}

			return outTable;
		}


	}

}
