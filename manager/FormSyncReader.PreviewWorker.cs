/*
 * Previews a data pipeline on a background worker and applies the result to the form. OnDoWork
 * limits the form's source table to the max-row setting and runs the pipeline with the worker's
 * cancellation token. OnRunWorkerCompleted then closes the wait dialog, stores copies of the
 * output as the pipeline and target tables, fills in column details from the source system's
 * detailed schema, and shows the output in the preview grid. PreviewContext carries the wait
 * dialog, the owning form and the output row count between the two handlers, so its fields must be
 * set before the worker runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZALBEFEN;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using ZALBEFEN.Utilities.Data;
using BriteVio.Common;
using TelroVan.UI.Job.Support;

namespace TelroVan
{
    public partial class FormSyncReader : Form
    {
        /// <summary>
        /// Job keys match when they are equal after trimming and lower-casing, so " Abc" matches
        /// "abc".
        /// </summary>
        private bool MatchesJobKey(JobReaderDefinition reader)
        {
            return reader.JobKey.Trim().ToLower() == textBoxJobKey.Text.Trim().ToLower();
        }

        private sealed class PreviewContext
        {
            public FormPleaseWait formWait;
            public FormSyncReader owner;
            /// <summary>
            /// Row count of the last pipeline output, shown as the filtered count; it keeps its
            /// earlier value when a run produces no output.
            /// </summary>
            public int newCount;
        }

        private sealed class PreviewWorker
        {
            public DataTable output;
            public List<ConnectionItem> pipelineConnections;
            public CancellationTokenSource tokenSource;
            public PreviewContext context;

            internal void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                // The one-second wait blocks the UI thread before the wait dialog is closed.
                Task.Delay(1000).Wait();
                context.formWait.Close();

                FormSyncReader form = context.owner;
                if (output != null)
                {
                    // PipelineTable and the target's SourceTable get separate copies of the
                    // output, so a change to one does not reach the other; the schema is built
                    // from the column structure only.
                    form.PipelineTable = output.Copy();
                    form._target.SourceTable = form.PipelineTable.Copy();
                    form._target.SchemaTable = SourceColumn.Build(form.PipelineTable.Clone());

                    DataTable detailedSchema = form.SelectedSourceSystem.GetDetailedSchema();
                    if (detailedSchema != null)
                    {
                        List<SourceColumn> sourceColumns = SourceColumn.Load(detailedSchema.Rows);
                        foreach (SourceColumn column in form._target.SchemaTable)
                        {
                            // Columns are matched by name ignoring case, and details are copied
                            // only when the data types also agree; otherwise the values from Build
                            // stay. A failing setter ends the copying for that column, and the
                            // empty catch keeps any values already set.
                            SourceColumn match = sourceColumns.FirstOrDefault(p => p.ColumnName.ToLower() == column.ColumnName.ToLower());
                            if (match != null && match.DataType == column.DataType)
                            {
                                try
                                {
                                    column.ColumnSize = match.ColumnSize;
                                    column.DefaultValue = match.DefaultValue;
                                    column.IsUnique = match.IsUnique;
                                    column.AllowDBNull = match.AllowDBNull;
                                    column.NumericPrecision = match.NumericPrecision;
                                    column.NumericScale = match.NumericScale;
                                    column.IsLong = match.IsLong;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    context.newCount = output.Rows.Count;
                    form.dataGridViewTxPreview.DataSource = ZALBEFEN.Utilities.Data.DataTableExtensions.ToSafeTableForDisplay(output);
                    form.dataGridViewTxPreview.Refresh();
                    form.dataGridViewTxPreview.Visible = true;
                }

                Cursor.Current = Cursors.Default;
                form.toolStripStatusLabelStatus.Text = "Ready";
                // The counts are only updated when a source table exists.
                if (form.SourceTable != null)
                {
                    form.toolStripStatusLabelTotalCount.Text = string.Format("Total Count: {0}", form.SourceTable.Rows.Count);
                    form.toolStripStatusLabelFilteredCount.Text = string.Format("Filtered Count: {0}", context.newCount);
                }
            }

            internal void OnDoWork(object sender, DoWorkEventArgs e)
            {
                FormSyncReader form = context.owner;
                // Clone gives an empty table with the same columns. With MaxCount 100 and 5000
                // source rows, the first 100 rows are copied into it. With a limit of 0, a
                // disabled row box, or only 80 rows, the whole SourceTable is used without
                // copying.
                DataTable input = form.SourceTable.Clone();
                int maxRows = form.toolStripTextBoxMaxRows.Enabled ? form.MaxCount : 0;
                if (maxRows == 0 || maxRows >= form.SourceTable.Rows.Count)
                {
                    input = form.SourceTable;
                }
                else
                {
                    for (int i = 0; i < maxRows; i++)
                        input.Rows.Add(form.SourceTable.Rows[i].ItemArray);
                }

                try
                {
                    // If the pipeline throws, output is not assigned, so the completed handler
                    // skips the table and grid updates.
                    output = form._pipeline.ProcessPipeline(input, pipelineConnections, tokenSource.Token);
                }
                catch (Exception ex)
                {
                    // Errors after cancellation are not shown. Other errors are shown through
                    // Invoke because DoWork runs off the UI thread.
                    if (!tokenSource.IsCancellationRequested)
                    {
                        form.Invoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, ex.Message, "Error");
                        }));
                    }
                }
            }
        }
    }
}
