using TelroVan.Management;
using Quartz;
using System;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.Controls.Target
{
    public class TargetControlManager
    {
        public static Control GetControl(string service)
        {
            // A null service skips the search and returns null.
            if(service?.ToLower() != null)
            {
                string service_lower = service?.ToLower();
                //construct the interface type that the control must implement
                Type itargetControl = typeof(ITargetControl);

                //get all the types that implement the interface
                Type[] typeList = itargetControl.GetDataZenObjectsByInterface();

                //for each type
                foreach (Type type in typeList)
                {
                    // Substring match, not equality: the first type in list order whose name
                    // contains the service wins, so one service name can match several panel
                    // types.
                    if (type.Name.ToLower().Contains(service_lower))
                    {
                        dynamic control = Activator.CreateInstance(type); //create that type at run time
                        // The cast throws if the matched type is not a Control.
                        return (Control)control; // and return this control.
                    }
                }
            }

            //at this point the control could not be found
            return null;

        }
    }
}
