using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.AlravioFunctions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets
{
    public partial class BaseTargetSystem
    {
        /// <summary>
        /// Replaces the job tokens (@jobkey, @executionid, @status, ...) in a script with the
        /// values of ScriptOptions; statusDescr is the value of @status.
        /// </summary>
        public string ReplaceScriptTokens(string script, string statusDescr = null)
        {
            // Paging markers and date tokens are always replaced here.
            return ReplaceTokens(script, ScriptOptions, statusDescr, false, false);
        }

        /// <summary>
        /// Without connections or an output callback. Sanitizing and the raw fallback are off.
        /// </summary>
        public string ResolveTargetObjectName(string targetName, ScriptExecOptions scriptOptions, bool bypassPagingMarkers, bool bypassDateTokens)
        {
            return ResolveTargetObjectName(targetName, scriptOptions, null, null, bypassPagingMarkers, bypassDateTokens);
        }

        /// <summary>
        /// Resolves the job tokens (@jobkey, @sourceobject, ...), the paging markers (@pagingindex,
        /// @recordindex, ...) and the run time tokens ([yyyy], [mm], [dd], ...) of a name, URI or
        /// payload, then its #functions. sanitizeObjectName removes the characters a file name
        /// cannot hold; returnRawValueIfEmpty gives back the text as written when it resolves to
        /// nothing.
        /// </summary>
        public static string ResolveTargetObjectName(string targetName, ScriptExecOptions scriptOptions, List<ConnectionItem> pipelineConnections = null,
            ExecutionDebugOutputDelegate onOutput = null, bool bypassPagingMarkers = false, bool bypassDateTokens = false,
            bool sanitizeObjectName = false, bool returnRawValueIfEmpty = false)
        {
            // Null or empty text comes back unchanged.
            if (string.IsNullOrEmpty(targetName)) return targetName;

            string result = ReplaceTokens(targetName, scriptOptions, null, bypassPagingMarkers, bypassDateTokens);
            // Functions run after tokens, so a function argument can hold a resolved token.
            if (FunctionParserManager.HasFunction(result))
                result = FunctionProcessor.EvalFunctions(result, pipelineConnections, onOutput, default(CancellationToken), null);

            if (sanitizeObjectName && result != null)
                result = new string(result.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());

            // When everything resolves away, the original text comes back with its tokens
            // unreplaced.
            if (returnRawValueIfEmpty && string.IsNullOrEmpty(result))
                return targetName;
            return result;
        }

        private static string ReplaceTokens(string text, ScriptExecOptions options, string statusDescr, bool bypassPagingMarkers, bool bypassDateTokens)
        {
            if (string.IsNullOrEmpty(text)) return text;

            if (options != null)
            {
                string sourceObjectName = options.SourceObject;
                if (!string.IsNullOrEmpty(sourceObjectName))
                {
                    // Last path segment without extension: "in/daily/orders.csv" becomes "orders".
                    sourceObjectName = sourceObjectName.Split('/', '\\').Last();
                    if (Path.HasExtension(sourceObjectName)) sourceObjectName = Path.GetFileNameWithoutExtension(sourceObjectName);
                }

                // Longer tokens first where one starts like another (@sourceobjectname, @sourceobject).
                text = Token(text, "@sourceexecutionid", options.SourceExecutionId);
                text = Token(text, "@sourceobjectname", sourceObjectName);
                text = Token(text, "@sourceobject", options.SourceObject);
                text = Token(text, "@executionid", options.ExecutionId);
                text = Token(text, "@jobkey", options.JobKey);
                text = Token(text, "@guid", options.Guid);
                text = Token(text, "@targetobject", options.TargetObject);
                text = Token(text, "@upsertcolumns", options.UpsertColumns);
                text = Token(text, "@packagefile", options.PackageName);
                // @totalwrite uses the invariant culture, but @rundate uses the current one, so
                // its text depends on the machine's locale.
                text = Token(text, "@totalwrite", options.TotalWrite.ToString(CultureInfo.InvariantCulture));
                text = Token(text, "@rundate", RunDate(options).ToString(CultureInfo.CurrentCulture));

                if (!bypassPagingMarkers)
                {
                    // With bypassPagingMarkers these tokens stay in the text for a later pass.
                    text = Token(text, "@pagingindex", options.PagingIndex);
                    text = Token(text, "@recordindex", options.RecordIndex);
                    text = Token(text, "@recordcount", options.RecordCount);
                    text = Token(text, "@pagingmarker", options.PagingMarker);
                    text = Token(text, "@highwatermark", options.HighWatermark);
                    // @startindex takes the same value as @recordindex.
                    text = Token(text, "@startindex", options.RecordIndex);
                }

                if (!bypassDateTokens)
                {
                    // [mm] is the month and [nn] the minutes. [hh] is 24-hour.
                    DateTime d = RunDate(options);
                    // Tokens are regex patterns, so the brackets are escaped.
                    text = Token(text, @"\[yyyy\]", d.ToString("yyyy", CultureInfo.InvariantCulture));
                    text = Token(text, @"\[yy\]", d.ToString("yy", CultureInfo.InvariantCulture));
                    text = Token(text, @"\[doy\]", d.DayOfYear.ToString(CultureInfo.InvariantCulture));
                    // [dow] is 0 for Sunday through 6. [doy] is 1 to 366, unpadded.
                    text = Token(text, @"\[dow\]", ((int)d.DayOfWeek).ToString(CultureInfo.InvariantCulture));
                    text = Token(text, @"\[mm\]", d.ToString("MM", CultureInfo.InvariantCulture));
                    text = Token(text, @"\[dd\]", d.ToString("dd", CultureInfo.InvariantCulture));
                    text = Token(text, @"\[hh\]", d.ToString("HH", CultureInfo.InvariantCulture));
                    text = Token(text, @"\[nn\]", d.ToString("mm", CultureInfo.InvariantCulture));
                    text = Token(text, @"\[ss\]", d.ToString("ss", CultureInfo.InvariantCulture));
                }
            }

            // Without statusDescr, @status stays in the text. With null options only @status can
            // be replaced.
            if (statusDescr != null)
                text = Token(text, "@status", statusDescr);
            return text;
        }

        private static DateTime RunDate(ScriptExecOptions options)
        {
            return options.ExecutionDate == default(DateTime) ? DateTime.Now : options.ExecutionDate;
        }

        private static string Token(string text, string token, string value)
        {
            // A null value leaves the token in place. An empty value removes it.
            if (value == null) return text;
            // The lookahead stops @guid matching inside @guidx. "$" is doubled so it stays literal
            // in the replacement.
            return ReplaceScriptToken(text, token + @"(?![A-Za-z0-9_])", value.Replace("$", "$$"));
        }
    }
}
