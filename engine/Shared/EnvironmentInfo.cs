/*
 * Reports the machine's domain and host name from the network properties, read afresh on each
 * access, and builds command lines that open a URL in a browser. GetDefaultBrowserExe picks which
 * builder to use from the current user's http association in the registry.
 */
namespace ZALBEFEN.DataSync.Shared
{
    using System;
    using System.Linq;
    using System.Security.Principal;
    using Microsoft.Win32;

    public class EnvironmentInfo
    {
        /// <summary>
        /// Joined means the reported domain name is non-empty.
        /// </summary>
        public static bool IsDomainJoined
        {
            get
            {
                var properties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
                string domainName = properties.DomainName;
                return !string.IsNullOrEmpty(domainName);
            }
        }

        public static string DomainName
        {
            get
            {
                var properties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
                string domainName = properties.DomainName;
                return domainName;

            }
        }

        public static string MachineName
        {
            get
            {
                var properties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
                string hostName = properties.HostName;
                return hostName;
            }
        }

        /// <summary>
        /// Switches come before the URL, and a null URL appends nothing. Example: private mode with
        /// url "x" gives "iexplore.exe  -private x".
        /// </summary>
        public static string GetIE(bool privateMode = false, bool kioskMode = false, string url = null)
        {
            return 
                "iexplore.exe " 
                + (kioskMode ? " -k " : "") 
                + (privateMode ? " -private " : "") 
                + url;
        }

        /// <summary>
        /// Kiosk mode applies only with a non-empty URL, turning it into --app=url, and the
        /// incognito switch follows the URL. Example: kiosk and private with "x" give "chrome.exe
        /// --app=x -incognito ".
        /// </summary>
        public static string GetChrome(bool privateMode = false, bool kioskMode = false, string url = null)
        {
            return
                "chrome.exe "
                + (url?.Length > 0 ? kioskMode ? " --app=" + url : url : "")
                + (privateMode ? " -incognito " : "");
        }

        public static string GetEdge(bool privateMode = false, bool kioskMode = false, string url = null)
        {
            return
                "msedge.exe "
                + (url?.Length > 0 ? kioskMode ? " --app=" + url : url : "")
                + (privateMode ? " -incognito " : "");
        }

        /// <summary>
        /// Only the URL is used: a non-null, non-empty URL adds " -url " and the URL, and the
        /// privacy and kiosk flags have no effect.
        /// </summary>
        public static string GetFirefox(bool privateMode = false, bool kioskMode = false, string url = null)
        {
            return
                "firefox.exe " +
                (url) switch
                {
                    { } when url != "" => " -url " + url,
                    _ => ""
                };
        }

        /// <summary>
        /// Returns an empty string when the key or value is missing, when the Progid matches none
        /// of the three checks, or when anything throws.
        /// </summary>
        public static string GetDefaultBrowserExe(bool privateMode = false, bool kioskMode = false, string url = null)
        {
            string exe = "";
            //Sets the path of the registry location where the default browser executable is stored
            try
            {
                var browserKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice");
                if (browserKey != null)
                {
                    //Reads the default value from the registry
                    //and stores it as an object (the string value might be null)
                    object Value = browserKey.GetValue("Progid");

                    //Verifies the string is not null
                    if (Value != null)
                    {
                        //Verifies that the browser registry key values
                        //has a partial match of the system's default browser then returns the proper file
                        if (Value.ToString().ToLower().Contains("ie"))
                        {
                            // The "ie" substring test runs first, so a Progid containing those
                            // letters anywhere picks Internet Explorer before the Firefox and
                            // Chrome checks.
                            exe = GetIE(privateMode, kioskMode, url);
                        }
                        else if (Value.ToString().ToLower().Contains("firefox"))
                        {
                            exe = GetFirefox(privateMode, kioskMode, url);
                        }
                        else if (Value.ToString().ToLower().Contains("chrome"))
                        {
                            exe = GetChrome(privateMode, kioskMode, url);
                        }
                    }
                }
            }
            catch
            {
            }

            return exe;
        }

    }
}
