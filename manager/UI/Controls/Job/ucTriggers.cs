/*
 * Edits the list of jobs that trigger a parent job, showing each as a row with the job name and a
 * condition. Each row's Tag holds an anonymous object with guid, jobKey, eventId and eventName,
 * and the Triggers property reads and writes these objects, so rows and tags must stay in step.
 * Adding a trigger lists jobs from the DataSyncStore summary, filters them and opens
 * FormAddEditTrigger. Editing reopens that form for the selected rows and replaces only their
 * event. A checkbox enables the panel that holds the list and toolbar, and its state is exposed as
 * TriggersEnabled.
 */
using ZALBEFEN.DataSync;
using TelroVan.Properties;
using TelroVan.UI.Job.Support;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Job
{
    public partial class ucTriggers : UserControl
    {
        private Panel panelJobTriggers;
        private ListView listViewJobTriggers;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ToolStrip toolStripJobTriggers;
        private ToolStripButton toolStripButtonAddTrigger;
        private ToolStripButton toolStripButtonEditTrigger;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonRemoveTrigger;
        private CheckBox checkBoxEnableTriggers;

        /// <summary>
        /// Source of JobsInfoSummary for adding and editing; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private DataSyncStore _syncStore = null;
        /// <summary>
        /// Guid of the job that owns these triggers; it is left out of the add list, so the job
        /// being edited is never offered as its own trigger.
        /// </summary>
        private string _parentJobGuid = null;

        public ucTriggers()
        {
            InitializeComponent();
        }

        public ucTriggers(DataSyncStore syncStore, string parentJobGuid)
        {
            InitializeComponent();

            // Initialize
            _syncStore = syncStore;
            _parentJobGuid = parentJobGuid;
        }

        /// <summary>
        /// The panel starts disabled in InitializeComponent, so the list and its toolbar only
        /// become usable once the box is checked.
        /// </summary>
        private void checkBoxEnableTriggers_CheckedChanged(object sender, EventArgs e)
        {
            // Set
            this.panelJobTriggers.Enabled = this.checkBoxEnableTriggers.Checked;
        }

        /// <summary>
        /// Setting this raises CheckedChanged only when the value changes, which is what keeps the
        /// panel's Enabled state in line with the box.
        /// </summary>
        public bool TriggersEnabled
        {
            get
            {
                return this.checkBoxEnableTriggers.Checked;
            }
            set
            {
                this.checkBoxEnableTriggers.Checked = value;
            }
        }

        /// <summary>
        /// The getter builds a new list from the row tags on each call. Callers get the same tag
        /// objects, but adding to or removing from the returned list does not change the control.
        /// </summary>
        public List<dynamic> Triggers
        {
            get
            {
                // Create
                List<dynamic> triggers = new List<dynamic>();
                foreach (ListViewItem lvi in this.listViewJobTriggers.Items)
                {
                    // Add Dynamic Object
                    dynamic trigger = lvi.Tag;
                    triggers.Add(trigger);
                }
                return triggers;
            }
            set
            {
                // Existing rows are dropped first, so a null value leaves the list empty.
                this.listViewJobTriggers.Items.Clear();
                if (value != null)
                {
                    // Create
                    List<dynamic> triggers = value;
                    foreach (dynamic trigger in triggers)
                    {
                        // Each element must have jobKey and eventName members for the two columns
                        // and is stored unchanged as the row Tag. Adding a trigger also reads its
                        // guid member, and editing reads guid and eventId.
                        ListViewItem lvi = new ListViewItem(trigger.jobKey.ToString());
                        lvi.SubItems.Add(trigger.eventName.ToString());
                        lvi.Tag = trigger;
                        this.listViewJobTriggers.Items.Add(lvi);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list of jobs that can be chosen, shows the dialog, and on OK appends one row.
        /// Any exception is discarded, and the finally block resets the wait cursor.
        /// </summary>
        private void toolStripButtonAddTrigger_Click(object sender, EventArgs e)
        {
            try
            {
                // Cursor
                Cursor.Current = Cursors.WaitCursor;

                // Fill Job List
                JobInfoPackageSummary[] jobs = _syncStore.JobsInfoSummary;
                List<JobInfoPackageSummary> jobList = new List<JobInfoPackageSummary>();
                // A job is skipped if a trigger with its guid already exists, if it is the parent
                // job, or if its key starts with two underscores. For example, with jobs A, B and
                // C, where A is the parent and B is already a trigger, only C reaches the dialog.
                foreach (JobInfoPackageSummary j in jobs)
                {
                    // Check
                    if (this.Triggers.Count(p => p.guid.ToString() == j.Guid) > 0)
                        continue;

                    // Check
                    if (_parentJobGuid == j.Guid)
                        continue;

                    // Check
                    if (j.JobKey.StartsWith("__"))
                        continue;

                    // Add
                    jobList.Add(j);
                }

                // Dialog
                FormAddEditTrigger formAddEditTrigger = new FormAddEditTrigger(jobList);
                if (formAddEditTrigger.ShowDialog(this) == DialogResult.OK)
                {
                    ListViewItem lviTrigger = this.listViewJobTriggers.Items.Add(formAddEditTrigger.SelectedJobName);
                    lviTrigger.SubItems.Add(formAddEditTrigger.SelectedEventName);
                    // The members match those the Triggers setter and the edit code read, so rows
                    // added here round-trip through the getter. The row is then greyed when the
                    // chosen job's summary in the full jobs array is not Active.
                    lviTrigger.Tag = new { guid = formAddEditTrigger.SelectedJobGuid, jobKey = formAddEditTrigger.SelectedJobName, eventId = formAddEditTrigger.SelectedEventId, eventName = formAddEditTrigger.SelectedEventName };

                    // Check
                    if (!jobs.First(p => p.Guid == formAddEditTrigger.SelectedJobGuid).Active)
                        lviTrigger.BackColor = Color.LightGray;
                }
            }
            catch
            {
            }
            finally
            {
                // Cursor
                Cursor.Current = Cursors.Default;
            }
        }

        private void toolStripButtonEditTrigger_Click(object sender, EventArgs e)
        {
            EditTrigger();
        }

        private void toolStripButtonRemoveTrigger_Click(object sender, EventArgs e)
        {
            RemoveTrigger();
        }

        private void listViewJobTriggers_DoubleClick(object sender, EventArgs e)
        {
            EditTrigger();
        }

        /// <summary>
        /// Edit and Remove start disabled in the designer and are enabled only while at least one
        /// row is selected.
        /// </summary>
        private void listViewJobTriggers_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Set
                this.toolStripButtonEditTrigger.Enabled = this.toolStripButtonRemoveTrigger.Enabled = this.listViewJobTriggers.SelectedItems.Count > 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Performs the same steps as the Add button handler.
        /// </summary>
        private void AddTrigger()
        {
            try
            {
                // Cursor
                Cursor.Current = Cursors.WaitCursor;

                // Fill Job List
                JobInfoPackageSummary[] jobs = _syncStore.JobsInfoSummary;
                List<JobInfoPackageSummary> jobList = new List<JobInfoPackageSummary>();
                foreach (JobInfoPackageSummary j in jobs)
                {
                    // Check
                    if (this.Triggers.Count(p => p.guid.ToString() == j.Guid) > 0)
                        continue;

                    // Check
                    if (_parentJobGuid == j.Guid)
                        continue;

                    // Check
                    if (j.JobKey.StartsWith("__"))
                        continue;

                    // Add
                    jobList.Add(j);
                }

                // Dialog
                FormAddEditTrigger formAddEditTrigger = new FormAddEditTrigger(jobList);
                if (formAddEditTrigger.ShowDialog(this) == DialogResult.OK)
                {
                    ListViewItem lviTrigger = this.listViewJobTriggers.Items.Add(formAddEditTrigger.SelectedJobName);
                    lviTrigger.SubItems.Add(formAddEditTrigger.SelectedEventName);
                    lviTrigger.Tag = new { guid = formAddEditTrigger.SelectedJobGuid, jobKey = formAddEditTrigger.SelectedJobName, eventId = formAddEditTrigger.SelectedEventId, eventName = formAddEditTrigger.SelectedEventName };

                    // Check
                    if (!jobs.First(p => p.Guid == formAddEditTrigger.SelectedJobGuid).Active)
                        lviTrigger.BackColor = Color.LightGray;
                }
            }
            catch
            {
            }
            finally
            {
                // Cursor
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// With one row selected, the dialog opens on that row's job and event. With several
        /// selected, it gets a null job and event 0, and on OK every selected row receives the
        /// chosen event.
        /// </summary>
        private void EditTrigger()
        {
            try
            {
                // Check
                if (this.listViewJobTriggers.SelectedItems.Count == 0)
                    return;

                // Cursor
                Cursor.Current = Cursors.WaitCursor;

                // Get
                JobInfoPackageSummary job = null;
                string jobKey = null;
                int eventId = 0;
                if(this.listViewJobTriggers.SelectedItems.Count == 1)
                {
                    // Get
                    dynamic trigger = this.listViewJobTriggers.SelectedItems[0].Tag;
                    jobKey = trigger.jobKey.ToString();
                    // The tag's eventId must convert to int. The job is found by comparing guid
                    // strings and stays null if the summary no longer lists it.
                    eventId = (int)trigger.eventId;

                    // Find job based on guid
                    job = _syncStore.JobsInfoSummary.FirstOrDefault(p => p.Guid == trigger.guid.ToString());
                }

                // Dialog
                FormAddEditTrigger formAddEditTrigger = new FormAddEditTrigger(job, eventId);
                if (formAddEditTrigger.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (ListViewItem lvi in this.listViewJobTriggers.SelectedItems)
                    {
                        // Guid and jobKey are copied from each old tag, so editing changes only
                        // the condition, never the job a row points to.
                        dynamic oldTrigger = lvi.Tag;

                        // Accept and Update
                        dynamic updatedTrigger = new { guid = oldTrigger.guid, jobKey = oldTrigger.jobKey, eventId = formAddEditTrigger.SelectedEventId, eventName = formAddEditTrigger.SelectedEventName };
                        lvi.Tag = updatedTrigger;
                        // Sub-item 1 is the Condition column; the job name in column 0 is left as
                        // it was.
                        lvi.SubItems[1].Text = formAddEditTrigger.SelectedEventName;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Cursor
                Cursor.Current = Cursors.Default;
            }
        }

        private void RemoveTrigger()
        {
            // Removes the selected rows from the last to the first. Removing a row also drops it
            // from SelectedItems, so SelectedItems[n-1] stays valid. For example, with rows 2 and
            // 5 selected, n=2 removes row 5, then n=1 removes row 2, whose index has not shifted.
            try
            {
                // Check
                if (this.listViewJobTriggers.SelectedItems.Count == 0)
                    return;

                // Remove
                for(int n = this.listViewJobTriggers.SelectedItems.Count; n > 0; n--)
                    this.listViewJobTriggers.Items.RemoveAt(this.listViewJobTriggers.SelectedItems[n-1].Index);
            }
            catch
            {
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container is disposed only on an explicit Dispose, not from the
            // finalizer path, and before the base control is disposed.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelJobTriggers = new System.Windows.Forms.Panel();
            this.listViewJobTriggers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.toolStripJobTriggers = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddTrigger = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditTrigger = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRemoveTrigger = new System.Windows.Forms.ToolStripButton();
            this.checkBoxEnableTriggers = new System.Windows.Forms.CheckBox();
            this.panelJobTriggers.SuspendLayout();
            this.toolStripJobTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelJobTriggers
            // 
            this.panelJobTriggers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelJobTriggers.Controls.Add(this.listViewJobTriggers);
            this.panelJobTriggers.Controls.Add(this.toolStripJobTriggers);
            this.panelJobTriggers.Enabled = false;
            this.panelJobTriggers.Location = new System.Drawing.Point(3, 26);
            this.panelJobTriggers.Name = "panelJobTriggers";
            this.panelJobTriggers.Padding = new System.Windows.Forms.Padding(3);
            this.panelJobTriggers.Size = new System.Drawing.Size(594, 276);
            this.panelJobTriggers.TabIndex = 3;
            // 
            // listViewJobTriggers
            // 
            this.listViewJobTriggers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewJobTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewJobTriggers.FullRowSelect = true;
            this.listViewJobTriggers.HideSelection = false;
            this.listViewJobTriggers.Location = new System.Drawing.Point(27, 3);
            this.listViewJobTriggers.Name = "listViewJobTriggers";
            this.listViewJobTriggers.Size = new System.Drawing.Size(564, 270);
            this.listViewJobTriggers.TabIndex = 0;
            this.listViewJobTriggers.UseCompatibleStateImageBehavior = false;
            this.listViewJobTriggers.View = System.Windows.Forms.View.Details;
            this.listViewJobTriggers.SelectedIndexChanged += new System.EventHandler(this.listViewJobTriggers_SelectedIndexChanged);
            this.listViewJobTriggers.DoubleClick += new System.EventHandler(this.listViewJobTriggers_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Job Name";
            this.columnHeader1.Width = 300;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Condition";
            this.columnHeader2.Width = 200;
            // 
            // toolStripJobTriggers
            // 
            this.toolStripJobTriggers.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripJobTriggers.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripJobTriggers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddTrigger,
            this.toolStripButtonEditTrigger,
            this.toolStripSeparator1,
            this.toolStripButtonRemoveTrigger});
            this.toolStripJobTriggers.Location = new System.Drawing.Point(3, 3);
            this.toolStripJobTriggers.Name = "toolStripJobTriggers";
            this.toolStripJobTriggers.Size = new System.Drawing.Size(24, 270);
            this.toolStripJobTriggers.TabIndex = 1;
            this.toolStripJobTriggers.Text = "toolStrip1";
            // 
            // toolStripButtonAddTrigger
            // 
            this.toolStripButtonAddTrigger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddTrigger.Image = global::TelroVan.Properties.Resources.Add_16x;
            this.toolStripButtonAddTrigger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddTrigger.Name = "toolStripButtonAddTrigger";
            this.toolStripButtonAddTrigger.Size = new System.Drawing.Size(29, 20);
            this.toolStripButtonAddTrigger.Text = "Add";
            this.toolStripButtonAddTrigger.Click += new System.EventHandler(this.toolStripButtonAddTrigger_Click);
            // 
            // toolStripButtonEditTrigger
            // 
            this.toolStripButtonEditTrigger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditTrigger.Enabled = false;
            this.toolStripButtonEditTrigger.Image = global::TelroVan.Properties.Resources.Edit_16x;
            this.toolStripButtonEditTrigger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditTrigger.Name = "toolStripButtonEditTrigger";
            this.toolStripButtonEditTrigger.Size = new System.Drawing.Size(29, 20);
            this.toolStripButtonEditTrigger.Text = "Edit";
            this.toolStripButtonEditTrigger.Click += new System.EventHandler(this.toolStripButtonEditTrigger_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(29, 6);
            // 
            // toolStripButtonRemoveTrigger
            // 
            this.toolStripButtonRemoveTrigger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveTrigger.Enabled = false;
            this.toolStripButtonRemoveTrigger.Image = global::TelroVan.Properties.Resources.Cancel_16x;
            this.toolStripButtonRemoveTrigger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemoveTrigger.Name = "toolStripButtonRemoveTrigger";
            this.toolStripButtonRemoveTrigger.Size = new System.Drawing.Size(29, 20);
            this.toolStripButtonRemoveTrigger.Text = "Remove";
            this.toolStripButtonRemoveTrigger.Click += new System.EventHandler(this.toolStripButtonRemoveTrigger_Click);
            // 
            // checkBoxEnableTriggers
            // 
            this.checkBoxEnableTriggers.AutoSize = true;
            this.checkBoxEnableTriggers.Location = new System.Drawing.Point(3, 3);
            this.checkBoxEnableTriggers.Name = "checkBoxEnableTriggers";
            this.checkBoxEnableTriggers.Size = new System.Drawing.Size(120, 17);
            this.checkBoxEnableTriggers.TabIndex = 2;
            this.checkBoxEnableTriggers.Text = "Enable Job Triggers";
            this.checkBoxEnableTriggers.UseVisualStyleBackColor = true;
            this.checkBoxEnableTriggers.CheckedChanged += new System.EventHandler(this.checkBoxEnableTriggers_CheckedChanged);
            // 
            // ucTriggers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelJobTriggers);
            this.Controls.Add(this.checkBoxEnableTriggers);
            this.Name = "ucTriggers";
            this.Size = new System.Drawing.Size(600, 305);
            this.panelJobTriggers.ResumeLayout(false);
            this.panelJobTriggers.PerformLayout();
            this.toolStripJobTriggers.ResumeLayout(false);
            this.toolStripJobTriggers.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
