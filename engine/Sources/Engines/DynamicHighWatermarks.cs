/*
 * Keeps a list of high watermark values per key value, optionally scoped under a KeyName, and
 * round-trips it as a JSON object of string pairs. Stored keys have the form "KeyName|keyValue".
 * The loading constructor keeps only entries whose prefix equals KeyName and strips that prefix,
 * and Serialize adds it back. Get, Set, SetIfGreater and Serialize lock on the instance, so these
 * calls can come from several threads. The list keeps insertion order, and lookups scan it
 * linearly.
 */
using ZALBEFEN.DataSync.Connections;

using ZALBEFEN.DataSync.Sources.Engines;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Converters;
using System;
using ZALBEFEN.DataSync.Transformation;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    public class DynamicHighWatermarks
    {
        /// <summary>
        /// Only the first separator splits the name from the key value, so key values may contain
        /// it themselves.
        /// </summary>
        public static char KEYVALUE_SEPARATOR = '|';
        /// <summary>
        /// The dictionary exactly as loaded, with entries for every name and the prefixes still in
        /// place.
        /// </summary>
        Dictionary<string, string> _originalHighWatermarkValues = new Dictionary<string, string>();
        /// <summary>
        /// Pairs of key value and watermark, with the KeyName prefix removed.
        /// </summary>
        List<KeyValuePair<string, string>> _highWatermarkValues = new List<KeyValuePair<string, string>>();
        public string KeyName { get; set; }

        public Dictionary<string, string> OriginalHighWatermarkValues { get { return _originalHighWatermarkValues; } set { this._originalHighWatermarkValues = value; } }
        public List<KeyValuePair<string, string>> HighWatermarkValues { get { return _highWatermarkValues; } set { this._highWatermarkValues = value; } }

        public DynamicHighWatermarks()
        {
        }
        public DynamicHighWatermarks(string keyName)
        {
            this.KeyName = keyName;
        }


        public DynamicHighWatermarks(string keyName, string serializedValues)
        {
            this._originalHighWatermarkValues = new Dictionary<string, string>();
            this._highWatermarkValues = new List<KeyValuePair<string, string>>();
            // Any exception is swallowed, so the instance keeps whatever was loaded before it;
            // malformed JSON leaves both collections empty.
            try
            {
                this.KeyName = keyName;
                if (!String.IsNullOrEmpty(serializedValues))
                {
                    this.OriginalHighWatermarkValues = JsonConvert.DeserializeObject<Dictionary<string, string>>(serializedValues);

                    foreach (var w in this._originalHighWatermarkValues)
                    {
                        // When a KeyName is set, entries without a separator are dropped.
                        if (!String.IsNullOrEmpty(this.KeyName))
                        {
                            string keyVal = w.Key;
                            string hi = w.Value;
                            if (keyVal.Contains(KEYVALUE_SEPARATOR))
                            {
                                // "orders|EU|north" gives the name "orders" and the key value
                                // "EU|north".
                                string keyValue = String.Join(KEYVALUE_SEPARATOR.ToString(), keyVal.Split(KEYVALUE_SEPARATOR).Skip(1));
                                string name = keyVal.Split(KEYVALUE_SEPARATOR)[0];
                                if (name != keyName)
                                {
                                    continue;
                                }


                                if (this.HighWatermarkValues.Count(p => p.Key == keyValue) > 0)
                                {
                                    continue;
                                }

                                this.HighWatermarkValues.Add(new KeyValuePair<string, string>(keyValue, hi));

                            }
                        }
                        else
                        {
                            // With no KeyName, entries are copied unchanged, separators included.
                            this.HighWatermarkValues.Add(w);
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Index i holds the watermark for keyVals[i], or null if that key is missing. For
        /// ["a","b"] with only "a" stored, the result is {0: value of a, 1: null}. Duplicate keys
        /// are fine because the result is keyed by position.
        /// </summary>
        public Dictionary<int, string> BuildHighValuesForKeys(string[] keyVals, bool caseSensitive = false)
        {
            int i = 0;
            Dictionary<int, string> rpt = new Dictionary<int, string>();

            foreach (var kv in keyVals)
            {
                var value = this.Get(kv, caseSensitive);
                rpt.Add(i++, value);
            }
            return rpt;
        }

        public string Get(string keyVal, bool caseSensitive = false)
        {
            lock (this)
            {
                string hi = null;
                if (keyVal != null)
                {
                    // The default lookup compares lower-cased keys, and the first match in the
                    // list wins.
                    int p = caseSensitive ? this._highWatermarkValues.FindIndex(x => x.Key == keyVal) : this._highWatermarkValues.FindIndex(x => (x.Key).ToLower() == keyVal.ToLower());
                    if (p >= 0) hi = this._highWatermarkValues[p].Value;

                }
                return hi;
            }
        }

        /// <summary>
        /// Matches keys exactly, while Get defaults to ignoring case. Setting "eu" when "EU" exists
        /// therefore adds a second entry, and Get then returns whichever comes first.
        /// </summary>
        public void Set(string keyValue, string highWatermark)
        {
            lock (this)
            {
                int p = this.HighWatermarkValues.FindIndex(x => x.Key == keyValue);
                if (p == -1)
                    this.HighWatermarkValues.Add(new KeyValuePair<string, string>(keyValue, highWatermark));
                else
                {
                    this.HighWatermarkValues[p] = new KeyValuePair<string, string>(keyValue, highWatermark);

                }
            }
        }

        /// <summary>
        /// Compares against the lastHighMark passed in, not the stored value. It writes when the
        /// new watermark is greater, or when it is equal and keyValue sorts after lastHighMark.Key.
        /// For example, ("k1","0005") followed by "k2" with "0005" writes and returns true.
        /// </summary>
        public bool SetIfGreater(KeyValuePair<string, string> lastHighMark, string keyValue, string highWatermark)
        {
            bool rpt = false;
            lock (this)
            {
                int p = this.HighWatermarkValues.FindIndex(x => x.Key == keyValue);
                if ((string.Compare(lastHighMark.Value, highWatermark) < 0) || ((string.Compare(lastHighMark.Value, highWatermark) == 0) && (string.Compare(lastHighMark.Key, keyValue) < 0)))
                {
                    if (p == -1)
                    {
                        this.HighWatermarkValues.Add(new KeyValuePair<string, string>(keyValue, highWatermark));
                    }
                    else
                    {
                        this.HighWatermarkValues[p] = new KeyValuePair<string, string>(keyValue, highWatermark);
                    }
                    rpt = true;
                }
            }
            return rpt;
        }    

        public string Serialize()
        {
            lock (this)
            {
                Dictionary<string, string> highWaterValues = new Dictionary<string, string>();
                foreach (var w in this.HighWatermarkValues)
                {
                    // KeyName "orders" and key "EU" give "orders|EU"; with no KeyName the key is
                    // used as is.
                    string key = string.IsNullOrEmpty(this.KeyName) ? "" : this.KeyName + KEYVALUE_SEPARATOR;
                    key += w.Key;
                    // Throws ArgumentException if two list entries produce the same key.
                    highWaterValues.Add(key, w.Value);
                }

                var rpt = JsonConvert.SerializeObject(highWaterValues);

                return rpt;
            }
        }


    }
}
