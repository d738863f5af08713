/*
 * Describes one API parameter for a form-style editor, built from a dynamic parameter description
 * by Build, which turns schema flags into a CLR type (dates stay strings with a DateTime subType).
 * The kind checks such as isInteger work by substring matching on the type's full name, and
 * ToDesiredType, ValidateParameter, ToString and ToAlravioArgument all branch on them in a fixed
 * order. The caller sets value and then validates, converts or renders it, with defaultValue used
 * as a fallback only when rendering. ToAlravioArgument emits a pipe-delimited descriptor of the
 * parameter with one-letter flags.
 */
using System;
using System.Linq;

namespace DZOpenAPIControls
{
    public class PropertySpec
    {
        public string name { get; set; }
        public Type type { get; set; }

        public bool required { get; set; }

        public object defaultValue { get; set; }

        public string category { get; set; }

        public Type subType { get; set; }
        /// <summary>
        /// Matches by substring of FullName, so Nullable&lt;int&gt; also counts because its full
        /// name contains "System.Int32" as a generic argument. Throws NullReferenceException if
        /// type was never set; Build always sets it.
        /// </summary>
        public bool isInteger { 
            get
            {
                return type.FullName.ToLower().Contains("int32") || type.FullName.ToLower().Contains("int16");
            }
        }

        public bool isLong
        {
            get
            {
                return type.FullName.ToLower().Contains("int64");
            }
        }

        public bool isDecimal
        {
            get
            {
                return type.FullName.ToLower().Contains("decimal") ||
                    type.FullName.ToLower().Contains("double") ||
                    type.FullName.ToLower().Contains("single") ||
                    type.FullName.ToLower().Contains("float");
            }
        }

        public bool isBoolean
        {
            get
            {
                return type.FullName.ToLower().Contains("bool");
            }
        }

        public bool isDateTime
        {
            get
            {
                // Also true for Nullable<DateTime>. Specs from Build never hit this for date
                // schemas, because their type stays string.
                return type.FullName.ToLower().Contains("date");
            }
        }

        /// <summary>
        /// Build keeps date and date-time parameters as string with a DateTime subType, so this is
        /// the check that marks them as dates.
        /// </summary>
        public bool isSubDateTime
        {
            get
            {
                return subType != null && subType.FullName.ToLower().Contains("date");
            }
        }

        

        /// <summary>
        /// Reads value only, not defaultValue. It parses with DateTime.Parse and formats with
        /// dateFormat; a null dateFormat gives DateTime's general format. Any parse or format
        /// failure is swallowed and yields "", so a bad date renders as empty instead of throwing.
        /// </summary>
        public string AsFormattedDateTime
        {
            get
            {
                try
                {
                    if (this.value == null || this.value.ToString() == "")
                        return "";

                    string dtformat = this.dateFormat;
                    var dt = DateTime.Parse(this.value.ToString());
                    return dt.ToString(dtformat);
                }
                catch { }
                return "";
            }
        }

        /// <summary>
        /// The user-supplied value that ValidateParameter checks, ToDesiredType converts and
        /// ToString renders.
        /// </summary>
        public object value { get; set; }
        public string description { get; set; }

        public bool isList { get; set; }

        /// <summary>
        /// When non-null, Build sets isList, and validation then checks only presence.
        /// </summary>
        public object[] options { get; set; }

        public string dateFormat { get; set; }

        public object originalSchema { get; set; }

        /// <summary>
        /// The order of checks matters: isInteger comes before isDecimal and isDateTime before
        /// isBoolean, so each type takes the first branch whose substring matches. Blank or
        /// whitespace-only input gives null for every typed kind. Bad text makes the Convert calls
        /// throw FormatException, and out-of-range text throws OverflowException (e.g. "70000" for
        /// an Int16 type). Date specs from Build have type string, so they reach the final branch
        /// and come back as the raw string.
        /// </summary>
        public object ToDesiredType(object val)
        {
            if (this.isInteger)
            {
                // Example: type int? and val " 42" gives boxed 42, because Convert.ToInt32 accepts
                // surrounding whitespace.
                if (val == null || val.ToString().Trim().Length == 0)
                    return null;
                else
                if (type.FullName.ToLower().Contains("int16"))
                    return this.required ? 
                        (short?) (Convert.ToInt16(val)) : 
                        (short?) (Convert.ToInt16(val));
                else
                    return this.required ?
                        (int?) (Convert.ToInt32(val)) :
                        (int?)(Convert.ToInt32(val));
            }
            else
                if (this.isLong)
                {
                if (val == null || val.ToString().Trim().Length == 0)
                    return null;
                else
                    return this.required ? 
                        (long?) (Convert.ToInt64(val)) :
                        (long?) (Convert.ToInt64(val));
            }
            else
                if (this.isDateTime)
            {
                if (val == null || val.ToString().Trim().Length == 0)
                    return null;
                else
                    return this.required ? 
                        (DateTime?) (Convert.ToDateTime(val)) : 
                        (DateTime?)(Convert.ToDateTime(val)); 
            }
            else
                if (this.isBoolean)
            {
                if (val == null || val.ToString().Trim().Length == 0)
                    return null;
                else
                    return this.required ? 
                        (bool?) (Convert.ToBoolean(val)) : 
                        (bool?)(Convert.ToBoolean(val));
            }
            else
                if (this.isDecimal)
            {
                if (val == null || val.ToString().Trim().Length == 0)
                    return null;
                else
                if (type.FullName.ToLower().Contains("double"))
                    return this.required ?
                        (double?)(Convert.ToDouble(val)) :
                        (double?)(Convert.ToDouble(val));
                else
                if (type.FullName.ToLower().Contains("decimal"))
                    return this.required ?
                        (decimal?)(Convert.ToDecimal(val)) :
                        (decimal?)(Convert.ToDecimal(val));
                else
                if (type.FullName.ToLower().Contains("single"))
                    return this.required ?
                        (float?)(Convert.ToSingle(val)) :
                        (float?)(Convert.ToSingle(val));
                else
                    return required ?
                        (decimal?)(Convert.ToDecimal(val)) :
                        (decimal?)(Convert.ToDecimal(val));
            }
            else
            {
                // Unlike the typed branches, an empty or whitespace string is returned as-is, not
                // as null.
                if (val == null)
                    return null;
                else
                    return val.ToString();
            }
            
        }

