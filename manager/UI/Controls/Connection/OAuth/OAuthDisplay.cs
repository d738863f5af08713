/*
 * Builds a display entry for an OAuth connection choice from a dynamic item. It first reads
 * lowercase members, falling back to PascalCase members if that throws, and keeps the item itself
 * as Settings.
 */
using System;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public class OAuthDisplay
    {
        public dynamic Settings { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool IsDevOnly { get; set; }
        /// <summary>
        /// True only for dev-only entries while no debugger is attached.
        /// </summary>
        public bool Hidden => IsDevOnly == true && System.Diagnostics.Debugger.IsAttached == false;
        public override string ToString()
        {
            return DisplayName;
        }
        public static OAuthDisplay Load(dynamic item)
        {
            string key = null;
            string name = null;
            string display = null;
            bool isDevOnly = false;
            // Any exception here, including a failed bool cast, switches to the PascalCase reads
            // below.
            try
            {
                key = item.key;
                // A null key or one starting with "__" yields null, so callers must skip null
                // results.
                if (key == null || key.StartsWith("__")) return null;
                name = item.name;
                display = item.display;
                isDevOnly = false;
                if (item.devOnly != null) isDevOnly = (bool)item.devOnly;
            }
            catch
            {
                // Exceptions thrown in this fallback reach the caller.
                key = item.Key;
                if (key == null || key.StartsWith("__")) return null;
                name = item.Name;
                display = item.DisplayName;
                isDevOnly = false;
                if (item.IsDevOnly != null) isDevOnly = (bool)item.IsDevOnly;
            }
            return new OAuthDisplay()
            {
                Key = key,
                Name = name,
                DisplayName = display,
                IsDevOnly = isDevOnly,
                Settings = item,
            };
        }
    }
}
