using System;
using System.Windows.Forms;
using TelroVan.Management;
using ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget;

namespace TelroVan.UI.Controls.Connection.BigData
{
    /// <summary>
    /// Settings panel of an Azure Cosmos DB connection: account connection string, database and container.
    /// </summary>
    public class ucAzCosmosDBConnection : UserControl, IBigDataControl
    {
        public ucAzCosmosDBConnection()
        {
            InitializeComponent();
        }

        public string ComponentName { get { return AzCosmosDBConnection.ServiceDisplay; } }
        public string InternalName { get { return AzCosmosDBConnection.ServiceKey; } }

        /// <summary>
        /// The engine's connection object built from the boxes (its "service" selects the engine
        /// type); set from the saved JSON of that object.
        /// </summary>
        public dynamic ConnectionString
        {
            get
            {
                // Each value is trimmed, so spaces around a pasted connection string or name never
                // reach the connection object.
                return AzCosmosDBConnection.GetConnectionObject(textBoxConnectionString.Text.Trim(), textBoxDatabase.Text.Trim(), textBoxContainer.Text.Trim());
            }
            set
            {
                // A null member leaves the box empty instead of failing the assignment.
                textBoxConnectionString.Text = (string)value.ConnectionString ?? "";
                textBoxDatabase.Text = (string)value.DatabaseName ?? "";
                // The container box is filled from TableName, not from a member named after
                // containers.
                textBoxContainer.Text = (string)value.TableName ?? "";
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            this.Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // Only the connection string is required; database and container may stay empty.
            if (textBoxConnectionString.Text.Trim().Length == 0)
                throw new Exception("Please provide the Cosmos DB connection string.");
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labeltextBoxConnectionString = new Label();
            this.labeltextBoxConnectionString.AutoSize = true;
            this.labeltextBoxConnectionString.Location = new System.Drawing.Point(10, 13);
            this.labeltextBoxConnectionString.Text = "Connection String:";
            this.textBoxConnectionString = new TextBox();
            this.textBoxConnectionString.Location = new System.Drawing.Point(150, 10);
            this.textBoxConnectionString.Size = new System.Drawing.Size(400, 20);
            this.textBoxConnectionString.Multiline = false;
            this.textBoxConnectionString.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxConnectionString);
            this.Controls.Add(this.textBoxConnectionString);
            this.labeltextBoxDatabase = new Label();
            this.labeltextBoxDatabase.AutoSize = true;
            this.labeltextBoxDatabase.Location = new System.Drawing.Point(10, 41);
            this.labeltextBoxDatabase.Text = "Database:";
            this.textBoxDatabase = new TextBox();
            this.textBoxDatabase.Location = new System.Drawing.Point(150, 38);
            this.textBoxDatabase.Size = new System.Drawing.Size(400, 20);
            this.textBoxDatabase.Multiline = false;
            this.textBoxDatabase.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxDatabase);
            this.Controls.Add(this.textBoxDatabase);
            this.labeltextBoxContainer = new Label();
            this.labeltextBoxContainer.AutoSize = true;
            this.labeltextBoxContainer.Location = new System.Drawing.Point(10, 69);
            this.labeltextBoxContainer.Text = "Container:";
            this.textBoxContainer = new TextBox();
            this.textBoxContainer.Location = new System.Drawing.Point(150, 66);
            this.textBoxContainer.Size = new System.Drawing.Size(400, 20);
            this.textBoxContainer.Multiline = false;
            this.textBoxContainer.Tag = "READONLY";
            this.Controls.Add(this.labeltextBoxContainer);
            this.Controls.Add(this.textBoxContainer);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ucAzCosmosDBConnection";
            this.Size = new System.Drawing.Size(570, 104);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TextBox textBoxConnectionString;
        private Label labeltextBoxConnectionString;
        private TextBox textBoxDatabase;
        private Label labeltextBoxDatabase;
        private TextBox textBoxContainer;
        private Label labeltextBoxContainer;
    }
}
