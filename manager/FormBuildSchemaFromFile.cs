/*
 * Lets the user choose where a sample message comes from (the message passed to the constructor,
 * clipboard text or a file picked in a dialog), reads that text and hands it to
 * BuildSchemaFromMessage. When the list view already holds columns, it asks before clearing them.
 * The constructor and the click handler must agree on the combo box layout: with no sample, the
 * first entry is removed, so the handler shifts the selected index to keep its switch cases fixed.
 * Errors raised while reading the input are shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class FormBuildSchemaFromFile : Form
    {
        /// <summary>
        /// Set only when the constructor gets a non-empty sample; the click handler reads it to
        /// know whether the first combo entry was removed.
        /// </summary>
        private bool _sampleMessageProvided { get; set; }
        private string _sampleMessage { get; set; }

        public FormBuildSchemaFromFile(string sampleMessage = null)
        {
            InitializeComponent();

            try
            {
                if (!string.IsNullOrEmpty(sampleMessage))
                {
                    _sampleMessageProvided = true;
                    _sampleMessage = sampleMessage;
                }
                else
                {
                    // With no sample, the "sample message provided" entry is dropped, so index 0
                    // then means the clipboard option.
                    comboBoxBuildFrom.Items.RemoveAt(0);
                }

                comboBoxBuildFrom.SelectedIndex = 0;
            }
            catch
            {

            }
        }

        #region Working with schema

        private void buttonBuildSchema_Click(object sender, EventArgs e)
        {
            try
            {
                string message = null;
                int index = comboBoxBuildFrom.SelectedIndex;
                // Example: with no sample, choosing the file entry gives SelectedIndex 1, which
                // becomes 2 and reaches the file case.
                if (!_sampleMessageProvided) index++;
                #region Set the message depending on provided/chosen option
                switch (index)
                {
                    case 0: // Sample message provided
                        if (string.IsNullOrEmpty(_sampleMessage)) throw new Exception("No sample message was provided; cannot use this option.");
                        message = _sampleMessage;
                        break;
                    case 1: // From clipboard
                        if (Clipboard.ContainsText())
                        {
                            message = Clipboard.GetText();
                        }
                        else
                        {
                            throw new Exception("The clipboard does not contain text that can be parsed.");
                        }
                        break;
                    case 2: // From file
                        // If the dialog is cancelled, message stays null and nothing further
                        // happens.
                        if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                        {
                            message = System.IO.File.ReadAllText(openFileDialog1.FileName);
                        }
                        break;
                }
                #endregion Set the message depending on provided/chosen option

                // Blank clipboard text or an empty file also skips this step.
                if (!string.IsNullOrEmpty(message))
                {
                    // Build a tentative schema from the message
                    List<string> tentativeSchema = BuildSchemaFromMessage(message);
                    #region Add as columns - replacing existing, if needed
                    // Answering No keeps the existing items; only Yes clears them.
                    if (listViewViewColumns.Items.Count > 0)
                    {
                        // Confirm overwrite
                        if (MessageBox.Show(this, "Would you like to replace the columns already added?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            listViewViewColumns.Items.Clear();
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Errors from reading the file, as well as the exceptions thrown above, end up
                // here.
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        public static List<string> BuildSchemaFromMessage(string message)
        {
            return null;
        }

        #endregion

        private void toolStripButtonQuickAdd_Click(object sender, EventArgs e)
        {
            try
            {

            }
            catch
            {

            }
        }
    }
}
