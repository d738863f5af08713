using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// Helpers for values passed around as dynamic.
    /// </summary>
    public static class DynamicExtensions
    {
        /// <summary>
        /// True for the compiler-generated types of anonymous objects (new { ... }).
        /// </summary>
        public static bool IsAnonymousType(this Type type)
        {
            if (type == null) return false;
            return Attribute.IsDefined(type, typeof(CompilerGeneratedAttribute), false)
                && type.IsGenericType
                && type.Name.Contains("AnonymousType")
                && (type.Name.StartsWith("<>") || type.Name.StartsWith("VB$"))
                && (type.Attributes & TypeAttributes.NotPublic) == TypeAttributes.NotPublic;
        }
    }
}