        /// <summary>
        /// p is dynamic, so every member is bound at runtime, and a missing member throws
        /// RuntimeBinderException. Note that required comes from p.isRequired, while the nullable
        /// or non-nullable choice of type comes from p.schema.isRequired.
        /// </summary>
        public static PropertySpec Build(dynamic p)
        {
            PropertySpec item = new PropertySpec();
            item.category = "Query Parameters";
            item.name = p.name;
            item.description = p.description;
            item.defaultValue = p.schema == null ? null : p.schema.defaultValue;
            item.required = p.isRequired;
            
            item.originalSchema = p.schema;

            // The null check comes first because a null inPath cannot be used as a bool condition.
            if (p.inPath != null)
            {
                if (p.inPath)
                    item.category = "Path Parameters";
            }

            item.options = p.schema == null ? null : p.schema.values;
            // Any non-null options array makes the spec a list, including an empty one.
            item.isList = item.options != null;
            item.type = typeof(string);

            // Without a schema, the type stays string. Numeric schemas that are neither Int32 nor
            // Int64 become decimal.
            if (p.schema != null)
            {
                if (p.schema.isInt32)
                    item.type = p.schema.isRequired ? typeof(int) : typeof(int?);
                else
                if (p.schema.isInt64)
                    item.type = p.schema.isRequired ? typeof(long) : typeof(long?);
                else
                if (p.schema.isNumeric)
                    item.type = p.schema.isRequired ? typeof(decimal) : typeof(decimal?);
                else
                if (p.schema.isDateTime)
                {
                    // The type is kept as string so the value is edited as text; the DateTime
                    // subType makes isSubDateTime true for validation, formatting and the
                    // descriptor note.
                    item.type = typeof(string);
                    item.subType = p.schema.isRequired ? typeof(DateTime) : typeof(DateTime?);
                }
                else
                if (p.schema.isDate)
                {
                    item.type = typeof(string);
                    item.subType = p.schema.isRequired ? typeof(DateTime) : typeof(DateTime?);
                }
                else
                if (p.schema.isBoolean)
                    item.type = p.schema.isRequired ? typeof(bool) : typeof(bool?);
                else
                if (p.schema.isBinary)
                    item.type = typeof(string);
                else
                if (p.schema.isBase64)
                    item.type = typeof(string);
                else
                if (p.schema.isString)
                    item.type = typeof(string);
                else
                    item.type = typeof(string);
            }

            return item;
        }

