/*
 * Expands "#name(" function calls in a text one at a time. A caller reads NextFunction, which
 * finds a supported name in the working text and keeps a FunctionParser for it. The caller then
 * calls Apply with a computed value, and the parser's Eval result becomes the new working text.
 * Apply does nothing until NextFunction has found a match. HasFunction is a static pre-check.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.DataSync.AlravioFunctions
{
    public class FunctionParserManager
    {
        /// <summary>
        /// NextFunction goes by list order, not by position in the text. With both "#now(" and
        /// "#utcnow(" present, "#utcnow(" is handled first.
        /// </summary>
        public static List<string> SupportedFunctions = new string[]
        {
            "utcnow", "now", "rndguid", "isnullorempty", "toiso8601", "utctoiso8601", "torfc1123", "utctorfc1123",
            "tohex64", "skip", "left", "replace", "rndint", "rnddouble", "pick", "format", "increment", "decrement",
            "eval", "formatdate", "utcformatdate", "http_get", "http_post", "http_delete", "http_put", "urlencode",
            "urldecode", "fromhex64", "parsejson", "parsexml", "trim", "len", "iif", "isnotnullorempty", "isnotnull",
            "isnull", "setjsonsettings", "jsonformat", "singlequoted", "doublequoted", "last_http_headers",
            "last_http_mediatype", "last_http_status", "last_http_bytecount", "last_http_content", "tolower",
            "toupper", "parsedate"
        }.ToList();

        public FunctionParserManager(string data)
        {
            // Both properties start equal, and only WIPData changes after that, through Apply.
            WIPData = OriginalData = data;
        }

        public string OriginalData { get; private set; }

        public string WIPData { get; private set; }

        public FunctionParser Parser { get; private set; }

        public FunctionParser NextFunction
        {
            get
            {
                foreach (string function in SupportedFunctions)
                {
                    // This match is case-sensitive, unlike HasFunction, so "#Now(" passes
                    // HasFunction but is not found here.
                    if (WIPData.IndexOf("#" + function + "(") >= 0)
                    {
                        Parser = new FunctionParser("#" + function, WIPData);
                        return Parser;
                    }
                }
                // Parser keeps its previous value when nothing matches.
                return null;
            }
        }

        public void Apply(string value, bool isNumericOutput = false)
        {
            if (Parser != null)
            {
                // The value is unquoted only when the matched call reports HasQuotes.
                string data = Parser.HasQuotes ? FunctionParser.Unquote(value) : value;
                WIPData = Parser.Eval(data, isNumericOutput);
            }
        }

        public void Apply(IFunctionDefinition func, string param)
        {
            if (Parser != null)
            {
                // A null result from Parse reaches Eval as null.
                string parsed = func.Parse(param)?.ToString();
                string data = Parser.HasQuotes ? FunctionParser.Unquote(parsed) : parsed;
                WIPData = Parser.Eval(data, false);
            }
        }

        public static bool HasFunction(string data)
        {
            if (string.IsNullOrEmpty(data))
                return false;

            foreach (string function in SupportedFunctions)
            {
                if (data.ToLower().Contains("#" + function + "("))
                    return true;
            }
            return false;
        }
    }
}
