/*
 * Rewrites a source SELECT into a dialect-specific query that filters rows newer than a stored
 * pointer, pages through them in fixed-size batches, or both. The base class keeps the query,
 * batch size, upsert key columns, timestamp column, pointer and count of rows already fetched.
 * Each dialect subclass calls AssessSQLCommand and then sets the two templates. GetSQL picks a
 * template and fills its {{...}} placeholders. SQLModifierManager chooses the subclass from the
 * source system type, and statements that are not SELECTs, or that have neither upsert nor
 * timestamp columns, pass through unchanged.
 */
using ZALBEFEN.Utilities.Data;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALBEFEN.DataSync.SQLModifier
{
    public class BaseSQLModifier
	{
        /// <summary>
        /// Anchored pattern that splits a simple statement into the named groups select, from,
        /// where and orderby; the FROM group allows no spaces and the WHERE group accepts only word
        /// characters, comparison signs and whitespace, so statements with joins, quotes or
        /// functions there do not match.
        /// </summary>
        private protected string _sqlBlocksRegex = "^\\s*(?<select>SELECT\\s+[\\w\\*\\.]+(?:[\\s\\,]+[\\w\\*\\.]+)*)\\s+(?<from>FROM\\s+[\\w,\\.]+)\\s*(?<where>WHERE\\s+(?:\\w|\\=|\\<|\\>|\\!|\\s)+)?\\s*(?<orderby>ORDER BY\\s+(?:\\w+|\\,)+)?\\s*;*$";
        /// <summary>
        /// Alias of the row-number column that the paging templates add; rows from earlier batches
        /// are skipped by comparing this column with the fetched count.
        /// </summary>
        public const string _ROWNUMCOL_ = "__ROWNUM__";
        private protected string _sql = null;
		private protected Match _match = null;
		private protected string _selectPart = null;
		private protected int _topN = 0;
		private protected string _fromPart = null;
		private protected string _wherePart = null;
		private protected string _orderPart = null;
		private protected string _lastPointer = null;
		private protected string _upsertColumns = null;
		/// <summary>
		/// Rows delivered in earlier batches; the default -1 and 0 both leave {{_TOPNWHERE_}}
		/// empty, because only a positive count adds a skip condition.
		/// </summary>
		private protected long _totalFetched = -1;
		private protected string _timestampColumn = null;

        /// <summary>
        /// Paging template, filled in by each dialect constructor and used by GetSQL when upsert
        /// columns and a positive batch size are both present.
        /// </summary>
        public string SQLTemplateHeuristic { get; internal set; }
        /// <summary>
        /// Template that only wraps the query with the timestamp filter; GetSQL uses it for
        /// timestamp-only runs and for id-only queries.
        /// </summary>
        public string SQLTemplateTSFilter { get; internal set; }

        public BaseSQLModifier(string sql, int topN, string upsertColumns, string timestampColumn, string lastPointer, long totalFetched)
		{
			// sql must be non-null; it is trimmed and one trailing semicolon is removed so the
			// text can be nested inside a derived table.
			_sql = sql.Trim();
			if (_sql.EndsWith(";"))
			{ _sql = _sql.Trim().Substring(0, _sql.Trim().Count() - 1); }
			_topN = topN;
			_upsertColumns = upsertColumns;
			_lastPointer = lastPointer;
			_totalFetched = totalFetched;
			_timestampColumn = timestampColumn;
		}

		/// <summary>
		/// Without upsert columns, the filter template applies only when both the timestamp column
		/// and the pointer are set; with upsert columns, a positive TopN picks the paging template,
		/// and otherwise idsOnly or an active timestamp filter picks the filter template. If no
		/// template is chosen, the trimmed query itself goes through the placeholder replacement.
		/// </summary>
		public string GetSQL(bool idsOnly=false)
		{
			if (!CanTransform) return _sql;
            
			string template = _sql;
			if (string.IsNullOrEmpty(this.UpsertColumns))
			{ 
                if(!string.IsNullOrEmpty(this.TimestampColumn) && !string.IsNullOrEmpty(_lastPointer))
					template = SQLTemplateTSFilter;
			}
			else
			{
				if (_topN > 0)
				{ template  = SQLTemplateHeuristic; }
				else
				{
					if (idsOnly || (!string.IsNullOrEmpty(this.TimestampColumn) && !string.IsNullOrEmpty(_lastPointer)))
						template  = SQLTemplateTSFilter;
				}
			}

			// idsOnly projects just the upsert columns, so the outer query returns key values
			// instead of whole rows.
			template = template.Replace("{{_*_}}", idsOnly ? UpsertColumns : "*");
			
			if (TimestampWHERE?.Length > 0)
			{
				// The same filter is offered in two forms: a standalone WHERE for templates with
				// no condition of their own, and an AND clause for templates that already have
				// one.
				template = template.Replace("{{_TSWHERE_}}", "WHERE " + TimestampWHERE);
				template = template.Replace("{{_TSCLAUSE_}}", " AND " + TimestampWHERE);
			}
			else
			{
				template = template.Replace("{{_TSWHERE_}}", "");
				template = template.Replace("{{_TSCLAUSE_}}", "");
			}
			// Example: TopN 500 and fetched 1000 give ' WHERE __ROWNUM__ > 1000', and
			// {{_TOPN+FETCHED_}} and {{_FETCHED_}} become 1500 and 1000, which selects the batch
			// of rows 1001 to 1500.
			if (_totalFetched > 0)
				template = template.Replace("{{_TOPNWHERE_}}", " WHERE " + _ROWNUMCOL_ + " > " + _totalFetched.ToString());
			else
				template = template.Replace("{{_TOPNWHERE_}}", "");
			template = template.Replace("{{_SQL_}}", _sql);
			template = template.Replace("{{_TOPN_}}", _topN.ToString());
			template = template.Replace("{{_UPSERTCOLS_}}", UpsertColumns);
			template = template.Replace("{{_ROWNUMCOL_}}", BaseSQLModifier._ROWNUMCOL_);

			template = template.Replace("{{_TOPN+FETCHED_}}", (_topN + _totalFetched).ToString());
			template = template.Replace("{{_FETCHED_}}", _totalFetched.ToString());
			return template;
		}


        /// <summary>
        /// Runs only for SELECTs with upsert columns. When the pattern fails, every group yields an
        /// empty string, so the parts become empty rather than null; without upsert columns they
        /// stay null. Subclasses must call this before they build templates that read _orderPart.
        /// </summary>
        private protected void AssessSQLCommand()
		{
			if (_sql.Trim().ToLower().StartsWith("select") && !string.IsNullOrEmpty(this.UpsertColumns))
			{
				this._match = Regex.Match(_sql.Trim(), this._sqlBlocksRegex);
				if (IsSELECT)
				{
					_selectPart = this._match.Groups["select"].ToString();
					_fromPart = this._match.Groups["from"] != null ? this._match.Groups["from"].ToString() : "";
					_wherePart = this._match.Groups["where"] != null ? this._match.Groups["where"].ToString() : "";
					_orderPart = this._match.Groups["orderby"] != null ? this._match.Groups["orderby"].ToString() : "";
				}
			}
		}

        /// <summary>
        /// Builds 'column &gt; value' from the pointer with its single quotes removed. A value that
        /// parses as a DateTime is quoted and, when DateFunction is set, wrapped as
        /// DateFunction('value', 'DateFormat'). Any other value, such as 42, is used bare and gives
        /// 'ID &gt; 42'. The result is empty when the column or the pointer is missing.
        /// </summary>
        public string TimestampWHERE
		{
			get
			{
				string filter = "";
				if (!string.IsNullOrEmpty(_timestampColumn) && !string.IsNullOrEmpty(_lastPointer))
				{
					string tsCol = _timestampColumn;
					string tsv = _lastPointer.Replace("'", "");
					if (DateTime.TryParse(tsv, out var _))
					{
                        tsv = "'" + tsv + "'";
                        if (!string.IsNullOrEmpty(this.DateFunction))
						{
							tsv = this.DateFunction + "(" + tsv;
							if (!string.IsNullOrEmpty(this.DateFormat))
							{
								tsv += ", '" + this.DateFormat + "'";
							}
							tsv += ")";
						}
					}
					filter += tsCol + " > " + tsv;
				}
				return filter;
			}
		}

		public string DateFunction { get; set; }
		public string DateFormat { get; set; }
		public bool IsSELECT { get { return _sql.Trim().ToLower().StartsWith("select"); } }
		/// <summary>
		/// True for SELECTs that have upsert or timestamp columns; otherwise GetSQL returns the
		/// query unchanged.
		/// </summary>
		public bool CanTransform 
		{ 
			get  
			{ 
				return IsSELECT && (!string.IsNullOrEmpty(this.UpsertColumns) || !string.IsNullOrEmpty(this.TimestampColumn)); 
			} 
		}
		public string OriginalSql { get { return _sql; } }
		public string LastPointer { get { return _lastPointer; } }
		public string UpsertColumns { get { return _upsertColumns; } }
		public int TopN { get { return _topN; } }
		public string TimestampColumn { get { return _timestampColumn; } }
	}

    public class SQLModifierTeradata : BaseSQLModifier, ISQLModifier
	{
		public SQLModifierTeradata(string sql, int topN, string upsertColumns, string timestampColumn, string lastPointer, long totalFetched) : base(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched)
		{
			this.AssessSQLCommand();
			// Numbers the source rows by the upsert columns, skips the rows already fetched and
			// returns the next TopN; WHERE 1=1 lets the timestamp filter be appended as an AND
			// clause.
			this.SQLTemplateHeuristic = "SELECT TOP {{_TOPN_}} {{_*_}} FROM ( \r\nSELECT a.*, ROW_NUMBER() OVER (ORDER BY {{_UPSERTCOLS_}} ASC) {{_ROWNUMCOL_}} FROM \r\n({{_SQL_}}) a WHERE 1=1 {{_TSCLAUSE_}} ) T \r\nWHERE {{_ROWNUMCOL_}} > {{_FETCHED_}} ORDER BY {{_ROWNUMCOL_}}";
			this.SQLTemplateTSFilter = "SELECT {{_*_}} FROM ({{_SQL_}}) a {{_TSWHERE_}} ";
			// TimestampWHERE converts datetime pointers with this function and the format below.
			this.DateFunction = "TO_DATE";
			this.DateFormat = "yyyy-MM-dd HH24:mi:ss.ff3";
		}

		/// <summary>
		/// Builds a ROWNUM window from its argument alone. Example: TopN 100 and fetched 200 give
		/// ROWNUM &lt;= 300 inside and rnum &gt;= 200 outside.
		/// </summary>
		public string ApplyTOP_OLD(string sql)
		{
			if (_totalFetched <= 0)
			{
				sql = "SELECT * FROM (" + sql + ") WHERE ROWNUM <= " + _topN.ToString();
			}
			else
			{
				sql = "SELECT * FROM ( SELECT a.*, rownum rnum FROM (" + sql + ") a WHERE ROWNUM <= " + (_topN + _totalFetched).ToString() + ") WHERE rnum >= " + _totalFetched.ToString();
			}
			return sql;
		}
	}

    public class SQLModifierOracle : BaseSQLModifier, ISQLModifier
	{
		public SQLModifierOracle(string sql, int topN, string upsertColumns, string timestampColumn, string lastPointer, long totalFetched) : base(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched)
		{
			this.AssessSQLCommand();
			// ROWNUM is assigned before the outer filter runs, so the inner query stops at TopN
			// plus the fetched rows and the outer query drops the first fetched rows; TopN 500 and
			// fetched 1000 keep rows 1001 to 1500. The alias is quoted because an unquoted Oracle
			// identifier cannot begin with an underscore.
			this.SQLTemplateHeuristic = "SELECT {{_*_}} FROM ( SELECT a.*, rownum \"{{_ROWNUMCOL_}}\" \r\nFROM ({{_SQL_}}) a \r\nWHERE ROWNUM <= {{_TOPN+FETCHED_}} {{_TSCLAUSE_}} ) \r\nWHERE \"{{_ROWNUMCOL_}}\" > {{_FETCHED_}} ";
			this.SQLTemplateTSFilter = "SELECT {{_*_}} FROM ({{_SQL_}}) a {{_TSWHERE_}} ";
			this.DateFunction = "TO_TIMESTAMP";
			this.DateFormat = "yyyy-MM-dd HH24:mi:ss.ff3";
		}

		/// <summary>
		/// Builds the same ROWNUM window as the Teradata class.
		/// </summary>
		public string ApplyTOP_OLD(string sql)
		{
			if (_totalFetched <= 0)
			{
				sql = "SELECT * FROM (" + sql + ") WHERE ROWNUM <= " + _topN.ToString();
			}
			else
			{
				sql = "SELECT * FROM ( SELECT a.*, rownum rnum FROM (" + sql + ") a WHERE ROWNUM <= " + (_topN + _totalFetched).ToString() + ") WHERE rnum >= " + _totalFetched.ToString();
			}
			return sql;
		}
	}

    public class SQLModifierSQLServer : BaseSQLModifier, ISQLModifier
    {
		public SQLModifierSQLServer(string sql, int topN, string upsertColumns, string timestampColumn, string lastPointer, long totalFetched) : base(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched)
		{
			AssessSQLCommand();

			// Rows are numbered over the upsert columns after the timestamp filter, so numbers
			// count only rows newer than the pointer and paging needs those columns to give a
			// repeatable order.
			// A source ORDER BY is only allowed inside a derived table together with OFFSET.
			string sqlBlock = string.IsNullOrEmpty(_orderPart) ? "{{_SQL_}}" : "{{_SQL_}} OFFSET 0 ROWS";
			// TOP caps the batch, {{_TOPNWHERE_}} skips rows numbered up to the fetched count, and
			// the final ORDER BY returns the batch in row-number order.
			this.SQLTemplateHeuristic = "SELECT TOP {{_TOPN_}} {{_*_}} FROM (\r\nSELECT *, ROW_NUMBER() OVER (ORDER BY {{_UPSERTCOLS_}}) AS {{_ROWNUMCOL_}} FROM (\r\n" + sqlBlock + "\r\n) X {{_TSWHERE_}} ) Y {{_TOPNWHERE_}} ORDER BY {{_ROWNUMCOL_}}";
			this.SQLTemplateTSFilter = "SELECT {{_*_}} FROM (" + sqlBlock + ") X {{_TSWHERE_}} ";
		}

		//T-SQL implementation
		public string ApplyTOP_OLD(string sql)
		{
			// Text that is not a SELECT is returned untouched.
			if (!IsSELECT)
				return sql;
			string template = "SELECT TOP {{_TOPN_}} * FROM (\r\nSELECT *, ROW_NUMBER() OVER (ORDER BY {{_UPSERTCOLS_}}) AS {{_ROWNUMCOL_}} FROM (\r\n{{_SQL_}}\r\n) X {{_TSWHERE_}} ) Y {{_TOPNWHERE_}}";
			// Builds a TOP and ROW_NUMBER wrapper around the stored query, ordered by the upsert
			// columns.
			template = "SELECT TOP " + _topN.ToString() + " * FROM (\r\n\tSELECT *, ROW_NUMBER() OVER (ORDER BY " + UpsertColumns + ") AS "+ BaseSQLModifier._ROWNUMCOL_ +" FROM (\r\n\t\t" + _sql + "\r\n\t) X {{0}} ) Y ";
			if (TimestampWHERE?.Length > 0)
				template = template.Replace("{{_TSWHERE_}}", "WHERE " + TimestampWHERE);
			else
				template = template.Replace("{{_TSWHERE_}}", "");
			if (_totalFetched > 0)
				template = template.Replace("{{_TOPNWHERE_}}", " WHERE __ROWNUM__ > " + _totalFetched.ToString());
			else
				template = template.Replace("{{_TOPNWHERE_}}", "");
			template = template.Replace("{{_SQL_}}", _sql);
			template = template.Replace("{{_TOPN_}}", _topN.ToString());
			template = template.Replace("{{_UPSERTCOLS_}}", UpsertColumns);
			template = template.Replace("{{_ROWNUMCOL_}}", BaseSQLModifier._ROWNUMCOL_);
			return template;
		}

	}

    public class SQLModifierManager
    {
		/// <summary>
		/// Overload without a timestamp column, so only upsert-column paging applies.
		/// </summary>
		public static ISQLModifier Get(string sql, int topN, string upsertColumns, string lastPointer, long totalFetched, ScriptBuilder.SourceSystemType sourceSystem)
		{
			return Get(sql, topN, upsertColumns, null, lastPointer, totalFetched, sourceSystem);
		}

		public static ISQLModifier Get(string sql, int topN, string upsertColumns, string timestampColumn, string lastPointer, long totalFetched, ScriptBuilder.SourceSystemType sourceSystem)
		{
	
			ISQLModifier output = null;
			// SQLServer and Generic share the T-SQL modifier; any other source type returns null.
			switch (sourceSystem)
			{
				case ScriptBuilder.SourceSystemType.SQLServer:
				case ScriptBuilder.SourceSystemType.Generic:
					output = new SQLModifierSQLServer(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched);
					break;

				case ScriptBuilder.SourceSystemType.MySQL:
					output = new SQLModifierMySQL(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched);
					break;

				case ScriptBuilder.SourceSystemType.Oracle:
					output = new SQLModifierOracle(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched);
					break;

				case ScriptBuilder.SourceSystemType.Teradata:
					output = new SQLModifierTeradata(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched);
					break;

			}
			return output;
		}
	}

    public class SQLModifierMySQL : BaseSQLModifier, ISQLModifier
    {
		public SQLModifierMySQL(string sql, int topN, string upsertColumns, string timestampColumn, string lastPointer, long totalFetched) : base(sql, topN, upsertColumns, timestampColumn, lastPointer, totalFetched)
		{
			AssessSQLCommand();
			// LIMIT takes offset and then count: fetched 1000 and TopN 500 give LIMIT 1000, 500,
			// which returns rows 1001 to 1500.
			this.SQLTemplateHeuristic = "SELECT {{_*_}} FROM ({{_SQL_}}) X {{_TSWHERE_}} LIMIT {{_FETCHED_}}, {{_TOPN_}} ";
			this.SQLTemplateTSFilter = "SELECT {{_*_}} FROM ({{_SQL_}}) X {{_TSWHERE_}} ";
		}


		//SQL NON WINDOSW SQL
		public string ApplyTOP_OLD(string sql)
		{
			sql = "SELECT * FROM (" + sql + ") X";
			// An offset is added only after a first batch; otherwise the query uses a plain LIMIT
			// TopN.
			if (_totalFetched > 0)
				sql += " LIMIT " + _totalFetched.ToString() + "," + _topN.ToString();
			else
				sql += " LIMIT " + _topN.ToString();
			return sql;
		}
	}
}
