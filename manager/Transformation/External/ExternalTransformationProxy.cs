/*
 * Wraps a transformation that lives in an external DLL. AsJson copies this object's settings into
 * an ExternalTransformation and serializes it with Json.NET. Apply loads the DLL at DLLPath, looks
 * up a named connection among the pipeline connections and passes the table to the loaded
 * component. Apply also stores the given connections in PipelineConnections. The finally block
 * unloads any AppDomain the loader reports, on success or failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Transformation;
using Newtonsoft.Json;

namespace TelroVan.Transformation.External
{
  public class ExternalTransformationProxy : ZALBEFEN.DataSync.Transformation.ITransformation, ZALBEFEN.DataSync.Transformation.ITransformationExternal
  {
    /// <summary>
    /// Name, Connection and PipelineConnections are not copied onto the serialized object, so they
    /// are absent from the JSON.
    /// </summary>
    public string AsJson()
    {
      ZALBEFEN.DataSync.Transformation.ExternalTransformation AssemblyLoader2 = new ZALBEFEN.DataSync.Transformation.ExternalTransformation();
      AssemblyLoader2.AllClassNames = AllClassNames;
      AssemblyLoader2.AllMethodSignatures = AllMethodSignatures;
      AssemblyLoader2.ClassName = ClassName;
      AssemblyLoader2.MethodSignature = MethodSignature;
      AssemblyLoader2.Disabled = Disabled;
      AssemblyLoader2.DLLPath = DLLPath;
      AssemblyLoader2.ServerDLLPath = ServerDLLPath;
      AssemblyLoader2.DLLVersion = DLLVersion;
      AssemblyLoader2.Company = Company;
      AssemblyLoader2.FileSize = FileSize;
      AssemblyLoader2.ShadowDLLPath = ShadowDLLPath;
      return Newtonsoft.Json.JsonConvert.SerializeObject(AssemblyLoader2);
    }

    public string Name { get; internal set; }
    public string Company { get; internal set; }
    public long FileSize { get; internal set; }
    public string DLLVersion { get; internal set; }
    public bool Disabled { get; set; }

    public static ExternalTransformationProxy FromJson(string json)
    {
      return null;
    }

    private System.Threading.CancellationToken DefaultCancellationToken = System.Threading.CancellationToken.None;
    /// <summary>
    /// Name starts with a fixed value and can only be changed from inside this assembly.
    /// </summary>
    public ExternalTransformationProxy()
    {
      Name = "ExternalTransformation";
    }

    public string DLLPath { get; set; }
    public string ServerDLLPath { get; set; }
    public string ShadowDLLPath { get; set; }
    public string ClassName { get; set; }

    public string MethodSignature { get; set; }
    public string Connection { get; set; }
    public string[] AllClassNames { get; set; }
    public Dictionary<string, string[]> AllMethodSignatures { get; set; }
    public List<ConnectionItem> PipelineConnections { get; set; }

    /// <summary>
    /// Delegates to the full overload with CancellationToken.None and no output callback or state
    /// bag.
    /// </summary>
    public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections)
    {
      return Apply(table, pipelineConnections, DefaultCancellationToken);
    }

    /// <summary>
    /// Returns the table from the loaded component, or the input table unchanged when
    /// TryLoadAssembly returns null.
    /// </summary>
    public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, System.Threading.CancellationToken token, ZALBEFEN.DataSync.ExecutionDebugOutputDelegate OnOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
    {
      PipelineConnections = pipelineConnections;
      CustomExternalClass2 AssemblyLoader2 = null;
      try
      {
        AssemblyLoader2 = ExternalComponentAssembly2.TryLoadAssembly(DLLPath);
        if (AssemblyLoader2 != null)
        {
          string TheConnection = null;
          // The lookup runs only when Connection is set and the list has items. Otherwise
          // TheConnection stays null and the component receives null.
          if (!string.IsNullOrEmpty(Connection) && pipelineConnections != null && pipelineConnections.Count > 0)
          {
            // If several items share the key, the first one in list order is used.
            var TheConnectionItem = pipelineConnections.FirstOrDefault(p => p.Key == Connection);
            if (TheConnectionItem != null)
            {
              // A connection that is already a string is passed through as it is.
              if (TheConnectionItem.Connection is string)
              {
                TheConnection = (string)TheConnectionItem.Connection;
              }
              else
              {
                TheConnection = Newtonsoft.Json.JsonConvert.DeserializeObject(TheConnectionItem.Connection);
              }
            }
          }
          table = AssemblyLoader2.Apply(table, ClassName, MethodSignature, TheConnection);
        }
      }
      catch (Exception ex)
      {
        table = null;
        // The messages of all loader exceptions are joined into one new exception. For example,
        // two failed types give "Loader Exception: " followed by two message lines.
        if (ex is System.Reflection.ReflectionTypeLoadException)
        {
          var LoadException = ex as System.Reflection.ReflectionTypeLoadException;
          Exception[] AllLoaderExceptions = LoadException.LoaderExceptions;
          string LoaderExceptions = "Loader Exception: ";
          foreach (Exception e in AllLoaderExceptions)
            LoaderExceptions += Environment.NewLine + e.Message;

          throw new Exception(LoaderExceptions);
        }
        else
        {
          throw ex;
        }

      }
      finally
      {
        // The AppDomain is unloaded only when the loader was created and reports one, so a failed
        // load skips this step.
        if (AssemblyLoader2 != null && AssemblyLoader2.AppDomain != null)
          AppDomain.Unload(AssemblyLoader2.AppDomain);
      }

      return table;
    }
  }
}
