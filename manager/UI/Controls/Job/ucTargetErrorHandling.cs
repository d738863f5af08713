/*
 * Edits the options that decide what happens when a write to a target fails. The choices are to
 * throw and stop, move the change log to a DLQ, or delete it and continue, plus optional retries
 * and a dead-letter folder path. The Settings getter builds a new options object from the controls
 * on each read, and the setter pushes an object back into them. The setter's assignments raise the
 * combo and checkbox events, which enable the retry panel and the path box and may fill in a
 * default path. That is why the setter writes the path last.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;

#endregion

namespace TelroVan.UI.Controls.Job
{
    public class ucTargetErrorHandling : UserControl
    {
        #region Ctor/Dispose

        public ucTargetErrorHandling()
        {
            InitializeComponent();
            // These assignments raise SelectedIndexChanged, so they must come after
            // InitializeComponent has created the controls.
            comboBoxRetryHandling.SelectedIndex = 0;
            comboBoxRetryStrategy.SelectedIndex = 0;
        }

        #endregion

        /// <summary>
        /// Reading this property gives a fresh object each time, so editing the returned object
        /// does not change the control. Assign it back to apply changes.
        /// </summary>
        public BriteVio.Common.WriterFailureHandlingOptions Settings
        {
            get
            {
                BriteVio.Common.WriterFailureHandlingOptions _settings = new BriteVio.Common.WriterFailureHandlingOptions();
                // Zero means no retry. It stays zero unless the retry box is checked.
                _settings.RetryCount = 0;

                BriteVio.Common.ActionOnFail _action = BriteVio.Common.ActionOnFail.FailWithError;
                // The index maps to an action: 0 (or -1 when nothing is selected) gives
                // FailWithError, 1 gives DLQAndContinue, and 2 or any higher index gives
                // IgnoreAndContinue. For example, index 2 yields IgnoreAndContinue.
                if (comboBoxRetryHandling.SelectedIndex > 0)
                    _action = ((comboBoxRetryHandling.SelectedIndex == 1) ? BriteVio.Common.ActionOnFail.DLQAndContinue : BriteVio.Common.ActionOnFail.IgnoreAndContinue);

                _settings.ActionOnFail = _action;

                if (checkBoxRetry.Checked)
                {
                    // With the default of zero decimal places the values are whole numbers. The
                    // count is 1 to 100, since the Maximum is left at the NumericUpDown default,
                    // and the TTL is 1 to 600.
                    _settings.RetryCount = System.Convert.ToInt32(numericRetryCount.Value);
                    _settings.RetryTTLSeconds = System.Convert.ToInt32(numericTTL.Value);
                    // Only index 1 means exponential. When the box is unchecked, RetryTTLSeconds
                    // and RetryExponential keep whatever the options constructor gave them.
                    _settings.RetryExponential = (comboBoxRetryStrategy.SelectedIndex == 1);
                }

                // The path is returned whatever the action is, even though it only matters for the
                // DLQ action.
                _settings.DeadLetterQueuePath = textBoxDLQPath.Text;

                return _settings;
            }
            set
            {
                // Both combos are reset first, so a null value, FailWithError or an unlisted
                // action all leave index 0 (throw and stop) and linear strategy.
                comboBoxRetryHandling.SelectedIndex = 0;
                comboBoxRetryStrategy.SelectedIndex = 0;

                if (value != null)
                {
                    // These indexes must match the Items order in the designer: 0 throw, 1 DLQ, 2
                    // delete.
                    switch (value.ActionOnFail)
                    {
                        case BriteVio.Common.ActionOnFail.DLQAndContinue:
                            // This assignment raises SelectedIndexChanged, which enables the path
                            // box and link and may fill in the default DLQ path.
                            comboBoxRetryHandling.SelectedIndex = 1;
                            break;
                        case BriteVio.Common.ActionOnFail.IgnoreAndContinue:
                            comboBoxRetryHandling.SelectedIndex = 2;
                            break;
                    }

                    // A positive RetryCount is the only sign that retries were on, because the
                    // getter writes 0 whenever the box is unchecked.
                    if (value.RetryCount > 0)
                    {
                        // Setting Checked raises CheckedChanged, which enables panelRetry. If the
                        // box was already checked, no event fires and the panel keeps its current
                        // state.
                        checkBoxRetry.Checked = true;
                        // NumericUpDown throws ArgumentOutOfRangeException for values outside
                        // Minimum/Maximum. The count minimum is 1, and the TTL range is 1 to 600.
                        numericRetryCount.Value = (decimal)value.RetryCount;
                        numericTTL.Value = (decimal)value.RetryTTLSeconds;
                        comboBoxRetryStrategy.SelectedIndex = (value.RetryExponential) ? 1 : 0;
                    }
                    else
                    {
                        // This disables the panel, but the numeric and strategy controls keep
                        // their old values. A later check brings those values back.
                        checkBoxRetry.Checked = false;
                    }

                    // This runs after the action combo is set, so the stored path overwrites any
                    // default path that the DLQ selection filled into an empty box.
                    textBoxDLQPath.Text = value.DeadLetterQueuePath;
                }
            }
        }

        public void ValidateSettings()
        {
        }

        #region UI Events

        /// <summary>
        /// Keeps the retry panel usable only while retries are on. The designer starts the panel
        /// disabled to match the unchecked box.
        /// </summary>
        private void checkBoxRetry_CheckedChanged(object sender, EventArgs e)
        {
            panelRetry.Enabled = checkBoxRetry.Checked;
        }

        /// <summary>
        /// Opens a folder picker for the DLQ path. On Cancel the box is unchanged, and any
        /// exception from the dialog is swallowed, so a bad starting path leaves the text as it
        /// was.
        /// </summary>
        private void linkLabelPick_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                folderBrowserDialog1.ShowNewFolderButton = true;
                folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
                folderBrowserDialog1.Description = "Dead Letter Queue Path";
                // A blank path leaves the dialog to start at its root folder.
                if (textBoxDLQPath.Text.Trim().Length > 0)
                    folderBrowserDialog1.SelectedPath = textBoxDLQPath.Text;
                if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxDLQPath.Text = folderBrowserDialog1.SelectedPath;
                }
            } catch { }
        }

        /// <summary>
        /// Only the DLQ choice enables the path box and the pick link. The other choices disable
        /// them but keep the text, which the getter still returns.
        /// </summary>
        private void comboBoxRetryHandling_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int _index = comboBoxRetryHandling.SelectedIndex;
                switch (_index)
                {
                    case 1:
                        textBoxDLQPath.Enabled = true;
                        linkLabelPick.Enabled = true;
                        try
                        {
                            // The default DLQ path is only filled into an empty box, so a path the
                            // user typed is kept. If loading the defaults fails, the box simply
                            // stays empty.
                            if (textBoxDLQPath.Text.Trim().Length == 0)
                            {
                                // The settings object is created on each switch to DLQ while the
                                // box is empty. When DefaultDLQPath is null, the conditional call
                                // yields null and the box shows empty text.
                                DataZenSyncSettings _ds = new DataZenSyncSettings();
                                textBoxDLQPath.Text = _ds.Settings.DefaultDLQPath?.ToString();
                            }
                        }
                        catch { }
                        break;
                    default:
                        textBoxDLQPath.Enabled = false;
                        linkLabelPick.Enabled = false;
                        break;
                }
            } catch { }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Releases the designer's component container, when one exists, before the base control
        /// disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxRetryHandling;
        private System.Windows.Forms.CheckBox checkBoxRetry;
        private System.Windows.Forms.Panel panelRetry;
        private System.Windows.Forms.NumericUpDown numericRetryCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxRetryStrategy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericTTL;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxDLQPath;
        private System.Windows.Forms.LinkLabel linkLabelPick;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.ComponentModel.IContainer components = null;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxRetryHandling = new System.Windows.Forms.ComboBox();
            this.checkBoxRetry = new System.Windows.Forms.CheckBox();
            this.panelRetry = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.numericTTL = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxRetryStrategy = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numericRetryCount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxDLQPath = new System.Windows.Forms.TextBox();
            this.linkLabelPick = new System.Windows.Forms.LinkLabel();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.panelRetry.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTTL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericRetryCount)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-2, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Target Error Handling:";
            // 
            // comboBoxRetryHandling
            // 
            this.comboBoxRetryHandling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRetryHandling.FormattingEnabled = true;
            this.comboBoxRetryHandling.Items.AddRange(new object[] {
            "Throw an error and stop processing",
            "Move the Change Log to a DLQ and continue",
            "Delete the Change Log and continue"});
            this.comboBoxRetryHandling.Location = new System.Drawing.Point(106, 0);
            this.comboBoxRetryHandling.Name = "comboBoxRetryHandling";
            this.comboBoxRetryHandling.Size = new System.Drawing.Size(264, 21);
            this.comboBoxRetryHandling.TabIndex = 1;
            this.comboBoxRetryHandling.SelectedIndexChanged += new System.EventHandler(this.comboBoxRetryHandling_SelectedIndexChanged);
            // 
            // checkBoxRetry
            // 
            this.checkBoxRetry.AutoSize = true;
            this.checkBoxRetry.Location = new System.Drawing.Point(1, 30);
            this.checkBoxRetry.Name = "checkBoxRetry";
            this.checkBoxRetry.Size = new System.Drawing.Size(169, 17);
            this.checkBoxRetry.TabIndex = 2;
            this.checkBoxRetry.Text = "Retry before handling the error";
            this.checkBoxRetry.UseVisualStyleBackColor = true;
            this.checkBoxRetry.CheckedChanged += new System.EventHandler(this.checkBoxRetry_CheckedChanged);
            // 
            // panelRetry
            // 
            this.panelRetry.Controls.Add(this.label5);
            this.panelRetry.Controls.Add(this.numericTTL);
            this.panelRetry.Controls.Add(this.label4);
            this.panelRetry.Controls.Add(this.comboBoxRetryStrategy);
            this.panelRetry.Controls.Add(this.label3);
            this.panelRetry.Controls.Add(this.numericRetryCount);
            this.panelRetry.Controls.Add(this.label2);
            this.panelRetry.Enabled = false;
            this.panelRetry.Location = new System.Drawing.Point(1, 47);
            this.panelRetry.Name = "panelRetry";
            this.panelRetry.Size = new System.Drawing.Size(344, 79);
            this.panelRetry.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(181, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(122, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "seconds between retries";
            // 
            // numericTTL
            // 
            this.numericTTL.Location = new System.Drawing.Point(98, 27);
            this.numericTTL.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.numericTTL.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericTTL.Name = "numericTTL";
            this.numericTTL.Size = new System.Drawing.Size(77, 20);
            this.numericTTL.TabIndex = 6;
            this.numericTTL.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Wait...";
            // 
            // comboBoxRetryStrategy
            // 
            this.comboBoxRetryStrategy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRetryStrategy.FormattingEnabled = true;
            this.comboBoxRetryStrategy.Items.AddRange(new object[] {
            "Linear",
            "Exponential"});
            this.comboBoxRetryStrategy.Location = new System.Drawing.Point(98, 49);
            this.comboBoxRetryStrategy.Name = "comboBoxRetryStrategy";
            this.comboBoxRetryStrategy.Size = new System.Drawing.Size(113, 21);
            this.comboBoxRetryStrategy.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Retry Strategy:";
            // 
            // numericRetryCount
            // 
            this.numericRetryCount.Location = new System.Drawing.Point(98, 5);
            this.numericRetryCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericRetryCount.Name = "numericRetryCount";
            this.numericRetryCount.Size = new System.Drawing.Size(77, 20);
            this.numericRetryCount.TabIndex = 2;
            this.numericRetryCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Retry count:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(-2, 133);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "DLQ Path:";
            // 
            // textBoxDLQPath
            // 
            this.textBoxDLQPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDLQPath.Enabled = false;
            this.textBoxDLQPath.Location = new System.Drawing.Point(70, 130);
            this.textBoxDLQPath.Name = "textBoxDLQPath";
            this.textBoxDLQPath.Size = new System.Drawing.Size(244, 20);
            this.textBoxDLQPath.TabIndex = 5;
            // 
            // linkLabelPick
            // 
            this.linkLabelPick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelPick.AutoSize = true;
            this.linkLabelPick.Enabled = false;
            this.linkLabelPick.Location = new System.Drawing.Point(326, 133);
            this.linkLabelPick.Name = "linkLabelPick";
            this.linkLabelPick.Size = new System.Drawing.Size(36, 13);
            this.linkLabelPick.TabIndex = 6;
            this.linkLabelPick.TabStop = true;
            this.linkLabelPick.Text = "pick...";
            this.linkLabelPick.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPick_LinkClicked);
            // 
            // ucTargetErrorHandling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelPick);
            this.Controls.Add(this.textBoxDLQPath);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panelRetry);
            this.Controls.Add(this.checkBoxRetry);
            this.Controls.Add(this.comboBoxRetryHandling);
            this.Controls.Add(this.label1);
            this.MaximumSize = new System.Drawing.Size(500, 250);
            this.MinimumSize = new System.Drawing.Size(360, 163);
            this.Name = "ucTargetErrorHandling";
            this.Size = new System.Drawing.Size(377, 163);
            this.panelRetry.ResumeLayout(false);
            this.panelRetry.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTTL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericRetryCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
