using System;

namespace ZALBEFEN.DataSync.Transformation
{
    /// <summary>
    /// Marks a type whose public members define the JSON settings of an external (DLL)
    /// transformation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class JsonDllDefinitionAttribute : Attribute
    {
    }
}
