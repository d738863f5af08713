/*
 * Keeps a dynamically typed service specification for the form, and exposes its first server entry
 * and the connection name typed into a text box.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Quartz;
using Quartz.Impl.AdoJobStore;
using Quartz.Impl.AdoJobStore.Common;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TelroVan
{
	public partial class FormHttpEndpoint : System.Windows.Forms.Form
	{
		private bool FreezeOAuthSelection { get; set; }

		private dynamic ServiceSpec { get; set; }
		private dynamic CurrentServiceSpec 
		{
			get 
			{ 
				// Any exception while reading the spec, such as an empty servers list or a failed
				// runtime binding, yields null.
				try
				{
					if(ServiceSpec == null || ServiceSpec.servers == null) return null;
					else return ServiceSpec.servers[0];
				}
				catch
				{
					return null;
				}
			}
		}

		internal string ConnectionName { get { return textBoxConnectionName.Text; } }
	}
}
