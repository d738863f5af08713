/*
 * Lets a user set up a messaging consumer job: reading from a queue or a sample message, running
 * the data pipeline over the result, and saving or exporting the job. PreviewOutput parses peeked
 * or sample messages into SourceTable and _columns, and clears PipelineTable. The pipeline's apply
 * handler then runs the configured components over SourceTable on a background worker, stores the
 * result in PipelineTable, and passes copies to _target. The target tab reads PipelineTable or
 * SourceTable to build its schema. Saving, copying as JSON and stopping the consumer all go
 * through _syncStore, using the reader Job and, in DirectMode, the JobWriter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using TelroVan.UI.Controls.Other;
using ZALBEFEN.Utilities.Data;
using System.Threading;
using Newtonsoft.Json.Linq;
using TelroVan.UI.Job.Support;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Transformation;
using TelroVan.Transformation;
using ZALBEFEN.DataSync.Connections;
using TelroVan.Management;
using ZALBEFEN.DataSync.Targets;

namespace TelroVan
{
    public partial class FormSyncConsumer : Form
    {
        /// <summary>
        /// Puts a new pipeline control over the whole processing panel, replacing anything already
        /// there, and wires its column and apply requests to this form.
        /// </summary>
        void AddProcessingPipeline()
        {
            _pipeline = new ProcessingPipeline(_syncStore);
            _pipeline.Dock = DockStyle.Fill;
            _pipeline.OnApplyChanges += _pipeline_OnApplyChanges;
            _pipeline.OnGetColumns += _pipeline_OnGetColumns;
            panelDataProcessing.Controls.Clear();
            panelDataProcessing.Controls.Add(_pipeline);
        }

        /// <summary>
        /// Gives the pipeline editor the column list from the last preview or peek. It returns
        /// null, after a warning, when nothing has been previewed yet, and also returns null when
        /// building the list throws.
        /// </summary>
        private List<SourceColumn> _pipeline_OnGetColumns()
        {
            try
            {
                if (SourceTable == null)
                {
                    MessageBox.Show(this, "Please run/preview messages before performing this operation.", "Warning");
                    return null;
                }

                return SourceColumn.Build(_columns);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
                return null;
            }
        }

        /// <summary>
        /// Runs the configured pipeline over SourceTable without blocking the UI, then publishes
        /// the result to the preview grid, PipelineTable and the target. A wait dialog holding the
        /// token source stays open while the worker runs, so the run can be cancelled from it.
        /// </summary>
        private void _pipeline_OnApplyChanges(object control)
        {
            int newCount = 0;
            FormPleaseWait formWait = null;
           
            try
            {
                // SourceTable is only set by PreviewOutput, so a peek or sample preview must come
                // first.
                if (SourceTable == null)
                {
                    MessageBox.Show(this, "Please Peek from the source system before performing this operation.", "Warning");
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                dataGridViewTxPreview.DataSource = null;
                dataGridViewTxPreview.Refresh();
                toolStripStatusLabelStatus.Text = "Refreshing...";
                statusStrip1.Refresh();
                // Connections are resolved on the UI thread before the worker starts, and the
                // DoWork closure captures them.
                var pipelineConnections = _pipeline.BuildPipelineConnections(_syncStore);

                // Written by DoWork and read by the completion handler. It stays null when the
                // pipeline throws, and then the grid and target are left untouched.
                DataTable output = null;
                CancellationTokenSource tokenSource = new CancellationTokenSource();
                formWait = new FormPleaseWait(tokenSource, 2);
                formWait.Show(this);
                // Centres the wait dialog over this form after it is shown, so its real size is
                // known.
                formWait.Left = Left + (Width / 2) - (formWait.Width / 2);
                formWait.Top = Top + (Height / 2) - (formWait.Height / 2);
                var worker = new BackgroundWorker();
                worker.ProgressChanged += (object sender, ProgressChangedEventArgs e) =>
                {
                };
                // The worker is created on the UI thread, so this handler runs there and can touch
                // controls directly.
                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    // Blocks the UI thread for one second before the wait dialog closes.
                    System.Threading.Tasks.Task.Delay(1000).Wait();
                    formWait.Close();
                    if (output != null)
                    {
                        // PipelineTable and the target's table are separate copies, so changes to
                        // one do not reach the other or the returned output.
                        PipelineTable = output.Copy();
                        _target.SourceTable = PipelineTable.Copy();
                        // The target schema comes from a Clone, which has the pipeline output's
                        // columns but no rows.
                        _target.SchemaTable = SourceColumn.Build(PipelineTable.Clone());
                        newCount = output.Rows.Count;
                        dataGridViewTxPreview.DataSource = output.ToSafeTableForDisplay();
                        dataGridViewTxPreview.Refresh();
                        dataGridViewTxPreview.Visible = true;
                    }
                    Cursor.Current = Cursors.Default;
                    toolStripStatusLabelStatus.Text = "Ready";
                    // The filtered count stays 0 when the run failed, because newCount is only set
                    // when output exists.
                    if (SourceTable != null)
                    {
                        toolStripStatusLabelTotalCount.Text = String.Format("Total Count: {0}", SourceTable.Rows.Count);
                        toolStripStatusLabelFilteredCount.Text = String.Format("Filtered Count: {0}", newCount);
                    }
                };

                worker.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    // Input is limited to the max-rows setting. With the box disabled or set to 0,
                    // or a limit at or above the row count, the whole SourceTable is used as is.
                    // Otherwise the first n rows are copied into an empty clone. For example, n =
                    // 50 over 200 rows copies rows 0–49, while n = 300 over 200 rows uses all 200
                    // rows.
                    DataTable input = SourceTable.Clone();
                    int n = numMaxRows.Enabled ? Convert.ToInt32(numMaxRows.Value) : 0;
                    if ((n == 0) || !(n < SourceTable.Rows.Count))
                    {
                        input = SourceTable;
                    }
                    else
                    {

                        for (int i = 0; i < n; i++)
                            input.Rows.Add(SourceTable.Rows[i].ItemArray);
                    }

                    try
                    {
                        output = _pipeline.ProcessPipeline(input, pipelineConnections, tokenSource.Token);
                    }
                    catch (Exception ex)
                    {
                        // An error caused by cancelling from the wait dialog is not reported. Any
                        // other error is marshalled to the UI thread, because MessageBox needs the
                        // form's thread.
                        if (!tokenSource.IsCancellationRequested)
                        Invoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(this, ex.Message, "Error");
                        }));
                    }

                };
                worker.WorkerReportsProgress = true;
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
                if (formWait != null && formWait.Visible)
                {
                    formWait.Close();
                }
            }


        }

        /// <summary>
        /// Synchronous form of the apply handler. It trims the input the same way, but runs the
        /// pipeline on the UI thread and only refreshes the preview grid. It sets neither
        /// PipelineTable nor the target tables.
        /// </summary>
        void _pipeline_OnApplyChanges_OLD(object control)
        {
            int newCount = 0;
            try
            {
                if (SourceTable == null)
                {
                    MessageBox.Show(this, "Please run/preview messages before performing this operation.", "Warning");
                    return;
                }
                toolStripStatusLabelStatus.Text = "Refreshing...";
                statusStrip1.Refresh();
                var pipelineConnections = _pipeline.BuildPipelineConnections(_syncStore);

                DataTable input = SourceTable.Clone();
                int n = numMaxRows.Enabled ? Convert.ToInt32(numMaxRows.Value) : 0;
                if ((n == 0) || !(n < SourceTable.Rows.Count))
                {
                    input = SourceTable;
                }
                else
                {

                    for (int i = 0; i < n; i++)
                        input.Rows.Add(SourceTable.Rows[i].ItemArray);
                }

                // This token source is never handed to anything that could cancel it, so the run
                // always goes to completion or fails.
                var cts = new CancellationTokenSource();
                var output = _pipeline.ProcessPipeline(input, pipelineConnections, cts.Token);
                newCount = output.Rows.Count;
                dataGridViewTxPreview.DataSource = output.ToSafeTableForDisplay();
                dataGridViewTxPreview.Refresh();
                dataGridViewTxPreview.Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
            finally
            {
                toolStripStatusLabelStatus.Text = "Ready";
                if (SourceTable != null)
                {
                    toolStripStatusLabelTotalCount.Text = String.Format("Total Count: {0}", SourceTable.Rows.Count);
                    toolStripStatusLabelFilteredCount.Text = String.Format("Filtered Count: {0}", newCount);
                }
            }
        }

        /// <summary>
        /// Text form of the pipeline's components. The getter serializes them and the setter
        /// rebuilds them, both through TransformationManager, so a saved value restores the same
        /// component list.
        /// </summary>
        string PipelineDefinition
        {
            get
            {
                var pipelineComponents = _pipeline.PipelineComponents;
                string output = TransformationManager.SerializeAll(pipelineComponents);
                return output;
            }
            set
            {

                var pipelineComponents = TransformationManager.DeserializeAll(value);
                _pipeline.PipelineComponents = pipelineComponents;
            }
        }

        private void ApplyLicense()
        {
        }

        private void panelSourceMessaging_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Changes the form to match the chosen processing format. Index 2 enables the root-path
        /// panel and disables the headers/metadata extras. Index 0 limits target connections to
        /// HTTP, messaging and big-data types, turns on raw passthrough, and clears and locks the
        /// upsert columns. When editing an existing job, the upsert box stays locked whatever the
        /// format.
        /// </summary>
        private void comboBoxSourceMessagingFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                labelProcessingMessage.Text = "";
                panelTxCol2Table.Enabled = (comboBoxSourceMessagingFormat.SelectedIndex == 2);
                panelIncludeExtras.Enabled = !(comboBoxSourceMessagingFormat.SelectedIndex == 2);
                if (comboBoxSourceMessagingFormat.SelectedIndex == 0)
                {
                    _target.SetConnectionTypes(ConnectionTypeFilter.HTTP | ConnectionTypeFilter.Messaging | ConnectionTypeFilter.BigData);
                    _target.RawMessagePassthrough = true;
                }
                else
                {
                    _target.SetConnectionTypes(ConnectionTypeFilter.All);
                    _target.RawMessagePassthrough = false;

                }

                if (comboBoxSourceMessagingFormat.SelectedIndex == 0)
                {
                    textBoxUpsert.Text = "";
                    textBoxUpsert.Enabled = linkLabelPickColumns.Enabled = false;
                }
                else
                    textBoxUpsert.Enabled = linkLabelPickColumns.Enabled = !_isUpdate;

                // Help text is looked up by the selected index. An index with no entry throws, and
                // the empty catch then leaves the label blank.
                labelProcessingMessage.Text = _helpProcessingMessages[comboBoxSourceMessagingFormat.SelectedIndex];
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds the reading options from the current control values. The format's SelectedIndex
        /// is cast straight to MessageProcessingOption, so the combo items must stay in the enum's
        /// order. SelectedMessagingReader must be set before calling.
        /// </summary>
        MessagingOptions BuildMessagingOptions()
        {
            // With batching unchecked, the batch count is forced to 1 and the flush TTL to 0.
            // Header and metadata field lists are sent only when the format is not index 2 and
            // their checkbox is ticked. For example, format 1 with headers ticked sends
            // textBoxHeaders, while format 2 always sends "".
            MessagingOptions opt = new MessagingOptions
            {
                MessageProcessing = (MessageProcessingOption)comboBoxSourceMessagingFormat.SelectedIndex,
                MessagingBatchEnabled = checkBoxMessagingBatchCount.Checked,
                MessagingBatchCount = checkBoxMessagingBatchCount.Checked ? (int)numericUpDownMessagingBatchCount.Value : 1,
                MessagingFlushTTL = checkBoxMessagingBatchCount.Checked ? (int)numericUpDownMessagingFlush.Value : 0,
             
                MessagingSampleMsg = textBoxMessagingSampleMessage.Text,
                MessagingContentColumn = textBoxMessagingContentCol.Text,
                RootPath = (comboBoxSourceMessagingFormat.SelectedIndex == 2) ? textBoxTxColRootPath.Text : "",
                MessagingColumns = "",
                IncludeHeaders = checkBoxIncludeHeaders.Checked,
                IncludeMetadata = checkBoxIncludeMetadata.Checked,
                HeaderFields = !((comboBoxSourceMessagingFormat.SelectedIndex != 2) && checkBoxIncludeHeaders.Checked) ? "" : textBoxHeaders.Text,
                MetadataFields = !((comboBoxSourceMessagingFormat.SelectedIndex != 2) && checkBoxIncludeMetadata.Checked) ? "" : textBoxMetadata.Text,
                QueueNameOverride = comboBoxQueueName.Text,
                MessagingGroupName = (SelectedMessagingReader.UsesGroupId) ? textBoxMessageGroupName.Text : null,
                PartitionKeys = (SelectedMessagingReader.UsesPartitionKeys) ? textBoxPartitionKeys.Text : null

            };
            return opt;
        }


        /// <summary>
        /// Loads the preview from the live queue (peekFirst true) or from the sample message text,
        /// and makes it the new SourceTable. It also fills _columns with its schema and clears
        /// PipelineTable, so the target tab knows the pipeline must run again.
        /// </summary>
        void PreviewOutput(bool peekFirst)
        {
            try
            {
                dataGridViewPreview.DataSource = null;
                // The column list is cleared at the start, so a failed preview leaves it empty
                // even though SourceTable keeps its previous value.
                _columns = new List<DataColumn>();
                Cursor.Current = Cursors.WaitCursor;
                DataTable newSource = null;
                DataTable newConverted = null;
                MessagingOptions opt = BuildMessagingOptions();
                string sample = "";
                DataTable allMessages = new DataTable();
                if (peekFirst)
                {
                    string connectionString = _connection.ConnectionString;
                    // The stored connection string is resolved through the sync store before use,
                    // so it can hold placeholders that the store expands.
                    connectionString = _syncStore.ResolveConnectionString(connectionString);
                    var conn = MessagingConnectionManager.Get(connectionString);
                    var reader = MessagingReadOperationManager.Get(conn, opt);
                    // Peeks at most the max-rows count of messages. Each message becomes its own
                    // table, and the tables are merged into one case-insensitively, with columns
                    // missing from earlier messages added.
                    var messages = reader.Peek((int)numMaxRows.Value);
                    if ((messages == null) || (messages.Length == 0))
                        throw new Exception("No messages were available from the queue.");
                    foreach (var msg in messages)
                    {
                        DataTable dt = msg.GetDataTable(opt);
                        allMessages.Merge2(dt, MissingSchemaAction.Add, SchemaMergeMode.CaseInsensitive);
                    }
                }
                else
                {
                    sample = textBoxMessagingSampleMessage.Text;
                    // The sample text is wrapped as a UTF-8 payload with empty queue and tag
                    // fields, so it goes through the same GetDataTable parsing as a real message.
                    MessagePayload msg = new MessagePayload { Content = Encoding.UTF8.GetBytes(sample), MessageTagOrId = "", QueueName = "", SourceQueue = "" };
                    allMessages = msg.GetDataTable(opt);
                }
                // In peek mode the sample string is empty, so this error message ends with no
                // document text.
                if (allMessages.Columns.Count == 0)
                    throw new Exception("Could not parse the document: " + sample);

                // For PayloadToDataSet, the first column of the message table holds the payload.
                // The payload is expanded into rows and columns by DataColumnParser, starting from
                // the root path and limited to the max-rows count. With no message rows, newSource
                // stays null, the grid is hidden and the column list stays empty.
                if (opt.MessageProcessing == MessageProcessingOption.PayloadToDataSet)
                {
                    if (allMessages.Rows.Count > 0)
                    {
                        string srcContentCol = allMessages.Columns[0].ColumnName;
                        DataColumnParser inf = new DataColumnParser();
                        newConverted = inf.ToDataTable(allMessages, srcContentCol, opt.RootPath, (int)numMaxRows.Value, textBoxMessagingContentCol.Text, null);
                        if (newConverted.Columns.Count == 0)
                            throw new Exception("Could not parse the document: " + Environment.NewLine + Environment.NewLine + inf.LastDocument);
                        newSource = newConverted;
                    }
                }
                else /* Original format */
                {
                    newSource = allMessages;
                }



                dataGridViewPreview.DataSource = newSource;
                dataGridViewPreview.Visible = newSource != null && newSource.Columns.Count > 0;

                if ((newSource != null) || (newConverted != null))
                {
                    if (newSource != null)
                    {
                        // Columns are taken from a clone, so _columns holds DataColumn objects
                        // that belong to a separate table and not to SourceTable.
                        foreach (DataColumn col in newSource.Clone().Columns)
                            _columns.Add(col);
                    }

                }
                else
                    _columns = new List<DataColumn>();


                SourceTable = newSource;
                // Clearing PipelineTable marks any earlier pipeline result as stale for the target
                // tab.
                PipelineTable = null;
            }
            catch (Exception ex)
            {
                // The innermost exception's message is shown, so wrapped errors from the reader or
                // parser show their root cause.
                MessageBox.Show(this, ex.GetBaseException().Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void linkLabelPreview_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            PreviewOutput(false);
        }

        private void textBoxMessagingSampleMessage_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only sample text counts as empty and disables the preview link.
            linkLabelPreview.Enabled = textBoxMessagingSampleMessage.Text.Trim().Length > 0;
        }

        private void linkLabelPeek_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PreviewOutput(true);
        }

        /// <summary>
        /// Throws on the first failed check, in this order: an empty job name, then characters that
        /// Path.GetInvalidFileNameChars rejects, then a missing connection, then the sync folder
        /// settings, then a duplicate job key (checked only when creating a new job), and finally
        /// the target settings in DirectMode.
        /// </summary>
        void ValidateSettings()
        {
            if (textBoxJobKey.Text.Trim().Length == 0)
                throw new Exception("Please enter a Job Name");

            var invs = System.IO.Path.GetInvalidFileNameChars();
            foreach (var c in textBoxJobKey.Text)
                if (invs.Contains(c))
                    throw new Exception("The Job Name is using invalid characters");

            if (_connection.ConnectionString.Trim().Length == 0)
                throw new Exception("Please select a connection string");

            ucSyncFolder1.ValidateSettings(true);

            if (!_isUpdate && _syncStore.JobReaders?.FirstOrDefault(jwd => jwd.Key == Job.Key) != null)
                throw new Exception("The job name entered already exists; enter a unique name for this job");

            if (DirectMode)
            {
                _target.ValidateSettings();
            }
        }

        /// <summary>
        /// Validates and saves the job, then closes with OK. A writer is saved only in DirectMode.
        /// A validation or save error keeps the form open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ValidateSettings();


                JobCreation job = new JobCreation() { JobReader = Job };
                if (DirectMode)
                    job.JobWriter = JobWriter;
                _syncStore.SaveJob(job, _isUpdate);
                // For an inactive job the user may start the consumer now. A failure to activate
                // is ignored, and the form still closes with OK because the job is already saved.
                if (Job.Active == false)
                {
                    if (MessageBox.Show(this, "The job was successfully saved. Would you like to start the consumer now?", "Start Consumer?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        try
                        {
                            _syncStore.SetActive(Job.Guid, true);
                        }
                        catch { }
                    }

                }


                DialogResult = DialogResult.OK;
                Close();


            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void checkBoxMessagingBatchCount_CheckedChanged(object sender, EventArgs e)
        {
            // The batch count box and the auto-flush panel are enabled only while batching is on,
            // matching BuildMessagingOptions, which ignores both values otherwise.
            panelAutoFlush.Enabled = numericUpDownMessagingBatchCount.Enabled = checkBoxMessagingBatchCount.Checked;
        }


        /// <summary>
        /// Copies the upsert column list to the target on every edit. The null check skips the copy
        /// while _target is not set.
        /// </summary>
        private void textBoxUpsert_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_target != null)
                    _target.UpsertColumns = textBoxUpsert.Text;

            }
            catch { }
        }



        private void linkLabelPickColumns_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PickColumns(textBoxUpsert);
        }
        /// <summary>
        /// Shows a column picker preloaded from the comma-separated text in textBox, and writes the
        /// chosen columns back joined by commas. It uses columnsToDisplay when given, and the
        /// previewed _columns otherwise. It returns the picker's result, or Cancel when there is no
        /// connection, no columns or an error.
        /// </summary>
        DialogResult PickColumns(TextBox textBox, string labelDescription = null, List<DataColumn> columnsToDisplay = null)
        {
            try
            {
                if (_connection.ConnectionString.Trim().Length == 0)
                    throw new Exception("Please select a connection before continuing");

                // Without an explicit list, the previewed columns are needed, and these only exist
                // after a peek or preview.
                if (_columns.Count == 0 && columnsToDisplay == null)
                {
                    throw new Exception("Please perform a Peek operation to inspect the content of a message before continuing");

                }

                if ((columnsToDisplay ?? _columns).Count > 0)
                {
                    FormPickColumns formPickCol = new FormPickColumns((columnsToDisplay ?? _columns));
                    formPickCol.SelectedColumns = textBox.Text.Split(',');
                    if (!String.IsNullOrEmpty(labelDescription))
                        formPickCol.labelInfo.Text = labelDescription;
                    if (formPickCol.ShowDialog(this) == DialogResult.OK)
                    {
                        textBox.Text = String.Join(",", formPickCol.SelectedColumns);
                    }
                    return formPickCol.DialogResult;

                }
                else
                    return DialogResult.Cancel;

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
                return DialogResult.Cancel;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// Opens a checklist of the selected reader's metadata fields, placed at the link label's
        /// position on screen and pre-checked from the current comma list. The text box is updated
        /// only when the user confirms with OK.
        /// </summary>
        private void linkLabelPickMetadata_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SelectedMessagingReader == null) return;
                FormItems frmChecked = new FormItems();
                frmChecked.SetList(SelectedMessagingReader.MetadataList);
                frmChecked.SetChecked(textBoxMetadata.Text.Split(','));
                frmChecked.Location = this.PointToScreen(linkLabelPickMetadata.Location);
                frmChecked.SetTitle("Pick Metadata Fields");
                frmChecked.ShowDialog(this);
                if (frmChecked.DialogResult == DialogResult.OK)
                {
                    textBoxMetadata.Text = String.Join(",", frmChecked.GetChecked());
                }
            }
            catch
            {

            }
        }

        private void checkBoxIncludeMetadata_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Metadata editing is enabled only when the box is ticked and the selected reader
                // offers at least one metadata field.
                textBoxMetadata.Enabled = linkLabelPickMetadata.Enabled = checkBoxIncludeMetadata.Checked && SelectedMessagingReader != null && SelectedMessagingReader.MetadataList != null && SelectedMessagingReader.MetadataList.Length > 0;

            }
            catch
            {
            }
        }

        private void checkBoxIncludeHeaders_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                textBoxHeaders.Enabled = checkBoxIncludeHeaders.Checked;
            }
            catch
            {
            }
        }



        /// <summary>
        /// Asks the store to deactivate the consumer, then polls its state every two seconds on the
        /// UI thread. It stops polling once the job reports inactive, or after 21 polls (about 42
        /// seconds), then copies the final state into Job and the form fields.
        /// </summary>
        private void buttonDisableJob_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(this, "Stop this Consumer?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    int max = 0;
                    Cursor.Current = Cursors.WaitCursor;
                    _syncStore.SetActive(Job.Guid, false);
                    JobInfoPackage ret = null;
                    while (true)
                    {
                        System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2)).Wait();
                        ret = _syncStore.GetJobInfo(Job.Guid);
                        if (ret.Active == false)
                            break; /* job is now disabled. */
                        if (++max > 20)
                            break; /* job was not stopped after 20 tries */
                    }
                    Job.Active = ret.Active;
                    if (ret.Active)
                    {
                        MessageBox.Show(this, "Failed to stop the messaging consumer. Please try again later.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    SetFieldsIfRunning(ret.Active);
                }
            }
            catch
            {

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads queue or subscription names from the selected connection the first time the list
        /// opens. Once it has any items, the list is not reloaded, even if the connection changes.
        /// </summary>
        private void comboBoxQueueName_DropDown(object sender, EventArgs e)
        {
            try
            {
                if (SelectedMessagingConnection != null)
                {
                    if (comboBoxQueueName.Items.Count > 0) return;
                    comboBoxQueueName.Fill(SelectedMessagingConnection, Management.Extensions.PubSubEnum.SubcriptionOperation);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the tab at index 4 opens, the target gets fresh data. The upsert columns are pushed
        /// first and both target tables are cleared, so with no preview the target is left with no
        /// schema.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabControl1.SelectedIndex == 4)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    _target.UpsertColumns = textBoxUpsert.Text;
                    _target.SchemaTable = null;
                    _target.SourceTable = null;

                    if (SourceTable == null) return;

                    if (_pipeline.PipelineComponents.Count > 0)
                    {
                        // If the pipeline was edited or never run, and the user agrees, it runs
                        // again. That run is asynchronous, so the target tables are filled later
                        // by its completion handler and not here.
                        if ((_pipeline.IsDirty || (PipelineTable == null)) && MessageBox.Show(this, "The Data Pipeline has been modified or needs to be executed to refresh the Schema definition. Would you like to run the Data Pipeline now?", "Run Data Pipeline", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            _pipeline_OnApplyChanges(null);
                        }
                        else
                        {
                            // Otherwise the last pipeline output is used, or the raw source when
                            // the pipeline has not produced one. This can be out of date when the
                            // user declines a rerun of an edited pipeline.
                            _target.SourceTable = (PipelineTable ?? SourceTable).Copy();
                            _target.SchemaTable = SourceColumn.Build((PipelineTable ?? SourceTable).Clone());
                        }
                    }
                    else
                    {
                        // Without pipeline components the target shares the SourceTable instance
                        // itself, unlike the copies used in the branch above.
                        _target.SourceTable = SourceTable;
                        _target.SchemaTable = SourceColumn.Build(_target.SourceTable.Clone());

                    }
                    Cursor.Current = Cursors.Default;
                }
            }
            catch
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Puts the same JobCreation that OK would save on the clipboard as JSON. A validation
        /// failure can be overridden by answering Yes, in which case the JSON is built from
        /// settings that are still invalid.
        /// </summary>
        private void toolStripButtonCopyAsJson_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    ValidateSettings();
                }
                catch (Exception ex)
                {
                    if (MessageBox.Show(this, ex.Message, "Validation Error - Copy in Memory Anyway?", MessageBoxButtons.YesNo) == DialogResult.No) return;
                }

                JobCreation job = new JobCreation() { JobReader = Job};
                if (DirectMode)
                    job.JobWriter = JobWriter;

                var json = JsonConvert.SerializeObject(job);

                Clipboard.SetText(json);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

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
    }

}
