/*
 * Shows a job's execution history in a list, plots record counts over a chosen time window in a
 * line chart and a doughnut chart, and loads the detailed audit log for the selected row. A job
 * constructor records the job, listener kind and delete support, reshapes the list columns to
 * match, and sets the two combo boxes, whose change handlers run RefreshData and RefreshGraphs.
 * RefreshData fills the shared _history array from the DataSyncStore only when it is empty or a
 * reload is forced, then filters it into the list. GetGraphData buckets the same array by minute,
 * hour or day, and RefreshGraph1 and RefreshGraph2 draw those buckets for the series the
 * checkboxes select.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using ZALBEFEN.DataSync;
using System.Windows.Forms.DataVisualization.Charting;

namespace TelroVan
{
    public partial class FormExecHistory : Form
    {
        /// <summary>
        /// Cached execution rows shared by the list and both charts. It starts as an empty array so
        /// graph code can enumerate it before the first fetch, and RefreshData refetches only when
        /// it is empty or a reload is forced.
        /// </summary>
        ZALBEFEN.DataSync.SyncStatus[] _history = new ZALBEFEN.DataSync.SyncStatus[0];
        /// <summary>
        /// Set by the job constructors; the parameterless constructor leaves it null.
        /// </summary>
        ZALBEFEN.DataSync.DataSyncStore _syncStore = null;
        private string _jobKey = null;
        /// <summary>
        /// Only stored, and shown in the title, by the direct-sync constructor.
        /// </summary>
        private string _jobWriterKey = null;
        private string _listenerType = null;
        /// <summary>
        /// True only after the direct-sync constructor; RefreshData then merges writer rows, whose
        /// JobKey starts with "__", into their reader rows.
        /// </summary>
        private bool _isDirect = false;
        private bool _hasDeletes = false;
        /// <summary>
        /// Case-insensitive comparison; a null listener type makes both _isWriter and _isReader
        /// false.
        /// </summary>
        private bool _isWriter { get { return (_listenerType?.ToLower() == "writer"); } }
        private bool _isReader { get { return (_listenerType?.ToLower() == "reader"); } }

        /// <summary>
        /// Builds the controls only; no job, store or listener type is set.
        /// </summary>
        public FormExecHistory()
        {
            InitializeComponent();
        }

        public FormExecHistory(string jobKey, string listenerType,
            ZALBEFEN.DataSync.DataSyncStore syncStore, bool hasDeletes)
        {
            InitializeComponent();
            _syncStore = syncStore;
            _jobKey = jobKey;
            _listenerType = listenerType;
            _hasDeletes = hasDeletes;
            labelInfo.Text += " " + jobKey;
            // For writers and readers with deletes, columns 1 and 2 are renamed and a Deleted
            // column is inserted at 3, giving Available, Updated, Deleted, the order RefreshData
            // adds subitems in those modes.
            if (_isWriter || _hasDeletes)
            {
                listViewHistory.Columns[1].Text = "Records Available";
                listViewHistory.Columns[2].Text = "Records Updated";
                listViewHistory.Columns.Insert(3, "Records Deleted", 90);
            }
                
            // PrepareGraphOptions runs before the combos get an index. Setting SelectedIndex fires
            // their change handlers: the filter one runs RefreshData, which makes the first fetch
            // into _history, and the range one redraws the charts.
            PrepareGraphOptions();
            toolStripComboBoxFilter.SelectedIndex = 0;
            comboBoxGraphLastNDays.SelectedIndex = 0;
        }

        public FormExecHistory(string jobKey, string jobWriterKey, string listenerType,
            ZALBEFEN.DataSync.DataSyncStore syncStore, bool hasDeletes)
        {
            InitializeComponent();
            _syncStore = syncStore;
            _jobKey = jobKey;
            _jobWriterKey = jobWriterKey;
            _hasDeletes = hasDeletes;
            // Direct sync is always treated as a reader, so the reader branch of
            // PrepareGraphOptions enables the updated and deleted series.
            _listenerType = "reader";
            labelInfo.Text += " " + jobKey + " -> " + jobWriterKey;
            _isDirect = true;
            // Inserting Deleted and then Updated at index 3 gives ExecutionId, Read, Available,
            // Updated, Deleted. The read-time column therefore moves to index 5 and is relabelled,
            // since it holds the merged read and write SQL time.
            listViewHistory.Columns.Insert(3, "Records Deleted", 90);
            listViewHistory.Columns.Insert(3, "Records Updated", 90);
            listViewHistory.Columns[5].Text = "Read + Write Time (CPU sec)";
            PrepareGraphOptions();
            // Here the range combo is set first, so its RefreshGraphs call sees the still-empty
            // _history; the filter combo then triggers the fetch and a second redraw.
            comboBoxGraphLastNDays.SelectedIndex = 0;
            toolStripComboBoxFilter.SelectedIndex = 0;
        }

        /// <summary>
        /// Ticks and locks the chart series checkboxes to suit the listener kind; each change to
        /// Checked fires that box's handler, which redraws the charts.
        /// </summary>
        public void PrepareGraphOptions()
        {
            chartLineLastNDays.DataSource = null;
            // Without deletes the Deleted series is switched off and locked; the reader branch
            // below turns it back on for direct sync.
            if (!_hasDeletes)
            {
                checkBoxShowDeleted.Checked = false;
                checkBoxShowDeleted.Enabled = false;
            }
            if(_isReader)
            {
                // A plain reader without deletes has no updated or deleted counts, so both series
                // are off; direct sync or a reader with deletes turns them on.
                checkBoxShowProcessed.Checked = _isDirect || _hasDeletes;
                checkBoxShowProcessed.Enabled = _isDirect || _hasDeletes;
                checkBoxShowDeleted.Checked = _isDirect || _hasDeletes;
                checkBoxShowDeleted.Enabled = _isDirect || _hasDeletes;
            }
            else if(_isWriter)
            {
                // Writers report no read count, and GetGraphData also sets RecordsRead to 0 for
                // them.
                checkBoxShowRead.Checked = false;
                checkBoxShowRead.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the history list from _history and redraws the charts. With forceReload true,
        /// as the Refresh button passes, it refetches from the store; otherwise it only refilters
        /// the cached rows.
        /// </summary>
        private void RefreshData(bool forceReload = false)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                listViewHistory.Items.Clear();
                chartLineLastNDays.DataSource = null;

                int max = 100;
                // The text box value caps how many rows the store returns; it only matters when a
                // fetch happens below.
                int.TryParse(toolStripTextBoxMaxCount.Text, out max);

                // Combo indexes 0 to 3 map to SuccessOnly, Relevant, ErrorsOnly and All, in the
                // order of the designer items.
                HistoryRecordFilter filter = HistoryRecordFilter.SuccessOnly;
                if (toolStripComboBoxFilter.SelectedIndex == 1)
                    filter = HistoryRecordFilter.Relevant;
                else if (toolStripComboBoxFilter.SelectedIndex == 2)
                    filter = HistoryRecordFilter.ErrorsOnly;
                else if (toolStripComboBoxFilter.SelectedIndex == 3)
                    filter = HistoryRecordFilter.All;

                // fetch execution log from the database
                if ((_history == null || _history.Length == 0) || forceReload)
                {
                    // The store is always asked for all executions. The chosen filter is applied
                    // per row below, so switching filters needs no new query and the charts still
                    // see every execution.
                    _history = _syncStore.GetReaderExecutionHistory(_jobKey, _listenerType, max, HistoryRecordFilter.All);
                }

                // handle writer records for direct sync and make single record per execution
                if(_isDirect)
                {
                    // Each reader row absorbs the writer row with the same ExecutionId: SQL time
                    // is added, a failed write marks the run failed, and a non-empty write error
                    // replaces the message. For example, 2.5 s read plus 1.0 s write shows 3.5 s.
                    // Writer rows are then dropped from _history, so a later non-forced call finds
                    // none and does not add the times twice.
                    foreach (var h in _history.Where(p => !p.JobKey.StartsWith("__")))
                    {
                        var writeHistory = _history.FirstOrDefault(p => p.ExecutionId == h.ExecutionId && p.JobKey.StartsWith("__"));
                        if(writeHistory != null)
                        {
                            h.ElapsedSQLTime += writeHistory.ElapsedSQLTime;
                            h.Success = (writeHistory.Success == false) ? writeHistory.Success : h.Success;
                            if(!writeHistory.Success && !string.IsNullOrEmpty(writeHistory.ErrorMessage))
                                h.ErrorMessage = writeHistory.ErrorMessage;
                        }                        
                    }

                    // filter out writer records for direct sync
                    _history = _history.Where(p => !p.JobKey.StartsWith("__")).ToArray();
                }

                foreach (SyncStatus h in _history)
                {
                    // The item is built before the filter checks, which skip a row with continue.
                    ListViewItem lvi = new ListViewItem(h.ExecutionId);

                    // SuccessOnly keeps successful runs that had records available, Relevant drops
                    // only successful runs with none available, and ErrorsOnly keeps failures. A
                    // failed run with 0 available shows under Relevant and ErrorsOnly but not
                    // under SuccessOnly.
                    if (filter == HistoryRecordFilter.SuccessOnly && (!h.Success || h.RecordsAvailable == 0))
                        continue;
                    if (filter == HistoryRecordFilter.Relevant && (h.Success && h.RecordsAvailable == 0))
                        continue;
                    if (filter == HistoryRecordFilter.ErrorsOnly && h.Success)
                        continue;

                    // The subitems after ExecutionId must follow the column layout the constructor
                    // built; adding or removing one here shifts every later column.
                    if (_isDirect)
                    {
                        if (_isWriter)
                            continue;

                        // read job fields
                        lvi.SubItems.Add(h.RecordCount.ToString());
                        lvi.SubItems.Add(h.RecordsAvailable.ToString());
                        lvi.SubItems.Add(h.RecordsDirectWritten.ToString());
                        lvi.SubItems.Add(h.RecordsDirectDeleted.ToString());
                    }
                    else
                    {
                        if(_isWriter)
                        {
                            lvi.SubItems.Add(h.RecordsAvailable.ToString());
                            lvi.SubItems.Add(h.RecordCount.ToString());
                            lvi.SubItems.Add(h.DeleteCount.ToString());
                        }
                        else if(_hasDeletes)
                        {
                            lvi.SubItems.Add(h.RecordsAvailable.ToString());
                            // The Updated column uses the same RecordCount minus DeleteCount
                            // difference as the chart data.
                            lvi.SubItems.Add((h.RecordCount - h.DeleteCount).ToString());
                            lvi.SubItems.Add(h.DeleteCount.ToString());
                        }
                        else
                        {
                            // A plain reader keeps the default columns, Records Read then Records
                            // Available.
                            lvi.SubItems.Add(h.RecordCount.ToString());
                            lvi.SubItems.Add(h.RecordsAvailable.ToString());
                        }
                    }

                    lvi.SubItems.Add(h.ElapsedSQLTime.ToString());
                    lvi.SubItems.Add(h.ElapsedMapRecudeTime.ToString());
                    // Rows without an ExecGuid carry only CreatedOn, shown as the start time.
                    // Empty stop and runtime cells keep the later columns aligned.
                    if (string.IsNullOrEmpty(h.ExecGuid))
                    {
                        lvi.SubItems.Add(h.CreatedOn.ToString());
                        lvi.SubItems.Add("");
                        lvi.SubItems.Add("");
                    }
                    else
                    {
                        lvi.SubItems.Add(h.ExecStartTime.ToString());
                        lvi.SubItems.Add(h.ExecStopTime.ToString());
                        lvi.SubItems.Add(h.ExecRunTime.ToString());
                    }
                    lvi.SubItems.Add(h.PackageFile);
                    lvi.SubItems.Add(h.ErrorMessage);

                    // Failed executions are tinted and get image 0 of the shared imageList.
                    if (!h.Success)
                    {
                        lvi.BackColor = Color.Bisque;
                        lvi.ImageIndex = 0;
                    }

                    // The SyncStatus kept in Tag is what listViewHistory_SelectedIndexChanged
                    // reads to fetch the audit log.
                    lvi.Tag = h;
                    listViewHistory.Items.Add(lvi);
                }

                // The audit rows belong to the previous selection, which clearing the list above
                // removed.
                listViewAuditLog.Items.Clear();

                // refresh graph
                RefreshGraphs();
            }
            catch
            {
            }
            finally
            {
                // Runs even when the refresh throws, so the wait cursor does not stay.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        private void FormExecHistory_Load(object sender, EventArgs e)
        {
        }

        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Forces a refetch that uses the current maximum count.
                RefreshData(true);
            }
            catch
            {
            }
        }

        private void toolStripTextBoxMaxCount_TextChanged(object sender, EventArgs e)
        {
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void toolStripTextBoxMaxCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Acts only on Enter, and only when the text is a valid integer; other text leaves
                // the list as it is.
                if (e.KeyChar == '\r')
                {
                    int max = 100;
                    if (!int.TryParse(toolStripTextBoxMaxCount.Text, out max)) return;
                    // Not forced, so cached _history is reused when it already holds rows.
                    RefreshData(false);
                }
            }
            catch
            {
            }
        }

        private void toolStripComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rerenders the cached history with the new filter; the store is only called if
            // _history is empty.
            RefreshData(false);
        }

        /// <summary>
        /// Fills the Detailed Log tab with the audit messages of the selected execution.
        /// </summary>
        private void listViewHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                listViewAuditLog.Items.Clear();

                if (listViewHistory.SelectedItems.Count > 0)
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                    OutputMessage[] msgs = null;
                    String execGuid = ((SyncStatus)listViewHistory.SelectedItems[0].Tag).ExecGuid;

                    // Rows without an ExecGuid are looked up by their Guid and CreatedOn through
                    // the other GetAuditLog overload.
                    if (String.IsNullOrEmpty(execGuid))
                    {
                        String execGuidOld = ((SyncStatus)listViewHistory.SelectedItems[0].Tag).Guid;
                        DateTime execOn = ((SyncStatus)listViewHistory.SelectedItems[0].Tag).CreatedOn;
                        msgs = _syncStore.GetAuditLog(execGuidOld, execOn);
                    }
                    else
                    {
                        msgs = _syncStore.GetAuditLog(execGuid);
                    }

                    // The panel is shown before the check. When there are no messages, hiding the
                    // list reveals labelNoAuditLog beneath it.
                    panelAuditLog.Visible = true;

                    if (msgs == null || msgs.Length == 0)
                    {
                        listViewAuditLog.Visible = false;
                    }
                    else
                    {
                        foreach (OutputMessage m in msgs)
                        {
                            ListViewItem lvi = new ListViewItem(m.DateAdded.ToString());
                            lvi.SubItems.Add(m.Message);
                            // The level is shown by its enum name. Errors get the same tint and
                            // icon as failed executions, and warnings get light yellow.
                            lvi.SubItems.Add(Enum.GetName(typeof(MessageLevel), m.Level));

                            if (m.Level == MessageLevel.Error)
                            {
                                lvi.BackColor = Color.Bisque;
                                lvi.ImageIndex = 0;
                            }

                            else if (m.Level == MessageLevel.Warning)
                            {
                                lvi.BackColor = Color.LightYellow;
                            }

                            listViewAuditLog.Items.Add(lvi);
                        }

                        listViewAuditLog.Visible = true;
                    }
                }
                else
                {
                    // With no selection, both the audit list and the no-log label are hidden.
                    panelAuditLog.Visible = false;
                }
            }
            catch
            {
                // Any failure while loading hides the whole audit panel.
                panelAuditLog.Visible = false;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// One time bucket from GetGraphData. RefreshGraph1 binds these property names as strings,
        /// so renaming a property breaks its series.
        /// </summary>
        internal class ExecDataPoint
        {
            public long RecordsRead { get; set; }
            public long RecordsAvailable { get; set; }
            public long RecordsUpdated { get; set; }
            public long RecordsDeleted { get; set; }
            public double ElapsedMapRecudeTime { get; set; }
            public double ElapsedSQLTime { get; set; }
            /// <summary>
            /// The counts are doubles; RefreshGraph2 stores the FailureCount sum in a long column.
            /// </summary>
            public double SliceCount { get; set; }
            public double SuccessCount { get; set; }
            public double FailureCount { get; set; }
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// Recomputes the buckets from cached _history without refetching.
        /// </summary>
        private void comboBoxGraphLastNDays_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        /// <summary>
        /// Each series checkbox handler redraws both charts, so the list and the doughnut follow
        /// the same selection.
        /// </summary>
        private void checkBoxShowDeleted_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        /// <summary>
        /// Maps the range combo to a start time counted back from UtcNow and redraws both charts
        /// from one bucket list. Index -1 or any other unlisted index falls back to 90 days.
        /// </summary>
        private void RefreshGraphs()
        {
            try
            {
                DateTime dateFrom = DateTime.MinValue;
                switch (comboBoxGraphLastNDays.SelectedIndex)
                {
                    case 0:
                        dateFrom = DateTime.UtcNow.AddHours(-1);
                        break;
                    case 1:
                        dateFrom = DateTime.UtcNow.AddDays(-1);
                        break;
                    case 2:
                        dateFrom = DateTime.UtcNow.AddDays(-7);
                        break;
                    case 3:
                        dateFrom = DateTime.UtcNow.AddDays(-30);
                        break;
                    case 4:
                        dateFrom = DateTime.UtcNow.AddDays(-90);
                        break;
                    default:
                        dateFrom = DateTime.UtcNow.AddDays(-90);
                        break;
                }
                var graphData = GetGraphData(dateFrom);

                RefreshGraph1(graphData);
                RefreshGraph2(graphData);
            }
            catch { }
        }

        /** This method returns collection of execution data with values aggregated to specific time interval: 
         * Last hour => by minutes
         * Last 1 day => by hours
         * Last 7 days => by day
         * Last 30 days => by day
         * Last 90 days => by day
        */
        private List<ExecDataPoint> GetGraphData(DateTime dateFrom)
        {
            // Only rows created on or after dateFrom are bucketed. The query is lazy, so it is
            // evaluated again for each bucket.
            var data = new List<ExecDataPoint>();
            var execHistory = _history.Where(p => p.CreatedOn >= dateFrom);
            // days sets the bucket size. Index 0 gives 60 one-minute buckets and index 1 gives 24
            // hourly ones. Indexes 2 and 3 give 7 or 30 daily buckets, and anything else gives 90.
            // Index -1 is below 2 and also takes the hourly branch.
            int days = 90;
            if (comboBoxGraphLastNDays.SelectedIndex == 0)
                days = 0; // last hour
            else if (comboBoxGraphLastNDays.SelectedIndex < 2)
                days = 1;
            else if (comboBoxGraphLastNDays.SelectedIndex == 2)
                days = 7;
            else if (comboBoxGraphLastNDays.SelectedIndex == 3)
                days = 30;

            bool showByDay = days > 1; // last day shown by hour, last 7 and 30 days by day, last 90 days by day
            bool showByHour = days == 1; // last day shown by hour, last 7 and 30 days by day, last 90 days by day
            if (showByHour)
                days *= 24;

            // Example: for "Last 24 hours", days is 1 and becomes 24, giving 24 one-hour buckets
            // that start at dateFrom.
            int numberOfIterations = showByDay ? days : showByHour ? 24 : 60;
            // Auto lets the axis pick label spacing for minute, hour or day points.
            chartLineLastNDays.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            for (int i = 0; i < numberOfIterations; ++i)
            {
                // Each bucket is the half-open range from dateTimeLower up to one step later, so a
                // row exactly on a boundary counts in one bucket only.
                var dateTimeLower = showByDay ? dateFrom.AddDays(i) : showByHour ? dateFrom.AddHours(i) : dateFrom.AddMinutes(i);

                var execDataPerIntervals = showByDay ? execHistory.Where(p => p.CreatedOn >= dateTimeLower && p.CreatedOn < dateTimeLower.AddDays(1)) :
                                           showByHour ? execHistory.Where(p => p.CreatedOn >= dateTimeLower && p.CreatedOn < dateTimeLower.AddHours(1)) :
                                           execHistory.Where(p => p.CreatedOn >= dateTimeLower && p.CreatedOn < dateTimeLower.AddMinutes(1));

                // RecordsDeleted is 0 for a plain reader without deletes, and a direct sync uses
                // the direct counters. RecordsUpdated takes RecordCount for writers and
                // RecordCount minus DeleteCount for a reader with deletes (50 records with 10
                // deleted gives 40). Otherwise it takes RecordsDirectWritten.
                data.Add(new ExecDataPoint
                {
                    Date = dateTimeLower,
                    RecordsRead = _isWriter ? 0 : execDataPerIntervals.Sum(p => p.RecordCount),
                    RecordsDeleted = !_hasDeletes && !_isWriter && !_isDirect ? 0
                        : execDataPerIntervals.Sum(p => _isDirect ? p.RecordsDirectDeleted : p.DeleteCount),
                    RecordsAvailable = execDataPerIntervals.Sum(p => p.RecordsAvailable),
                    RecordsUpdated = execDataPerIntervals.Sum(p => _isWriter ? p.RecordCount : (_hasDeletes && !_isDirect ? p.RecordCount - p.DeleteCount : p.RecordsDirectWritten)),
                    ElapsedMapRecudeTime = execDataPerIntervals.Sum(p => p.ElapsedMapRecudeTime),
                    ElapsedSQLTime = execDataPerIntervals.Sum(p => p.ElapsedSQLTime),
                    SliceCount = execDataPerIntervals.Count(),
                    SuccessCount = execDataPerIntervals.Count(p => p.Success == true),
                    FailureCount = execDataPerIntervals.Count(p => p.Success != true),
                });
            }

            // Buckets are in ascending date order; RefreshGraph1 binds them in reverse.
            return data;
        }

        /// <summary>
        /// Initialize line graph data - records read/deleted/available group by day or hour or minute
        /// </summary>
        /// <param name="graphData"></param>
        private void RefreshGraph1(List<ExecDataPoint> graphData)
        {
            // Unbinds before the series are rebuilt.
            chartLineLastNDays.DataSource = null;

            // prepare metadata
            Font f = null;
            // Keeps the font family of the current first series at 6 pt before Clear removes it.
            // Only the Read and Available series get this font.
            if(chartLineLastNDays.Series.Count > 0)
            {
                f = new Font(chartLineLastNDays.Series[0].Font.FontFamily, 6f);
            }
            chartLineLastNDays.Series.Clear();
            // The flag is cleared after each added series, so only the first checked series shows
            // value labels.
            bool showValueLabels = true;

            if (checkBoxShowRead.Checked)
            {
                Series s1 = chartLineLastNDays.Series.Add("Read");
                if (f != null) s1.Font = f;
                s1.ChartType = SeriesChartType.Line;
                s1.AxisLabel = "Read";
                s1.IsValueShownAsLabel = showValueLabels;
                s1.MarkerStyle = MarkerStyle.Circle;
                s1.MarkerSize = 6;
                s1.XValueType = ChartValueType.DateTime;
                s1.YValueType = ChartValueType.Int64;
                // XValueMember and YValueMembers name ExecDataPoint properties, which DataBind
                // reads by name.
                s1.XValueMember = "Date";
                s1.YValueMembers = "RecordsRead";
                showValueLabels = false;
            }

            if (checkBoxShowAvailable.Checked)
            {
                Series s2 = chartLineLastNDays.Series.Add("Available");
                if (f != null) s2.Font = f;
                s2.ChartType = SeriesChartType.Line;
                s2.AxisLabel = "Available";
                s2.IsValueShownAsLabel = showValueLabels;
                s2.MarkerStyle = MarkerStyle.Circle;
                s2.MarkerSize = 6;
                s2.XValueType = ChartValueType.DateTime;
                s2.YValueType = ChartValueType.Int64;
                s2.XValueMember = "Date";
                s2.YValueMembers = "RecordsAvailable";
                showValueLabels = false;
            }

            if (checkBoxShowProcessed.Checked)
            {
                Series s3 = chartLineLastNDays.Series.Add("Updated");
                s3.ChartType = SeriesChartType.Line;
                s3.AxisLabel = "Upsert";
                s3.IsValueShownAsLabel = showValueLabels;
                s3.MarkerStyle = MarkerStyle.Circle;
                s3.MarkerSize = 6;
                s3.XValueType = ChartValueType.DateTime;
                s3.YValueType = ChartValueType.Int64;
                s3.XValueMember = "Date";
                s3.YValueMembers = "RecordsUpdated";
                showValueLabels = false;
            }

            if (checkBoxShowDeleted.Checked)
            {
                Series s4 = chartLineLastNDays.Series.Add("Deleted");
                s4.ChartType = SeriesChartType.Line;
                s4.AxisLabel = "Deleted";
                s4.IsValueShownAsLabel = showValueLabels;
                s4.MarkerStyle = MarkerStyle.Circle;
                s4.MarkerSize = 6;
                s4.XValueType = ChartValueType.DateTime;
                s4.YValueType = ChartValueType.Int64;
                s4.XValueMember = "Date";
                s4.YValueMembers = "RecordsDeleted";
                showValueLabels = false;
            }

            if (checkBoxShowErrors.Checked)
            {
                Series s5 = chartLineLastNDays.Series.Add("Errors");
                s5.ChartType = SeriesChartType.Line;
                s5.AxisLabel = "Errors";
                s5.IsValueShownAsLabel = showValueLabels;
                s5.MarkerStyle = MarkerStyle.Circle;
                s5.MarkerSize = 6;
                s5.XValueType = ChartValueType.DateTime;
                s5.YValueType = ChartValueType.Int64;
                s5.XValueMember = "Date";
                s5.YValueMembers = "FailureCount";
                showValueLabels = false;
            }

            // Binds the buckets newest first; unchecked metrics have no series and are not drawn.
            chartLineLastNDays.DataSource = graphData.OrderByDescending(p => p.Date);
            chartLineLastNDays.DataBind();
        }

        /// <summary>
        /// Initialize histogram data - total records readed / deleted / inserted
        /// </summary>
        /// <param name="graphData"></param>
        private void RefreshGraph2(List<ExecDataPoint> graphData)
        {
            // Builds one doughnut slice for each checked total, summed over all buckets of the
            // chosen window.
            chartCounts.DataSource = null;

            DataTable dtSource = new DataTable();
            dtSource.Columns.Add("Name");
            // The Value column is typed long, and the double FailureCount sum is stored in it too.
            dtSource.Columns.Add("Value", typeof(long));
            if (checkBoxShowRead.Checked)
                dtSource.Rows.Add("Total Read", graphData.Sum(p => p.RecordsRead));
            if (checkBoxShowAvailable.Checked)
                dtSource.Rows.Add("Total Available", graphData.Sum(p => p.RecordsAvailable));
            if (checkBoxShowProcessed.Checked)
                dtSource.Rows.Add("Total Upserted", graphData.Sum(p => p.RecordsUpdated));
            if (checkBoxShowDeleted.Checked)
                dtSource.Rows.Add("Total Deleted", graphData.Sum(p => p.RecordsDeleted));
            if (checkBoxShowErrors.Checked)
                dtSource.Rows.Add("Total Errors", graphData.Sum(p => p.FailureCount));

            // Copies the rows into parallel arrays for DataBindXY. Convert.ToInt32 throws
            // OverflowException for a total above Int32.MaxValue, and the catch in RefreshGraphs
            // absorbs it.
            string[] xValues = new string[dtSource.Rows.Count];
            int[] yValues = new int[dtSource.Rows.Count];

            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                xValues[i] = dtSource.Rows[i]["Name"].ToString();
                yValues[i] = Convert.ToInt32(dtSource.Rows[i]["Value"]);
            }

            // Bind data to chart
            chartCounts.Series[0].Points.DataBindXY(xValues, yValues);

            // Set custom properties
            int idx = 0;
            // DataBindXY adds one point per array element in order, so idx stays aligned with the
            // table rows. For example, with Read and Errors checked, the two slices get the
            // legends "Total Read" and "Total Errors".
            foreach (DataPoint point in chartCounts.Series[0].Points)
            {
                point.LegendText = dtSource.Rows[idx++]["Name"].ToString();
            }
        }

        /// <summary>
        /// Like the other checkbox handlers, this redraws both charts from cached _history.
        /// </summary>
        private void checkBoxShowAvailable_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void checkBoxShowProcessed_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void checkBoxShowRead_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void checkBoxShowErrors_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }
    }
}
