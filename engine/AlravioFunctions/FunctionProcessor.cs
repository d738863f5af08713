/*
 * Expands a text template by evaluating its embedded #-prefixed functions: clock and random
 * values, string, date, JSON/XML, script and HTTP helpers. FunctionParserManager yields each
 * FunctionParser in turn. Parameters that contain functions are expanded first by a recursive
 * EvalFunctions call. The case for the function name then computes a string and passes it to
 * Apply, and the manager's WIPData is returned at the end. Settings changed by #setjsonsettings
 * affect later #jsonformat calls in the same pass. A shared state bag keeps the latest HTTP
 * operation for the #last_http_* functions, so an HTTP call must come before them.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.Utilities.Data;

using Microsoft.CSharp.RuntimeBinder;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;

using static System.Net.WebRequestMethods;

namespace ZALBEFEN.DataSync.AlravioFunctions
{
    /// <summary>
    /// Holds the pipeline connections, the debug output callback, the cancellation token and a
    /// state bag, so repeated EvalFunctions calls on one instance share them. It also exposes the
    /// static evaluator for one-off use.
    /// </summary>
    public class FunctionProcessor
    {
        HttpOperation _lastHttpOperation = null;
        CancellationToken _token = default;
        List<ConnectionItem> _pipelineConnections = null;
        ExecutionDebugOutputDelegate _onOutput = null;
        /// <summary>
        /// Keyed list shared by every evaluation started from this instance. The HTTP functions
        /// store their latest HttpOperation under "LastHttpOperation", and the #last_http_*
        /// functions read it back. All access to it happens under a lock on the list itself.
        /// </summary>
        internal List<KeyValuePair<string, object>> _pipelineStateBag = null;

        /// <summary>
        /// All arguments are optional. Without connections, the HTTP functions pass null to
        /// HttpOperation2.BuildFromString. With the default token, scripts and HTTP calls cannot be
        /// cancelled.
        /// </summary>
        public FunctionProcessor(List<ConnectionItem> pipelineConnections = null, ExecutionDebugOutputDelegate onOutput = null, CancellationToken token = default)
        {
            this._token = token;
            this._onOutput = onOutput;
            this._pipelineConnections = pipelineConnections;
            // The bag is created here rather than passed in, so HTTP results persist across
            // templates evaluated by this instance but not between instances.
            this._pipelineStateBag = new List<KeyValuePair<string, object>>();
        }

        /// <summary>
        /// Forwards to the static overload with this instance's state, so #last_http_content in one
        /// template can read the response fetched by #http_get in an earlier template.
        /// </summary>
        public string EvalFunctions(string template)
        {
            return FunctionProcessor.EvalFunctions(template, this._pipelineConnections, this._onOutput, this._token, this._pipelineStateBag);
        }

        /// <summary>
        /// Evaluates the template and returns the expanded text. With a null state bag the HTTP
        /// functions still run, but nothing is recorded and the #last_http_* functions return an
        /// empty string. An unknown function name or a bad parameter count throws and abandons the
        /// whole template.
        /// </summary>
        public static string EvalFunctions(string template, List<ConnectionItem> pipelineConnections = null, ExecutionDebugOutputDelegate onOutput = null, CancellationToken token = default, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {

            string result = template;
            // The manager owns the working text. The cases below hand their result to Apply before
            // continuing, and the text returned at the end is the manager's WIPData.
            FunctionParserManager matchMgr = new FunctionParserManager(result);

            // These settings are local to this call and start as indented; only #setjsonsettings
            // changes them. A nested recursive call builds its own fresh copy, so settings made
            // inside a function's parameters do not reach the outer template.
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
            {
                Formatting = Newtonsoft.Json.Formatting.Indented,
            };

            // The loop ends once the manager reports no further function.
            for (FunctionParser FUNC = matchMgr.NextFunction; FUNC != null; FUNC = matchMgr.NextFunction)
            {
                string paramsTemplate = matchMgr.NextFunction.InnerContent;

                // Nested functions are resolved innermost first. The parameter text is expanded
                // recursively with the same connections, token and state bag, and the rewritten
                // text is pushed back into FUNC so its Parameters hold evaluated values. The loop
                // repeats while HasFunction still finds a function in the result.
                while (FunctionParserManager.HasFunction(paramsTemplate))
                {
                    paramsTemplate = EvalFunctions(paramsTemplate, pipelineConnections, onOutput, token, pipelineStateBag);
                    FUNC.ReplaceParametersContent(paramsTemplate);
                }

                var wipData = string.Empty;

                // Names are compared exactly, including the leading # and letter case, so a
                // differently cased name falls through to the default and throws. Each case ends
                // with continue or a throw.
                switch (FUNC.FunctionName)
                {
                    // Both clock functions use DateTime.ToString() with no arguments, which gives
                    // the current culture's general pattern with no zone marker. So the #utcnow
                    // and #now texts differ only by the offset.
                    case ("#utcnow"):
                        matchMgr.Apply(DateTime.UtcNow.ToString(), false);
                        continue;

                    case ("#now"):
                        matchMgr.Apply(DateTime.Now.ToString(), false);
                        continue;

                    case ("#rndguid"):
                        matchMgr.Apply(Guid.NewGuid().ToString(), false);
                        continue;

                    // Picks one parameter at random with its quotes stripped; with no parameters
                    // the result is an empty string. Random.Next(0, 3) yields 0, 1 or 2, so each
                    // of three parameters is equally likely.
                    case ("#pick"):
                        wipData = string.Empty;

                        if (FUNC.Parameters.Length > 0)
                        {
                            var PICK = _random.Next(0, FUNC.Parameters.Length);
                            wipData = FUNC.ParametersNoQuotes[PICK];
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    // Needs a format plus at least one argument. The raw first parameter is the
                    // format and the remaining raw parameters are the arguments: format {1}-{0}
                    // with a and b gives b-a. A placeholder beyond the argument count makes
                    // string.Format throw FormatException. A literal null format yields the text
                    // null.
                    case ("#format"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length > 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            wipData = string.Format(FUNC.Parameters[0], FUNC.Parameters.Skip(1).ToArray());
                        }

                        matchMgr.Apply(((object)wipData).ToString(), false);
                        continue;

                    // The upper bound is exclusive, so bounds 1 and 10 return 1 through 9, and
                    // equal bounds return that bound. Both parameters must parse as int, or
                    // int.Parse throws. A maximum below the minimum makes Random.Next throw
                    // ArgumentOutOfRangeException.
                    case ("#rndint"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            wipData = _random.Next(int.Parse(FUNC.ParametersNoQuotes[0]), int.Parse(FUNC.ParametersNoQuotes[1])).ToString();
                        }

                        matchMgr.Apply(((object)wipData).ToString(), false);
                        continue;

                    case ("#rnddouble"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            var DPCulture = CultureInfo.CurrentCulture;
                            // Both bounds are tried in the current culture first. If either fails,
                            // the invariant culture is used both for parsing the bounds and for
                            // formatting the result.
                            if (!double.TryParse(FUNC.ParametersNoQuotes[0], NumberStyles.Number, DPCulture, out double DP1) || !double.TryParse(FUNC.ParametersNoQuotes[1], NumberStyles.Number, DPCulture, out double DP2)) DPCulture = CultureInfo.InvariantCulture;

                            // The result lies in [first, second): with bounds 2 and 4 the range is
                            // 2, and a NextDouble of 0.25 gives 2.5. Reversed bounds give a
                            // negative range, and the values then fall between the bounds,
                            // counting down from the first.
                            double range = double.Parse(FUNC.ParametersNoQuotes[1], DPCulture) - double.Parse(FUNC.ParametersNoQuotes[0], DPCulture);
                            wipData = (double.Parse(FUNC.ParametersNoQuotes[0], DPCulture) + (range * _random.NextDouble())).ToString(DPCulture);
                        }

                        matchMgr.Apply(((object)wipData).ToString(), false);
                        continue;

                    case ("#replace"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 3)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            wipData = FUNC.ParametersNoQuotes[0];
                            var replace = FUNC.ParametersNoQuotes[1];
                            var replaceWith = FUNC.ParametersNoQuotes[2];
                            // Replaces every occurrence of the second parameter with the third. An
                            // empty search string makes String.Replace throw ArgumentException.
                            wipData = wipData.Replace(replace, replaceWith);
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#tohex64"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            // Encodes the UTF-8 bytes as uppercase hex with the dashes of
                            // BitConverter removed, so AB becomes 4142.
                            wipData = BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes(FUNC.ParametersNoQuotes[0])).Replace("-", "");
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#fromhex64"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            // The inverse of #tohex64: pairs of hex digits become bytes, which are
                            // decoded as UTF-8. See HexToBytes for odd lengths and invalid digits.
                            wipData = System.Text.Encoding.UTF8.GetString(HexToBytes(FUNC.ParametersNoQuotes[0]));
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#urlencode"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            // Percent-encodes with Uri.EscapeDataString, so a b&c becomes
                            // a%20b%26c.
                            wipData = Uri.EscapeDataString(FUNC.ParametersNoQuotes[0]);
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#urldecode"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            // Uri.UnescapeDataString leaves plus signs as they are rather than
                            // turning them into spaces.
                            wipData = Uri.UnescapeDataString(FUNC.ParametersNoQuotes[0]);
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#eval"):
                        wipData = "null";

                        if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            string script = FUNC.ParametersNoQuotes[0];

                            // Compiles and runs the unquoted parameter as a C# script with the
                            // listed references and imports. It blocks on Result until the script
                            // finishes or the token cancels it, then returns the value's
                            // ToString(). Nested functions have already been expanded into the
                            // script source before it runs.
                            wipData = CSharpScript.EvaluateAsync(script,
                                    ScriptOptions.Default
                                    .WithReferences(typeof(Newtonsoft.Json.JsonConvert).Assembly,
                                                    typeof(System.Net.Dns).Assembly,
                                                    typeof(System.Data.SqlClient.SqlConnection).Assembly,
                                                    typeof(System.Linq.EnumerableQuery).Assembly,
                                                    typeof(System.Xml.NameTable).Assembly,
                                                    typeof(System.Text.Json.JsonDocument).Assembly)
                                        .WithImports("System", "System.Math", "Newtonsoft.Json", "System.Net", "System.Xml"),
                                    null, null, token).Result.ToString();
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    // Both names share one path; the name only decides which parser is built.
                    case ("#parsejson"):
                    case ("#parsexml"):

                        wipData = "null";

                        // Needs at least three parameters: the data, a starting point and a
                        // column.
                        if (!(FUNC.Parameters.Length >= 3)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            // The last two parameters are the starting point and the column. Every
                            // earlier raw parameter is rejoined with commas, which restores a
                            // payload that contained commas and was split across several
                            // parameters. Then the enclosing double quotes are stripped. For
                            // example, {"a":1 and "b":2 followed by null and b rebuild
                            // {"a":1,"b":2}.
                            string rawData = string.Join(",", FUNC.Parameters.Take(FUNC.ParametersNoQuotes.Length - 2)).RemoveSurrounding('\"');
                            string startingPoint = FUNC.ParametersNoQuotesOrDoubleQuotes[FUNC.ParametersNoQuotes.Length - 2];
                            // A literal null starting point is passed on as a real null.
                            if (startingPoint.ToLower() == "null") startingPoint = null;
                            string columnRef = FUNC.ParametersNoQuotesOrDoubleQuotes[FUNC.ParametersNoQuotes.Length - 1];

                            var parser = FUNC.FunctionName.ToLower().Contains("json") ? (IMessageParser)new DZJsonParser(rawData) : (IMessageParser)new DZXmlParser(rawData);
                            // Only the first row of the resulting table is read. An empty table
                            // leaves the result as null.
                            var dict = parser.ToDataTable(rawData, startingPoint, 1, null, null);

                            if (dict.Rows.Count > 0)
                            {
                                DataColumn column = null;
                                // A numeric column reference selects by index, and an index past
                                // the end throws here because the lookup sits outside the try. Any
                                // other text is looked up by name.
                                if (int.TryParse(columnRef, out int colIdx))
                                    column = dict.Columns[colIdx];
                                else
                                    column = dict.Columns.Find(columnRef, true);

                                try
                                {
                                    // DBNull becomes the text null. A failure while reading the
                                    // cell is swallowed, which also leaves null.
                                    if (column != null) wipData = dict.Rows[0][column] == DBNull.Value ? "null" : dict.Rows[0][column].ToString();
                                }
                                catch { }
                            }
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    // Adds a step, 1 by default, to the first parameter. If either text contains a
                    // dot the sum is printed as a double; otherwise it is converted to Int64. So 5
                    // gives 6, 5 and 2 give 7, and 5 and 2.5 give 7.5.
                    case ("#increment"):
                        wipData = "null";

                        if (FUNC.Parameters.Length == 0 || FUNC.Parameters.Length > 2) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        var inc = 1.0d;
                        var incAsFlt = false;
                        if (FUNC.Parameters.Length == 2 && FUNC.Parameters[1].ToLower() != "null")
                        {
                            incAsFlt = FUNC.ParametersNoQuotes[1].Contains(".");
                            // A step that fails to parse is set to 0 by TryParse, so 5 with step x
                            // gives 5.
                            Double.TryParse(FUNC.ParametersNoQuotes[1], out inc);
                        }
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            var val = 0.0d;
                            incAsFlt = incAsFlt || FUNC.ParametersNoQuotes[0].Contains(".");
                            // A first value that is literal null or does not parse as a double
                            // yields the text null.
                            if (Double.TryParse(FUNC.ParametersNoQuotes[0], out val))
                            {
                                var sum = (val + inc);
                                if (incAsFlt) wipData = sum.ToString();
                                else wipData = System.Convert.ToInt64(sum).ToString();
                            }
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    // Mirrors #increment but subtracts the step: 10 gives 9, 10 and 2.5 give 7.5,
                    // and a step that fails to parse subtracts nothing.
                    case ("#decrement"):
                        wipData = "null";

                        if (FUNC.Parameters.Length == 0 || FUNC.Parameters.Length > 2) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        var dec = 1.0d;
                        var incDec = false;
                        if (FUNC.Parameters.Length == 2 && FUNC.Parameters[1].ToLower() != "null")
                        {
                            incDec = FUNC.ParametersNoQuotes[1].Contains(".");
                            Double.TryParse(FUNC.ParametersNoQuotes[1], out dec);
                        }
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            var val = 0.0d;
                            incDec = incDec || FUNC.ParametersNoQuotes[0].Contains(".");
                            if (Double.TryParse(FUNC.ParametersNoQuotes[0], out val))
                            {
                                var sum = (val - dec);
                                if (incDec) wipData = sum.ToString();
                                else wipData = System.Convert.ToInt64(sum).ToString();
                            }
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#parsedate"):
                        DateTime pdate = DateTime.MinValue;

                        if (FUNC.Parameters.Length != 2 && FUNC.Parameters.Length != 3) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);

                        // Parses the first parameter exactly against the format in the second, in
                        // the current culture. The result is printed with the optional third
                        // parameter as a format, or with the round-trip format O when there are
                        // only two parameters.
                        if (DateTime.TryParseExact(FUNC.ParametersNoQuotesOrDoubleQuotes[0], FUNC.ParametersNoQuotesOrDoubleQuotes[1], CultureInfo.CurrentCulture, DateTimeStyles.None, out pdate))
                        {
                            var parseFormat = FUNC.Parameters.Length == 3 ? FUNC.ParametersNoQuotesOrDoubleQuotes[2] : "O";
                            wipData = pdate.ToString(parseFormat);
                            // When HasQuotes is set, the output is wrapped in single quotes again,
                            // so quoted input stays quoted.
                            if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                            matchMgr.Apply(wipData, false);
                        }
                        else
                        {
                            // On a failed parse, a literal null gives null and any other non-empty
                            // text throws. Empty input falls back to the fixed date below.
                            if (FUNC.ParametersNoQuotesOrDoubleQuotes[0].Length > 0)
                            {
                                if (FUNC.Parameters[0].ToLower() == "null")
                                {
                                    matchMgr.Apply("null", false);
                                }
                                else if (FUNC.Parameters[0].Length > 0)
                                    throw new Exception("EvalFunctions: Invalid string for Format provided (" + FUNC.Parameters[0] + ")");
                            }
                            else
                            {
                                // The fixed text is parsed in the current culture as UTC, and
                                // Parse returns it converted to local time. ToUniversalTime turns
                                // it back before it is printed in RFC 1123 form with the r
                                // pattern.
                                var utc = DateTime.Parse("1/1/1950 01:00", CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
                                utc = utc.ToUniversalTime();
                                wipData = utc.ToString("r");
                                if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                                matchMgr.Apply(wipData, false);
                            }
                        }

                        continue;

                    case ("#utcformatdate"):
                    case ("#formatdate"):
                        DateTime fdate = DateTime.MinValue;
                        // The utc variant treats text without an offset as UTC and the other
                        // treats it as local time. With AssumeUniversal, TryParse returns the
                        // value converted to local time, so the printed clock time is the local
                        // equivalent. The second parameter is the .NET format for the output.
                        var parseDateAsUtc = FUNC.FunctionName.ToLower().Contains("utc");

                        if (FUNC.Parameters.Length != 2) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);

                        if (DateTime.TryParse(FUNC.ParametersNoQuotesOrDoubleQuotes[0], CultureInfo.CurrentCulture, parseDateAsUtc ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal, out fdate))
                        {
                            var formatP = FUNC.ParametersNoQuotesOrDoubleQuotes[1];
                            wipData = fdate.ToString(formatP);
                            if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                            matchMgr.Apply(wipData, false);
                        }
                        else
                        {
                            // The failure handling matches #parsedate: null gives null, other
                            // non-empty text throws, and empty text uses the fixed fallback.
                            if (FUNC.ParametersNoQuotesOrDoubleQuotes[0].Length > 0)
                            {
                                if (FUNC.Parameters[0].ToLower() == "null")
                                {
                                    matchMgr.Apply("null", false);
                                }
                                else if (FUNC.Parameters[0].Length > 0)
                                    throw new Exception("EvalFunctions: Invalid Date Provided (" + FUNC.Parameters[0] + ")");
                            }
                            else
                            {
                                var utc = DateTime.Parse("1/1/1950 01:00", CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
                                utc = utc.ToUniversalTime();
                                wipData = utc.ToString("r");
                                if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                                matchMgr.Apply(wipData, false);
                            }
                        }

                        continue;

                    case ("#utctorfc1123"):
                    case ("#torfc1123"):
                        DateTime cdate = DateTime.MinValue;
                        var parseAsUtc = FUNC.FunctionName.ToLower().Contains("utc");

                        if (FUNC.Parameters.Length != 1) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);

                        // The same parsing rules as #formatdate apply, including the conversion to
                        // local time done by AssumeUniversal.
                        if (DateTime.TryParse(FUNC.ParametersNoQuotesOrDoubleQuotes[0], CultureInfo.CurrentCulture, parseAsUtc ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal, out cdate))
                        {
                            // The r pattern does no zone conversion; it formats the DateTime as
                            // stored and appends GMT.
                            wipData = cdate.ToString("r");
                            if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                            matchMgr.Apply(wipData, false);
                        }
                        else
                        {
                            if (FUNC.ParametersNoQuotesOrDoubleQuotes[0].Length > 0)
                            {
                                if (FUNC.Parameters[0].ToLower() == "null")
                                {
                                    matchMgr.Apply("null", false);
                                }
                                else if (FUNC.Parameters[0].Length > 0)
                                    throw new Exception("EvalFunctions: Invalid Date Provided (" + FUNC.Parameters[0] + ")");
                            }
                            else
                            {
                                var utc = DateTime.Parse("1/1/1950 01:00", CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
                                utc = utc.ToUniversalTime();
                                wipData = utc.ToString("r");
                                if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                                matchMgr.Apply(wipData, false);
                            }
                        }

                        continue;

                    case ("#toiso8601"):
                    case ("#utctoiso8601"):
                        DateTime toiso8601time = DateTime.MinValue;
                        var parseTimeAsUtc = FUNC.FunctionName.ToLower().Contains("utc");

                        if (FUNC.Parameters.Length != 1) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);

                        if (DateTime.TryParse(FUNC.ParametersNoQuotesOrDoubleQuotes[0], CultureInfo.CurrentCulture, parseTimeAsUtc ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal, out toiso8601time))
                        {
                            // The value is converted with ToUniversalTime before the o format is
                            // applied, so the output is in UTC and carries a Z suffix.
                            var utc = toiso8601time.ToUniversalTime();
                            wipData = utc.ToString("o");
                            if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                            matchMgr.Apply(wipData, false);
                        }
                        else
                        {
                            // Here any non-empty text that fails to parse and is not null throws.
                            // Empty input uses the fixed fallback in round-trip form.
                            if (FUNC.ParametersNoQuotesOrDoubleQuotes[0].Length > 0)
                            {
                                if (FUNC.Parameters[0].ToLower() == "null")
                                {
                                    matchMgr.Apply("null", false);
                                }
                                else
                                    throw new Exception("EvalFunctions: Invalid Date Provided (" + FUNC.Parameters[0] + ")");
                            }
                            else
                            {
                                var utc = DateTime.Parse("1/1/1950 01:00", CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
                                utc = utc.ToUniversalTime();
                                wipData = utc.ToString("o");
                                if (FUNC.HasQuotes) wipData = "'" + wipData + "'";
                                matchMgr.Apply(wipData, false);
                            }
                        }

                        continue;

                    case ("#left"):
                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        // Returns the first n characters, or the whole string when n exceeds its
                        // length: hello with 3 gives hel, and hi with 5 gives hi. A negative n
                        // makes Substring throw.
                        wipData = int.Parse(FUNC.ParametersNoQuotes[1]) > FUNC.ParametersNoQuotes[0].Length ? FUNC.ParametersNoQuotes[0] : FUNC.ParametersNoQuotes[0].Substring(0, int.Parse(FUNC.ParametersNoQuotes[1]));
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#trim"):
                        // With no parameters, #trim returns an empty string; more than one
                        // parameter throws.
                        if (FUNC.Parameters.Length == 0) matchMgr.Apply(string.Empty, false);
                        else
                        {
                            if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                            wipData = FUNC.ParametersNoQuotes[0].Trim();
                            matchMgr.Apply(wipData, false);
                        }
                        continue;

                    case ("#tolower"):
                        // With no parameters the result is an empty string. ToLower here and
                        // ToUpper below follow the current culture's casing rules.
                        if (FUNC.Parameters.Length == 0) matchMgr.Apply(string.Empty, false);
                        else
                        {
                            if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                            wipData = FUNC.ParametersNoQuotes[0].ToLower();
                            matchMgr.Apply(wipData, false);
                        }
                        continue;

                    case ("#toupper"):
                        if (FUNC.Parameters.Length == 0) matchMgr.Apply(string.Empty, false);
                        else
                        {
                            if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                            wipData = FUNC.ParametersNoQuotes[0].ToUpper();
                            matchMgr.Apply(wipData, false);
                        }
                        continue;

                    case ("#len"):
                        if (FUNC.Parameters.Length == 0) matchMgr.Apply("0", false);
                        else
                        {
                            if (!(FUNC.Parameters.Length == 1)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                            // Counts the characters of the unquoted value after collapsing doubled
                            // single quotes, so it''s counts as 4. A literal null or a missing
                            // parameter gives 0. This case passes true to Apply, unlike most
                            // others.
                            wipData = FUNC.Parameters[0].ToLower() == "null" ? "0" : FUNC.ParametersNoQuotes[0].Replace("''", "'").Length.ToString();
                            matchMgr.Apply(wipData, true);
                        }

                        continue;

                    case ("#skip"):
                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        // Keeps the last n characters: hello with 2 starts at index 3 and gives
                        // lo. An n larger than the string clamps the start to 0 and returns the
                        // whole string. A negative n pushes the start past the end, and Substring
                        // throws.
                        var skipStart = FUNC.ParametersNoQuotes[0].Length - int.Parse(FUNC.ParametersNoQuotes[1]);
                        if (skipStart < 0) skipStart = 0;
                        wipData = FUNC.ParametersNoQuotes[0].Substring(skipStart);
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#setjsonsettings"):

                        if (FUNC.Parameters.Length > 0)
                        {
                            foreach (var setting in FUNC.ParametersNoQuotesOrDoubleQuotes)
                            {
                                // Each parameter is name:value. The <= 0 test rejects both a
                                // missing colon and an empty name.
                                if (setting.IndexOf(":") <= 0) throw new Exception("Invalid JSON setting. Missing ':'.");

                                var settingName = setting.Split(':')[0];
                                // The value keeps any further colons, so dateformatstring:HH:mm
                                // splits into the name dateformatstring and the value HH:mm.
                                var settingValue = String.Join(":", setting.Split(':').Skip(1));

                                // Names and listed values are matched without regard to case. An
                                // unrecognised setting name is ignored, while an unrecognised
                                // value for a known setting throws.
                                switch (settingName.ToLower())
                                {
                                    case ("nullvaluehandling"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("ignore"):
                                                jsonSettings.NullValueHandling = NullValueHandling.Ignore;
                                                break;

                                            case ("include"):
                                                jsonSettings.NullValueHandling = NullValueHandling.Include;
                                                break;

                                            default:
                                                throw new Exception("Unknown DateParseHandling setting: " + settingValue);
                                        }
                                        break;

                                    case ("culture"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("invariantculture"):
                                                jsonSettings.Culture = CultureInfo.InvariantCulture;
                                                break;

                                            case ("currentculture"):
                                                jsonSettings.Culture = CultureInfo.CurrentCulture;
                                                break;

                                            case ("currentuiculture"):
                                                jsonSettings.Culture = CultureInfo.CurrentUICulture;
                                                break;

                                            default:
                                                // Any other value is passed to
                                                // CultureInfo.GetCultureInfo, for example fr-FR. A
                                                // name it does not know throws
                                                // CultureNotFoundException.
                                                jsonSettings.Culture = CultureInfo.GetCultureInfo(settingValue);
                                                break;
                                        }
                                        break;

                                    case ("dateformatstring"):
                                        jsonSettings.DateFormatString = settingValue;
                                        break;

                                    case ("dateformathandling"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("isodateformat"):
                                                jsonSettings.DateFormatHandling = DateFormatHandling.IsoDateFormat;
                                                break;

                                            case ("microsoftdateformat"):
                                                jsonSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
                                                break;

                                            default:
                                                throw new Exception("Unknown DateFormatHandling setting: " + settingValue);
                                        }
                                        break;

                                    case ("dateparsehandling"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("datetime"):
                                                jsonSettings.DateParseHandling = DateParseHandling.DateTime;
                                                break;

                                            case ("datetimeoffset"):
                                                jsonSettings.DateParseHandling = DateParseHandling.DateTimeOffset;
                                                break;

                                            case ("none"):
                                                jsonSettings.DateParseHandling = DateParseHandling.None;
                                                break;

                                            default:
                                                throw new Exception("Unknown DateParseHandling setting: " + settingValue);
                                        }
                                        break;

                                    case ("datetimezonehandling"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("local"):
                                                jsonSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
                                                break;

                                            case ("roundtripkind"):
                                                jsonSettings.DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind;
                                                break;

                                            case ("utc"):
                                                jsonSettings.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
                                                break;

                                            case ("unspecified"):
                                                jsonSettings.DateTimeZoneHandling = DateTimeZoneHandling.Unspecified;
                                                break;

                                            default:
                                                throw new Exception("Unknown DateTimeZoneHandling setting: " + settingValue);
                                        }
                                        break;

                                    case ("floatparsehandling"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("double"):
                                                jsonSettings.FloatParseHandling = FloatParseHandling.Double;
                                                break;

                                            case ("decimal"):
                                                jsonSettings.FloatParseHandling = FloatParseHandling.Decimal;
                                                break;

                                            default:
                                                throw new Exception("Unknown FloatParseHandling setting: " + settingValue);
                                        }
                                        break;

                                    case ("formatting"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("none"):
                                                jsonSettings.Formatting = Formatting.None;
                                                break;

                                            case ("indented"):
                                                jsonSettings.Formatting = Formatting.Indented;
                                                break;

                                            default:
                                                throw new Exception("Unknown Formatting setting: " + settingValue);
                                        }
                                        break;

                                    case ("stringescapehandling"):
                                        switch (settingValue.ToLower())
                                        {
                                            case ("default"):
                                                jsonSettings.StringEscapeHandling = StringEscapeHandling.Default;
                                                break;

                                            case ("escapehtml"):
                                                jsonSettings.StringEscapeHandling = StringEscapeHandling.EscapeHtml;
                                                break;

                                            case ("escapenonascii"):
                                                jsonSettings.StringEscapeHandling = StringEscapeHandling.EscapeNonAscii;
                                                break;

                                            default:
                                                throw new Exception("Unknown StringEscapeHandling setting: " + settingValue);
                                        }
                                        break;
                                }
                            }
                        }

                        // Produces empty text; the only effect is on jsonSettings for #jsonformat
                        // calls later in this same evaluation.
                        matchMgr.Apply(string.Empty, false);
                        continue;


                    case ("#jsonformat"):
                        wipData = "null";

                        // There is no parameter-count check, so calling this with no parameters
                        // throws when Parameters[0] is indexed.
                        if (FUNC.Parameters[0].ToLower() != "null")
                        {
                            // All raw parameters are rejoined with commas to rebuild JSON that
                            // contained commas. It is then deserialized and serialized again with
                            // the current settings, which are indented unless changed.
                            string rawData = string.Join(",", FUNC.Parameters.Take(FUNC.ParametersNoQuotes.Length)).RemoveSurrounding('\"');
                            var json = JsonConvert.DeserializeObject(rawData);

                            IDictionary<String, Object> jsonObj = null;
                            // When nulls are to be ignored and the root is an object, the
                            // top-level properties with non-null values are copied into an
                            // ExpandoObject, and that object is serialized instead. Null
                            // properties inside nested objects or arrays are left as they are.
                            if (jsonSettings.NullValueHandling == NullValueHandling.Ignore && json is JObject)
                            {
                                jsonObj = new ExpandoObject();
                                foreach (var prop in ((JObject)json).Properties())
                                {
                                    if (prop.Value.Type != JTokenType.Null) jsonObj.Add(prop.Name, prop.Value);
                                }
                            }

                            wipData = JsonConvert.SerializeObject((jsonObj ?? json), jsonSettings);
                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#isnull"):
                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        // Parameters are compared and returned in raw form, quotes included: null
                        // and 'x' give 'x', while 'a' and 'x' give 'a'.
                        wipData = FUNC.Parameters[0].ToLower() == "null" ? FUNC.Parameters[1] : FUNC.Parameters[0];
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#isnullorempty"):
                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        // Also treats a value that is empty once unquoted, such as '', as missing
                        // and returns the second parameter.
                        wipData = (FUNC.Parameters[0].ToLower() == "null" || FUNC.ParametersNoQuotes[0] == string.Empty) ? FUNC.Parameters[1] : FUNC.Parameters[0];
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#isnotnull"):
                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        // Returns the second parameter when the first is not a literal null;
                        // otherwise it returns the first, which is the text null.
                        wipData = FUNC.Parameters[0].ToLower() != "null" ? FUNC.Parameters[1] : FUNC.Parameters[0];
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#isnotnullorempty"):
                        if (!(FUNC.Parameters.Length == 2)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        // Returns the second parameter only when the first is neither null nor
                        // empty once unquoted; otherwise it returns the first as given.
                        wipData = (FUNC.Parameters[0].ToLower() != "null" && FUNC.ParametersNoQuotes[0] != string.Empty) ? FUNC.Parameters[1] : FUNC.Parameters[0];
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#singlequoted"):

                        if (FUNC.Parameters.Length == 0) matchMgr.Apply("''", false);
                        else
                        {
                            // Wraps the unquoted first parameter in single quotes, with no
                            // escaping of quotes inside it. A literal null stays unquoted, and no
                            // parameters gives ''.
                            wipData = FUNC.Parameters[0].ToLower() == "null" ? "null" : "'" + FUNC.ParametersNoQuotes[0] + "'";
                            matchMgr.Apply(wipData, false);
                        }
                        continue;

                    case ("#doublequoted"):

                        if (FUNC.Parameters.Length == 0) matchMgr.Apply("\"\"", false);
                        else
                        {
                            // Works like #singlequoted but with double quotes, stripping double
                            // quotes first; it passes true to Apply, as #len does.
                            wipData = FUNC.Parameters[0].ToLower() == "null" ? "null" : "\"" + FUNC.ParametersNoDoubleQuotes[0] + "\"";
                            matchMgr.Apply(wipData, true);
                        }
                        continue;

                    case ("#iif"):
                        if (!(FUNC.Parameters.Length == 3)) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);

                        dynamic iifEval = true;
                        // Truthiness of the first parameter: a literal null, empty text, false and
                        // 0 are false. Any other number is true only if it equals 1, so 2 is false
                        // and 1 is true. The text true is true. Anything else is run as a C#
                        // script that must return a bool, such as 3 > 2.
                        if (FUNC.Parameters[0].ToLower() == "null") iifEval = false;
                        else if (FUNC.ParametersNoQuotes[0].ToLower() == "") iifEval = false;
                        else if (FUNC.ParametersNoQuotes[0].ToLower() == "false") iifEval = false;
                        else if (FUNC.ParametersNoQuotes[0].ToLower() == "0") iifEval = false;
                        else if (Double.TryParse(FUNC.ParametersNoQuotes[0], out double iifDblEval)) { iifEval = (iifDblEval == 1); }
                        else if (FUNC.ParametersNoQuotes[0].ToLower() != "true")
                        {
                            string script = FUNC.ParametersNoQuotes[0];

                            var scriptResult = CSharpScript.EvaluateAsync(script,
                                    ScriptOptions.Default
                                    .WithReferences(typeof(Newtonsoft.Json.JsonConvert).Assembly,
                                                    typeof(System.Net.Dns).Assembly,
                                                    typeof(System.Data.SqlClient.SqlConnection).Assembly,
                                                    typeof(System.Linq.EnumerableQuery).Assembly,
                                                    typeof(System.Xml.NameTable).Assembly,
                                                    typeof(System.Text.Json.JsonDocument).Assembly)
                                        .WithImports("System", "System.Math", "Newtonsoft.Json", "System.Net", "System.Xml"),
                                    null, null, token).Result;

                            // A script that returns anything other than a bool throws. iifEval is
                            // dynamic, so the boxed result can be assigned to it and then used in
                            // the conditional.
                            if (scriptResult is Boolean) { iifEval = scriptResult; }
                            else throw new Exception("#iif operation must evaluate to a boolean value");
                        }

                        // The chosen branch is the raw second or third parameter, quotes included.
                        wipData = iifEval ? FUNC.Parameters[1] : FUNC.Parameters[2];
                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#http_get"):
                    case ("#http_post"):
                    case ("#http_delete"):
                    case ("#http_put"):
                        // The HTTP functions need at least one parameter.
                        if (FUNC.Parameters.Length == 0) throw new Exception("Invalid parameters for function " + FUNC.FunctionName);
                        wipData = "null";

                        List<string> parameters = new List<string>();
                        foreach (var param in FUNC.ParametersNoQuotes)
                        {
                            parameters.Add(param);
                        }

                        // The unquoted parameters and the pipeline connections go to
                        // HttpOperation2.BuildFromString. It returns the request and, through the
                        // out parameter, the connection to send it with.
                        var httpOperation = HttpOperation2.BuildFromString(FUNC.FunctionName, parameters, pipelineConnections, out HttpConnection httpConnection);

                        // An operation without a Uri is skipped; the result stays null and the
                        // state bag is not touched.
                        if (!string.IsNullOrEmpty(httpOperation.Uri))
                        {
                            onOutput?.Invoke(null, "Enzo Function", MessageLevel.Info, "Calling HTTP Endpoint: " + httpOperation.Uri);

                            HttpOperation httpOpCall = new HttpOperation(httpConnection, token);
                            // The request is sent with the caller's token, so cancelling the
                            // pipeline also applies to this call.
                            httpOpCall.ExecSend(httpOperation, null, 60, false);

                            // Image and Office Open XML bodies are returned as uppercase hex of
                            // the raw bytes, because they are binary rather than text. Other media
                            // types come back as the response string.
                            if (httpOpCall.LastMediaType != null && (httpOpCall.LastMediaType.ToLower().Contains("image") || httpOpCall.LastMediaType.ToLower().Contains("application/vnd.openxmlformats-officedocument")))
                            {
                                wipData = BitConverter.ToString(httpOpCall.LastResponseBytes).Replace("-", "");
                            }
                            else
                            {
                                wipData = httpOpCall.LastResponseString;
                            }

                            if (pipelineStateBag != null)
                            {
                                // Under the lock, any previous entry is removed and this operation
                                // appended. The bag therefore holds at most one LastHttpOperation,
                                // and evaluations sharing it cannot interleave the remove and the
                                // add.
                                lock (pipelineStateBag)
                                {
                                    var idxOf = pipelineStateBag.FindIndex(p => p.Key == "LastHttpOperation");
                                    if (idxOf >= 0) pipelineStateBag.RemoveAt(idxOf);

                                    pipelineStateBag.Add(new KeyValuePair<string, object>("LastHttpOperation", httpOpCall));
                                }
                            }

                        }

                        matchMgr.Apply(wipData, false);
                        continue;

                    case ("#drive_write"):
                    case ("#drive_read"):

                        continue;

                    case ("#last_http_headers"):
                        // Empty text when there is no recorded call or it has no response headers.
                        wipData = "";
                        if (pipelineStateBag != null)
                        {
                            lock (pipelineStateBag)
                            {
                                var idxOf = pipelineStateBag.FindIndex(p => p.Key == "LastHttpOperation");
                                if (idxOf >= 0 && pipelineStateBag[idxOf].Value != null)
                                {
                                    HttpResponseHeaders respHeaders = ((HttpOperation)pipelineStateBag[idxOf].Value).LastResponseHeaders;
                                    if (respHeaders != null)
                                    {
                                        IDictionary<String, Object> headerObj = new ExpandoObject();
                                        // Only the response headers object is enumerated, and each
                                        // name maps to its list of values, as in {"X":["a","b"]}.
                                        foreach (var hdr in ((System.Net.Http.Headers.HttpHeaders)respHeaders))
                                        {
                                            headerObj.Add(hdr.Key, hdr.Value);
                                        }
                                        wipData = JsonConvert.SerializeObject(headerObj);
                                    }
                                }
                            }
                        }
                        matchMgr.Apply(wipData, false);
                        continue;


                    case ("#last_http_content"):
                        // Empty text when no call is recorded.
                        string respData = "";
                        if (pipelineStateBag != null)
                        {
                            lock (pipelineStateBag)
                            {
                                var idxOf = pipelineStateBag.FindIndex(p => p.Key == "LastHttpOperation");
                                if (idxOf >= 0 && pipelineStateBag[idxOf].Value != null)
                                {
                                    HttpOperation httpOp = ((HttpOperation)pipelineStateBag[idxOf].Value);
                                    if (httpOp != null)
                                    {
                                        // Only media types containing image are hex-encoded here.
                                        // An Office Open XML body read back through this function
                                        // therefore comes out as the response string, unlike the
                                        // result of the original call.
                                        if (httpOp.LastMediaType != null && httpOp.LastMediaType.ToLower().Contains("image"))
                                        {
                                            respData = BitConverter.ToString(httpOp.LastResponseBytes).Replace("-", "");
                                        }
                                        else
                                        {
                                            respData = httpOp.LastResponseString;
                                        }
                                    }
                                }
                            }
                        }
                        matchMgr.Apply(respData, false);
                        continue;

                    case ("#last_http_mediatype"):
                        // Returns the recorded media type, or empty text when no call is recorded.
                        string mediaType = "";
                        if (pipelineStateBag != null)
                        {
                            lock (pipelineStateBag)
                            {
                                var idxOf = pipelineStateBag.FindIndex(p => p.Key == "LastHttpOperation");
                                if (idxOf >= 0 && pipelineStateBag[idxOf].Value != null)
                                {
                                    string media = ((HttpOperation)pipelineStateBag[idxOf].Value).LastMediaType;
                                    mediaType = media;
                                }
                            }
                        }
                        matchMgr.Apply(mediaType, false);
                        continue;

                    case ("#last_http_status"):
                        // Returns the ToString() text of the recorded LastStatusCode, or empty
                        // text when no call is recorded.
                        string respCode = "";
                        if (pipelineStateBag != null)
                        {
                            lock (pipelineStateBag)
                            {
                                var idxOf = pipelineStateBag.FindIndex(p => p.Key == "LastHttpOperation");
                                if (idxOf >= 0 && pipelineStateBag[idxOf].Value != null)
                                {
                                    respCode = ((HttpOperation)pipelineStateBag[idxOf].Value).LastStatusCode.ToString();
                                }
                            }
                        }
                        matchMgr.Apply(respCode, false);
                        continue;

                    case ("#last_http_bytecount"):
                        // Returns the recorded LastContentByteCount as text, or empty text when no
                        // call is recorded.
                        string respLength = "";
                        if (pipelineStateBag != null)
                        {
                            lock (pipelineStateBag)
                            {
                                var idxOf = pipelineStateBag.FindIndex(p => p.Key == "LastHttpOperation");
                                if (idxOf >= 0 && pipelineStateBag[idxOf].Value != null)
                                {
                                    respLength = ((HttpOperation)pipelineStateBag[idxOf].Value).LastContentByteCount.ToString();
                                }
                            }
                        }
                        matchMgr.Apply(respLength, false);
                        continue;
                    // Any name not listed above aborts the evaluation, including a misspelt name
                    // or one with different letter case.
                    default:
                        throw new Exception("Unknown function: " + FUNC.FunctionName);
                }
            }

            // The working text once every function has been applied.
            return matchMgr.WIPData;
        }
        /// <summary>
        /// A single generator shared by #pick, #rndint and #rnddouble across all calls and
        /// instances.
        /// </summary>
        static Random _random = new Random();

        private static byte[] HexToBytes(string hex)
        {
            // Uses two hex digits per byte, in either case: 4142 gives the bytes 0x41 and 0x42. An
            // odd trailing digit is dropped by the integer division, and a non-hex pair makes
            // Convert.ToByte throw FormatException.
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }
}
