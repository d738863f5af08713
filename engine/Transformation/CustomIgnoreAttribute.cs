using System;

namespace ZALBEFEN.DataSync.Transformation
{
    /// <summary>
    /// Marks a member of an external transformation that is not part of its JSON definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Event)]
    public class CustomIgnoreAttribute : Attribute
    {
    }
}
