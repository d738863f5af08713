using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALBEFEN.DataSync.AlravioFunctions
{
    /// <summary>
    /// Locates the first call of one function (for example "#format") in a text and splits its
    /// parameters. Parameters are separated by commas outside quotes and brackets and are kept as
    /// written (trimmed); the NoQuotes forms drop one pair of surrounding quotes. HasQuotes tells
    /// that the call itself stands inside quotes, as in '#utcnow()'.
    /// </summary>
    public class FunctionParser
    {
        private int _start;
        private int _end; // index just after the closing parenthesis

        public FunctionParser(string function, string data)
        {
            FunctionName = function;
            Data = data ?? "";
            _start = Data.IndexOf(function + "(");
            if (_start < 0)
            {
                InnerContent = "";
                _end = -1;
            }
            else
            {
                int open = _start + function.Length;
                int close = FindClosingIndex(Data.Substring(open));
                _end = close < 0 ? Data.Length : open + close;
                InnerContent = close < 0 ? Data.Substring(open + 1) : Data.Substring(open + 1, close - 2);
                HasQuotes = _start > 0 && _end < Data.Length
                    && (Data[_start - 1] == '\'' || Data[_start - 1] == '"') && Data[_end] == Data[_start - 1];
            }
            SplitParameters();
        }

        public string FunctionName { get; private set; }
        public string Data { get; private set; }
        public string InnerContent { get; private set; }
        public bool HasQuotes { get; private set; }
        public string[] Parameters { get; private set; }
        public string[] ParametersNoQuotes { get; private set; }
        public string[] ParametersNoDoubleQuotes { get; private set; }
        public string[] ParametersNoQuotesOrDoubleQuotes { get; private set; }

        /// <summary>
        /// The text with the call replaced by value. For a numeric output of a call written inside
        /// quotes, the quotes go too.
        /// </summary>
        public string Eval(string value, bool isNumericOutput)
        {
            if (_start < 0) return Data;
            int from = _start, to = _end;
            if (isNumericOutput && HasQuotes) { from--; to++; }
            return Data.Substring(0, from) + (value ?? "") + Data.Substring(to);
        }

        /// <summary>
        /// Puts new text (the parameters once their own functions are evaluated) between the
        /// parentheses, and splits the parameters again.
        /// </summary>
        public void ReplaceParametersContent(string content)
        {
            if (_start < 0) return;
            content = content ?? "";
            int open = _start + FunctionName.Length;
            string after = _end <= Data.Length ? Data.Substring(_end) : "";
            Data = Data.Substring(0, open) + "(" + content + ")" + after;
            _end = open + content.Length + 2;
            InnerContent = content;
            SplitParameters();
        }

        /// <summary>
        /// Removes one pair of surrounding single or double quotes.
        /// </summary>
        public static string Unquote(string value)
        {
            if (value != null && value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0])
                return value.Substring(1, value.Length - 2);
            return value;
        }

        /// <summary>
        /// For a text starting with "(", the index just after its matching ")", skipping quoted
        /// text and nested parentheses; -1 when it is not closed.
        /// </summary>
        public static int FindClosingIndex(string text)
        {
            if (string.IsNullOrEmpty(text)) return -1;
            int depth = 0;
            char? quote = null;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote.HasValue)
                {
                    if (c == quote.Value) quote = null;
                    continue;
                }
                if (c == '\'' || c == '"') quote = c;
                else if (c == '(') depth++;
                else if (c == ')')
                {
                    depth--;
                    if (depth == 0) return i + 1;
                }
            }
            return -1;
        }

        private void SplitParameters()
        {
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(InnerContent))
            {
                var current = new StringBuilder();
                int depth = 0;
                char? quote = null;
                foreach (char c in InnerContent)
                {
                    if (quote.HasValue)
                    {
                        if (c == quote.Value) quote = null;
                    }
                    else if (c == '\'' || c == '"') quote = c;
                    else if (c == '(' || c == '[' || c == '{') depth++;
                    else if (c == ')' || c == ']' || c == '}') depth--;
                    else if (c == ',' && depth == 0)
                    {
                        parts.Add(current.ToString().Trim());
                        current.Clear();
                        continue;
                    }
                    current.Append(c);
                }
                parts.Add(current.ToString().Trim());
            }
            Parameters = parts.ToArray();
            ParametersNoQuotes = Parameters.Select(p => Strip(p, '\'')).ToArray();
            ParametersNoDoubleQuotes = Parameters.Select(p => Strip(p, '"')).ToArray();
            ParametersNoQuotesOrDoubleQuotes = Parameters.Select(Unquote).ToArray();
        }

        private static string Strip(string value, char quote)
        {
            if (value.Length >= 2 && value[0] == quote && value[value.Length - 1] == quote)
                return value.Substring(1, value.Length - 2);
            return value;
        }
    }
}
