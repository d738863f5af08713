using System;
using System.Windows.Forms;
using TelroVan.Management;
using ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable;

namespace TelroVan.UI.Controls.Connection.BigData
{
    /// <summary>
    /// Settings panel of a Google BigQuery connection: service endpoint, project, dataset, table and the service account key (JSON).
    /// </summary>
    public class ucGCBigQueryConnection : UserControl, IBigDataControl
    {
        public ucGCBigQueryConnection()
        {
            InitializeComponent();
        }

        public string ComponentName { get { return GCBigQueryTableConnection.ServiceDisplay; } }
        public string InternalName { get { return GCBigQueryTableConnection.ServiceKey; } }

        /// <summary>
        /// The engine's connection object built from the boxes (its "service" selects the engine
        /// type); set from the saved JSON of that object.
        /// </summary>
        public dynamic ConnectionString
        {
            get
            {
                // The key JSON is passed untrimmed, keeping its line breaks; the other four values
                // are trimmed.
                return GCBigQueryTableConnection.GetConnectionObject(textBoxServiceEndpoint.Text.Trim(), textBoxProjectId.Text.Trim(), textBoxDataset.Text.Trim(), textBoxTable.Text.Trim(), textBoxJson.Text);
            }
            set
            {
                textBoxServiceEndpoint.Text = (string)value.ServiceEndpoint ?? "";
                textBoxProjectId.Text = (string)value.ProjectId ?? "";
                // The dataset is read back from DatabaseName.
                textBoxDataset.Text = (string)value.DatabaseName ?? "";
                textBoxTable.Text = (string)value.TableName ?? "";
                // A null member leaves the box empty instead of failing the assignment.
                textBoxJson.Text = (string)value.Json ?? "";
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            this.Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // Project id and key are required; endpoint, dataset and table may stay empty.
            if (textBoxProjectId.Text.Trim().Length == 0)
                throw new Exception("Please provide the Google project id.");
            if (textBoxJson.Text.Trim().Length == 0)
                throw new Exception("Please provide the service account key (JSON).");
        }

        /// <summary>
        /// Rows sit 28 pixels apart with each label 3 lower than its box; only the key box is
        /// multiline and 80 high, so the control is 222 tall.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labeltextBoxServiceEndpoint = new Label();
            this.labeltextBoxServiceEndpoint.AutoSize = true;
            this.labeltextBoxServiceEndpoint.Location = new System.Drawing.Point(10, 13);
            this.labeltextBoxServiceEndpoint.Text = "Service Endpoint:";
            this.textBoxServiceEndpoint = new TextBox();
            this.textBoxServiceEndpoint.Location = new System.Drawing.Point(150, 10);
            this.textBoxServiceEndpoint.Size = new System.Drawing.Size(400, 20);
            this.textBoxServiceEndpoint.Multiline = false;
            this.textBoxServiceEndpoint.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxServiceEndpoint);
            this.Controls.Add(this.textBoxServiceEndpoint);
            this.labeltextBoxProjectId = new Label();
            this.labeltextBoxProjectId.AutoSize = true;
            this.labeltextBoxProjectId.Location = new System.Drawing.Point(10, 41);
            this.labeltextBoxProjectId.Text = "Project Id:";
            this.textBoxProjectId = new TextBox();
            this.textBoxProjectId.Location = new System.Drawing.Point(150, 38);
            this.textBoxProjectId.Size = new System.Drawing.Size(400, 20);
            this.textBoxProjectId.Multiline = false;
            this.textBoxProjectId.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxProjectId);
            this.Controls.Add(this.textBoxProjectId);
            this.labeltextBoxDataset = new Label();
            this.labeltextBoxDataset.AutoSize = true;
            this.labeltextBoxDataset.Location = new System.Drawing.Point(10, 69);
            this.labeltextBoxDataset.Text = "Dataset:";
            this.textBoxDataset = new TextBox();
            this.textBoxDataset.Location = new System.Drawing.Point(150, 66);
            this.textBoxDataset.Size = new System.Drawing.Size(400, 20);
            this.textBoxDataset.Multiline = false;
            this.textBoxDataset.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxDataset);
            this.Controls.Add(this.textBoxDataset);
            this.labeltextBoxTable = new Label();
            this.labeltextBoxTable.AutoSize = true;
            this.labeltextBoxTable.Location = new System.Drawing.Point(10, 97);
            this.labeltextBoxTable.Text = "Table:";
            this.textBoxTable = new TextBox();
            this.textBoxTable.Location = new System.Drawing.Point(150, 94);
            this.textBoxTable.Size = new System.Drawing.Size(400, 20);
            this.textBoxTable.Multiline = false;
            this.textBoxTable.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxTable);
            this.Controls.Add(this.textBoxTable);
            this.labeltextBoxJson = new Label();
            this.labeltextBoxJson.AutoSize = true;
            this.labeltextBoxJson.Location = new System.Drawing.Point(10, 125);
            this.labeltextBoxJson.Text = "Service Account Key:";
            this.textBoxJson = new TextBox();
            this.textBoxJson.Location = new System.Drawing.Point(150, 122);
            this.textBoxJson.Size = new System.Drawing.Size(400, 80);
            this.textBoxJson.Multiline = true;
            this.textBoxJson.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxJson);
            this.Controls.Add(this.textBoxJson);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ucGCBigQueryConnection";
            this.Size = new System.Drawing.Size(570, 222);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TextBox textBoxServiceEndpoint;
        private Label labeltextBoxServiceEndpoint;
        private TextBox textBoxProjectId;
        private Label labeltextBoxProjectId;
        private TextBox textBoxDataset;
        private Label labeltextBoxDataset;
        private TextBox textBoxTable;
        private Label labeltextBoxTable;
        private TextBox textBoxJson;
        private Label labeltextBoxJson;
    }
}
