/*
 * Shows a modal picker that lists messaging queues and reports the one the user chooses. The
 * constructor picks a search control by SearchOptionEnum, hosts it in the top panel unless it
 * reports NoUIOptions, and keeps it as the ISearchQueue that the Search button calls. Each search
 * returns a DataTable whose columns and rows are copied into the list view as text, and the first
 * column of the selected row becomes SelectedName. If the control asks for AutoSearch, the Load
 * handler runs one search as the form opens. The AWS SQS control has no options, searches
 * automatically and turns each queue URL from its connection into a name and URL row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Targets.Messaging.AWSSQS;

namespace TelroVan.UI.Controls.Connection.Messaging.Search
{
    public class FormSearchQueues : Form
    {
        private Panel panelBottom;
        internal Button buttonOK;
        private Button buttonCancel;
        private Panel panelSearch;
        private Panel panelSearchPanel;
        private Panel panelResult;
        private Panel panelSearchIcons;
        private Button buttonSearch;
        private ListView listViewResult;
        /// <summary>
        /// Holds the hosted search control through its ISearchQueue interface; it stays null when
        /// the form is built with the no-argument constructor.
        /// </summary>
        private ISearchQueue _search = null;
        private bool _autoSearch = false;
        private IContainer components = null;

        #region Construction

        /// <summary>
        /// No args Constructor
        /// </summary>
        public FormSearchQueues()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// The connection is dynamic, so the matching control constructor is bound at runtime; for
        /// AWSSQS it must be an AWSSQSConnection, while MSMQ ignores it.
        /// </summary>
        public FormSearchQueues(SearchOptionEnum searchOption, dynamic connection=null)
        {
            InitializeComponent();

            dynamic ucSearch = null;
            switch (searchOption)
            {                                
                case SearchOptionEnum.MSMQ:
                    ucSearch = new ucSearchQueuesMSMQ();
                    break;
                case SearchOptionEnum.Kafka:                    
                    ucSearch = new ucSearchQueuesKafka(connection);
                    break;
                case SearchOptionEnum.AWSSQS:
                    ucSearch = new ucSearchQueuesAWSSQS(connection);
                    break;
                case SearchOptionEnum.GCPubSub:
                    ucSearch = new ucSearchQueuesGCPubSub(connection);
                    break;
                case SearchOptionEnum.AzBus:
                    ucSearch = new ucSearchQueuesAzBus(connection);
                    break;
            }

            // Assigning the dynamic value to Control converts it at runtime, so every chosen
            // search control must derive from Control.
            Control ucSearchAsControl = ucSearch;
            ucSearchAsControl.Dock = DockStyle.Fill;
            // With no options the panel collapses to zero height, so the docked result panel fills
            // the space; otherwise the panel takes the control's own height so the control is
            // fully shown above the results.
            if (ucSearch.NoUIOptions)
            {
                this.panelSearchPanel.Height = 0;
                this.panelSearchPanel.Visible = false;
            }
            else
            {
                this.panelSearchPanel.Controls.Add(ucSearchAsControl);
                this.panelSearchPanel.Height = ucSearchAsControl.Height;
                this.panelSearchPanel.Visible = true;
            }
            this._search = ucSearch;
            this._autoSearch = ucSearch.AutoSearch;
        }

        private void FormSearchQueues_Load(object sender, EventArgs e)
        {
            // Automatically search for queues if search indicates so
            if(_autoSearch)
            {
                // Load runs before the form is shown, so making it visible and repainting first
                // lets the dialog appear before the search blocks the UI thread under the wait
                // cursor.
                base.Visible = true;
                this.Refresh();
                buttonSearch_Click(this, null);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The list view has MultiSelect off, so at most one row is selected; this returns that
        /// row's first column text, or null when nothing is selected.
        /// </summary>
        public string SelectedName
        {
            get
            {
                if (listViewResult.SelectedItems.Count == 0)
                    return null;
                else
                    return listViewResult.SelectedItems[0].Text;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Also called directly from Load with null EventArgs, which this handler never reads.
        /// </summary>
        private void buttonSearch_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Clearing the list drops any selection, so OK is disabled here and enabled again
                // only by a new selection in SelectedIndexChanged.
                buttonOK.Enabled = false;
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                //Clear list
                listViewResult.Items.Clear();                

                //Search based 
                DataTable dt = _search.Search();
                
                //Handle resulting table
                if (dt != null)
                {
                    //Setup columns
                    listViewResult.Columns.Clear();
                    // Columns are rebuilt only when a table comes back, each 150 pixels wide; a
                    // null table leaves the previous columns in place with no rows. Any exception
                    // from the search is shown in a message box and the cursor is still restored.
                    foreach (DataColumn dc in dt.Columns)                    
                        listViewResult.Columns.Add(dc.ColumnName, 150);                    

                    //Fill in rows
                    foreach (DataRow dr in dt.Rows)
                    {
                        //Add to listview
                        listViewResult.Items.Add(new ListViewItem(
                            Array.ConvertAll(dr.ItemArray, x => x.ToString())));
                    }
                }
            }
            catch (Exception ex)
            {
                //Show error message
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                //Restore Cursor
                System.Windows.Forms.Cursor.Current = Cursors.Default; 
            }
        }

        /// <summary>
        /// The Cancel button is also the form's CancelButton, so pressing Escape ends here too.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Guards against OK with no selection, which can still happen through the double-click
        /// path being bypassed or focus tricks, and shows a prompt instead of closing.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (listViewResult.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "No selection was made. Please choose an item before clicking OK.", "Information", MessageBoxButtons.OK);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void listViewResult_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonOK.Enabled = listViewResult.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Double-click reuses the OK handler, so it closes with DialogResult.OK only when a row is
        /// selected.
        /// </summary>
        private void listViewResult_DoubleClick(object sender, EventArgs e)
        {
            if (listViewResult.SelectedItems.Count > 0)
            {
                buttonOK_Click(sender, e);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBottom = new Panel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelSearch = new Panel();
            this.panelResult = new Panel();
            this.listViewResult = new ListView();
            this.panelSearchIcons = new Panel();
            this.buttonSearch = new Button();
            this.panelSearchPanel = new Panel();
            this.panelBottom.SuspendLayout();
            this.panelSearch.SuspendLayout();
            this.panelResult.SuspendLayout();
            this.panelSearchIcons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 425);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(484, 36);
            this.panelBottom.TabIndex = 15;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new Point(316, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(78, 29);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(400, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(81, 29);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // panelSearch
            // 
            this.panelSearch.Controls.Add(this.panelResult);
            this.panelSearch.Controls.Add(this.panelSearchPanel);
            this.panelSearch.Dock = DockStyle.Fill;
            this.panelSearch.Location = new Point(0, 0);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new Size(484, 425);
            this.panelSearch.TabIndex = 16;
            // 
            // panelResult
            // 
            this.panelResult.Controls.Add(this.listViewResult);
            this.panelResult.Controls.Add(this.panelSearchIcons);
            this.panelResult.Dock = DockStyle.Fill;
            this.panelResult.Location = new Point(0, 133);
            this.panelResult.Name = "panelResult";
            this.panelResult.Size = new Size(484, 292);
            this.panelResult.TabIndex = 1;
            // 
            // listViewResult
            // 
            this.listViewResult.Dock = DockStyle.Fill;
            this.listViewResult.FullRowSelect = true;
            this.listViewResult.HideSelection = false;
            this.listViewResult.Location = new Point(0, 32);
            this.listViewResult.MultiSelect = false;
            this.listViewResult.Name = "listViewResult";
            this.listViewResult.Size = new Size(484, 260);
            this.listViewResult.TabIndex = 1;
            this.listViewResult.UseCompatibleStateImageBehavior = false;
            this.listViewResult.View = View.Details;
            this.listViewResult.SelectedIndexChanged += new EventHandler(this.listViewResult_SelectedIndexChanged);
            this.listViewResult.DoubleClick += new EventHandler(this.listViewResult_DoubleClick);
            // 
            // panelSearchIcons
            // 
            this.panelSearchIcons.Controls.Add(this.buttonSearch);
            this.panelSearchIcons.Dock = DockStyle.Top;
            this.panelSearchIcons.Location = new Point(0, 0);
            this.panelSearchIcons.Name = "panelSearchIcons";
            this.panelSearchIcons.Size = new Size(484, 32);
            this.panelSearchIcons.TabIndex = 0;
            // 
            // buttonSearch
            // 
            this.buttonSearch.Location = new Point(3, 3);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new Size(75, 23);
            this.buttonSearch.TabIndex = 0;
            this.buttonSearch.Text = "Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
            // 
            // panelSearchPanel
            // 
            this.panelSearchPanel.Dock = DockStyle.Top;
            this.panelSearchPanel.Location = new Point(0, 0);
            this.panelSearchPanel.Name = "panelSearchPanel";
            this.panelSearchPanel.Padding = new Padding(0, 5, 0, 0);
            this.panelSearchPanel.Size = new Size(484, 133);
            this.panelSearchPanel.TabIndex = 0;
            // 
            // FormSearchQueues
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(484, 461);
            this.Controls.Add(this.panelSearch);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(500, 500);
            this.Name = "FormSearchQueues";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Search";
            this.Load += new EventHandler(this.FormSearchQueues_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelSearch.ResumeLayout(false);
            this.panelResult.ResumeLayout(false);
            this.panelSearchIcons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
    /// <summary>
    /// Search control for AWS SQS queues; it has no input fields and asks the dialog to search on
    /// open.
    /// </summary>
    public class ucSearchQueuesAWSSQS : UserControl, ISearchQueue
    {
        #region Variables

        public bool NoUIOptions
        {
            get
            {
                return true;
            }
        }

        public bool AutoSearch
        {
            get
            {
                return true;
            }
        }

        AWSSQSConnection _connection = null;
        private IContainer components = null;

        #endregion

        #region Construction

        public ucSearchQueuesAWSSQS(AWSSQSConnection connection)
        {
            InitializeComponent();
            _connection = connection;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Search definition
        /// </summary>        
        /// <returns>DataTable</returns>
        public DataTable Search()
        {
            //Add columns
            DataTable ret = new DataTable();
            ret.Columns.Add("Queue Name");
            ret.Columns.Add("Queue URL");

            // The connection returns queue URLs, and each becomes one row of name and full URL.
            List<string> queues = _connection.Search("");
            foreach (string queue in queues)
            {
                // The name is the text after the last slash, so a/b/orders gives orders; with no
                // slash LastIndexOf returns -1, the start index becomes 0 and the whole string is
                // used.
                string queueName = queue.Substring(queue.LastIndexOf("/") + 1);
                ret.Rows.Add(new object[] { queueName, queue });
            }
            return ret;
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucSearchQueuesAWSSQS
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ucSearchQueuesEventHub";
            this.Size = new Size(171, 122);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
