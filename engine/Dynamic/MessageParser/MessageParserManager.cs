/*
 * Picks a parser for a raw message by its shape after trimming. JSON is checked first, then XML,
 * then a flat CSV file. A null message or an unknown shape gives null.
 */
using Newtonsoft.Json;
using System.Linq;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
    public class MessageParserManager
    {
        public static IMessageParser Get(string message)
        {
            //trim the message
            message = message?.Trim();
            if (message == null) return null;

            bool isXML = message.StartsWith("<") && message.EndsWith(">");
            bool isJson = false;

            //actually check if the message is valid json or not
            object parsed;
            if ((message.StartsWith("[") && message.EndsWith("]")) || (message.StartsWith("{") && message.EndsWith("}")))
            {
                // Balanced bracket and brace counts alone mark the message as JSON, without
                // parsing it. Only when the counts differ, as with brackets inside string values,
                // is a full deserialize tried, and success still counts as JSON.
                isJson = (
                    message.Count(p => p == '[') == message.Count(p => p == ']') &&
                    message.Count(p => p == '{') == message.Count(p => p == '}')
                    );

                if (!isJson)
                {
                    try
                    {
                        parsed = JsonConvert.DeserializeObject<dynamic>(message);
                        isJson = true;
                    }
                    catch { }
                }
            }


            //select the correct message parser
            if (isJson) return new DZJsonParser(message);

            if (isXML) return new DZXmlParser(message);

            // The flat-file check runs only when neither the JSON nor the XML test matched.
            if (CSVFlatFileParser.IsFlatFile(message)) return new CSVFlatFileParser(message);

            return null;
        }
    }
}
