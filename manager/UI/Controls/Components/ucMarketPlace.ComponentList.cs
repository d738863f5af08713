/*
 * Rebuilds the marketplace list of component tiles. RefreshList fetches the full component
 * document, keeps entries that have an openapi service setting and pass the preview checkbox and
 * the name search, and flags those whose minimum version is above the running assembly's version.
 * It then adds tiles for custom APIs stored in user settings. Any error outside a single custom
 * entry is shown in the loading panel instead of the list.
 */
#region Usings

using ZALBEFEN;
using APISpec = ZALBEFEN.APISpec;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

#endregion

namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace : UserControl
    {
        private void RefreshList(bool forceReload = false)
        {
            try
            {
                this.panelComponents.Controls.Clear();
                panelLoading.Visible = false;
                ClearInfoPanel(forceReload);
                // forceReload is passed both to ClearInfoPanel and to the fetch, so one flag
                // controls whether cached data is reused.
                var components = APISpec.AllComponents.Get(APISpec.AllComponents.DocumentType.FULL, forceReload, false);
                // With DockStyle.Top, the last tile added sits highest, so sorting keys in
                // descending order here shows them ascending from the top.
                foreach (dynamic component in ((JArray)components).Where(p => p.Value<dynamic>("serviceSettings") != null && p.Value<dynamic>("serviceSettings")["openapi"] != null).OrderByDescending(p => p.Value<string>("key")).ToList())
                {
                    var upgradeRequired = false;
                    if (component.serviceSettings == null || component.serviceSettings.openapi == null)
                        continue;

                    if (component.devOnly != null && (bool)component.devOnly && !checkBoxIncludePreview.Checked)
                        continue;

                    // The search is a trimmed, case-insensitive substring match on the name, and
                    // an empty box keeps every component.
                    if (textBoxSearch.Text.Trim().Length > 0
                        && !(component.name.ToString().ToLower()).Contains(textBoxSearch.Text.Trim().ToLower()))
                        continue;

                    if (component.minDZUIVersion != null)
                    {
                        string minVersion = component.minDZUIVersion;
                        Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
                        Version requiredVersion;
                        if (Version.TryParse(minVersion, out requiredVersion))
                        {
                            if (requiredVersion > currentVersion)
                            {
                                upgradeRequired = true;
                            }
                        }
                    }

                    var NewComponent = new ucComponent(component);
                    NewComponent.Dock = DockStyle.Top;
                    NewComponent.OnAdapterMouseClick += NewComponent_OnAdapterMouseClick;
                    NewComponent.OnAdapterMouseEnter += NewComponent_OnAdapterMouseEnter;
                    NewComponent.OnAdapterMouseLeave += NewComponent_OnAdapterMouseLeave;
                    NewComponent.SetUpgradeRequired(upgradeRequired);
                    this.panelComponents.Controls.Add(NewComponent);
                }

                if (_userSettings.Settings.CustomAPIs != null)
                {
                    foreach (KeyValuePair<string, string> customComponent in _userSettings.Settings.CustomAPIs)
                    {
                        try
                        {
                            // Each stored value is a JSON UIComponent. A malformed entry is
                            // swallowed by the inner catch, so the remaining custom entries still
                            // load.
                            UIComponent UIComponent = JsonConvert.DeserializeObject<UIComponent>(customComponent.Value);
                            if (UIComponent != null)
                            {
                                var NewComponent = new ucComponent(UIComponent);
                                NewComponent.Dock = DockStyle.Top;
                                NewComponent.OnAdapterMouseClick += NewComponent_OnAdapterMouseClick;
                                NewComponent.OnAdapterMouseEnter += NewComponent_OnAdapterMouseEnter;
                                NewComponent.OnAdapterMouseLeave += NewComponent_OnAdapterMouseLeave;
                                // Custom components carry no minimum version, so they are never
                                // flagged.
                                NewComponent.SetUpgradeRequired(false);
                                this.panelComponents.Controls.Add(NewComponent);
                            }
                        } catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error message is shown in the loading panel, which the method hid at the
                // start.
                labelLoading.Text = ex.Message;
                panelLoading.Visible = true;
            }
        }
    }
}
