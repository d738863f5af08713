/*
 * Declares a data holder describing one marketplace component, plus delegate signatures for
 * data-ready signals, connection lookups and settings saves. The only link between them is
 * OnSaveSettingsDelegate, which takes a UIComponent together with an api string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace : UserControl
    {
    }

    /// <summary>
    /// Holds no logic or validation: every string and array starts as null and every Boolean as
    /// false until it is assigned.
    /// </summary>
    public class UIComponent
    {
        public System.String name { get; set; }
        public System.String key { get; set; }
        public System.String display { get; set; }
        public System.String description { get; set; }
        public System.String manufacturer { get; set; }
        public System.String iconUri { get; set; }
        public System.String serviceUriContains { get; set; }
        public System.Boolean devOnly { get; set; }
        public System.String licenseLevel { get; set; }
        public System.Boolean requiresEnzo { get; set; }
        public System.Boolean isSource { get; set; }
        public System.Boolean isTarget { get; set; }
        public System.String releasedOn { get; set; }
        public System.String version { get; set; }
        public System.String minDZUIVersion { get; set; }
        public System.String minDZAgentVersion { get; set; }
        public System.String infoLink { get; set; }
        public System.String downloadLink { get; set; }
        public System.String connectionType { get; set; }
        /// <summary>
        /// Either array may be null rather than empty, so check it before iterating.
        /// </summary>
        public System.String[] HTTPconnectionKeys { get; set; }
        public System.String[] history { get; set; }
        public System.String status { get; set; }
        public bool isCustom { get; set; }
    }
    public delegate void OnDataReadyDelegate(bool ready);
    /// <summary>
    /// Returns object, so the caller must cast the result to whatever type the handler supplies.
    /// </summary>
    public delegate object OnGetConnectionDelegate(string[] filter);
    public delegate string OnGetSelectedConnectionDelegate();
    public delegate void OnSetSelectedConnectionDelegate(string connectionString);
    public delegate bool OnSaveSettingsDelegate(string api, UIComponent component);
}
