using System;
using System.IO;

namespace TelroVan.Transformation.External
{
    /// <summary>
    /// Loads an external transformation library into its own AppDomain, so it can be unloaded
    /// after use.
    /// </summary>
    public static class ExternalComponentAssembly2
    {
        /// <summary>
        /// Returns the loader living in the new AppDomain, with the library's classes and method
        /// signatures scanned. The caller unloads loader.AppDomain.
        /// </summary>
        public static CustomExternalClass2 TryLoadAssembly(string path)
        {
            AppDomain domain = AppDomain.CreateDomain("ExternalTransformation_" + Guid.NewGuid().ToString("N"), null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                CustomExternalClass2 loader = (CustomExternalClass2)domain.CreateInstanceAndUnwrap(
                    typeof(CustomExternalClass2).Assembly.FullName, typeof(CustomExternalClass2).FullName);
                loader.ProcessAssemblies(new string[] { path }, Path.GetFileName(path), domain);
                return loader;
            }
            catch
            {
                AppDomain.Unload(domain);
                throw;
            }
        }
    }
}
