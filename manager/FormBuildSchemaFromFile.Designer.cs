using System.Windows.Forms;

namespace TelroVan
{
    partial class FormBuildSchemaFromFile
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panelBottom = new System.Windows.Forms.Panel();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            labelInfo = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            buttonBuildSchema = new System.Windows.Forms.Button();
            comboBoxBuildFrom = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            listViewViewColumns = new System.Windows.Forms.ListView();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader7 = new System.Windows.Forms.ColumnHeader();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButtonQuickAdd = new System.Windows.Forms.ToolStripButton();
            toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            panelBottom.SuspendLayout();
            panel1.SuspendLayout();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(buttonOK);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelBottom.Location = new System.Drawing.Point(5, 284);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new System.Drawing.Size(594, 47);
            panelBottom.TabIndex = 2;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonOK.Location = new System.Drawing.Point(426, 12);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 25;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(507, 12);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 24;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelInfo
            // 
            labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            labelInfo.Location = new System.Drawing.Point(5, 5);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new System.Drawing.Size(594, 30);
            labelInfo.TabIndex = 3;
            labelInfo.Text = "Choose a file (or let DataZen pick one) and refresh the schema. You can modify the schema manually.";
            // 
            // panel1
            // 
            panel1.Controls.Add(buttonBuildSchema);
            panel1.Controls.Add(comboBoxBuildFrom);
            panel1.Controls.Add(label1);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(5, 35);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(594, 41);
            panel1.TabIndex = 20;
            // 
            // buttonBuildSchema
            // 
            buttonBuildSchema.Image = Properties.Resources.Restart_16x;
            buttonBuildSchema.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonBuildSchema.Location = new System.Drawing.Point(352, 10);
            buttonBuildSchema.Name = "buttonBuildSchema";
            buttonBuildSchema.Size = new System.Drawing.Size(75, 23);
            buttonBuildSchema.TabIndex = 2;
            buttonBuildSchema.Text = "Go";
            buttonBuildSchema.UseVisualStyleBackColor = true;
            buttonBuildSchema.Click += buttonBuildSchema_Click;
            // 
            // comboBoxBuildFrom
            // 
            comboBoxBuildFrom.FormattingEnabled = true;
            comboBoxBuildFrom.Items.AddRange(new object[] { "the sample message provided", "a message copied in memory", "a file containing a sample message" });
            comboBoxBuildFrom.Location = new System.Drawing.Point(133, 11);
            comboBoxBuildFrom.Name = "comboBoxBuildFrom";
            comboBoxBuildFrom.Size = new System.Drawing.Size(213, 21);
            comboBoxBuildFrom.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(13, 14);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(114, 13);
            label1.TabIndex = 0;
            label1.Text = "Re/build schema from ";
            // 
            // listViewViewColumns
            // 
            listViewViewColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader5, columnHeader7 });
            listViewViewColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewViewColumns.FullRowSelect = true;
            listViewViewColumns.HideSelection = false;
            listViewViewColumns.Location = new System.Drawing.Point(5, 101);
            listViewViewColumns.Name = "listViewViewColumns";
            listViewViewColumns.Size = new System.Drawing.Size(594, 183);
            listViewViewColumns.TabIndex = 22;
            listViewViewColumns.UseCompatibleStateImageBehavior = false;
            listViewViewColumns.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "Column Name";
            columnHeader5.Width = 203;
            // 
            // columnHeader7
            // 
            columnHeader7.Text = "Type";
            columnHeader7.Width = 146;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButtonMoveUp, toolStripButtonMoveDown, toolStripSeparator1, toolStripButtonQuickAdd, toolStripButtonEdit, toolStripButtonRemove });
            toolStrip1.Location = new System.Drawing.Point(5, 76);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(594, 25);
            toolStrip1.TabIndex = 23;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonMoveUp
            // 
            toolStripButtonMoveUp.Enabled = false;
            toolStripButtonMoveUp.Image = Properties.Resources.Upload_gray_16x;
            toolStripButtonMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMoveUp.Name = "toolStripButtonMoveUp";
            toolStripButtonMoveUp.Size = new System.Drawing.Size(75, 22);
            toolStripButtonMoveUp.Text = "Move Up";
            // 
            // toolStripButtonMoveDown
            // 
            toolStripButtonMoveDown.Enabled = false;
            toolStripButtonMoveDown.Image = Properties.Resources.Download_grey_16x;
            toolStripButtonMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonMoveDown.Name = "toolStripButtonMoveDown";
            toolStripButtonMoveDown.Size = new System.Drawing.Size(91, 22);
            toolStripButtonMoveDown.Text = "Move Down";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonQuickAdd
            // 
            toolStripButtonQuickAdd.Image = Properties.Resources.Add_16x;
            toolStripButtonQuickAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonQuickAdd.Name = "toolStripButtonQuickAdd";
            toolStripButtonQuickAdd.Size = new System.Drawing.Size(125, 22);
            toolStripButtonQuickAdd.Text = "Quick Add Fields...";
            toolStripButtonQuickAdd.Click += toolStripButtonQuickAdd_Click;
            // 
            // toolStripButtonEdit
            // 
            toolStripButtonEdit.Enabled = false;
            toolStripButtonEdit.Image = Properties.Resources.Edit_16x;
            toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonEdit.Name = "toolStripButtonEdit";
            toolStripButtonEdit.Size = new System.Drawing.Size(84, 22);
            toolStripButtonEdit.Text = "Edit Field...";
            // 
            // toolStripButtonRemove
            // 
            toolStripButtonRemove.Enabled = false;
            toolStripButtonRemove.Image = Properties.Resources.Cancel_16x;
            toolStripButtonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonRemove.Name = "toolStripButtonRemove";
            toolStripButtonRemove.Size = new System.Drawing.Size(70, 22);
            toolStripButtonRemove.Text = "Remove";
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileName = "openFileDialog1";
            openFileDialog1.Title = "Select a file";
            // 
            // FormBuildSchemaFromFile
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(604, 336);
            Controls.Add(listViewViewColumns);
            Controls.Add(toolStrip1);
            Controls.Add(panel1);
            Controls.Add(labelInfo);
            Controls.Add(panelBottom);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(620, 375);
            Name = "FormBuildSchemaFromFile";
            Padding = new System.Windows.Forms.Padding(5);
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Build/Edit Schema";
            panelBottom.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private Panel panelBottom;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelInfo;
        private Panel panel1;
        internal ListView listViewViewColumns;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader7;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonMoveUp;
        private ToolStripButton toolStripButtonMoveDown;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonQuickAdd;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripButton toolStripButtonRemove;
        private ComboBox comboBoxBuildFrom;
        private Label label1;
        private Button buttonBuildSchema;
        private OpenFileDialog openFileDialog1;
    }
}
