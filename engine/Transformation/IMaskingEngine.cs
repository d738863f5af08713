using System.Linq;

namespace ZALBEFEN.DataSync.Transformation
{
    /// <summary>
    /// Interface for implementing a custom masking engine
    /// </summary>
    public interface IMaskingEngine
    {
        /// <summary>
        /// Applies the specified transformation type to the provided string.
        /// </summary>
        /// <param name="value">The string to transform.</param>
        /// <returns></returns>
        object Apply(object value);
    }

    /// <summary>
    /// This delegates defines the function to load a custom DLL containing a class
    /// that inherits from <see cref="IMaskingEngine">IMaskingEngine</see> and parametrizes it before 
	/// calling <see cref="IMaskingEngine.Apply(object)">Apply</see>
    /// </summary>
    /// <param name="dllPath">The dll path.</param>
    /// <returns></returns>
    public delegate object ExternalDLLLoaderDelegate(string dllPath);
}
