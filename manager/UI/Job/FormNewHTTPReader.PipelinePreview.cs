/*
 * Runs the form's transformation pipeline over the loaded source table on a background worker and
 * shows the result in the preview grid. A please-wait form is shown, the pipeline connections are
 * built on the UI thread, and the DoWork handler then processes the rows into a captured local.
 * The completion handler runs back on the UI thread. It closes the wait form, copies the output
 * into PipelineTable and into the target's source and schema, binds the grid and updates the
 * status-bar counts. Processing errors are shown in a message box unless cancellation was
 * requested.
 */
namespace TelroVan.UI.Job
{
    using ZALBEFEN.DataSync;
    using ZALBEFEN.DataSync.Connections;
    using ZALBEFEN.DataSync.Transformation;
    using ZALBEFEN.Utilities.Data;
    using TelroVan.UI.Job.Support;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class FormNewHTTPReader : Form
    {
        /// <summary>
        /// Matches keys after trimming and lower-casing both sides, so " Orders" and "orders" count
        /// as the same job.
        /// </summary>
        private bool IsSameJobKey(ZALBEFEN.DataSync.JobReaderDefinition p) => p.JobKey.Trim().ToLower() == this.textBoxJobKey.Text.Trim().ToLower();
        private void RunPipelinePreview()
        {
            FormPleaseWait formWait = new FormPleaseWait();
            formWait.Show((IWin32Window)this);
            // Built before the worker starts, so the background thread only reads this list.
            List<ZALBEFEN.DataSync.Connections.ConnectionItem> pipelineConnections = _pipeline.BuildPipelineConnections(_syncStore);
            // The token goes to ProcessPipeline and is checked again in the catch block to
            // suppress the error box after a cancellation.
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            // Shared by both handlers; it stays null when processing throws, which makes the
            // completion handler skip every grid and target update.
            DataTable output = null;

            BackgroundWorker bw = new BackgroundWorker();
            // Stays 0 when output is null, so the filtered count then shows 0.
            int newCount = 0;
            bw.DoWork += delegate
            {
                try
                {
                 // Clone copies only the columns, giving an empty table with the same schema.
                 DataTable tempDataTable = SourceTable.Clone();
              int count = 0;
              // A count of 0 means all rows are used. A positive count below the row total copies
              // only that many leading rows, e.g. 10 of 500.
              if  (count == 0 || count >= SourceTable.Rows.Count) tempDataTable = SourceTable;
              else {for (int t = 0; t < count; t++) tempDataTable.Rows.Add(SourceTable.Rows[t].ItemArray);}
                 output =   _pipeline.ProcessPipeline(tempDataTable,pipelineConnections, tokenSource.Token);
                }
                catch (Exception ex)
                {
                                // DoWork runs off the UI thread, so the message box is marshalled
                                // through Invoke.
                                if (tokenSource.IsCancellationRequested != true)
                    {
                        Invoke((MethodInvoker)delegate {
                        MessageBox.Show((IWin32Window) this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    });
                    }

                }
                
            };
            // Raised on the thread that called RunWorkerAsync, so controls can be touched directly
            // here.
            bw.RunWorkerCompleted += (RunWorkerCompletedEventHandler)((sender, e) =>
            {
                Task.Delay(1000).Wait();
                formWait.Close();
                if (output != null)
                {
                    // Separate copies keep PipelineTable and the target's SourceTable from sharing
                    // one DataTable instance.
                    PipelineTable = output.Copy();
                    this._target.SourceTable = PipelineTable.Copy();
                    // The schema is built from a clone, so it reflects the output's columns
                    // without its rows.
                    this._target.SchemaTable = ZALBEFEN.Utilities.Data.SourceColumn.Build(this.PipelineTable.Clone());
                    DataTable sTable = null;
                    if (sTable != null)
                    {
                        List<ZALBEFEN.Utilities.Data.SourceColumn> sc = SourceColumn.Load(sTable.Rows);
                        foreach (var c in this._target.SchemaTable)
                        {
                            // Column names are compared case-insensitively.
                            var sourceColumnMatch = sc.FirstOrDefault(p => p.ColumnName.ToLower() == c.ColumnName.ToLower());
                            if (sourceColumnMatch != null && sourceColumnMatch.DataType == c.DataType) // Match Types before Assigning sizes
                            {
                                // If any assignment throws, the rest of that column's properties
                                // are left as built and the loop moves on.
                                try
                                {
                                    c.ColumnSize = sourceColumnMatch.ColumnSize;
                                    c.DefaultValue = sourceColumnMatch.DefaultValue;
                                    c.IsUnique = sourceColumnMatch.IsUnique;
                                    c.AllowDBNull = sourceColumnMatch.AllowDBNull;
                                    c.NumericPrecision = sourceColumnMatch.NumericPrecision;
                                    c.NumericScale = sourceColumnMatch.NumericScale;
                                    c.IsLong = sourceColumnMatch.IsLong;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    newCount = output.Rows.Count;
                    // The grid gets the converted table, while PipelineTable keeps its own copy of
                    // the raw output.
                    dataGridViewTxPreview.DataSource = output.ToSafeTableForDisplay();
                    dataGridViewTxPreview.Refresh();
                    dataGridViewTxPreview.Visible = true;
                }
                this.Cursor = Cursors.Default;

                toolStripStatusLabelStatus.Text = "Ready";
                // With 500 source rows and a pipeline output of 320, this shows "Total Count: 500"
                // and "Filtered Count: 320".
                if (this.SourceTable != null)
                {
                    this.toolStripStatusLabelTotalCount.Text = string.Format("Total Count: {0}", (object)this.SourceTable.Rows.Count);

                    this.toolStripStatusLabelFilteredCount.Text = string.Format("Filtered Count: {0}",(object)newCount);
                }
            });
            bw.ProgressChanged += (ProgressChangedEventHandler)((sender, e) => { });
            bw.RunWorkerAsync();
        }
    }
}
