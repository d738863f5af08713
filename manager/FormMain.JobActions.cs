/*
 * Handles the main window's job actions: deleting, duplicating, copying to and pasting from the
 * clipboard, editing, running and creating jobs, and showing execution history. Most actions start
 * from SelectedJobPackage or SelectedJobPackages. They look the job up in _syncStore's JobReaders
 * and JobWriters by Guid or JobKey and open the matching reader, consumer or writer form. A found
 * reader record takes precedence over a writer record, so a reader and its writer open together in
 * the reader-side form. CopyJob and PasteJob share a JSON form of JobCreation through the
 * clipboard. Errors are either swallowed or shown as the exception message in a box.
 */
using ZALBEFEN.DataSync;
using System;
using System.Linq;
using System.Windows.Forms;

using Newtonsoft.Json;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        internal OutputMessage LastOutputMessage { get; set; }

        internal dynamic LastOutputMessageAll { get; set; }

        /// <summary>
        /// Puts the job controls into their no-selection state: clears the selected-guid label,
        /// detaches both binding sources and disables every job action control. An exception is
        /// ignored, so the controls set after the failing one keep their previous state.
        /// </summary>
        private void DisableJobToolStrip()
        {
            try
            {
                dataSyncWriterFromSelectedReaderToolStripMenuItem.Enabled = false;
                labelSelectedGuid.Text = "";
                bindingSource.DataSource = null;
                bindingSourceStats.DataSource = null;
                toolStripButtonDeleteJob.Enabled = false;
                toolStripButtonEditJob.Enabled = false;
                toolStripButtonStop.Enabled = false;
                toolStripButtonHistory.Enabled = false;
                toolStripButtonEnable.Enabled = false;
                toolStripButtonDisable.Enabled = false;
                toolStripDropDownButtonRun.Enabled = false;
                buttonEditPointers.Enabled = false;
                toolStripButtonDuplicate.Enabled = false;
                toolStripButtonMonitor.Enabled = false;
            }
            catch { }
        }

        /// <summary>
        /// Asks for one confirmation for the whole selection. The prompt names the job's JobKey
        /// when one item is selected and speaks of all selected jobs otherwise.
        /// </summary>
        private void DeleteJob()
        {
            try
            {
                if (listViewJobs.SelectedItems.Count > 0)
                {
                    string mess = "You about to delete job '" + this.SelectedJobPackage.JobKey + "'. Proceed?";
                    if (listViewJobs.SelectedItems.Count > 1) mess = "You are about to delete all selected jobs. Proceed?";
                    if (MessageBox.Show(this, mess, "Confirm", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Each selected package is deleted by its Guid. Clearing the binding
                        // sources stops the detail grids from still showing a deleted job.
                        foreach (var item in SelectedJobPackages)
                        {
                            _syncStore.DeleteJob(item.Guid);
                            bindingSource.DataSource = null;
                            bindingSourceStats.DataSource = null;
                        }
                        // The list is refreshed once, after every deletion has been made.
                        RefreshJobsSafe(2500);
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// These three properties read one flag of SelectedJobPackage. They return false when the
        /// read throws, for example when the package is null.
        /// </summary>
        private bool IsSelectedConsumerJob
        {
            get
            {
                bool _job = false;
                try
                {
                    _job = this.SelectedJobPackage.IsQueueingSource;
                }
                catch { }
                return _job;
            }
        }

        private bool IsSelectedDirectJob
        {
            get
            {
                bool _job = false;
                try
                {
                    _job = this.SelectedJobPackage.IsDirectMode;
                }
                catch { }
                return _job;
            }
        }

        private bool IsSelectedWriterJob
        {
            get
            {
                bool _job = false;
                try
                {
                    _job = this.SelectedJobPackage.JobType == JobType.JobWriter;
                }
                catch { }
                return _job;
            }
        }

        private void ShowHistory()
        {
            try
            {
                if (SelectedJobCount == 1)
                {
                    var package = this.SelectedJobPackage;
                    string type = "";
                    // Any job type other than JobReader is labelled "writer".
                    type = package.JobType == JobType.JobReader ? "reader" : "writer";
                    FormExecHistory f = null;
                    // && binds tighter than ||, so this reads as (direct and not consumer) or
                    // writer or CDC source. A direct consumer reader that is not a CDC source
                    // therefore gets false, and any writer gets true.
                    bool showCount = (IsSelectedDirectJob && !IsSelectedConsumerJob || IsSelectedWriterJob) || this.SelectedJobPackage.IsCDCSource;
                    // Direct-mode jobs pass their Guid twice to the overload that takes two ids.
                    // Other jobs use the single-id overload.
                    if (package.IsDirectMode)
                        f = new FormExecHistory(package.Guid, package.Guid, type, _syncStore, showCount);
                    else
                        f = new FormExecHistory(package.Guid, type, _syncStore, showCount);
                    f.Show();
                }
            }
            catch { }
        }

        /// <summary>
        /// Picks and opens forms the same way EditJob does, but passes true as the last constructor
        /// argument where EditJob passes false.
        /// </summary>
        private void DuplicateJob()
        {
            try
            {
                var jobKey = this.SelectedJobPackage;
                if (jobKey != null)
                {
                    // Reader and writer are matched independently, on Guid or JobKey. The first
                    // record sharing either value is used.
                    var r = _syncStore.JobReaders.FirstOrDefault(j => j.Guid == jobKey.Guid || j.JobKey == jobKey.JobKey);
                    var w = _syncStore.JobWriters.FirstOrDefault(j => j.Guid == jobKey.Guid || j.JobKey == jobKey.JobKey);
                    if (r != null)
                    {
                        // dynamic lets one variable hold either form type and still call Visible
                        // and Show.
                        dynamic f = null;
                        bool isQueueing = this.SelectedJobPackage.IsQueueingSource;
                        if (isQueueing)
                            f = new FormSyncConsumer(_syncStore, r, w, true);
                        else
                            f = new FormSyncReader(_syncStore, r, w, true);
                        if (!f.Visible)
                            f.Show();

                    }
                    else if (w != null)
                    {
                        var f = new FormSyncWriter(_syncStore, w, true);
                        if (!f.Visible)
                            f.Show();

                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Any failure is ignored without a message, such as clipboard text that isn't a
        /// JobCreation JSON or that yields no object.
        /// </summary>
        private void PasteJob()
        {
            try
            {
                string json = Clipboard.GetText();
                var data = JsonConvert.DeserializeObject<JobCreation>(json);

                if (data.JobReader != null)
                {

                    dynamic f = null;
                    dynamic a = null;
                    // JsonData may hold the JSON as a string or as an already parsed object. A
                    // string is parsed before MessagingOptions is read.
                    if (data.JobReader.JsonData is string)
                    {

                        a = JsonConvert.DeserializeObject<dynamic>(data.JobReader.JsonData).MessagingOptions;
                    }
                    else
                    {
                        a = data.JobReader.JsonData.MessagingOptions;
                    }
                    // Pasted data has no selected package to ask. Queueing is therefore decided by
                    // whether the reader's options contain MessagingOptions.
                    bool isQueueing = a != null;
                    if (isQueueing)
                        f = new FormSyncConsumer(_syncStore, data.JobReader, data.JobWriter, true);
                    else
                        f = new FormSyncReader(_syncStore, data.JobReader, data.JobWriter, true);

                    if (!f.Visible)
                        f.Show();
                }
                else if (data.JobWriter != null)
                {
                    var f = new FormSyncWriter(_syncStore, data.JobWriter, true);
                    if (!f.Visible)
                        f.Show();

                }
            }
            catch { }
        }

        /// <summary>
        /// Serializes the selected job's records into a JobCreation for PasteJob to read back. The
        /// payload is a reader with its writer if one exists, or a writer alone.
        /// </summary>
        private void CopyJob()
        {
            try
            {
                var jobinfo = this.SelectedJobPackage;
                if (jobinfo != null)
                {
                    var r = _syncStore.JobReaders.FirstOrDefault(j => j.Guid == jobinfo.Guid || j.JobKey == jobinfo.JobKey);
                    var w = _syncStore.JobWriters.FirstOrDefault(j => j.Guid == jobinfo.Guid || j.JobKey == jobinfo.JobKey);
                    // If neither record is found, an empty JobCreation is still serialized and put
                    // on the clipboard.
                    var d = new JobCreation();
                    if (r != null)
                    {
                        d.JobReader = r;
                        if (w != null)
                            d.JobWriter = w;
                    }
                    else if (w != null)
                    {
                        d.JobWriter = w;
                    }
                    string js = JsonConvert.SerializeObject(d);
                    Clipboard.SetText(js);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Opens the matching form for the selected job, with false as the last constructor
        /// argument.
        /// </summary>
        private void EditJob()
        {
            try
            {
                var jobinfo = this.SelectedJobPackage;
                if (jobinfo != null)
                {
                    var r = _syncStore.JobReaders.FirstOrDefault(j => j.Guid == jobinfo.Guid || j.JobKey == jobinfo.JobKey);
                    var w = _syncStore.JobWriters.FirstOrDefault(j => j.Guid == jobinfo.Guid || j.JobKey == jobinfo.JobKey);
                    if (r != null)
                    {
                        dynamic f = null;
                        bool isQueueing = this.SelectedJobPackage.IsQueueingSource;
                        if (isQueueing)
                            f = new FormSyncConsumer(_syncStore, r, w, false);
                        else
                            f = new FormSyncReader(_syncStore, r, w, false);
                        if (!f.Visible)
                            f.Show();

                    }
                    else if (w != null)
                    {
                        var f = new FormSyncWriter(_syncStore, w, false);
                        if (!f.Visible)
                            f.Show();

                    }
                    else
                    {
                        // When neither a reader nor a writer matches, a blank consumer form is
                        // opened instead.
                        var f = new FormSyncConsumer(_syncStore);
                        if (!f.Visible)
                            f.Show();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void RunJob(bool initialize, bool replay = false)
        {

            try
            {
                // Initialization needs exactly one selected job, while a plain run accepts one or
                // more. For example, with three jobs selected and initialize true, nothing
                // happens.
                if (SelectedJobCount == 1 || (!initialize && SelectedJobCount >= 1))
                {
                    foreach (var jobinfo in SelectedJobPackages)
                    {
                        // Writer jobs and replay requests share this branch. With initialize, they
                        // open the replay dialog modally. Otherwise they start immediately without
                        // an initialization flag.
                        if (jobinfo.JobType == JobType.JobWriter || replay)
                        {
                            if (initialize)
                            {
                                // FormReplay receives the job info fetched from the store by Guid,
                                // not the list package.
                                var j = _syncStore.GetJobInfo(jobinfo.Guid);
                                var frmReplay = new FormReplay(j, _syncStore);
                                frmReplay.ShowDialog(this);
                            }
                            else
                            {
                                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                _syncStore.StartJobNow(jobinfo.Guid);

                            }
                        }
                        else
                        {
                            if (initialize)
                            {
                                // Answering No returns from the whole method. The finally block
                                // still restores the cursor.
                                if (MessageBox.Show(this, "You are about to create a full initialization of the source data. Proceed?", "Confirm", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                                    return;
                            }
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                           
                            // Reader jobs pass initialize through, so the store decides whether to
                            // run a full initialization.
                            _syncStore.StartJobNow(jobinfo.Guid, initialize);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                // The cursor is reset on every exit path, including swallowed exceptions and the
                // early return.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Does nothing unless an agent is selected. The selected agent is not passed to either
        /// form.
        /// </summary>
        private void NewMessageConsumer(bool passthrough = false)
        {
            try
            {
                var _agent = this.SelectedAgent;

                if (_agent != null)
                {
                    dynamic f = null;
                    if (passthrough)
                        f = new UI.Job.FormQuickSyncConsumer(_syncStore);
                    else
                        f = new FormSyncConsumer(_syncStore);
                    f.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }


        /// <summary>
        /// The default filter combines the DB, Drive and BigData flags.
        /// </summary>
        private void NewReader(bool directMode = false, ConnectionTypeFilter connectionType = ConnectionTypeFilter.DB | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData)
        {
            try
            {
                var _agent = this.SelectedAgent;

                if (_agent != null)
                {
                    Form f = null;
                    // Only a value exactly equal to HTTP opens the HTTP reader form. Any other
                    // value, including a combination that contains HTTP, opens FormSyncReader with
                    // that filter.
                    switch (connectionType)
                    {
                        default:
                            f = new FormSyncReader(_syncStore, connectionType);
                            break;
                        case ConnectionTypeFilter.HTTP:
                            f = new UI.Job.FormNewHTTPReader(this._syncStore);
                            break;
                    }
                    f.Show();
                    // Brings the new form in front of the main window after showing it.
                    f.BringToFront();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
    }
}
