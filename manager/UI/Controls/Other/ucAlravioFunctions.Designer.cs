namespace TelroVan.UI.Controls.Other
{
    partial class ucAlravioFunctions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Data Operations");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Date Functions");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("String Functions");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("URL Functions");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Other");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Alravio Function", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5});
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Job Settings");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Runtime Tokens");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Job Parameters", new System.Windows.Forms.TreeNode[] {
            treeNode7,
            treeNode8});
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("DataSet Schema");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Dynamic Parameters");
            this.panelOptions = new System.Windows.Forms.Panel();
            this.panelFunctions = new System.Windows.Forms.Panel();
            this.treeViewFunctions = new System.Windows.Forms.TreeView();
            this.panelDescription = new System.Windows.Forms.Panel();
            this.textBoxDescr = new System.Windows.Forms.TextBox();
            this.labelNoSchema = new System.Windows.Forms.Label();
            this.panelOptions.SuspendLayout();
            this.panelFunctions.SuspendLayout();
            this.panelDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.panelFunctions);
            this.panelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOptions.Location = new System.Drawing.Point(0, 0);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(444, 309);
            this.panelOptions.TabIndex = 8;
            // 
            // panelFunctions
            // 
            this.panelFunctions.Controls.Add(this.treeViewFunctions);
            this.panelFunctions.Controls.Add(this.labelNoSchema);
            this.panelFunctions.Controls.Add(this.panelDescription);
            this.panelFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFunctions.Location = new System.Drawing.Point(0, 0);
            this.panelFunctions.Name = "panelFunctions";
            this.panelFunctions.Size = new System.Drawing.Size(444, 309);
            this.panelFunctions.TabIndex = 1;
            // 
            // treeViewFunctions
            // 
            this.treeViewFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewFunctions.Location = new System.Drawing.Point(0, 0);
            this.treeViewFunctions.Name = "treeViewFunctions";
            treeNode1.Name = "dataNode";
            treeNode1.Text = "Data Operations";
            treeNode2.Name = "dateNode";
            treeNode2.Text = "Date Functions";
            treeNode3.Name = "stringNode";
            treeNode3.Text = "String Functions";
            treeNode4.Name = "urlNode";
            treeNode4.Text = "URL Functions";
            treeNode5.Name = "otherNode";
            treeNode5.Text = "Other";
            treeNode6.Name = "rootFunctionNode";
            treeNode6.Text = "Alravio Function";
            treeNode7.Name = "jobNode";
            treeNode7.Text = "Job Settings";
            treeNode8.Name = "runtimeNode";
            treeNode8.Text = "Runtime Tokens";
            treeNode9.Name = "rootJobNode";
            treeNode9.Text = "Job Parameters";
            treeNode10.Name = "rootSchemaNode";
            treeNode10.Text = "DataSet Schema";
            treeNode11.Name = "rootParametersNode";
            treeNode11.Text = "Dynamic Parameters";
            this.treeViewFunctions.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode6,
            treeNode9,
            treeNode10,
            treeNode11});
            this.treeViewFunctions.ShowLines = false;
            this.treeViewFunctions.Size = new System.Drawing.Size(444, 213);
            this.treeViewFunctions.TabIndex = 0;
            this.treeViewFunctions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFunctions_AfterSelect);
            this.treeViewFunctions.DoubleClick += new System.EventHandler(this.treeViewFunctions_DoubleClick);
            this.treeViewFunctions.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewFunctions_MouseClick);
            // 
            // panelDescription
            // 
            this.panelDescription.Controls.Add(this.textBoxDescr);
            this.panelDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDescription.Location = new System.Drawing.Point(0, 231);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.Size = new System.Drawing.Size(444, 78);
            this.panelDescription.TabIndex = 1;
            // 
            // textBoxDescr
            // 
            this.textBoxDescr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxDescr.Location = new System.Drawing.Point(0, 0);
            this.textBoxDescr.Multiline = true;
            this.textBoxDescr.Name = "textBoxDescr";
            this.textBoxDescr.ReadOnly = true;
            this.textBoxDescr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDescr.Size = new System.Drawing.Size(444, 78);
            this.textBoxDescr.TabIndex = 0;
            // 
            // labelNoSchema
            // 
            this.labelNoSchema.BackColor = System.Drawing.Color.Wheat;
            this.labelNoSchema.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelNoSchema.Location = new System.Drawing.Point(0, 213);
            this.labelNoSchema.Margin = new System.Windows.Forms.Padding(3);
            this.labelNoSchema.Name = "labelNoSchema";
            this.labelNoSchema.Padding = new System.Windows.Forms.Padding(2, 3, 2, 0);
            this.labelNoSchema.Size = new System.Drawing.Size(444, 18);
            this.labelNoSchema.TabIndex = 4;
            this.labelNoSchema.Text = "Schema information is unavailable. ";
            this.labelNoSchema.Visible = false;
            // 
            // ucAlravioFunctions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelOptions);
            this.Name = "ucAlravioFunctions";
            this.Size = new System.Drawing.Size(444, 309);
            this.panelOptions.ResumeLayout(false);
            this.panelFunctions.ResumeLayout(false);
            this.panelDescription.ResumeLayout(false);
            this.panelDescription.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelOptions;
        private System.Windows.Forms.Panel panelFunctions;
        private System.Windows.Forms.TreeView treeViewFunctions;
        private System.Windows.Forms.Panel panelDescription;
        private System.Windows.Forms.TextBox textBoxDescr;
        private System.Windows.Forms.Label labelNoSchema;
    }
}
