using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace TelroVan.Transformation.External
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain use this object
    /// through a proxy.
    /// </summary>
    public class CustomExternalClass2 : MarshalByRefObject
    {
        public string DLLShadowPath { get; set; }
        public List<object> ObjectInstances { get; set; }
        public Dictionary<string, string[]> AvailableMethods { get; set; }
        public string DLLVersion { get; set; }
        public string CopyRight { get; set; }
        public string CompanyName { get; set; }
        public long FileSize { get; set; }
        public List<string> AssignableTypes { get; set; }
        public Type[] Types { get; set; }
        public AppDomain AppDomain { get; set; }
        public Assembly ExternalAssembly { get; set; }
        public string Connection { get; set; }
        public void ProcessAssemblies(string[] assemblyPaths, string dllName, AppDomain thisDomain)
        {
            ObjectInstances = new List<object>();
            AssignableTypes = new List<string>();
            AvailableMethods = new Dictionary<string, string[]>();
            // Dependencies are resolved from the directory of the first path, so an empty array
            // fails here with an index error.
            DLLShadowPath = System.IO.Path.GetDirectoryName(assemblyPaths[0]);
            AppDomain = thisDomain;
            AppDomain.AssemblyResolve += new ResolveEventHandler(AppDomain_AssemblyResolve);
            foreach (String str in assemblyPaths)
            {
                Assembly dataSourceDLL = Assembly.LoadFrom(str);

                // The name comparison ignores case, and the loop breaks after the first match, so
                // assemblies listed earlier are loaded but never inspected.
                if (System.IO.Path.GetFileName(str).ToLower() == dllName.ToLower())
                {
                    DLLVersion = dataSourceDLL.GetName().Version.ToString();
                    CompanyName = FileVersionInfo.GetVersionInfo(str).CompanyName;
                    CopyRight = FileVersionInfo.GetVersionInfo(str).LegalCopyright;
                    FileSize = new System.IO.FileInfo(str).Length;
                    ExternalAssembly = dataSourceDLL;

                    Types = dataSourceDLL.GetTypes();
                    foreach (Type type in Types)
                    {
                        // The length check runs first, so methods with no parameters never reach
                        // the index into the parameter array. For example, DataTable Run(DataTable
                        // t, string c) qualifies, but Run(string s) does not.
                        MethodInfo[] methods = type.GetMethods().Where(p => (p.GetParameters().Length == 1 || p.GetParameters().Length == 2) && p.GetParameters()[0].ParameterType.FullName == "System.Data.DataTable" && p.ReturnType.FullName == "System.Data.DataTable").ToArray();

                        if (methods.Length > 0)
                        {
                            AssignableTypes.Add(type.FullName);
                            dynamic a = Activator.CreateInstance(type);
                            
                                ObjectInstances.Add(a);
                                List<string> name = new List<string>();

                                foreach (MethodInfo mi in methods)
                                {
                                    string signature = BuildMethodSignature(mi);

                                    name.Add(signature);
                                }
                                AvailableMethods.Add(type.FullName, name.ToArray());
                        }
                        Console.WriteLine(type.FullName);
                    }

                    break;
                }
            }


        }

        public string BuildMethodSignature(MethodInfo mi)
        {
            // For DataTable Run(DataTable table, String conn = "") this yields "DataTable
            // Run(DataTable table,String conn=?)". Only short type names are used, so types with
            // the same name in different namespaces give the same text.
            string sig = mi.ReturnType.Name + " " + mi.Name + "(";
            string param = "";
            foreach (ParameterInfo paramInfo in mi.GetParameters())
            {
                param = param + (param.Length == 0 ? "" : ",") + paramInfo.ParameterType.Name + " " + paramInfo.Name;
                if (paramInfo.IsOptional)
                    param = param + "=?";
            }
            sig = sig + param + ")";
            return sig;
        }


        private Assembly AppDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the simple assembly name is used; version and culture in the requested name are
            // ignored.
            string filename = System.IO.Path.Combine(DLLShadowPath, new AssemblyName(args.Name).Name + ".dll");
            return Assembly.LoadFrom(filename);
        }
        // MethodInfo.Invoke wraps what the plug-in throws; the plug-in's own exception is passed on.
        private object InvokeUnwrapped(MethodInfo method, object target, params object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Rethrowing through ExceptionDispatchInfo keeps the inner exception's original
                // stack trace. The throw after it is never reached and only closes the catch
                // block.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
        public DataTable Apply(DataTable table, string className, string methodSignature, string connection)
        {

            // Returns the first stored instance whose runtime full type name equals className.
            object itemToTransform = ObjectInstances.FirstOrDefault(p => ((dynamic)p).GetType().FullName == className);

            DataTable result = null;

            // An unknown class or unregistered signature makes the method return null instead of
            // throwing.
            if (itemToTransform != null && AvailableMethods.ContainsKey(className) && AvailableMethods[className].Contains(methodSignature))
            {
                var methodInfo = itemToTransform.GetType().GetMethods();
                // Methods are matched by signature text alone, so the first method producing that
                // text is chosen.
                var selectedMethod = methodInfo.FirstOrDefault(p => BuildMethodSignature(p) == methodSignature);

                if(selectedMethod != null && selectedMethod.GetParameters().Length == 2)
                {
                    // The plug-in receives table.Copy(), so changes it makes to its argument do
                    // not reach the caller's table.
                    result = (DataTable)InvokeUnwrapped(selectedMethod, itemToTransform, table.Copy(), connection);
                } else
                {
                    if (selectedMethod != null && selectedMethod.GetParameters().Length == 1)
                    {
                        result = (DataTable)InvokeUnwrapped(selectedMethod, itemToTransform, table.Copy());
                    }
                    else
                    {
                        throw new Exception("Could not find method with signature " + methodSignature + " in " + className);
                    }
                }
            }
            
            return result;
        }
    }
}
