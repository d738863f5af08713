namespace TelroVan.Transformation
{
    partial class ProcessingPipeline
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.dataFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnHashingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnMaskingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataQualityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dynamicDataColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customTransformationDLLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelDebug = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDown = new System.Windows.Forms.ToolStripButton();
            this.panelControls = new System.Windows.Forms.Panel();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.toolStripButtonRefresh,
            this.toolStripLabelDebug,
            this.toolStripSeparator1,
            this.toolStripButtonMoveUp,
            this.toolStripButtonDown});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(751, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataFilterToolStripMenuItem,
            this.columnHashingToolStripMenuItem,
            this.columnMaskingToolStripMenuItem,
            this.dataQualityToolStripMenuItem,
            this.dynamicDataColumnToolStripMenuItem,
            this.removeColumnsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.customTransformationDLLToolStripMenuItem});
            this.toolStripDropDownButton1.Image = global::TelroVan.Properties.Resources.AddQuery_16x;
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(58, 22);
            this.toolStripDropDownButton1.Text = "Add";
            // 
            // dataFilterToolStripMenuItem
            // 
            this.dataFilterToolStripMenuItem.Name = "dataFilterToolStripMenuItem";
            this.dataFilterToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.dataFilterToolStripMenuItem.Text = "Data Filter";
            this.dataFilterToolStripMenuItem.Click += new System.EventHandler(this.dataFilterToolStripMenuItem_Click);
            // 
            // columnHashingToolStripMenuItem
            // 
            this.columnHashingToolStripMenuItem.Name = "columnHashingToolStripMenuItem";
            this.columnHashingToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.columnHashingToolStripMenuItem.Text = "Data Hashing";
            this.columnHashingToolStripMenuItem.Click += new System.EventHandler(this.columnHashingToolStripMenuItem_Click);
            // 
            // columnMaskingToolStripMenuItem
            // 
            this.columnMaskingToolStripMenuItem.Name = "columnMaskingToolStripMenuItem";
            this.columnMaskingToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.columnMaskingToolStripMenuItem.Text = "Data Masking";
            this.columnMaskingToolStripMenuItem.Click += new System.EventHandler(this.columnMaskingToolStripMenuItem_Click);
            // 
            // dataQualityToolStripMenuItem
            // 
            this.dataQualityToolStripMenuItem.Name = "dataQualityToolStripMenuItem";
            this.dataQualityToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.dataQualityToolStripMenuItem.Text = "Data Quality";
            this.dataQualityToolStripMenuItem.Click += new System.EventHandler(this.dataQualityToolStripMenuItem_Click);
            // 
            // dynamicDataColumnToolStripMenuItem
            // 
            this.dynamicDataColumnToolStripMenuItem.Name = "dynamicDataColumnToolStripMenuItem";
            this.dynamicDataColumnToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.dynamicDataColumnToolStripMenuItem.Text = "Dynamic Data Column";
            this.dynamicDataColumnToolStripMenuItem.Click += new System.EventHandler(this.dynamicDataColumnToolStripMenuItem_Click);
            // 
            // removeColumnsToolStripMenuItem
            // 
            this.removeColumnsToolStripMenuItem.Name = "removeColumnsToolStripMenuItem";
            this.removeColumnsToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.removeColumnsToolStripMenuItem.Text = "Remove Columns";
            this.removeColumnsToolStripMenuItem.Click += new System.EventHandler(this.removeColumnsToolStripMenuItem_Click);
            // 
            // customTransformationDLLToolStripMenuItem
            // 
            this.customTransformationDLLToolStripMenuItem.Name = "customTransformationDLLToolStripMenuItem";
            this.customTransformationDLLToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.customTransformationDLLToolStripMenuItem.Text = "Custom .NET Transformation DLL";
            this.customTransformationDLLToolStripMenuItem.Click += new System.EventHandler(this.customTransformationDLLToolStripMenuItem_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Image = global::TelroVan.Properties.Resources.StatusRunOutline_16x;
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(120, 22);
            this.toolStripButtonRefresh.Text = "Run Data Pipeline";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripLabelDebug
            // 
            this.toolStripLabelDebug.Name = "toolStripLabelDebug";
            this.toolStripLabelDebug.Size = new System.Drawing.Size(0, 22);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonMoveUp
            // 
            this.toolStripButtonMoveUp.Enabled = false;
            this.toolStripButtonMoveUp.Image = global::TelroVan.Properties.Resources.Upload_gray_16x;
            this.toolStripButtonMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            this.toolStripButtonMoveUp.Size = new System.Drawing.Size(75, 22);
            this.toolStripButtonMoveUp.Text = "Move Up";
            this.toolStripButtonMoveUp.Click += new System.EventHandler(this.toolStripButtonMoveUp_Click);
            // 
            // toolStripButtonDown
            // 
            this.toolStripButtonDown.Enabled = false;
            this.toolStripButtonDown.Image = global::TelroVan.Properties.Resources.Download_grey_16x;
            this.toolStripButtonDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDown.Name = "toolStripButtonDown";
            this.toolStripButtonDown.Size = new System.Drawing.Size(91, 22);
            this.toolStripButtonDown.Text = "Move Down";
            this.toolStripButtonDown.Click += new System.EventHandler(this.toolStripButtonDown_Click);
            // 
            // panelControls
            // 
            this.panelControls.AutoScroll = true;
            this.panelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControls.Location = new System.Drawing.Point(0, 25);
            this.panelControls.Margin = new System.Windows.Forms.Padding(4);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(751, 382);
            this.panelControls.TabIndex = 1;
            this.panelControls.Click += new System.EventHandler(this.panelControls_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(246, 6);
            // 
            // ProcessingPipeline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.toolStrip1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ProcessingPipeline";
            this.Size = new System.Drawing.Size(751, 407);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem dataFilterToolStripMenuItem;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripMenuItem dataQualityToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel toolStripLabelDebug;
        private System.Windows.Forms.ToolStripMenuItem columnHashingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem columnMaskingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveUp;
        private System.Windows.Forms.ToolStripButton toolStripButtonDown;
        private System.Windows.Forms.ToolStripMenuItem dynamicDataColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem customTransformationDLLToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    }
}
