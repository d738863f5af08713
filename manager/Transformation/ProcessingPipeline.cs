/*
 * Hosts an ordered, editable list of data transformation steps as a user control and runs them
 * over a DataTable. Each step is a BaseComponent inside its own container panel in panelControls,
 * and each new container is inserted at child index 0, so the oldest container sits at the highest
 * index and every loop walks from the highest index down to get pipeline order. PipelineComponents
 * rebuilds that list from saved ITransformation objects or reads it back, BuildPipelineConnections
 * opens stored connections the steps may need, and ProcessPipeline applies each active step in
 * turn. Selection, reordering, collapsing and drag-resizing work on the container panels, while
 * the OnApplyChanges and OnGetColumns events hand requests to the hosting code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Utilities.Data;
using Newtonsoft.Json;
using System.Threading;
using System.Data;
using System.Drawing;

namespace TelroVan.Transformation
{
    public partial class ProcessingPipeline : UserControl
    {
        /// <summary>
        /// Store handed to each ExternalComponent this control creates; BuildPipelineConnections
        /// takes its store as a parameter instead.
        /// </summary>
        ZALBEFEN.DataSync.DataSyncStore _syncStore = null;

        public ProcessingPipeline(ZALBEFEN.DataSync.DataSyncStore syncStore)
        {
            // The designer controls must exist before anything touches the toolbar or
            // panelControls, so this runs first.
            InitializeComponent();

            _syncStore = syncStore;
        }

        /// <summary>
        /// Enables both move buttons whenever any container is selected, without checking whether
        /// it is already first or last; the move handlers make that check. Errors are ignored.
        /// </summary>
        private void UpdateUI()
        {
            try
            {
                toolStripButtonMoveUp.Enabled = SelectedContainer != null;
                toolStripButtonDown.Enabled = SelectedContainer != null;
            }
            catch { }
        }

        /// <summary>
        /// Components of the Data Pipeline
        /// </summary>
        public List<ZALBEFEN.DataSync.Transformation.ITransformation> PipelineComponents { 
            // Walks containers from the highest index to 0, which is the order they were added or
            // moved into, and asks each container's first child, the component, for its
            // transformation. An empty panel yields an empty list.
            get
            {
                List<ZALBEFEN.DataSync.Transformation.ITransformation> items = new List<ZALBEFEN.DataSync.Transformation.ITransformation>();

                // Make sure we have at least 1 Pipeline Component
                if (panelControls.Controls.Count > 0)
                {
                    // Loop through every control in the Pipeline
                    for (int i = panelControls.Controls.Count - 1; i >= 0; i--)
                    {
                        // Pipeline Component Container
                        Panel pipelineContainer = (Panel)this.panelControls.Controls[i];

                        // Retrieve the Transformation Object that represents the settings for the Pipeline Component
                        dynamic pipelineComponent = pipelineContainer.Controls[0];
                        // Bound at run time through dynamic, so each component type only needs a
                        // GetTransformation method; a first child without one throws here.
                        ZALBEFEN.DataSync.Transformation.ITransformation item = pipelineComponent.GetTransformation();

                        // Add the setting to the collection
                        items.Add(item);
                    }
                }

                // Return the Pipeline Items
                return items;
            }
            // Replaces the whole pipeline: old containers are dropped first, and a null value
            // leaves the pipeline empty. Items are added in list order, so reading the getter back
            // returns them in the same order.
            set
            {
                // Initial Clear
                this.panelControls.Controls.Clear();

                // If Value is Null Exit
                if (value == null) return;

                // Add each of the current pipeline components based on the current settings
                foreach (ZALBEFEN.DataSync.Transformation.ITransformation pipelineItem in value)
                {
                    // Matching is case-insensitive on the transformation's Name; a name not listed
                    // below gets no component, so it is absent from the list the getter returns.
                    switch (pipelineItem.Name.ToLower())
                    {
                        case "datafilter":
                            //Add a new Row Filter  
                            RowFilterComponent filterComponent = new RowFilterComponent();
                            filterComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(filterComponent);
                            break;

                        case "datahashing":
                            //Add a new Hashing  
                            HashingComponent hashingComponent = new HashingComponent();
                            hashingComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(hashingComponent);
                            break;

                        case "dataquality":
                            //Add a new Column Quality
                            ColumnQualityComponent qualityComponent = new ColumnQualityComponent();
                            qualityComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(qualityComponent);
                            break;

                        case "datamasking":
                            // Add a Data Masking Component
                            DataMaskingComponent maskingComponent = new DataMaskingComponent();
                            maskingComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(maskingComponent);
                            break;

                        case "datadynamiccolumn":
                            // Add a Dynamic Column Component
                            DynamicColumnComponent dynColComponent = new DynamicColumnComponent();
                            dynColComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(dynColComponent);
                            break;

                        case "removecolumns":
                            // Add a Remove Columns Component
                            RemoveColumnsComponent colComponent = new RemoveColumnsComponent();
                            colComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(colComponent);
                            break;

                        case "externaltransformation":
                            // Add a DLL Transformation Component
                            ExternalComponent dllComponent = new ExternalComponent(_syncStore);
                            // Only the external step gets the sync store, which its constructor
                            // requires.
                            dllComponent.SetTransformation(pipelineItem);
                            AddPipelineComponent(dllComponent);
                            break;
                    }
                }

                // Update Controls
                UpdateUI();
            }
        }

        /// <summary>
        /// Gets Panel of Separator
        /// </summary>
        /// <returns></returns>
        private Panel GetSeparator()
        {
            // Builds the 4-pixel drag bar docked at the bottom of a resizable container; the three
            // mouse handlers use its Tag as the dragging flag.
            Panel p = new Panel();

            // Setup Look
            p.Dock = DockStyle.Bottom;
            p.BackColor = Color.DarkGray;
            p.Height = 4;
            p.Cursor = Cursors.SizeNS;
            p.MouseUp += Panel_MouseUp;
            p.MouseDown += Panel_MouseDown;
            p.MouseMove += Panel_MouseMove;

            // Return Control
            return p;
        }

        /// <summary>
        /// While the bar is held, sets the container's height to the mouse position measured from
        /// the top of the component. Example: bar top at Y=196 in the container, mouse at Y=3
        /// inside the bar and component at Y=0 give a height of 199. Collapsed components are not
        /// resized, and the new height is shown in the debug label.
        /// </summary>
        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Get Current Panel
                Panel p = (Panel)sender;

                // If the mouse is currently down move the panel
                if (p.Tag != null)
                {
                    // The container found by index is the bar's own parent, and its Controls[0] is
                    // the component because AddPipelineComponent adds the component before the
                    // bar.
                    int itemIndex = panelControls.Controls.IndexOf(p.Parent);
                    Control headerControl = p.Parent.Controls[0];
                    Control s = panelControls.Controls[itemIndex];

                    if (((IPipelineComponent)headerControl).IsClosed) return;

                    // If the current control is not closed
                    int currentHeight = e.Location.Y + p.Location.Y - headerControl.Location.Y;
                    // Resize Element
                    s.Height = currentHeight;

                    // Update Debug
                    toolStripLabelDebug.Text = currentHeight.ToString();
                }
            }
            catch { }
        }

        /// <summary>
        /// Marks the bar as being dragged; any non-null Tag counts as held.
        /// </summary>
        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            Panel p = (Panel)sender;
            p.Tag = sender;
        }

        /// <summary>
        /// Ends the drag so later mouse moves no longer resize the container.
        /// </summary>
        private void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            Panel p = (Panel)sender;
            p.Tag = null;
        }

        internal List<ZALBEFEN.DataSync.Connections.ConnectionItem> BuildPipelineConnections(ZALBEFEN.DataSync.DataSyncStore syncStore)
        {
            List<ZALBEFEN.DataSync.Connections.ConnectionItem> pipelineConnections = new List<ZALBEFEN.DataSync.Connections.ConnectionItem>();

            // Determine if we need any custom dependencies
            string pipelineJson = ZALBEFEN.DataSync.Transformation.TransformationManager.SerializeAll(PipelineComponents);
            if(pipelineJson != null)
            {
                // Called through onTokenChange when an HTTP connection receives a new bearer
                // token; copies the token into the Secret of the list entry with the same key. A
                // missing entry or a non-HTTP connection throws, and that is ignored.
                void updateConnection(string key, string token)
                {
                    try
                    {
                        ZALBEFEN.DataSync.Connections.ConnectionItem memConn = pipelineConnections.FirstOrDefault(p => p.Key == key);
                        ((ZALBEFEN.DataSync.Http.HttpConnection)memConn.Connection).Secret = token;
                    }
                    catch { }
                }

                // Create Token Change Delegated
                var onTokenChange = new ZALBEFEN.DataSync.Http.OnTokenBearerChangeDelegate(updateConnection);

                // The serialized pipeline text is serialized once more as a JSON string, then
                // searched case-insensitively for the two markers below.
                string s = JsonConvert.SerializeObject(pipelineJson);

                if (s.ToLower().Contains("@conn(".ToLower()) || s.ToLower().Contains("externaltransformation"))
                {
                    // Get all the connection strings
                    ZALBEFEN.DataSync.CentralConnectionString[] connStrings = syncStore.GetConnectionStrings(null);

                    // Find matching connection strings
                    foreach (ZALBEFEN.DataSync.CentralConnectionString c in connStrings)
                    {
                        // Each stored item's Data is JSON with Salt and Connection fields, read as
                        // byte arrays; Decrypt turns the Connection bytes back into a connection
                        // string using the Salt.
                        dynamic cObj = JsonConvert.DeserializeObject(c.Data);

                        byte[] key1 = cObj.Salt;
                        byte[] hash = cObj.Connection;

                        string cStr = ZALBEFEN.DataSync.Security.Encryption.Decrypt(hash, key1, null);

                        // Establish the Connection
                        ZALBEFEN.DataSync.Connections.ConnectionItem conn = ZALBEFEN.DataSync.Connections.ConnectionManager.Get(cStr, c.Key, onTokenChange, null);
                        if(conn != null)
                            pipelineConnections.Add(conn);
                        else
                        {
                            System.Diagnostics.Debug.WriteLine("null");
                        }
                    }
                }
            }

            // Return Connection
            return pipelineConnections;
        }

        /// <summary>
        /// Applies the Data Pipeline Changes to the selected DataTable
        /// </summary>
        /// <param name="table"></param>
        /// <param name="pipelineConnections"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public DataTable ProcessPipeline(DataTable table, List<ZALBEFEN.DataSync.Connections.ConnectionItem> pipelineConnections, CancellationToken token)
        {
            // The input table itself is not changed; each active step receives the previous step's
            // output, and the same auxValues list is passed to every step of this run.
            try
            {
                // Make a Copy of the current data table
                 DataTable dtOUT = table.Copy();

                // Auxiliary collection
                List<KeyValuePair<string, object>> auxValues = new List<KeyValuePair<string, object>>();

                // Loop through every control in the Pipeline
                int panelCount = 0;
                // Control reads go through Invoke so they run on the UI thread when this is called
                // from a worker, while tx.Apply runs on the calling thread. The count is read
                // once, before the loop.
                this.Invoke(new MethodInvoker(delegate { panelCount = panelControls.Controls.Count; }));
                // Counting down gives pipeline order, the same order the PipelineComponents getter
                // returns.
                for (int i = panelCount - 1; i >= 0; i--)
                {
                    // Pipeline Component Container
                    Control c = null;
                    bool run = false;
                    ZALBEFEN.DataSync.Transformation.ITransformation tx = null;

                    // Pipeline Component Container
                    this.Invoke(new MethodInvoker(delegate
                    {
                        // Inactive steps, and containers whose first child is not an
                        // IPipelineComponent, are passed over without being applied or marked
                        // clean.
                        c = this.panelControls.Controls[i];

                        /// Determine if we can run the pipeline
                        run = c.Controls[0] is IPipelineComponent && ((IPipelineComponent)c.Controls[0]).IsActive;

                        /// Get TRANSFORMATION
                        if (run)
                            tx = ((dynamic)c.Controls[0]).GetTransformation();
                    }));

                    // If the Currentl Component is Active then apply changes
                    if (run)
                    {
                        // Apply the changes to the data table
                        dtOUT = tx.Apply(dtOUT, pipelineConnections, token, null, auxValues);

                        // After a step is applied its component is marked clean, which is the flag
                        // IsDirty reports.
                        this.Invoke(new MethodInvoker(delegate {
                            ((dynamic)c.Controls[0]).IsDirty = false;
                        }));

                        // Cancellation is checked only after an active step finishes; the table
                        // processed up to that point is returned, not discarded.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }

                // Return the final data table
                return dtOUT;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the pipeline as above for a background worker, and gives the number of rows the
        /// pipeline filtered out.
        /// </summary>
        public DataTable ProcessPipeline(DataTable table, List<ZALBEFEN.DataSync.Connections.ConnectionItem> pipelineConnections, ZALBEFEN.DataSync.ExecutionDebugOutputDelegate onOutput, System.ComponentModel.BackgroundWorker worker, CancellationToken token, out int filteredCount)
        {
            // filteredCount is input rows minus output rows: 1000 rows in and 940 out gives 60. A
            // null result counts every input row as filtered, and a step that added rows would
            // make the count negative. Progress is reported once, as 100, after the whole pipeline
            // ends.
            DataTable dtOUT = ProcessPipeline(table, pipelineConnections, token);
            filteredCount = table.Rows.Count - (dtOUT?.Rows.Count ?? 0);
            worker?.ReportProgress(100);
            return dtOUT;
        }

        /// <summary>
        /// True when any active component has unapplied changes; inactive steps never make the
        /// pipeline dirty, and an exception stops the scan and returns what was found so far.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                bool isDirty = false;

                try
                {
                    // Loop through every control in the Pipeline
                    for (int i = panelControls.Controls.Count - 1; i >= 0; i--)
                    {
                        // Pipeline Component Container
                        Control c = panelControls.Controls[i];

                        // Determine if we can run the pipeline
                        if (c.Controls[0] is IPipelineComponent && ((IPipelineComponent)c.Controls[0]).IsActive)
                            isDirty |= ((dynamic)c.Controls[0]).IsDirty;
                    }
                }
                catch { }

                // Return Dirty State
                return isDirty;
            }
        }

        /// <summary>
        /// Forwards a component's apply request to OnApplyChanges with the component as argument;
        /// the Run button raises the same event with the pipeline itself. The handler is copied to
        /// a local first so it cannot become null between the check and the call.
        /// </summary>
        private void Component_OnApplyChanges(object control)
        {
            try
            {
                ApplyChangesDelegate ev = OnApplyChanges;
                ev?.Invoke(control);
            }
            catch { }
        }

        /// <summary>
        /// Removes the container of the component that asked to be removed and clears the selection
        /// if that component was selected; the move buttons are refreshed in the finally block even
        /// when removal fails.
        /// </summary>
        private void Component_OnRemoveControl(object control)
        {
            try
            {
                try
                {
                    /// Get Container
                    int itemIndex = this.panelControls.Controls.IndexOf(((Control)control).Parent);

                    /// Control Container
                    Control s = this.panelControls.Controls[itemIndex];

                    /// Remove Control
                    this.panelControls.Controls.Remove(s);

                    /// Remove Selection
                    if (((IPipelineComponent)control).IsSelected) SelectedContainer = null;
                }
                catch { }
            }
            finally
            {
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Collapsing keeps the container's current height in its Tag and shrinks it to 20 pixels;
        /// expanding restores that stored height if it is above 20, otherwise the component's
        /// InitialHeight. Example: resized to 300, closed, then opened, it returns to 300. This Tag
        /// belongs to the container, separate from the drag bar's Tag.
        /// </summary>
        private void Component_OnOpenClose(object control, bool closing)
        {
            try
            {
                /// Get Container
                Panel s = (Panel)((Control)control).Parent;

                /// Store HEIGHT
                if(closing)
                {
                    s.Tag = s.Height;
                    s.Height = 20;
                }
                else
                {
                    int ht = ((BaseComponent)control).InitialHeight;
                    if (s.Tag != null && ((int)s.Tag) > 20) ht = (int)s.Tag;

                    s.Height = ht;
                }
            }
            catch { }
        }

        /// <summary>
        /// Provide data for columns grids
        /// </summary>
        /// <returns></returns>
        private List<SourceColumn> Component_OnGetColumns()
        {
            // Relays column requests from components to the host; returns null when nothing
            // handles OnGetColumns.
            return OnGetColumns?.Invoke();
        }

        /// <summary>
        /// Adds a new Pipeline Component
        /// </summary>
        /// <param name="item"></param>
        private void AddPipelineComponent(BaseComponent item)
        {
            // The container height is the component's InitialHeight plus the 4-pixel drag bar when
            // AllowResize is set, so 200 becomes 204.
            int totalHeight = item.InitialHeight;

            // Create a Container Panel
            Panel s = new Panel();
            s.Dock = DockStyle.Top;
            s.Click += Container_Click;
            item.Height = item.InitialHeight;
            item.Dock = DockStyle.Fill;

            /// Component Title
            item.labelTitle.Text = item.Title;
            // Every new component needs these handlers so removal, apply, collapse, selection and
            // column lookup reach this control.
            item.OnRemoveControl += Component_OnRemoveControl;
            item.OnApplyChanges += Component_OnApplyChanges;
            item.OnOpenClose += Component_OnOpenClose;
            item.OnComponentClick += Component_OnComponentClick;
            item.OnGetColumns += Component_OnGetColumns;

            // Adds the container to the UI
            s.Controls.Add(item);

            /// Can Resize
            if(item.AllowResize)
            {
                /// Add a Resize bar
                Panel p = GetSeparator();
                s.Controls.Add(p);
                totalHeight += p.Height;
            }

            /// Set Height
            s.Height = totalHeight;

            // Adds the container to the UI
            this.panelControls.Controls.Add(s);
            // Index 0 puts the new container last in pipeline order, because every loop reads from
            // the highest index down.
            this.panelControls.Controls.SetChildIndex(s, 0);
        }

        /// <summary>
        /// A click inside a component is handled as a selection click, with the component as
        /// sender.
        /// </summary>
        private void Component_OnComponentClick(object control)
        {
            Container_Click(control, null);
        }

        // Event Handler to handle the click of a container panel
        private void Container_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Clicking an already selected component changes nothing. Otherwise every
                    // container loses its border and selection, then the clicked component's
                    // container becomes SelectedContainer with a single border. A sender that is
                    // not a BaseComponent fails the cast, which is ignored, and the move buttons
                    // are refreshed either way.
                    if (!((BaseComponent)sender).IsSelected)
                    {
                        foreach (Panel p in panelControls.Controls)
                        {
                            p.BorderStyle = BorderStyle.None;
                            ((BaseComponent)p.Controls[0]).SetSelection(false);
                        }

                        SelectedContainer = (Panel)((BaseComponent)sender).Parent;
                        ((BaseComponent)sender).SetSelection(true);

                        SelectedContainer.BorderStyle = BorderStyle.FixedSingle;
                    }
                }catch { }
            }
            finally
            {
                this.UpdateUI();
            }
        }

        /// <summary>
        /// The selected container panel, not the component inside it; null when nothing is
        /// selected.
        /// </summary>
        private Panel SelectedContainer { set; get; }

        /// <summary>
        /// Raised by the Run button and by components asking for their changes to be applied.
        /// </summary>
        public event ApplyChangesDelegate OnApplyChanges;
        /// <summary>
        /// Raised when a component asks for the columns it can work with.
        /// </summary>
        public event GetAvailableColumnsDelegate OnGetColumns; 

        #region Toolstrip  

        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            try 
            {
                ApplyChangesDelegate ev = OnApplyChanges;
                ev?.Invoke(this);
            }
            catch { }
        }

        private void dataFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //Add a new Row Filter  
                AddPipelineComponent(new RowFilterComponent());
            }
            catch { }
        }

        private void dataQualityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //Add a new Column Quality
                AddPipelineComponent(new ColumnQualityComponent());
            }
            catch { }
        }

        private void columnHashingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //Add a new Hashing  
                AddPipelineComponent(new HashingComponent());
            }
            catch { }
        }

        private void columnMaskingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Add a Data Masking Component
                AddPipelineComponent(new DataMaskingComponent());
            }
            catch { }

        }

        private void toolStripButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Move the currently selected container up
                if (SelectedContainer != null)
                {
                    // Up means a higher index, so the step runs one place earlier; the first step,
                    // at the highest index, stays where it is.
                    int itemIndex = this.panelControls.Controls.IndexOf(SelectedContainer);
                    if (itemIndex < this.panelControls.Controls.Count - 1)
                        this.panelControls.Controls.SetChildIndex(SelectedContainer, itemIndex + 1);
                }
            }
            catch { }
        }

        private void toolStripButtonDown_Click(object sender, EventArgs e)
        {
            try
            {
                // Move the currently selected container down
                if (SelectedContainer != null)
                {
                    // Down lowers the index, so the step runs one place later; the step at index
                    // 0, the last one, stays where it is.
                    int itemIndex = this.panelControls.Controls.IndexOf(SelectedContainer);
                    if (itemIndex > 0)
                        this.panelControls.Controls.SetChildIndex(SelectedContainer, itemIndex - 1);
                }
            }
            catch { }
        }

        /// <summary>
        /// Clicking empty space in panelControls clears the selection and every border, which
        /// disables the move buttons.
        /// </summary>
        private void panelControls_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    SelectedContainer = null;
                    foreach (Panel p in panelControls.Controls)
                    {
                        p.BorderStyle = BorderStyle.None;
                        ((BaseComponent)p.Controls[0]).SetSelection(false);
                    }
                }
                catch { }
            }
            finally
            {
                this.UpdateUI();
            }
        }

        private void dynamicDataColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Add a Dynamic Column Component
                AddPipelineComponent(new DynamicColumnComponent());
            }
            catch { }
        }

        private void removeColumnsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Add a Remove Columns Component
                AddPipelineComponent(new RemoveColumnsComponent());
            }
            catch { }
        }

        private void customTransformationDLLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Add a DLL Transformation Component
                AddPipelineComponent(new ExternalComponent(_syncStore));
            }
            catch { }
        }
        #endregion
    }
}
