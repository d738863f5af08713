/*
 * Builds the control tree for a user control that sets where a job's changes go, and holds a few
 * settings properties. Five panels stack at the top of the control: a target-system row, a prompt
 * to pick a target, a hidden license warning and a no-target notice. A fill container takes the
 * remaining space. That container holds database options and a hidden custom-scripts panel. The
 * custom-scripts panel has a left column of execution settings, a SQL upsert/delete tab control
 * along its bottom, and, filling the middle, HTTP request tabs plus a messaging panel that also
 * start hidden. Click, check and selection events are wired to handlers of this class, and those
 * handlers decide which panels appear.
 */
#define TRACE
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ServiceProcess;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        public int FormFunctionId { get; set; } = -1;
        public string FormFunctionName { get; set; } = "";
        public string FormFunctionFile { get; set; } = "";
        public bool IsP2P { get; set; } = false;
        public string EntityName { get; set; } = "";

        public int MaxReplayPasses { get; set; } = 3;
        /// <summary>
        /// Left null until assigned, unlike the string properties above, which start empty.
        /// </summary>
        public string SourceMemoryName { get; set; }
        public string SourceObjectName { get; set; }

        public string ProviderScripting { get; set; }


        /// <summary>
        /// Every SuspendLayout and BeginInit here is paired with a ResumeLayout or EndInit at the
        /// end, so layout and numeric limits settle once after all properties are set. Docked
        /// controls are laid out in reverse order of Controls.Add, so panelTarget, which is added
        /// last, sits at the very top (y 0), followed by the select prompt (34), the license panel
        /// (77) and the no-target notice (120). panelTargetContainer, added first, fills what is
        /// left from y 163.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCustomScripts = new System.Windows.Forms.Panel();
            this.panelTargetSettings = new System.Windows.Forms.Panel();
            this.tabControlHttp = new System.Windows.Forms.TabControl();
            this.tabPageUpsert = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBoxUpsertBody = new System.Windows.Forms.RichTextBox();
            this.richTextBox3 = new System.Windows.Forms.RichTextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelHTTPUpsertAlravioFunctions = new System.Windows.Forms.Panel();
            this.linkLabelPreviewHttpUpsert = new System.Windows.Forms.LinkLabel();
            this.linkLabelGenerateHttpPayload = new System.Windows.Forms.LinkLabel();
            this.tabPageDelete = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.richTextBoxDeleteBody = new System.Windows.Forms.RichTextBox();
            this.richTextBox5 = new System.Windows.Forms.RichTextBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panelHTTPDeleteAlravioFunctions = new System.Windows.Forms.Panel();
            this.linkLabelPreviewHttpDelete = new System.Windows.Forms.LinkLabel();
            this.linkLabelGenerateDeleteHttpPayload = new System.Windows.Forms.LinkLabel();
            this.panelTargetMessagingOptions = new System.Windows.Forms.Panel();
            this.tabControlDB = new System.Windows.Forms.TabControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.panelSQLUpsert = new System.Windows.Forms.Panel();
            this.richTextBoxUpsertScript = new System.Windows.Forms.RichTextBox();
            this.richTextBoxUpsertInfo = new System.Windows.Forms.RichTextBox();
            this.panelUpsertLinks = new System.Windows.Forms.Panel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.panelSQLUpsertAlravioFunctions = new System.Windows.Forms.Panel();
            this.linkLabelPreviewUpsert = new System.Windows.Forms.LinkLabel();
            this.linkLabelInsertJson = new System.Windows.Forms.LinkLabel();
            this.linkLabelGenerateScript = new System.Windows.Forms.LinkLabel();
            this.label27 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.richTextBoxDeleteScript = new System.Windows.Forms.RichTextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panelSQLDeleteAlravioFunctions = new System.Windows.Forms.Panel();
            this.linkLabelPreviewDelete = new System.Windows.Forms.LinkLabel();
            this.linkLabelGenerateDeleteScript = new System.Windows.Forms.LinkLabel();
            this.label30 = new System.Windows.Forms.Label();
            this.panelExtraSettings = new System.Windows.Forms.Panel();
            this.panelExtraOptions = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownExecTimeout = new System.Windows.Forms.NumericUpDown();
            this.comboBoxScriptFor = new System.Windows.Forms.ComboBox();
            this.labelBatchCount = new System.Windows.Forms.Label();
            this.numericUpDownBatch = new System.Windows.Forms.NumericUpDown();
            this.labelScriptingEngine = new System.Windows.Forms.Label();
            this.panelTargetDBOptions = new System.Windows.Forms.Panel();
            this.comboBoxSchemaDrifting = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxAutoAddTackingDateFields = new System.Windows.Forms.CheckBox();
            this.pictureBoxFunctionFileName = new System.Windows.Forms.PictureBox();
            this.labelFinalScript = new System.Windows.Forms.Label();
            this.labelInitScript = new System.Windows.Forms.Label();
            this.linkLabelCompletionScript = new System.Windows.Forms.LinkLabel();
            this.linkLabelInitScript = new System.Windows.Forms.LinkLabel();
            this.checkBoxAutoRecreateTable = new System.Windows.Forms.CheckBox();
            this.checkBoxHighPerformance = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.comboBoxTargetSystem = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonDDLScript = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBoxTargetObject = new System.Windows.Forms.ComboBox();
            this.panelConnection = new System.Windows.Forms.Panel();
            this.labelSourceDB = new System.Windows.Forms.Label();
            this.panelTarget = new System.Windows.Forms.Panel();
            this.panelTargetContainer = new System.Windows.Forms.Panel();
            this.panelNoTarget = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelLicenseInfo1 = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label48 = new System.Windows.Forms.Label();
            this.panelSelectTargetSystem = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panelCustomScripts.SuspendLayout();
            this.panelTargetSettings.SuspendLayout();
            this.tabControlHttp.SuspendLayout();
            this.tabPageUpsert.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPageDelete.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tabControlDB.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.panelSQLUpsert.SuspendLayout();
            this.panelUpsertLinks.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panelExtraSettings.SuspendLayout();
            this.panelExtraOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExecTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBatch)).BeginInit();
            this.panelTargetDBOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionFileName)).BeginInit();
            this.panelTarget.SuspendLayout();
            this.panelTargetContainer.SuspendLayout();
            this.panelNoTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelLicenseInfo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.panelSelectTargetSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCustomScripts
            // 
            this.panelCustomScripts.Controls.Add(this.panelTargetSettings);
            this.panelCustomScripts.Controls.Add(this.tabControlDB);
            this.panelCustomScripts.Controls.Add(this.panelExtraSettings);
            this.panelCustomScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCustomScripts.Location = new System.Drawing.Point(0, 116);
            this.panelCustomScripts.Name = "panelCustomScripts";
            this.panelCustomScripts.Padding = new System.Windows.Forms.Padding(0, 0, 20, 10);
            this.panelCustomScripts.Size = new System.Drawing.Size(816, 567);
            this.panelCustomScripts.TabIndex = 61;
            this.panelCustomScripts.Visible = false;
            this.panelCustomScripts.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCustomScripts_Paint);
            // 
            // panelTargetSettings
            // 
            this.panelTargetSettings.Controls.Add(this.tabControlHttp);
            this.panelTargetSettings.Controls.Add(this.panelTargetMessagingOptions);
            this.panelTargetSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTargetSettings.Location = new System.Drawing.Point(153, 0);
            this.panelTargetSettings.Name = "panelTargetSettings";
            this.panelTargetSettings.Size = new System.Drawing.Size(643, 355);
            this.panelTargetSettings.TabIndex = 66;
            // 
            // tabControlHttp
            // 
            this.tabControlHttp.Controls.Add(this.tabPageUpsert);
            this.tabControlHttp.Controls.Add(this.tabPageDelete);
            this.tabControlHttp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlHttp.Location = new System.Drawing.Point(0, 152);
            this.tabControlHttp.Name = "tabControlHttp";
            this.tabControlHttp.Padding = new System.Drawing.Point(25, 3);
            this.tabControlHttp.SelectedIndex = 0;
            this.tabControlHttp.Size = new System.Drawing.Size(643, 203);
            this.tabControlHttp.TabIndex = 64;
            this.tabControlHttp.Visible = false;
            // 
            // tabPageUpsert
            // 
            this.tabPageUpsert.Controls.Add(this.panel1);
            this.tabPageUpsert.Controls.Add(this.panel2);
            this.tabPageUpsert.Location = new System.Drawing.Point(4, 22);
            this.tabPageUpsert.Name = "tabPageUpsert";
            this.tabPageUpsert.Padding = new System.Windows.Forms.Padding(5);
            this.tabPageUpsert.Size = new System.Drawing.Size(635, 177);
            this.tabPageUpsert.TabIndex = 0;
            this.tabPageUpsert.Text = "Upsert Request";
            this.tabPageUpsert.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.richTextBoxUpsertBody);
            this.panel1.Controls.Add(this.richTextBox3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(398, 167);
            this.panel1.TabIndex = 0;
            // 
            // richTextBoxUpsertBody
            // 
            this.richTextBoxUpsertBody.AcceptsTab = true;
            this.richTextBoxUpsertBody.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxUpsertBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxUpsertBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxUpsertBody.Location = new System.Drawing.Point(3, 3);
            this.richTextBoxUpsertBody.Name = "richTextBoxUpsertBody";
            this.richTextBoxUpsertBody.Size = new System.Drawing.Size(392, 133);
            this.richTextBoxUpsertBody.TabIndex = 0;
            this.richTextBoxUpsertBody.Text = "";
            this.richTextBoxUpsertBody.WordWrap = false;
            // 
            // richTextBox3
            // 
            this.richTextBox3.BackColor = System.Drawing.Color.FloralWhite;
            this.richTextBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox3.Location = new System.Drawing.Point(3, 136);
            this.richTextBox3.Name = "richTextBox3";
            this.richTextBox3.ReadOnly = true;
            this.richTextBox3.Size = new System.Drawing.Size(392, 28);
            this.richTextBox3.TabIndex = 1;
            this.richTextBox3.Text = "By default, this payload will be sent for every row that was modified in the source system.  If you use the @concatjson or @concatxml operator, the script will execute once per batch.";
            this.richTextBox3.ZoomFactor = 0.801F;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.linkLabelPreviewHttpUpsert);
            this.panel2.Controls.Add(this.linkLabelGenerateHttpPayload);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(403, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(227, 167);
            this.panel2.TabIndex = 32;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panelHTTPUpsertAlravioFunctions);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 38);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(5);
            this.panel3.Size = new System.Drawing.Size(227, 129);
            this.panel3.TabIndex = 57;
            // 
            // panelHTTPUpsertAlravioFunctions
            // 
            this.panelHTTPUpsertAlravioFunctions.BackColor = System.Drawing.Color.Gainsboro;
            this.panelHTTPUpsertAlravioFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHTTPUpsertAlravioFunctions.Location = new System.Drawing.Point(5, 5);
            this.panelHTTPUpsertAlravioFunctions.Name = "panelHTTPUpsertAlravioFunctions";
            this.panelHTTPUpsertAlravioFunctions.Padding = new System.Windows.Forms.Padding(3);
            this.panelHTTPUpsertAlravioFunctions.Size = new System.Drawing.Size(217, 119);
            this.panelHTTPUpsertAlravioFunctions.TabIndex = 42;
            // 
            // linkLabelPreviewHttpUpsert
            // 
            this.linkLabelPreviewHttpUpsert.AutoSize = true;
            this.linkLabelPreviewHttpUpsert.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelPreviewHttpUpsert.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPreviewHttpUpsert.Location = new System.Drawing.Point(0, 19);
            this.linkLabelPreviewHttpUpsert.Name = "linkLabelPreviewHttpUpsert";
            this.linkLabelPreviewHttpUpsert.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelPreviewHttpUpsert.Size = new System.Drawing.Size(101, 19);
            this.linkLabelPreviewHttpUpsert.TabIndex = 1;
            this.linkLabelPreviewHttpUpsert.TabStop = true;
            this.linkLabelPreviewHttpUpsert.Text = "Preview Payload...";
            this.linkLabelPreviewHttpUpsert.Visible = false;
            this.linkLabelPreviewHttpUpsert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPreviewHttpUpsert_LinkClicked);
            // 
            // linkLabelGenerateHttpPayload
            // 
            this.linkLabelGenerateHttpPayload.AutoSize = true;
            this.linkLabelGenerateHttpPayload.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelGenerateHttpPayload.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelGenerateHttpPayload.Location = new System.Drawing.Point(0, 0);
            this.linkLabelGenerateHttpPayload.Name = "linkLabelGenerateHttpPayload";
            this.linkLabelGenerateHttpPayload.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelGenerateHttpPayload.Size = new System.Drawing.Size(167, 19);
            this.linkLabelGenerateHttpPayload.TabIndex = 58;
            this.linkLabelGenerateHttpPayload.TabStop = true;
            this.linkLabelGenerateHttpPayload.Text = "Generate Json/XML Document...";
            this.linkLabelGenerateHttpPayload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGenerateHttpPayload_LinkClicked);
            // 
            // tabPageDelete
            // 
            this.tabPageDelete.Controls.Add(this.panel4);
            this.tabPageDelete.Controls.Add(this.panel8);
            this.tabPageDelete.Location = new System.Drawing.Point(4, 22);
            this.tabPageDelete.Name = "tabPageDelete";
            this.tabPageDelete.Padding = new System.Windows.Forms.Padding(5);
            this.tabPageDelete.Size = new System.Drawing.Size(635, 177);
            this.tabPageDelete.TabIndex = 1;
            this.tabPageDelete.Text = "Delete Request";
            this.tabPageDelete.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.richTextBoxDeleteBody);
            this.panel4.Controls.Add(this.richTextBox5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(5, 5);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(3);
            this.panel4.Size = new System.Drawing.Size(398, 167);
            this.panel4.TabIndex = 33;
            // 
            // richTextBoxDeleteBody
            // 
            this.richTextBoxDeleteBody.AcceptsTab = true;
            this.richTextBoxDeleteBody.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxDeleteBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxDeleteBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxDeleteBody.Location = new System.Drawing.Point(3, 3);
            this.richTextBoxDeleteBody.Name = "richTextBoxDeleteBody";
            this.richTextBoxDeleteBody.Size = new System.Drawing.Size(392, 130);
            this.richTextBoxDeleteBody.TabIndex = 0;
            this.richTextBoxDeleteBody.Text = "";
            this.richTextBoxDeleteBody.WordWrap = false;
            // 
            // richTextBox5
            // 
            this.richTextBox5.BackColor = System.Drawing.Color.FloralWhite;
            this.richTextBox5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox5.Location = new System.Drawing.Point(3, 133);
            this.richTextBox5.Name = "richTextBox5";
            this.richTextBox5.ReadOnly = true;
            this.richTextBox5.Size = new System.Drawing.Size(392, 31);
            this.richTextBox5.TabIndex = 1;
            this.richTextBox5.Text = "By default, this payload will be sent for every row that was modified in the source system.  If you use the @concatjson or @concatxml operator, the script will execute once per batch.";
            this.richTextBox5.ZoomFactor = 0.801F;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.panel9);
            this.panel8.Controls.Add(this.linkLabelPreviewHttpDelete);
            this.panel8.Controls.Add(this.linkLabelGenerateDeleteHttpPayload);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel8.Location = new System.Drawing.Point(403, 5);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(227, 167);
            this.panel8.TabIndex = 35;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.panelHTTPDeleteAlravioFunctions);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(0, 38);
            this.panel9.Name = "panel9";
            this.panel9.Padding = new System.Windows.Forms.Padding(5);
            this.panel9.Size = new System.Drawing.Size(227, 129);
            this.panel9.TabIndex = 58;
            // 
            // panelHTTPDeleteAlravioFunctions
            // 
            this.panelHTTPDeleteAlravioFunctions.BackColor = System.Drawing.Color.Gainsboro;
            this.panelHTTPDeleteAlravioFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHTTPDeleteAlravioFunctions.Location = new System.Drawing.Point(5, 5);
            this.panelHTTPDeleteAlravioFunctions.Name = "panelHTTPDeleteAlravioFunctions";
            this.panelHTTPDeleteAlravioFunctions.Padding = new System.Windows.Forms.Padding(3);
            this.panelHTTPDeleteAlravioFunctions.Size = new System.Drawing.Size(217, 119);
            this.panelHTTPDeleteAlravioFunctions.TabIndex = 42;
            // 
            // linkLabelPreviewHttpDelete
            // 
            this.linkLabelPreviewHttpDelete.AutoSize = true;
            this.linkLabelPreviewHttpDelete.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelPreviewHttpDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPreviewHttpDelete.Location = new System.Drawing.Point(0, 19);
            this.linkLabelPreviewHttpDelete.Name = "linkLabelPreviewHttpDelete";
            this.linkLabelPreviewHttpDelete.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelPreviewHttpDelete.Size = new System.Drawing.Size(101, 19);
            this.linkLabelPreviewHttpDelete.TabIndex = 60;
            this.linkLabelPreviewHttpDelete.TabStop = true;
            this.linkLabelPreviewHttpDelete.Text = "Preview Payload...";
            this.linkLabelPreviewHttpDelete.Visible = false;
            this.linkLabelPreviewHttpDelete.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPreviewHttpDelete_LinkClicked);
            // 
            // linkLabelGenerateDeleteHttpPayload
            // 
            this.linkLabelGenerateDeleteHttpPayload.AutoSize = true;
            this.linkLabelGenerateDeleteHttpPayload.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelGenerateDeleteHttpPayload.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelGenerateDeleteHttpPayload.Location = new System.Drawing.Point(0, 0);
            this.linkLabelGenerateDeleteHttpPayload.Name = "linkLabelGenerateDeleteHttpPayload";
            this.linkLabelGenerateDeleteHttpPayload.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelGenerateDeleteHttpPayload.Size = new System.Drawing.Size(167, 19);
            this.linkLabelGenerateDeleteHttpPayload.TabIndex = 56;
            this.linkLabelGenerateDeleteHttpPayload.TabStop = true;
            this.linkLabelGenerateDeleteHttpPayload.Text = "Generate Json/XML Document...";
            this.linkLabelGenerateDeleteHttpPayload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGenerateDeleteHttpPayload_LinkClicked);
            // 
            // panelTargetMessagingOptions
            // 
            this.panelTargetMessagingOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTargetMessagingOptions.Location = new System.Drawing.Point(0, 0);
            this.panelTargetMessagingOptions.Name = "panelTargetMessagingOptions";
            this.panelTargetMessagingOptions.Size = new System.Drawing.Size(643, 152);
            this.panelTargetMessagingOptions.TabIndex = 0;
            this.panelTargetMessagingOptions.Visible = false;
            // 
            // tabControlDB
            // 
            this.tabControlDB.Controls.Add(this.tabPage4);
            this.tabControlDB.Controls.Add(this.tabPage5);
            this.tabControlDB.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabControlDB.Location = new System.Drawing.Point(153, 355);
            this.tabControlDB.Name = "tabControlDB";
            this.tabControlDB.Padding = new System.Drawing.Point(25, 3);
            this.tabControlDB.SelectedIndex = 0;
            this.tabControlDB.Size = new System.Drawing.Size(643, 202);
            this.tabControlDB.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.panelSQLUpsert);
            this.tabPage4.Controls.Add(this.panelUpsertLinks);
            this.tabPage4.Controls.Add(this.label27);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(5);
            this.tabPage4.Size = new System.Drawing.Size(635, 176);
            this.tabPage4.TabIndex = 0;
            this.tabPage4.Text = "Upsert Script";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // panelSQLUpsert
            // 
            this.panelSQLUpsert.Controls.Add(this.richTextBoxUpsertScript);
            this.panelSQLUpsert.Controls.Add(this.richTextBoxUpsertInfo);
            this.panelSQLUpsert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSQLUpsert.Location = new System.Drawing.Point(5, 28);
            this.panelSQLUpsert.Name = "panelSQLUpsert";
            this.panelSQLUpsert.Padding = new System.Windows.Forms.Padding(3);
            this.panelSQLUpsert.Size = new System.Drawing.Size(398, 143);
            this.panelSQLUpsert.TabIndex = 0;
            // 
            // richTextBoxUpsertScript
            // 
            this.richTextBoxUpsertScript.AcceptsTab = true;
            this.richTextBoxUpsertScript.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxUpsertScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxUpsertScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxUpsertScript.Location = new System.Drawing.Point(3, 3);
            this.richTextBoxUpsertScript.Name = "richTextBoxUpsertScript";
            this.richTextBoxUpsertScript.Size = new System.Drawing.Size(392, 109);
            this.richTextBoxUpsertScript.TabIndex = 0;
            this.richTextBoxUpsertScript.Text = "";
            this.richTextBoxUpsertScript.WordWrap = false;
            // 
            // richTextBoxUpsertInfo
            // 
            this.richTextBoxUpsertInfo.BackColor = System.Drawing.Color.FloralWhite;
            this.richTextBoxUpsertInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxUpsertInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBoxUpsertInfo.Location = new System.Drawing.Point(3, 112);
            this.richTextBoxUpsertInfo.Name = "richTextBoxUpsertInfo";
            this.richTextBoxUpsertInfo.ReadOnly = true;
            this.richTextBoxUpsertInfo.Size = new System.Drawing.Size(392, 28);
            this.richTextBoxUpsertInfo.TabIndex = 1;
            this.richTextBoxUpsertInfo.Text = "By default, this script will execute for every row that was modified in the source system.  If you use the @concatjson or @concatxml operator, the script will execute once per batch.\n";
            this.richTextBoxUpsertInfo.Visible = false;
            this.richTextBoxUpsertInfo.ZoomFactor = 0.801F;
            // 
            // panelUpsertLinks
            // 
            this.panelUpsertLinks.Controls.Add(this.panelInfo);
            this.panelUpsertLinks.Controls.Add(this.linkLabelPreviewUpsert);
            this.panelUpsertLinks.Controls.Add(this.linkLabelInsertJson);
            this.panelUpsertLinks.Controls.Add(this.linkLabelGenerateScript);
            this.panelUpsertLinks.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelUpsertLinks.Location = new System.Drawing.Point(403, 28);
            this.panelUpsertLinks.Name = "panelUpsertLinks";
            this.panelUpsertLinks.Size = new System.Drawing.Size(227, 143);
            this.panelUpsertLinks.TabIndex = 32;
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.panelSQLUpsertAlravioFunctions);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelInfo.Location = new System.Drawing.Point(0, 57);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Padding = new System.Windows.Forms.Padding(5);
            this.panelInfo.Size = new System.Drawing.Size(227, 86);
            this.panelInfo.TabIndex = 57;
            // 
            // panelSQLUpsertAlravioFunctions
            // 
            this.panelSQLUpsertAlravioFunctions.BackColor = System.Drawing.Color.Gainsboro;
            this.panelSQLUpsertAlravioFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSQLUpsertAlravioFunctions.Location = new System.Drawing.Point(5, 5);
            this.panelSQLUpsertAlravioFunctions.Name = "panelSQLUpsertAlravioFunctions";
            this.panelSQLUpsertAlravioFunctions.Padding = new System.Windows.Forms.Padding(3);
            this.panelSQLUpsertAlravioFunctions.Size = new System.Drawing.Size(217, 76);
            this.panelSQLUpsertAlravioFunctions.TabIndex = 40;
            // 
            // linkLabelPreviewUpsert
            // 
            this.linkLabelPreviewUpsert.AutoSize = true;
            this.linkLabelPreviewUpsert.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelPreviewUpsert.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPreviewUpsert.Location = new System.Drawing.Point(0, 38);
            this.linkLabelPreviewUpsert.Name = "linkLabelPreviewUpsert";
            this.linkLabelPreviewUpsert.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelPreviewUpsert.Size = new System.Drawing.Size(84, 19);
            this.linkLabelPreviewUpsert.TabIndex = 1;
            this.linkLabelPreviewUpsert.TabStop = true;
            this.linkLabelPreviewUpsert.Text = "Preview SQL...";
            this.linkLabelPreviewUpsert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPreviewUpsert_LinkClicked);
            // 
            // linkLabelInsertJson
            // 
            this.linkLabelInsertJson.AutoSize = true;
            this.linkLabelInsertJson.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelInsertJson.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelInsertJson.Location = new System.Drawing.Point(0, 19);
            this.linkLabelInsertJson.Name = "linkLabelInsertJson";
            this.linkLabelInsertJson.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelInsertJson.Size = new System.Drawing.Size(149, 19);
            this.linkLabelInsertJson.TabIndex = 58;
            this.linkLabelInsertJson.TabStop = true;
            this.linkLabelInsertJson.Text = "Insert Json/XML Document...";
            this.linkLabelInsertJson.Visible = false;
            this.linkLabelInsertJson.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInsertJson_LinkClicked);
            // 
            // linkLabelGenerateScript
            // 
            this.linkLabelGenerateScript.AutoSize = true;
            this.linkLabelGenerateScript.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelGenerateScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelGenerateScript.Location = new System.Drawing.Point(0, 0);
            this.linkLabelGenerateScript.Name = "linkLabelGenerateScript";
            this.linkLabelGenerateScript.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelGenerateScript.Size = new System.Drawing.Size(143, 19);
            this.linkLabelGenerateScript.TabIndex = 0;
            this.linkLabelGenerateScript.TabStop = true;
            this.linkLabelGenerateScript.Text = "Generate Upsert SQL Script";
            this.linkLabelGenerateScript.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGenerateScript_LinkClicked);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Dock = System.Windows.Forms.DockStyle.Top;
            this.label27.Location = new System.Drawing.Point(5, 5);
            this.label27.Name = "label27";
            this.label27.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label27.Size = new System.Drawing.Size(339, 23);
            this.label27.TabIndex = 31;
            this.label27.Text = "Script to execute on the target system for Inserting and Updating data";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.panel5);
            this.tabPage5.Controls.Add(this.panel6);
            this.tabPage5.Controls.Add(this.label30);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(5);
            this.tabPage5.Size = new System.Drawing.Size(635, 176);
            this.tabPage5.TabIndex = 1;
            this.tabPage5.Text = "Delete Script";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.richTextBoxDeleteScript);
            this.panel5.Controls.Add(this.richTextBox1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(5, 28);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new System.Windows.Forms.Padding(3);
            this.panel5.Size = new System.Drawing.Size(398, 143);
            this.panel5.TabIndex = 33;
            // 
            // richTextBoxDeleteScript
            // 
            this.richTextBoxDeleteScript.AcceptsTab = true;
            this.richTextBoxDeleteScript.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxDeleteScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxDeleteScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxDeleteScript.Location = new System.Drawing.Point(3, 3);
            this.richTextBoxDeleteScript.Name = "richTextBoxDeleteScript";
            this.richTextBoxDeleteScript.Size = new System.Drawing.Size(392, 125);
            this.richTextBoxDeleteScript.TabIndex = 0;
            this.richTextBoxDeleteScript.Text = "";
            this.richTextBoxDeleteScript.WordWrap = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.FloralWhite;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox1.Location = new System.Drawing.Point(3, 128);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(392, 12);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "This script will execute for every deleted row from the source system. \n";
            this.richTextBox1.ZoomFactor = 0.801F;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel7);
            this.panel6.Controls.Add(this.linkLabelPreviewDelete);
            this.panel6.Controls.Add(this.linkLabelGenerateDeleteScript);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel6.Location = new System.Drawing.Point(403, 28);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(227, 143);
            this.panel6.TabIndex = 35;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.panelSQLDeleteAlravioFunctions);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 38);
            this.panel7.Name = "panel7";
            this.panel7.Padding = new System.Windows.Forms.Padding(5);
            this.panel7.Size = new System.Drawing.Size(227, 105);
            this.panel7.TabIndex = 58;
            // 
            // panelSQLDeleteAlravioFunctions
            // 
            this.panelSQLDeleteAlravioFunctions.BackColor = System.Drawing.Color.Gainsboro;
            this.panelSQLDeleteAlravioFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSQLDeleteAlravioFunctions.Location = new System.Drawing.Point(5, 5);
            this.panelSQLDeleteAlravioFunctions.Name = "panelSQLDeleteAlravioFunctions";
            this.panelSQLDeleteAlravioFunctions.Padding = new System.Windows.Forms.Padding(3);
            this.panelSQLDeleteAlravioFunctions.Size = new System.Drawing.Size(217, 95);
            this.panelSQLDeleteAlravioFunctions.TabIndex = 41;
            // 
            // linkLabelPreviewDelete
            // 
            this.linkLabelPreviewDelete.AutoSize = true;
            this.linkLabelPreviewDelete.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelPreviewDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPreviewDelete.Location = new System.Drawing.Point(0, 19);
            this.linkLabelPreviewDelete.Name = "linkLabelPreviewDelete";
            this.linkLabelPreviewDelete.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelPreviewDelete.Size = new System.Drawing.Size(84, 19);
            this.linkLabelPreviewDelete.TabIndex = 60;
            this.linkLabelPreviewDelete.TabStop = true;
            this.linkLabelPreviewDelete.Text = "Preview SQL...";
            this.linkLabelPreviewDelete.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPreviewUpsert_LinkClicked);
            // 
            // linkLabelGenerateDeleteScript
            // 
            this.linkLabelGenerateDeleteScript.AutoSize = true;
            this.linkLabelGenerateDeleteScript.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelGenerateDeleteScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelGenerateDeleteScript.Location = new System.Drawing.Point(0, 0);
            this.linkLabelGenerateDeleteScript.Name = "linkLabelGenerateDeleteScript";
            this.linkLabelGenerateDeleteScript.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelGenerateDeleteScript.Size = new System.Drawing.Size(120, 19);
            this.linkLabelGenerateDeleteScript.TabIndex = 56;
            this.linkLabelGenerateDeleteScript.TabStop = true;
            this.linkLabelGenerateDeleteScript.Text = "Generate Delete Script";
            this.linkLabelGenerateDeleteScript.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGenerateScript_LinkClicked);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Dock = System.Windows.Forms.DockStyle.Top;
            this.label30.Location = new System.Drawing.Point(5, 5);
            this.label30.Name = "label30";
            this.label30.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label30.Size = new System.Drawing.Size(271, 23);
            this.label30.TabIndex = 34;
            this.label30.Text = "Script to execute on the target system for Deleting data";
            // 
            // panelExtraSettings
            // 
            this.panelExtraSettings.Controls.Add(this.panelExtraOptions);
            this.panelExtraSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelExtraSettings.Location = new System.Drawing.Point(0, 0);
            this.panelExtraSettings.Name = "panelExtraSettings";
            this.panelExtraSettings.Size = new System.Drawing.Size(153, 557);
            this.panelExtraSettings.TabIndex = 65;
            // 
            // panelExtraOptions
            // 
            this.panelExtraOptions.Controls.Add(this.label4);
            this.panelExtraOptions.Controls.Add(this.numericUpDownExecTimeout);
            this.panelExtraOptions.Controls.Add(this.comboBoxScriptFor);
            this.panelExtraOptions.Controls.Add(this.labelBatchCount);
            this.panelExtraOptions.Controls.Add(this.numericUpDownBatch);
            this.panelExtraOptions.Controls.Add(this.labelScriptingEngine);
            this.panelExtraOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelExtraOptions.Location = new System.Drawing.Point(0, 0);
            this.panelExtraOptions.Name = "panelExtraOptions";
            this.panelExtraOptions.Size = new System.Drawing.Size(153, 163);
            this.panelExtraOptions.TabIndex = 64;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 13);
            this.label4.TabIndex = 60;
            this.label4.Text = "Exec Timeout (sec):";
            // 
            // numericUpDownExecTimeout
            // 
            this.numericUpDownExecTimeout.Location = new System.Drawing.Point(31, 30);
            this.numericUpDownExecTimeout.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numericUpDownExecTimeout.Name = "numericUpDownExecTimeout";
            this.numericUpDownExecTimeout.Size = new System.Drawing.Size(86, 20);
            this.numericUpDownExecTimeout.TabIndex = 61;
            // 
            // comboBoxScriptFor
            // 
            this.comboBoxScriptFor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScriptFor.FormattingEnabled = true;
            this.comboBoxScriptFor.Items.AddRange(new object[] { "SQL Server", "MySQL", "Oracle" });
            this.comboBoxScriptFor.Location = new System.Drawing.Point(31, 131);
            this.comboBoxScriptFor.Name = "comboBoxScriptFor";
            this.comboBoxScriptFor.Size = new System.Drawing.Size(112, 21);
            this.comboBoxScriptFor.TabIndex = 0;
            // 
            // labelBatchCount
            // 
            this.labelBatchCount.AutoSize = true;
            this.labelBatchCount.Location = new System.Drawing.Point(28, 61);
            this.labelBatchCount.Name = "labelBatchCount";
            this.labelBatchCount.Size = new System.Drawing.Size(92, 13);
            this.labelBatchCount.TabIndex = 62;
            this.labelBatchCount.Text = "Max Batch Count:";
            // 
            // numericUpDownBatch
            // 
            this.numericUpDownBatch.Location = new System.Drawing.Point(31, 77);
            this.numericUpDownBatch.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownBatch.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownBatch.Name = "numericUpDownBatch";
            this.numericUpDownBatch.Size = new System.Drawing.Size(86, 20);
            this.numericUpDownBatch.TabIndex = 63;
            this.numericUpDownBatch.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // labelScriptingEngine
            // 
            this.labelScriptingEngine.AutoSize = true;
            this.labelScriptingEngine.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelScriptingEngine.Location = new System.Drawing.Point(30, 115);
            this.labelScriptingEngine.Name = "labelScriptingEngine";
            this.labelScriptingEngine.Size = new System.Drawing.Size(86, 13);
            this.labelScriptingEngine.TabIndex = 50;
            this.labelScriptingEngine.Text = "Scripting Engine:";
            this.labelScriptingEngine.Visible = false;
            // 
            // panelTargetDBOptions
            // 
            this.panelTargetDBOptions.Controls.Add(this.comboBoxSchemaDrifting);
            this.panelTargetDBOptions.Controls.Add(this.label3);
            this.panelTargetDBOptions.Controls.Add(this.checkBoxAutoAddTackingDateFields);
            this.panelTargetDBOptions.Controls.Add(this.pictureBoxFunctionFileName);
            this.panelTargetDBOptions.Controls.Add(this.labelFinalScript);
            this.panelTargetDBOptions.Controls.Add(this.labelInitScript);
            this.panelTargetDBOptions.Controls.Add(this.linkLabelCompletionScript);
            this.panelTargetDBOptions.Controls.Add(this.linkLabelInitScript);
            this.panelTargetDBOptions.Controls.Add(this.checkBoxAutoRecreateTable);
            this.panelTargetDBOptions.Controls.Add(this.checkBoxHighPerformance);
            this.panelTargetDBOptions.Controls.Add(this.label2);
            this.panelTargetDBOptions.Controls.Add(this.label25);
            this.panelTargetDBOptions.Controls.Add(this.label26);
            this.panelTargetDBOptions.Controls.Add(this.comboBoxTargetSystem);
            this.panelTargetDBOptions.Controls.Add(this.label9);
            this.panelTargetDBOptions.Controls.Add(this.buttonDDLScript);
            this.panelTargetDBOptions.Controls.Add(this.label8);
            this.panelTargetDBOptions.Controls.Add(this.comboBoxTargetObject);
            this.panelTargetDBOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTargetDBOptions.Location = new System.Drawing.Point(0, 0);
            this.panelTargetDBOptions.Name = "panelTargetDBOptions";
            this.panelTargetDBOptions.Padding = new System.Windows.Forms.Padding(25, 0, 0, 0);
            this.panelTargetDBOptions.Size = new System.Drawing.Size(816, 116);
            this.panelTargetDBOptions.TabIndex = 62;
            this.panelTargetDBOptions.Visible = false;
            // 
            // comboBoxSchemaDrifting
            // 
            this.comboBoxSchemaDrifting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSchemaDrifting.FormattingEnabled = true;
            this.comboBoxSchemaDrifting.Items.AddRange(new object[] { "None", "Auto add new columns", "Auto update column data types", "Auto add and update columns" });
            this.comboBoxSchemaDrifting.Location = new System.Drawing.Point(162, 26);
            this.comboBoxSchemaDrifting.Name = "comboBoxSchemaDrifting";
            this.comboBoxSchemaDrifting.Size = new System.Drawing.Size(272, 21);
            this.comboBoxSchemaDrifting.TabIndex = 97;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 96;
            this.label3.Text = "Schema Drifting:";
            // 
            // checkBoxAutoAddTackingDateFields
            // 
            this.checkBoxAutoAddTackingDateFields.AutoSize = true;
            this.checkBoxAutoAddTackingDateFields.Location = new System.Drawing.Point(639, 69);
            this.checkBoxAutoAddTackingDateFields.Name = "checkBoxAutoAddTackingDateFields";
            this.checkBoxAutoAddTackingDateFields.Size = new System.Drawing.Size(308, 17);
            this.checkBoxAutoAddTackingDateFields.TabIndex = 95;
            this.checkBoxAutoAddTackingDateFields.Text = "Automatically add/manage Created and Updated date fields";
            this.checkBoxAutoAddTackingDateFields.UseVisualStyleBackColor = true;
            this.checkBoxAutoAddTackingDateFields.Visible = false;
            // 
            // pictureBoxFunctionFileName
            // 
            this.pictureBoxFunctionFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxFunctionFileName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.pictureBoxFunctionFileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionFileName.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionFileName.Location = new System.Drawing.Point(440, 54);
            this.pictureBoxFunctionFileName.Name = "pictureBoxFunctionFileName";
            this.pictureBoxFunctionFileName.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionFileName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionFileName.TabIndex = 92;
            this.pictureBoxFunctionFileName.TabStop = false;
            this.pictureBoxFunctionFileName.Click += new System.EventHandler(this.pictureBoxFunctionFileName_Click);
            // 
            // labelFinalScript
            // 
            this.labelFinalScript.AutoSize = true;
            this.labelFinalScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFinalScript.Location = new System.Drawing.Point(520, 47);
            this.labelFinalScript.Name = "labelFinalScript";
            this.labelFinalScript.Size = new System.Drawing.Size(0, 13);
            this.labelFinalScript.TabIndex = 65;
            this.labelFinalScript.Visible = false;
            // 
            // labelInitScript
            // 
            this.labelInitScript.AutoSize = true;
            this.labelInitScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInitScript.Location = new System.Drawing.Point(510, 45);
            this.labelInitScript.Name = "labelInitScript";
            this.labelInitScript.Size = new System.Drawing.Size(0, 13);
            this.labelInitScript.TabIndex = 64;
            this.labelInitScript.Visible = false;
            // 
            // linkLabelCompletionScript
            // 
            this.linkLabelCompletionScript.AutoSize = true;
            this.linkLabelCompletionScript.Location = new System.Drawing.Point(327, 90);
            this.linkLabelCompletionScript.Name = "linkLabelCompletionScript";
            this.linkLabelCompletionScript.Size = new System.Drawing.Size(143, 13);
            this.linkLabelCompletionScript.TabIndex = 3;
            this.linkLabelCompletionScript.TabStop = true;
            this.linkLabelCompletionScript.Text = "Edit Finalization SQL Script...";
            this.linkLabelCompletionScript.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCompletionScript_LinkClicked);
            // 
            // linkLabelInitScript
            // 
            this.linkLabelInitScript.AutoSize = true;
            this.linkLabelInitScript.Location = new System.Drawing.Point(162, 90);
            this.linkLabelInitScript.Name = "linkLabelInitScript";
            this.linkLabelInitScript.Size = new System.Drawing.Size(145, 13);
            this.linkLabelInitScript.TabIndex = 2;
            this.linkLabelInitScript.TabStop = true;
            this.linkLabelInitScript.Text = "Edit Initialization SQL Script...";
            this.linkLabelInitScript.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInitScript_LinkClicked);
            // 
            // checkBoxAutoRecreateTable
            // 
            this.checkBoxAutoRecreateTable.AutoSize = true;
            this.checkBoxAutoRecreateTable.Location = new System.Drawing.Point(639, 46);
            this.checkBoxAutoRecreateTable.Name = "checkBoxAutoRecreateTable";
            this.checkBoxAutoRecreateTable.Size = new System.Drawing.Size(240, 17);
            this.checkBoxAutoRecreateTable.TabIndex = 59;
            this.checkBoxAutoRecreateTable.Text = "Automatically create the target table if missing";
            this.checkBoxAutoRecreateTable.UseVisualStyleBackColor = true;
            this.checkBoxAutoRecreateTable.Visible = false;
            // 
            // checkBoxHighPerformance
            // 
            this.checkBoxHighPerformance.AutoSize = true;
            this.checkBoxHighPerformance.Location = new System.Drawing.Point(162, 6);
            this.checkBoxHighPerformance.Name = "checkBoxHighPerformance";
            this.checkBoxHighPerformance.Size = new System.Drawing.Size(249, 17);
            this.checkBoxHighPerformance.TabIndex = 0;
            this.checkBoxHighPerformance.Text = "Automatically push data changes in target table";
            this.checkBoxHighPerformance.UseVisualStyleBackColor = true;
            this.checkBoxHighPerformance.CheckedChanged += new System.EventHandler(this.checkBoxHighPerformance_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 13);
            this.label2.TabIndex = 57;
            this.label2.Text = "Automatic Ingestion:";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(555, 7);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(78, 13);
            this.label25.TabIndex = 55;
            this.label25.Text = "Target System:";
            this.label25.Visible = false;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(636, 28);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(302, 13);
            this.label26.TabIndex = 56;
            this.label26.Text = "The database system or platform where changes will be applied";
            this.label26.Visible = false;
            // 
            // comboBoxTargetSystem
            // 
            this.comboBoxTargetSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargetSystem.FormattingEnabled = true;
            this.comboBoxTargetSystem.Items.AddRange(new object[] { "SQL Server (optimized)", "SQL Server", "ODBC" });
            this.comboBoxTargetSystem.Location = new System.Drawing.Point(639, 4);
            this.comboBoxTargetSystem.Name = "comboBoxTargetSystem";
            this.comboBoxTargetSystem.Size = new System.Drawing.Size(148, 21);
            this.comboBoxTargetSystem.TabIndex = 3;
            this.comboBoxTargetSystem.Visible = false;
            this.comboBoxTargetSystem.SelectedIndexChanged += new System.EventHandler(this.comboBoxTargetSystem_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(30, 55);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(71, 13);
            this.label9.TabIndex = 46;
            this.label9.Text = "Target Table:";
            // 
            // buttonDDLScript
            // 
            this.buttonDDLScript.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDDLScript.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.buttonDDLScript.Location = new System.Drawing.Point(477, 51);
            this.buttonDDLScript.Name = "buttonDDLScript";
            this.buttonDDLScript.Size = new System.Drawing.Size(184, 21);
            this.buttonDDLScript.TabIndex = 5;
            this.buttonDDLScript.Text = "Preview DDL Script...";
            this.buttonDDLScript.UseVisualStyleBackColor = false;
            this.buttonDDLScript.Click += new System.EventHandler(this.buttonDDLScript_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(158, 73);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(251, 13);
            this.label8.TabIndex = 49;
            this.label8.Text = "Target table will be created automatically if not found";
            // 
            // comboBoxTargetObject
            // 
            this.comboBoxTargetObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTargetObject.FormattingEnabled = true;
            this.comboBoxTargetObject.Location = new System.Drawing.Point(161, 51);
            this.comboBoxTargetObject.Name = "comboBoxTargetObject";
            this.comboBoxTargetObject.Size = new System.Drawing.Size(273, 21);
            this.comboBoxTargetObject.TabIndex = 4;
            this.comboBoxTargetObject.DropDown += new System.EventHandler(this.comboBoxTargetObject_DropDown);
            this.comboBoxTargetObject.TextChanged += new System.EventHandler(this.comboBoxTargetObject_TextChanged);
            // 
            // panelConnection
            // 
            this.panelConnection.Location = new System.Drawing.Point(159, 3);
            this.panelConnection.Name = "panelConnection";
            this.panelConnection.Size = new System.Drawing.Size(417, 27);
            this.panelConnection.TabIndex = 0;
            // 
            // labelSourceDB
            // 
            this.labelSourceDB.AutoSize = true;
            this.labelSourceDB.Location = new System.Drawing.Point(25, 11);
            this.labelSourceDB.Name = "labelSourceDB";
            this.labelSourceDB.Size = new System.Drawing.Size(78, 13);
            this.labelSourceDB.TabIndex = 12;
            this.labelSourceDB.Text = "Target System:";
            // 
            // panelTarget
            // 
            this.panelTarget.Controls.Add(this.panelConnection);
            this.panelTarget.Controls.Add(this.labelSourceDB);
            this.panelTarget.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTarget.Location = new System.Drawing.Point(0, 0);
            this.panelTarget.Name = "panelTarget";
            this.panelTarget.Size = new System.Drawing.Size(816, 34);
            this.panelTarget.TabIndex = 63;
            // 
            // panelTargetContainer
            // 
            this.panelTargetContainer.Controls.Add(this.panelCustomScripts);
            this.panelTargetContainer.Controls.Add(this.panelTargetDBOptions);
            this.panelTargetContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTargetContainer.Location = new System.Drawing.Point(0, 163);
            this.panelTargetContainer.Name = "panelTargetContainer";
            this.panelTargetContainer.Size = new System.Drawing.Size(816, 683);
            this.panelTargetContainer.TabIndex = 64;
            // 
            // panelNoTarget
            // 
            this.panelNoTarget.Controls.Add(this.pictureBox1);
            this.panelNoTarget.Controls.Add(this.label1);
            this.panelNoTarget.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNoTarget.Location = new System.Drawing.Point(0, 120);
            this.panelNoTarget.Name = "panelNoTarget";
            this.panelNoTarget.Size = new System.Drawing.Size(816, 43);
            this.panelNoTarget.TabIndex = 66;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = global::TelroVan.Properties.Resources.InformationSymbol_16x;
            this.pictureBox1.Location = new System.Drawing.Point(27, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(21, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 50;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(52, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(417, 13);
            this.label1.TabIndex = 49;
            this.label1.Text = "No target is selected. This job will create Change Log files for consumption by other jobs.";
            // 
            // panelLicenseInfo1
            // 
            this.panelLicenseInfo1.Controls.Add(this.pictureBox4);
            this.panelLicenseInfo1.Controls.Add(this.label48);
            this.panelLicenseInfo1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLicenseInfo1.Location = new System.Drawing.Point(0, 77);
            this.panelLicenseInfo1.Name = "panelLicenseInfo1";
            this.panelLicenseInfo1.Size = new System.Drawing.Size(816, 43);
            this.panelLicenseInfo1.TabIndex = 67;
            this.panelLicenseInfo1.Visible = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox4.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
            this.pictureBox4.Location = new System.Drawing.Point(27, 10);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(21, 24);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 50;
            this.pictureBox4.TabStop = false;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label48.Location = new System.Drawing.Point(52, 16);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(285, 13);
            this.label48.TabIndex = 49;
            this.label48.Text = "This target is not available with the current DataZen license.";
            // 
            // panelSelectTargetSystem
            // 
            this.panelSelectTargetSystem.Controls.Add(this.pictureBox2);
            this.panelSelectTargetSystem.Controls.Add(this.label5);
            this.panelSelectTargetSystem.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSelectTargetSystem.Location = new System.Drawing.Point(0, 34);
            this.panelSelectTargetSystem.Name = "panelSelectTargetSystem";
            this.panelSelectTargetSystem.Size = new System.Drawing.Size(816, 43);
            this.panelSelectTargetSystem.TabIndex = 68;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Image = global::TelroVan.Properties.Resources.Target_16x;
            this.pictureBox2.Location = new System.Drawing.Point(27, 10);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(21, 24);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 50;
            this.pictureBox2.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(52, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(150, 13);
            this.label5.TabIndex = 49;
            this.label5.Text = "Please select a Target System.";
            // 
            // ucTarget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTargetContainer);
            this.Controls.Add(this.panelNoTarget);
            this.Controls.Add(this.panelLicenseInfo1);
            this.Controls.Add(this.panelSelectTargetSystem);
            this.Controls.Add(this.panelTarget);
            this.Name = "ucTarget";
            this.Size = new System.Drawing.Size(816, 846);
            this.panelCustomScripts.ResumeLayout(false);
            this.panelTargetSettings.ResumeLayout(false);
            this.tabControlHttp.ResumeLayout(false);
            this.tabPageUpsert.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tabPageDelete.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.tabControlDB.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.panelSQLUpsert.ResumeLayout(false);
            this.panelUpsertLinks.ResumeLayout(false);
            this.panelUpsertLinks.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panelExtraSettings.ResumeLayout(false);
            this.panelExtraOptions.ResumeLayout(false);
            this.panelExtraOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExecTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBatch)).EndInit();
            this.panelTargetDBOptions.ResumeLayout(false);
            this.panelTargetDBOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionFileName)).EndInit();
            this.panelTarget.ResumeLayout(false);
            this.panelTarget.PerformLayout();
            this.panelTargetContainer.ResumeLayout(false);
            this.panelNoTarget.ResumeLayout(false);
            this.panelNoTarget.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelLicenseInfo1.ResumeLayout(false);
            this.panelLicenseInfo1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.panelSelectTargetSystem.ResumeLayout(false);
            this.panelSelectTargetSystem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Starts hidden, so none of the script editors show until code makes this panel visible.
        /// </summary>
        private System.Windows.Forms.Panel panelCustomScripts;
        private System.Windows.Forms.Panel panelTargetSettings;
        private System.Windows.Forms.TabControl tabControlHttp;
        private System.Windows.Forms.TabPage tabPageUpsert;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RichTextBox richTextBox3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panelHTTPUpsertAlravioFunctions;
        private System.Windows.Forms.LinkLabel linkLabelPreviewHttpUpsert;
        private System.Windows.Forms.LinkLabel linkLabelGenerateHttpPayload;
        private System.Windows.Forms.TabPage tabPageDelete;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RichTextBox richTextBox5;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panelHTTPDeleteAlravioFunctions;
        private System.Windows.Forms.LinkLabel linkLabelPreviewHttpDelete;
        private System.Windows.Forms.LinkLabel linkLabelGenerateDeleteHttpPayload;
        /// <summary>
        /// Docked at the top of panelTargetSettings with a height of 152 px, so the HTTP tab
        /// control fills the space beneath it; both start hidden.
        /// </summary>
        private System.Windows.Forms.Panel panelTargetMessagingOptions;
        private System.Windows.Forms.TabControl tabControlDB;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Panel panelSQLUpsert;
        private System.Windows.Forms.RichTextBox richTextBoxUpsertScript;
        private System.Windows.Forms.RichTextBox richTextBoxUpsertInfo;
        private System.Windows.Forms.Panel panelUpsertLinks;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Panel panelSQLUpsertAlravioFunctions;
        private System.Windows.Forms.LinkLabel linkLabelPreviewUpsert;
        private System.Windows.Forms.LinkLabel linkLabelInsertJson;
        private System.Windows.Forms.LinkLabel linkLabelGenerateScript;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.RichTextBox richTextBoxDeleteScript;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panelSQLDeleteAlravioFunctions;
        /// <summary>
        /// Its click goes to the same handler as linkLabelPreviewUpsert, just as
        /// linkLabelGenerateDeleteScript shares the upsert generate handler.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkLabelPreviewDelete;
        private System.Windows.Forms.LinkLabel linkLabelGenerateDeleteScript;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Panel panelExtraSettings;
        private System.Windows.Forms.Panel panelExtraOptions;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Accepts 0 to 86400 seconds and starts at 0, because no Minimum or Value is set.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownExecTimeout;
        private System.Windows.Forms.ComboBox comboBoxScriptFor;
        private System.Windows.Forms.Label labelBatchCount;
        /// <summary>
        /// Accepts 1 to 100000 and starts at 1000.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownBatch;
        private System.Windows.Forms.Label labelScriptingEngine;
        private System.Windows.Forms.Panel panelTargetDBOptions;
        /// <summary>
        /// The items are listed in this order: None, add columns, update types, both, so index 3
        /// means both behaviours.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxSchemaDrifting;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxAutoAddTackingDateFields;
        private System.Windows.Forms.PictureBox pictureBoxFunctionFileName;
        private System.Windows.Forms.Label labelFinalScript;
        private System.Windows.Forms.Label labelInitScript;
        private System.Windows.Forms.LinkLabel linkLabelCompletionScript;
        private System.Windows.Forms.LinkLabel linkLabelInitScript;
        private System.Windows.Forms.CheckBox checkBoxAutoRecreateTable;
        private System.Windows.Forms.CheckBox checkBoxHighPerformance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        /// <summary>
        /// Hidden and offers three items; any change raises
        /// comboBoxTargetSystem_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxTargetSystem;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonDDLScript;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// Keeps the default editable style, so a table name can be typed as well as picked.
        /// DropDown and TextChanged both go to handlers.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxTargetObject;
        private System.Windows.Forms.Panel panelConnection;
        private System.Windows.Forms.Label labelSourceDB;
        private System.Windows.Forms.Panel panelTarget;
        private System.Windows.Forms.Panel panelTargetContainer;
        private System.Windows.Forms.Panel panelNoTarget;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Hidden by default; it sits between the select prompt and the no-target notice.
        /// </summary>
        private System.Windows.Forms.Panel panelLicenseInfo1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Panel panelSelectTargetSystem;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label5;
    }
}
