using System;
using System.Windows.Forms;
using TelroVan.Management;

namespace TelroVan.UI.Controls.Job.Source
{
    public class JobSourceManager
    {
        public static Control GetControl(string service)
        {
            // Null service returns null.
            if (service?.ToLower() != null)
            {
                string serviceLower = service?.ToLower();
                // build source control list
                Type interfaceType = typeof(ISourceControl);
                // The first type, in returned order, whose name contains the service wins.
                Type[] sourceControls = interfaceType.GetDataZenObjectsByInterface();

                // check if each type name contains the service name
                foreach (Type t in sourceControls)
                {
                    // if matches, instantiate and return instance
                    if (t.Name.ToLower().Contains(serviceLower))
                    {
                        // Needs a public parameterless constructor and a Control subtype, else
                        // this throws.
                        object o = Activator.CreateInstance(t);
                        return (Control)o;
                    }
                }
            }

            return null;
        }
    }
}
