/*
 * Masks one column of a copy of the table by passing each non-null value through an IMaskingEngine
 * chosen from MaskingType. The choice is case-insensitive with spaces removed, so "Credit Card"
 * selects the credit card engine. The Default engine blanks values by type, Email keeps the first
 * character, and CreditCard keeps the last four. RandomNumber replaces numbers with a value
 * between RandomNbrMin and RandomNbrMax, and CustomText keeps a prefix and suffix around padding.
 * One engine instance serves every row of a call, and each engine returns values it does not
 * handle unchanged. The input table is not modified.
 */
using ZALBEFEN.DataSync.Connections;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    public class DataMasking : BaseTransformation<DataMasking>, ITransformation, ITransformationExternal
    {
        #region Member Declarations

#    pragma warning disable 0414
        /// <summary>
        /// Token used by the short Apply overload.
        /// </summary>
        private CancellationToken DefaultCancellationToken = CancellationToken.None;
#    pragma warning restore 0414

        #endregion Member Declarations

        [DebuggerNonUserCode()]
        public DataMasking()
        {
            Name = nameof(DataMasking);
        }

        public string ColumnName { get; set; }
        public string MaskingType { get; set; }
        /// <summary>
        /// Bounds used only by the random-number engine; see MaskingEngineRandom for the case where
        /// min is not below max.
        /// </summary>
        public decimal RandomNbrMin { get; set; }
        public decimal RandomNbrMax { get; set; }
        /// <summary>
        /// Counts of leading and trailing characters kept by the custom text engine, with
        /// CustomPadding placed between them.
        /// </summary>
        public int CustomPrefix { get; set; }
        public int CustomSuffix { get; set; }
        public string CustomPadding { get; set; }

        public List<ConnectionItem> PipelineConnections { get; set; }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections = null)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken, null, null);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate onOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            PipelineConnections = pipelineConnections;
            if (string.IsNullOrEmpty(ColumnName))
                throw new Exception("DataMasking component: column name is missing.");
            // The column is validated on the source table before the copy is taken and before
            // MaskingType is examined.
            if (!table.Columns.Contains(ColumnName))
                throw new Exception("DataMasking component: column '" + ColumnName + "' was not found in the source table");

            IMaskingEngine engine = null;
            DataTable copied = table.Copy();
            switch (MaskingType.ToLower().Replace(" ", ""))
            {
                // replaces values with defaults
                case "default":
                    engine = new MaskingEngineDefault();
                    break;

                // masks email address
                case "email":
                    engine = new MaskingEngineEmail();
                    break;

                // masks credit card numbers
                case "creditcard":
                    engine = new MaskingEngineCreditCard();
                    break;

                // masks numbers randomly
                case "randomnumber":
                    engine = new MaskingEngineRandom(RandomNbrMin, RandomNbrMax);
                    break;

                // masks text using padding
                case "customtext":
                    engine = new MaskingEngineCustom(CustomPrefix, CustomSuffix, CustomPadding);
                    break;

                default:
                    throw new Exception("Masking logic not implemented: " + MaskingType);
            }

            // Cancelling returns the copy with only the rows processed so far masked.
            foreach (DataRow row in copied.Rows)
            {
                if (token.IsCancellationRequested)
                    return copied;
                if (row[ColumnName] != DBNull.Value)
                {
                    // The engine's result is written back into the same column, so the DataRow
                    // must be able to convert it to that column's type.
                    row[ColumnName] = engine.Apply(row[ColumnName]);
                }
            }
            return copied;
        }
    }

    /// <summary>
    /// Replaces an email address with its first character followed by a fixed placeholder.
    /// </summary>
    public class MaskingEngineEmail : IMaskingEngine
        {
            public MaskingEngineEmail()
            {
            }

            public object Apply(object value)
            {
                object response = value;
                if ((value is string) && (((string)value).Length > 0))
                {
                    string returnVal = ((string)value).Substring(0, 1);
                    returnVal += "XX@XXX.com";
                    response = returnVal;
                }
        
                return response;
            }
        }

    /// <summary>
    /// Keeps only the last four characters of a card number behind a fixed prefix.
    /// </summary>
    public class MaskingEngineCreditCard : IMaskingEngine
        {
            public MaskingEngineCreditCard()
            {
            }

            public object Apply(object value)
            {
                object response = value;
                // Strings of four or fewer characters are returned unchanged; e.g.
                // "1234567812345678" becomes "XXXX-XXXX-XXXX-5678".
                if ((value is string) && ((((string)value).Length > 4)))
                {
                    string returnVal = (string)value;
                    returnVal = returnVal.Substring(returnVal.Length - 4, 4);
                    returnVal = "XXXX-XXXX-XXXX-" + returnVal;
                    response = returnVal;
                }

                return response;
            }
        }

    /// <summary>
    /// Replaces values with fixed defaults chosen by runtime type; types not listed below are
    /// turned into DBNull.
    /// </summary>
    public class MaskingEngineDefault : IMaskingEngine
    {
        public MaskingEngineDefault()
        {
        }

        public object Apply(object value)
        {
            object response = value;
            if (value is string)
            {
                if (((string)value ?? "").Length > 0)
                {
                    // Strings become X characters of the same length, e.g. "abc" becomes "XXX",
                    // and an empty string stays empty.
                    response = new string('X', ((string)value ?? "").Length);
                }
            }
            else if (value is DateTime)
            {
                response = new DateTime(1900, 1, 1);
            }
            else if (value is Guid)
            {
                response = Guid.Empty;
            }
            else if (   (value is int)
                     || (value is long)
                     || (value is decimal)
                     || (value is double)
                     || (value is float)
                     || (value is short)
                     || (value is Single)
                     || (value is uint)
                     || (value is ulong)
                     || (value is ushort)
                    )
            {
                // Every listed numeric type becomes a boxed int 0, whatever the type of the input.
                response = 0;
            }
            else
            {
                // remove value (null)
                response = DBNull.Value;
            }
            return response;
        }
    }

    /// <summary>
    /// Keeps a configured number of leading and trailing characters and puts the padding text
    /// between them.
    /// </summary>
    public class MaskingEngineCustom : IMaskingEngine
        {
            public MaskingEngineCustom()
            {
            }

            public MaskingEngineCustom(int prefix, int suffix, string padding)
            {
                _prefix = prefix;
                _suffix = suffix;
                _padding = padding;
            }

            #region Member declarations

            int _prefix = 0;
            int _suffix = 0;
            string _padding = "";

            #endregion

            public object Apply(object value)
            {
                object response = value;
                if (value is string)
                {
                    string input = (string)value;
                    if (input != null)
                    {
                        // When prefix plus suffix exceeds the length, the whole value becomes the
                        // padding. E.g. prefix 2, suffix 2 and padding "***" turn "abcdef" into
                        // "ab***ef", "abcd" into "ab***cd", and "abc" into "***".
                        if ((_prefix + _suffix) > input.Length)
                        {
                            response = _padding;
                        }
                        else
                        {
                            string returnVal = input.Substring(0, _prefix);
                            returnVal += _padding;
                            returnVal += input.Substring(input.Length - _suffix);
                            response = returnVal;
                        }
                    }
                }
                return response;
            }
        }

    /// <summary>
    /// Replaces numeric values, including numeric strings, with a random number in the configured
    /// range.
    /// </summary>
    public class MaskingEngineRandom : IMaskingEngine
        {
            public MaskingEngineRandom()
            {
            }

            public MaskingEngineRandom(decimal min, decimal max)
            {
                _min = min;
                _max = max;
            }

            /// <summary>
            /// One Random per engine instance, so all rows masked in a single Apply call draw from
            /// one sequence.
            /// </summary>
            private Random _rnd = new Random();
            private decimal _min = 0;
            private decimal _max = 0;

            public object Apply(object value)
            {
                object response = value;
                // check if the value is in an actual number
                if (value is string)
                {
                    double asDouble;
                    // Numeric strings become numbers before masking: text without the current
                    // culture's decimal separator becomes a long when it fits, and otherwise a
                    // double. E.g. "42" becomes a long, and in a culture using "." the string
                    // "3.5" becomes a double; non-numeric strings are returned unchanged.
                    if (Double.TryParse(value.ToString(), out asDouble))
                    {
                        // check if it's an integer or a decimal
                        var sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        if (!((string)value).Contains(sep))
                        {
                            // try as an integer
                            long asLong;
                            if (Int64.TryParse(value.ToString(), out asLong))
                                value = asLong;
                            else
                                value = asDouble;
                        }
                        else
                            value = asDouble;
                    }
                }

                if (   (value is int)
                    || (value is long)
                    || (value is decimal)
                    || (value is double)
                    || (value is float)
                    || (value is short)
                    || (value is Single)
                    || (value is uint)
                    || (value is ulong)
                    || (value is ushort)
                    )
                {
                    // Generate random number

                    if (_min >= _max)
                    {
                        // When min is not below max, every numeric value becomes min as a decimal,
                        // whatever the input type.
                        response = _min;
                    }
                    else
                    {
                        // The result type follows the value's runtime type name, e.g. "Int64"
                        // lowercased to "int64", so numeric strings come back as numbers rather
                        // than text.
                        var type = value.GetType().Name.ToString();
                        var single = _rnd.NextDouble();
                        // NextDouble is in [0, 1) and is scaled into [min, max). E.g. min 10, max
                        // 20 and a draw of 0.25 give 12.5, which Convert.ToInt64 rounds to the
                        // even value 12.
                        var randNbr = (single * (double)(_max - _min) + (double)_min);
                        switch (type.ToLower())
                        {
                            case "int32":
                            case "int":
                                response = Convert.ToInt32(randNbr);
                                break;

                            case "uint32":
                            case "uint":
                                response = Convert.ToUInt32(randNbr);
                                break;

                            case "long":
                            case "int64":
                                response = Convert.ToInt64(randNbr);
                                break;

                            case "uint64":
                            case "ulong":
                                response = Convert.ToUInt64(randNbr);
                                break;

                            case "int16":
                            case "short":
                                response = Convert.ToInt16(randNbr);
                                break;

                            case "uint16":
                            case "ushort":
                                response = Convert.ToUInt16(randNbr);
                                break;

                            case "decimal":
                                response = Convert.ToDecimal(randNbr);
                                break;

                            case "float":
                            case "single":
                                response = Convert.ToSingle(randNbr);
                                break;

                            case "double":
                                response = randNbr;
                                break;

                            default:
                                response = randNbr;
                                break;
                        }
                    }
                }
                return response;
            }
        }
}