        /// <summary>
        /// Returns the first applicable message, or "" when valid. With throwOnError it throws a
        /// plain Exception carrying that message instead. Blank values are only an error when
        /// required. For example, value "abc" on an integer spec named x gives "Parameter 'x'
        /// should be an integer value".
        /// </summary>
        public string ValidateParameter(bool throwOnError)
        {
            string ret = "";
            if (!this.isList)
            {
                // All integer types are checked with int.TryParse, Int16 types included.
                if (this.isInteger)
                {
                    if ((value ?? "").ToString().Trim().Length > 0)
                    {
                        int val;
                        if (int.TryParse(value.ToString(), out val))
                        {

                        }
                        else
                            ret = "Parameter '" + name + "' should be an integer value";
                    }
                    else
                        if (required) ret = "Parameter '" + name + "' is required";
                }
                else
                if (this.isLong)
                {
                    if ((value ?? "").ToString().Trim().Length > 0)
                    {
                        long val;
                        if (long.TryParse(value.ToString(), out val))
                        {

                        }
                        else
                            ret = "Parameter '" + name + "' should be a long value";
                    }
                    else
                        if (required) ret = "Parameter '" + name + "' is required";
                }
                else
                if (this.isDecimal)
                {
                    // Float and decimal types alike are checked with double.TryParse in the
                    // current culture.
                    if ((value ?? "").ToString().Trim().Length > 0)
                    {
                        double val;
                        if (double.TryParse(value.ToString(), out val))
                        {

                        }
                        else
                            ret = "Parameter '" + name + "' should be a decimal value";
                    }
                    else
                        if (required) ret = "Parameter '" + name + "' is required";
                }
                else
                if (this.isBoolean)
                {
                    // bool.TryParse accepts only "true" or "false", in any case, so "1" or "yes"
                    // fail.
                    if ((value ?? "").ToString().Trim().Length > 0)
                    {
                        bool val;
                        if (bool.TryParse(value.ToString(), out val))
                        {

                        }
                        else
                            ret = "Parameter '" + name + "' should be a boolean value (true/false)";
                    }
                    else
                        if (required) ret = "Parameter '" + name + "' is required";
                }
                else
                if (this.isDateTime || this.isSubDateTime)
                {
                    // A non-required date that is empty skips all checks. Whitespace-only passes
                    // the outer test but then counts as blank in the inner one.
                    if ((this.required) || (value ?? "").ToString().Length > 0)
                    {
                        if ((value ?? "").ToString().Trim().Length > 0)
                        {
                            DateTime val;
                            if (DateTime.TryParse(value.ToString(), out val))
                            {

                            }
                            else
                                ret = "Parameter '" + name + "' should be a date";
                        }
                        else
                            if (required) ret = "Parameter '" + name + "' is required";
                    }
                }
                else
                {
                    // Strings and any other type need only be non-blank when required; no format
                    // is checked.
                    if (value != null && value.ToString().Trim().Length > 0)
                    {

                    }
                    else
                        if (required) ret = "Parameter '" + name + "' is required";
                }
            }
            else
            {
                // Values chosen from options are not matched against options here, only checked
                // for presence.
                if ((value ?? "").ToString().Trim().Length > 0)
                {

                }
                else
                    if (required) ret = "Parameter '" + name + "' is required";
            }

            if (throwOnError && ret.Length > 0)
                throw new Exception(ret);

            return ret;
        }

        /// <summary>
        /// value wins over defaultValue. Date specs go through AsFormattedDateTime, which ignores
        /// defaultValue, so a date with only a default renders as "".
        /// </summary>
        public override string ToString()
        {
            if (this.value == null && this.defaultValue == null)
                return "";
            else
            {
                if (this.isDateTime || this.isSubDateTime)
                    return this.AsFormattedDateTime;
                else
                return (value ?? defaultValue).ToString();
            }

        }

        /// <summary>
        /// When set, ToAlravioArgument adds the "tz" flag.
        /// </summary>
        public bool isTopN { get; set; }

        /// <summary>
        /// Appended verbatim to the flags in ToAlravioArgument.
        /// </summary>
        public string argFunction { get; set; }

        /// <summary>
        /// Whitespace-only values count as no value, and a defaultValue alone counts as having one.
        /// </summary>
        public bool HasValue { get { return this.ToString().Trim().Length > 0; } }

        /// <summary>
        /// Produces "[type ]name[|description][||flags]". Example: name "$limit", integer,
        /// required, description "Max rows" gives "int limit|Max rows||r".
        /// </summary>
        public string ToAlravioArgument()
        {
            string ret = name;
            if (ret.StartsWith("$"))
                ret = ret.Substring(1);

            string desc = description ?? "";
            // "|" separates the fields, so pipes inside the description are turned into spaces.
            desc = desc.Replace("|", " ");

            // A description over 255 characters is cut to 250 plus "...", giving 253.
            if (desc.Length > 255)
                desc = desc.Substring(0, 250) + "...";

            string xtra = "";
            // This local hides the type property for the rest of the method.
            string type = "";
            if (isInteger)
                type = "int ";
            else
                if (isLong)
                    type = "long ";
                else
                    if (isDecimal)
                    type = "double ";
                else
                    if (isBoolean)
                    type = "bool ";
                else
                    if (isDateTime)
                    type = "datetime ";
                else
                        if (isSubDateTime)
                    xtra = " (formatted as a date/time)";

            string ret2 = ret;
            // The "|" separator is added only when there is text after it.
            if ((desc + xtra).Length > 0)
                ret2 += "|" + desc + xtra;

            ret2 = type + ret2;

            string flags = "";
            // Flags concatenate in a fixed order: "r", then "tz", then argFunction.
            if (this.required) flags += "r";
            if (this.isTopN) flags += "tz";
            if (!string.IsNullOrEmpty(this.argFunction)) flags += this.argFunction;
            if (flags.Length > 0) ret2 += "||" + flags;

            return ret2;
        }
    }
}
