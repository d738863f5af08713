using System;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan
{
    /// <summary>
    /// Central connection manager: lists the agent's connections (GetConnectionStrings) and adds,
    /// edits or deletes them. Adding and editing open the dialog of the connection's kind, which
    /// saves it itself. Closes with OK when anything was changed, so callers reload their lists.
    /// </summary>
    public class FormConnectionStrings : Form
    {
        /// <summary>
        /// Store of the agent whose connections are listed; every list, resolve and delete call
        /// goes through it.
        /// </summary>
        private DataSyncStore _syncStore = null;
        /// <summary>
        /// Set by any add, edit or delete that completed and never reset, so the close result stays
        /// OK even if a later dialog was cancelled.
        /// </summary>
        private bool _changed = false;

        public FormConnectionStrings(DataSyncStore syncStore, string selectedKey)
        {
            InitializeComponent();
            _syncStore = syncStore;
            // Preselects selectedKey when it is listed; a null key selects nothing.
            RefreshList(selectedKey);
        }

        internal void RefreshList(string selectedKey = null)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Rebuilt from scratch on each call, so the Tag objects of earlier items are not
                // reused after a refresh.
                listViewConnections.Items.Clear();
                foreach (CentralConnectionString cs in _syncStore.GetConnectionStrings().OrderBy(p => p.Key))
                {
                    ListViewItem item = new ListViewItem(new string[] { cs.Key, cs.ConnectionType, cs.System });
                    item.Tag = cs;
                    listViewConnections.Items.Add(item);
                    // Exact, case-sensitive match on Key.
                    if (selectedKey != null && cs.Key == selectedKey)
                        item.Selected = true;
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                // In finally so Edit and Delete are disabled again when loading failed and the
                // list was left empty.
                UpdateButtons();
            }
        }

        internal CentralConnectionString SelectedConnection
        {
            get
            {
                // MultiSelect is off, so at most one item is selected; null means none is.
                return listViewConnections.SelectedItems.Count == 0 ? null : (CentralConnectionString)listViewConnections.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Opens the dialog for a connection of the given kind (DB, HTTP, MESSAGING, DRIVE or
        /// BIGDATA, any case). A null key makes a new connection; engine preselects the system or
        /// service in the new-connection dialogs. Returns the dialog's result (OK once saved).
        /// </summary>
        internal static DialogResult OpenConnectionDialog(IWin32Window owner, DataSyncStore syncStore, string connectionType, string key, string engine = "")
        {
            // dynamic because the dialogs are unrelated types; ConnectionString and ShowDialog are
            // bound at run time.
            dynamic connForm = null;
            // A null or unrecognised type, as well as "DB", falls through to the database dialog.
            switch ((connectionType ?? "").ToUpper())
            {
                case "HTTP":
                    connForm = new FormHttpEndpoint(true, key, syncStore, false);
                    break;
                case "MESSAGING":
                    connForm = new FormMessagingConnection(key, syncStore, false, engine);
                    break;
                case "DRIVE":
                    connForm = new FormCloudStoreConnection(key, syncStore, false, engine);
                    break;
                case "BIGDATA":
                    connForm = new UI.Connection.FormBigDataConnection(key, syncStore, false, engine);
                    break;
                default:
                    FormConnect dbForm = new FormConnect(true, key, syncStore, false);
                    // An empty engine leaves the database dialog's own system choice untouched.
                    if (!string.IsNullOrEmpty(engine))
                        dbForm.SystemType = engine;
                    connForm = dbForm;
                    break;
            }
            // Only existing connections get their stored string loaded; a new one starts blank.
            if (key != null)
                connForm.ConnectionString = syncStore.ResolveConnectionString(key);
            return connForm.ShowDialog(owner);
        }

        private void UpdateButtons()
        {
            buttonEdit.Enabled = buttonDelete.Enabled = SelectedConnection != null;
        }

        private void NewConnection(string connectionType)
        {
            try
            {
                // Only OK means the dialog saved; any other result leaves the list and the change
                // flag as they are.
                if (OpenConnectionDialog(this, _syncStore, connectionType, null) == DialogResult.OK)
                {
                    _changed = true;
                    RefreshList();
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void EditSelected()
        {
            try
            {
                CentralConnectionString cs = SelectedConnection;
                if (cs == null)
                    return;
                // The stored System is passed as engine so the dialog opens on the same system.
                if (OpenConnectionDialog(this, _syncStore, cs.ConnectionType, cs.Key, cs.System) == DialogResult.OK)
                {
                    _changed = true;
                    // cs was taken before the refresh replaces the items, so its key can reselect
                    // the edited row.
                    RefreshList(cs.Key);
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            EditSelected();
        }

        private void listViewConnections_DoubleClick(object sender, EventArgs e)
        {
            EditSelected();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                CentralConnectionString cs = SelectedConnection;
                if (cs == null)
                    return;
                if (MessageBox.Show(this, "Delete the connection '" + cs.Key + "'? Jobs using it will stop working.", "Delete Connection", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // If the delete throws, _changed stays unset and the list is not refreshed.
                    _syncStore.DeleteConnectionString(cs.Key);
                    _changed = true;
                    RefreshList();
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void newDatabaseToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB"); }
        private void newHttpToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("HTTP"); }
        private void newMessagingToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING"); }
        private void newDriveToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE"); }
        private void newBigDataToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("BIGDATA"); }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // Drops the menu just below the button's bottom edge.
            contextMenuStripNew.Show(buttonNew, 0, buttonNew.Height);
        }

        private void listViewConnections_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = _changed ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }

        private void FormConnectionStrings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers closes that bypass the Close button, such as the title bar, so callers still
            // see OK and reload when anything changed.
            if (_changed)
                this.DialogResult = DialogResult.OK;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listViewConnections = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderType = new ColumnHeader();
            this.columnHeaderSystem = new ColumnHeader();
            this.panelBottom = new Panel();
            this.buttonNew = new Button();
            this.buttonEdit = new Button();
            this.buttonDelete = new Button();
            this.buttonClose = new Button();
            this.contextMenuStripNew = new ContextMenuStrip(this.components);
            this.newDatabaseToolStripMenuItem = new ToolStripMenuItem();
            this.newHttpToolStripMenuItem = new ToolStripMenuItem();
            this.newMessagingToolStripMenuItem = new ToolStripMenuItem();
            this.newDriveToolStripMenuItem = new ToolStripMenuItem();
            this.newBigDataToolStripMenuItem = new ToolStripMenuItem();
            this.panelBottom.SuspendLayout();
            this.contextMenuStripNew.SuspendLayout();
            this.SuspendLayout();
            // listViewConnections
            this.listViewConnections.Columns.AddRange(new ColumnHeader[] { this.columnHeaderName, this.columnHeaderType, this.columnHeaderSystem });
            this.listViewConnections.Dock = DockStyle.Fill;
            this.listViewConnections.FullRowSelect = true;
            this.listViewConnections.HideSelection = false;
            this.listViewConnections.MultiSelect = false;
            this.listViewConnections.Name = "listViewConnections";
            this.listViewConnections.View = View.Details;
            this.listViewConnections.SelectedIndexChanged += new EventHandler(this.listViewConnections_SelectedIndexChanged);
            this.listViewConnections.DoubleClick += new EventHandler(this.listViewConnections_DoubleClick);
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 220;
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 100;
            this.columnHeaderSystem.Text = "System";
            this.columnHeaderSystem.Width = 200;
            // contextMenuStripNew
            this.contextMenuStripNew.Items.AddRange(new ToolStripItem[] { this.newDatabaseToolStripMenuItem, this.newHttpToolStripMenuItem, this.newMessagingToolStripMenuItem, this.newDriveToolStripMenuItem, this.newBigDataToolStripMenuItem });
            this.contextMenuStripNew.Name = "contextMenuStripNew";
            this.newDatabaseToolStripMenuItem.Text = "Database Connection...";
            this.newDatabaseToolStripMenuItem.Click += new EventHandler(this.newDatabaseToolStripMenuItem_Click);
            this.newHttpToolStripMenuItem.Text = "HTTP/S Connection...";
            this.newHttpToolStripMenuItem.Click += new EventHandler(this.newHttpToolStripMenuItem_Click);
            this.newMessagingToolStripMenuItem.Text = "Messaging Connection...";
            this.newMessagingToolStripMenuItem.Click += new EventHandler(this.newMessagingToolStripMenuItem_Click);
            this.newDriveToolStripMenuItem.Text = "Drive Connection...";
            this.newDriveToolStripMenuItem.Click += new EventHandler(this.newDriveToolStripMenuItem_Click);
            this.newBigDataToolStripMenuItem.Text = "BigData/NoSQL Connection...";
            this.newBigDataToolStripMenuItem.Click += new EventHandler(this.newBigDataToolStripMenuItem_Click);
            // panelBottom
            this.panelBottom.Controls.Add(this.buttonNew);
            this.panelBottom.Controls.Add(this.buttonEdit);
            this.panelBottom.Controls.Add(this.buttonDelete);
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(584, 42);
            this.buttonNew.Location = new System.Drawing.Point(12, 7);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(75, 29);
            this.buttonNew.Text = "New...";
            this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
            this.buttonEdit.Location = new System.Drawing.Point(93, 7);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(75, 29);
            this.buttonEdit.Text = "Edit...";
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            this.buttonDelete.Location = new System.Drawing.Point(174, 7);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 29);
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonClose.Location = new System.Drawing.Point(497, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 29);
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // FormConnectionStrings
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(584, 400);
            this.Controls.Add(this.listViewConnections);
            this.Controls.Add(this.panelBottom);
            this.MinimizeBox = false;
            this.Name = "FormConnectionStrings";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Central Connections";
            this.FormClosing += new FormClosingEventHandler(this.FormConnectionStrings_FormClosing);
            this.panelBottom.ResumeLayout(false);
            this.contextMenuStripNew.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ListView listViewConnections;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderSystem;
        private Panel panelBottom;
        private Button buttonNew;
        private Button buttonEdit;
        private Button buttonDelete;
        private Button buttonClose;
        private ContextMenuStrip contextMenuStripNew;
        private ToolStripMenuItem newDatabaseToolStripMenuItem;
        private ToolStripMenuItem newHttpToolStripMenuItem;
        private ToolStripMenuItem newMessagingToolStripMenuItem;
        private ToolStripMenuItem newDriveToolStripMenuItem;
        private ToolStripMenuItem newBigDataToolStripMenuItem;
    }
}
