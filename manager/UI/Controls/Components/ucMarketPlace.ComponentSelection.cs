/*
 * Handles picking a component in the marketplace list and filling the info panel for it. A click
 * on a ucComponent resets the highlight on every control in panelComponents and marks the clicked
 * one with Tag "X", which the hover handlers check so they leave its color alone. The click
 * handler then resets the info panel and either shows the upgrade notice or asks the host for a
 * connection control and loads the operation list. LoadQuickSetup fills comboBoxGetRequest either
 * from the component's own custom list or by finding the matching key in the JSON component
 * catalog. Reading or writing the connection string goes through host delegates, and reading
 * yields null when no handler is attached.
 */
using ZALBEFEN;
using APISpec = ZALBEFEN.APISpec;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace : UserControl
    {
        /// <summary>
        /// Searches panelComponents in order and returns the first control whose Key equals key, or
        /// null when none matches; every child is cast to ucComponent.
        /// </summary>
        private ucComponent? this[string key]
        {
            get
            {
                foreach (var c in panelComponents.Controls)
                {
                    if (((ucComponent)c).Key == key)
                        return ((ucComponent)c);
                }
                return null;
            }
        }

        /// <summary>
        /// Name and description are kept unless clearHeaderInfo is true, so the click handler can
        /// set them first and then call this. The info and source panels stay disabled until a
        /// component loads.
        /// </summary>
        private void ClearInfoPanel(bool clearHeaderInfo = false)
        {
            if (clearHeaderInfo)
            {
                labelComponentName.Text =
                textBoxDesc.Text = "";
            }
            comboBoxRootPath.Items.Clear();
            textBoxHttpURI.Text = "";
            HttpHeaders = "";
            if (panelParameters.Controls.Count > 0) panelParameters.Controls.Clear();
            ResetUI(false);
            panelQuickSetup.Visible = false;
            panelUpgradeReq.Visible = false;
            panelComponentInfo.Enabled = false;
            panelSourceURI.Enabled = false;
        }

        public ucComponent? SelectedComponent { get; set; } = null;
        private void NewComponent_OnAdapterMouseLeave(object sender)
        {
            // Tag "X" marks the selected component, so it keeps its selected color when the
            // pointer leaves; a null Tag counts as empty.
            if ((string)(((Control)sender).Tag ?? "") != "X")
                ((Control)sender).BackColor = deselectedColor;
        }

        private void NewComponent_OnAdapterMouseEnter(object sender)
        {
            if ((string)(((Control)sender).Tag ?? "") != "X")
                ((Control)sender).BackColor = highlightedColor;
        }

        private void NewComponent_OnAdapterMouseClick(object sender)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                panelComponents.SuspendLayout();                
                // Every control gets an empty Tag, so only the newly clicked one carries "X"
                // afterwards.
                foreach (Control c in panelComponents.Controls)
                {
                    c.BackColor = deselectedColor;
                    c.Tag = "";
                }
                panelComponents.ResumeLayout();

                SelectedComponent = ((ucComponent)sender);
                SelectedComponent.BackColor = selectedColor;
                SelectedComponent.Tag = "X";

                labelComponentName.Text = SelectedComponent.AdapterName;
                textBoxDesc.Text = SelectedComponent.Description;
                // Called after name and description are set and without clearing them. It also
                // hides panelQuickSetup, which is shown again below.
                ClearInfoPanel();
                panelUpgradeReq.Visible = SelectedComponent.RequiresUpgrade;

                string servUri = SelectedComponent.Item.serviceUriContains;
                string templateKey = SelectedComponent.Item.key;

                panelQuickSetup.Visible = true;

                // When an upgrade is required, no connection or operations are loaded, and the
                // info panel stays disabled from ClearInfoPanel.
                if (panelUpgradeReq.Visible)
                {
                    panelUpgradeReq.BringToFront();
                    panelConnectionList.Controls.Clear();
                    panelConnectionList.Enabled =
                    panelSourceURI.Enabled = false;
                }
                else
                {
                    // variables stays null when serviceUriContains is null, otherwise it is a
                    // one-element array. If OnGetConnection has no handler or returns null, the
                    // current connection list is left as it is.
                    string[]? variables = null;
                    if (SelectedComponent.Item.serviceUriContains != null)
                        variables = new string[] { SelectedComponent.Item.serviceUriContains.ToString() };
                                        
                    Cursor.Current = Cursors.WaitCursor;
                    _connection = OnGetConnection?.Invoke(variables);
                    if (_connection != null)
                    {
                        panelConnectionList.Controls.Clear();                        
                        // For example, a 400-pixel panel gives a 380-pixel connection control.
                        _connection.Width = Convert.ToInt32(panelConnectionList.Width * 0.95);
                        _connection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        panelConnectionList.Controls.Add(_connection);
                        panelConnectionList.Enabled = true;
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    LoadQuickSetup(panelQuickSetup, templateKey, SelectedComponent.CustomHTTPSourceDisplay);

                    panelComponentInfo.Enabled = true;
                    panelSourceURI.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the load partway; the catch shows it and the cursor is still
                // reset below.
                MessageBox.Show(this, ex.Message, "Error loading component");
            }
            Cursor.Current = Cursors.Default;

        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            RefreshList(true); 
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            RefreshList(false);
        }


        private void checkBoxIncludePreview_CheckedChanged(object sender, EventArgs e)
        {
            RefreshList(false);
        }
        /// <summary>
        /// The catalog is fetched again on each access, and LoadQuickSetup reads it twice: once in
        /// the null check and once in the loop.
        /// </summary>
        internal dynamic HTTPList => APISpec.AllComponents.Get(APISpec.AllComponents.DocumentType.Json, false, false); 
        public string? ConnectionString
        {
            get => OnGetSelectedConnection?.Invoke();
            set => OnSetSelectedConnection?.Invoke(value);
        }

        /// <summary>
        /// customItems, when given, are added in their own order. Otherwise the catalog is scanned
        /// for entries whose "key" equals key, and hidden or unloadable matches are skipped. The
        /// first usable match adds its OpenApiSpecDisplay items when it has an OpenApiSpec, or
        /// itself when it has none, and the scan stops there. The list is sorted by DisplayName.
        /// </summary>
        private void LoadQuickSetup(Panel panel, string? key, List<APISpec.HTTPSourceDisplay>? customItems = null)
        {

            try
            {
                comboBoxGetRequest.Items.Clear();

                try
                {
                    if (customItems != null)
                        comboBoxGetRequest.Items.AddRange(customItems.ToArray());
                    else if (HTTPList != null)
                    {
                        List<APISpec.HTTPSourceDisplay> lst = new List<APISpec.HTTPSourceDisplay>();

                        foreach (dynamic d in HTTPList)
                        {
                            JToken k = (JToken)d;
                            string x = ((k["key"]).ToString()) ?? "";
                            if (x == key)
                            {
                                APISpec.HTTPSourceDisplay f = APISpec.HTTPSourceDisplay.Load(d);

                                if (f == null || f.Hidden) continue;

                                if (f.OpenApiSpec != null)
                                {
                                    if (f.OpenApiSpecDisplay != null)
                                    {
                                        foreach (APISpec.HTTPSourceDisplay l in f.OpenApiSpecDisplay)
                                        {
                                            lst.Add(l);
                                        }
                                    }
                                }
                                else
                                {
                                    lst.Add(f);
                                }

                                break;
                            }
                        }
                        comboBoxGetRequest.Items.AddRange(lst.OrderBy(p => p.DisplayName).ToArray());
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading operations");
                }

                // The combo box is enabled even when loading failed, and it is then left empty.
                comboBoxGetRequest.Enabled = true;
            }
            catch
            {
            }
        }

        private dynamic? PagingStrategy { get; set; }
        private dynamic? Transformation { get; set; }
    }
}
