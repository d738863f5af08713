namespace TelroVan
{
    partial class FormExecHistory
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormExecHistory));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.listViewHistory = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripTextBoxMaxCount = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBoxFilter = new System.Windows.Forms.ToolStripComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageOverview = new System.Windows.Forms.TabPage();
            this.panelGraphs = new System.Windows.Forms.Panel();
            this.chartLineLastNDays = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartCounts = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxShowErrors = new System.Windows.Forms.CheckBox();
            this.checkBoxShowRead = new System.Windows.Forms.CheckBox();
            this.checkBoxShowDeleted = new System.Windows.Forms.CheckBox();
            this.checkBoxShowProcessed = new System.Windows.Forms.CheckBox();
            this.checkBoxShowAvailable = new System.Windows.Forms.CheckBox();
            this.comboBoxGraphLastNDays = new System.Windows.Forms.ComboBox();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.panelAuditLog = new System.Windows.Forms.Panel();
            this.listViewAuditLog = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.labelNoAuditLog = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageOverview.SuspendLayout();
            this.panelGraphs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartLineLastNDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartCounts)).BeginInit();
            this.panel2.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            this.panelAuditLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 513);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1065, 47);
            this.panelBottom.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Location = new System.Drawing.Point(980, 13);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 25;
            this.buttonOK.Text = "Close";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelInfo);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1065, 51);
            this.panelTop.TabIndex = 3;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo.Location = new System.Drawing.Point(12, 16);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(175, 18);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "Execution history for job: ";
            // 
            // listViewHistory
            // 
            this.listViewHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader7,
            this.columnHeader8});
            this.listViewHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listViewHistory.FullRowSelect = true;
            this.listViewHistory.HideSelection = false;
            this.listViewHistory.Location = new System.Drawing.Point(0, 0);
            this.listViewHistory.MultiSelect = false;
            this.listViewHistory.Name = "listViewHistory";
            this.listViewHistory.Size = new System.Drawing.Size(1065, 205);
            this.listViewHistory.SmallImageList = this.imageList;
            this.listViewHistory.TabIndex = 4;
            this.listViewHistory.UseCompatibleStateImageBehavior = false;
            this.listViewHistory.View = System.Windows.Forms.View.Details;
            this.listViewHistory.SelectedIndexChanged += new System.EventHandler(this.listViewHistory_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ExecutionId";
            this.columnHeader1.Width = 110;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Records Read";
            this.columnHeader2.Width = 105;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Records Available";
            this.columnHeader3.Width = 114;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Read Time (sec)";
            this.columnHeader4.Width = 110;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Map Reduce Time (sec)";
            this.columnHeader5.Width = 132;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Start Time";
            this.columnHeader6.Width = 136;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Package File";
            this.columnHeader7.Width = 150;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Error Message";
            this.columnHeader8.Width = 130;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "ErrorSquiggleCriticalActive_16x.png");
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxMaxCount,
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.toolStripButtonRefresh,
            this.toolStripComboBoxFilter});
            this.toolStrip1.Location = new System.Drawing.Point(0, 51);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1065, 27);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripTextBoxMaxCount
            // 
            this.toolStripTextBoxMaxCount.Name = "toolStripTextBoxMaxCount";
            this.toolStripTextBoxMaxCount.Size = new System.Drawing.Size(100, 27);
            this.toolStripTextBoxMaxCount.Text = "5000";
            this.toolStripTextBoxMaxCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBoxMaxCount_KeyPress);
            this.toolStripTextBoxMaxCount.TextChanged += new System.EventHandler(this.toolStripTextBoxMaxCount_TextChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(46, 24);
            this.toolStripLabel1.Text = "records";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Image = global::TelroVan.Properties.Resources.Refresh_16x;
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(70, 24);
            this.toolStripButtonRefresh.Text = "Refresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripComboBoxFilter
            // 
            this.toolStripComboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxFilter.Items.AddRange(new object[] {
            "Success only",
            "Relevant executions",
            "Errors only",
            "All executions"});
            this.toolStripComboBoxFilter.Name = "toolStripComboBoxFilter";
            this.toolStripComboBoxFilter.Size = new System.Drawing.Size(121, 27);
            this.toolStripComboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFilter_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 78);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listViewHistory);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1065, 435);
            this.splitContainer1.SplitterDistance = 205;
            this.splitContainer1.TabIndex = 6;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageOverview);
            this.tabControl1.Controls.Add(this.tabPageLog);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1065, 226);
            this.tabControl1.TabIndex = 8;
            // 
            // tabPageOverview
            // 
            this.tabPageOverview.Controls.Add(this.panelGraphs);
            this.tabPageOverview.Location = new System.Drawing.Point(4, 22);
            this.tabPageOverview.Name = "tabPageOverview";
            this.tabPageOverview.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOverview.Size = new System.Drawing.Size(1057, 200);
            this.tabPageOverview.TabIndex = 1;
            this.tabPageOverview.Text = "Overview";
            this.tabPageOverview.UseVisualStyleBackColor = true;
            // 
            // panelGraphs
            // 
            this.panelGraphs.Controls.Add(this.chartLineLastNDays);
            this.panelGraphs.Controls.Add(this.chartCounts);
            this.panelGraphs.Controls.Add(this.panel2);
            this.panelGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGraphs.Location = new System.Drawing.Point(3, 3);
            this.panelGraphs.Name = "panelGraphs";
            this.panelGraphs.Size = new System.Drawing.Size(1051, 194);
            this.panelGraphs.TabIndex = 7;
            // 
            // chartLineLastNDays
            // 
            chartArea1.AxisX.LabelAutoFitMaxFontSize = 8;
            chartArea1.AxisX.LabelAutoFitMinFontSize = 7;
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisY.LabelAutoFitMaxFontSize = 7;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.Name = "ChartArea1";
            this.chartLineLastNDays.ChartAreas.Add(chartArea1);
            this.chartLineLastNDays.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.chartLineLastNDays.Legends.Add(legend1);
            this.chartLineLastNDays.Location = new System.Drawing.Point(0, 0);
            this.chartLineLastNDays.Name = "chartLineLastNDays";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
            series1.Legend = "Legend1";
            series1.LegendText = "Available";
            series1.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            series1.Name = "AvailableSeries";
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            series1.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Int32;
            this.chartLineLastNDays.Series.Add(series1);
            this.chartLineLastNDays.Size = new System.Drawing.Size(662, 194);
            this.chartLineLastNDays.TabIndex = 0;
            this.chartLineLastNDays.Text = "histogram";
            title1.Name = "Title1";
            title1.Text = "Record Consumption";
            this.chartLineLastNDays.Titles.Add(title1);
            // 
            // chartCounts
            // 
            chartArea2.AxisX.LabelAutoFitMaxFontSize = 7;
            chartArea2.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chartArea2.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea2.AxisY.LabelAutoFitMaxFontSize = 7;
            chartArea2.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea2.Name = "ChartArea1";
            this.chartCounts.ChartAreas.Add(chartArea2);
            this.chartCounts.Dock = System.Windows.Forms.DockStyle.Right;
            legend2.Name = "Legend1";
            this.chartCounts.Legends.Add(legend2);
            this.chartCounts.Location = new System.Drawing.Point(662, 0);
            this.chartCounts.Name = "chartCounts";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Doughnut;
            series2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
            series2.IsValueShownAsLabel = true;
            series2.Legend = "Legend1";
            series2.LegendText = "Available";
            series2.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            series2.Name = "AvailableSeries";
            series2.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.String;
            series2.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Int64;
            this.chartCounts.Series.Add(series2);
            this.chartCounts.Size = new System.Drawing.Size(251, 194);
            this.chartCounts.TabIndex = 2;
            this.chartCounts.Text = "histogram";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkBoxShowErrors);
            this.panel2.Controls.Add(this.checkBoxShowRead);
            this.panel2.Controls.Add(this.checkBoxShowDeleted);
            this.panel2.Controls.Add(this.checkBoxShowProcessed);
            this.panel2.Controls.Add(this.checkBoxShowAvailable);
            this.panel2.Controls.Add(this.comboBoxGraphLastNDays);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(913, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(138, 194);
            this.panel2.TabIndex = 1;
            // 
            // checkBoxShowErrors
            // 
            this.checkBoxShowErrors.AutoSize = true;
            this.checkBoxShowErrors.Checked = true;
            this.checkBoxShowErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowErrors.Location = new System.Drawing.Point(7, 104);
            this.checkBoxShowErrors.Name = "checkBoxShowErrors";
            this.checkBoxShowErrors.Size = new System.Drawing.Size(53, 17);
            this.checkBoxShowErrors.TabIndex = 5;
            this.checkBoxShowErrors.Text = "Errors";
            this.toolTip1.SetToolTip(this.checkBoxShowErrors, "Show errors");
            this.checkBoxShowErrors.UseVisualStyleBackColor = true;
            this.checkBoxShowErrors.CheckedChanged += new System.EventHandler(this.checkBoxShowErrors_CheckedChanged);
            // 
            // checkBoxShowRead
            // 
            this.checkBoxShowRead.AutoSize = true;
            this.checkBoxShowRead.Checked = true;
            this.checkBoxShowRead.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowRead.Location = new System.Drawing.Point(7, 29);
            this.checkBoxShowRead.Name = "checkBoxShowRead";
            this.checkBoxShowRead.Size = new System.Drawing.Size(95, 17);
            this.checkBoxShowRead.TabIndex = 4;
            this.checkBoxShowRead.Text = "Records Read";
            this.toolTip1.SetToolTip(this.checkBoxShowRead, "Total number of records read from the source system");
            this.checkBoxShowRead.UseVisualStyleBackColor = true;
            this.checkBoxShowRead.CheckedChanged += new System.EventHandler(this.checkBoxShowRead_CheckedChanged);
            // 
            // checkBoxShowDeleted
            // 
            this.checkBoxShowDeleted.AutoSize = true;
            this.checkBoxShowDeleted.Checked = true;
            this.checkBoxShowDeleted.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowDeleted.Location = new System.Drawing.Point(7, 84);
            this.checkBoxShowDeleted.Name = "checkBoxShowDeleted";
            this.checkBoxShowDeleted.Size = new System.Drawing.Size(106, 17);
            this.checkBoxShowDeleted.TabIndex = 3;
            this.checkBoxShowDeleted.Text = "Deleted Records";
            this.toolTip1.SetToolTip(this.checkBoxShowDeleted, "Total number of records deleted in the target system");
            this.checkBoxShowDeleted.UseVisualStyleBackColor = true;
            this.checkBoxShowDeleted.CheckedChanged += new System.EventHandler(this.checkBoxShowDeleted_CheckedChanged);
            // 
            // checkBoxShowProcessed
            // 
            this.checkBoxShowProcessed.AutoSize = true;
            this.checkBoxShowProcessed.Checked = true;
            this.checkBoxShowProcessed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowProcessed.Location = new System.Drawing.Point(7, 66);
            this.checkBoxShowProcessed.Name = "checkBoxShowProcessed";
            this.checkBoxShowProcessed.Size = new System.Drawing.Size(110, 17);
            this.checkBoxShowProcessed.TabIndex = 2;
            this.checkBoxShowProcessed.Text = "Updated Records";
            this.toolTip1.SetToolTip(this.checkBoxShowProcessed, "Total number of records inserted or updated in the target system");
            this.checkBoxShowProcessed.UseVisualStyleBackColor = true;
            this.checkBoxShowProcessed.CheckedChanged += new System.EventHandler(this.checkBoxShowProcessed_CheckedChanged);
            // 
            // checkBoxShowAvailable
            // 
            this.checkBoxShowAvailable.AutoSize = true;
            this.checkBoxShowAvailable.Checked = true;
            this.checkBoxShowAvailable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowAvailable.Location = new System.Drawing.Point(7, 47);
            this.checkBoxShowAvailable.Name = "checkBoxShowAvailable";
            this.checkBoxShowAvailable.Size = new System.Drawing.Size(112, 17);
            this.checkBoxShowAvailable.TabIndex = 1;
            this.checkBoxShowAvailable.Text = "Available Records";
            this.toolTip1.SetToolTip(this.checkBoxShowAvailable, "Total number of records available for processing (upsert + delete)");
            this.checkBoxShowAvailable.UseVisualStyleBackColor = true;
            this.checkBoxShowAvailable.CheckedChanged += new System.EventHandler(this.checkBoxShowAvailable_CheckedChanged);
            // 
            // comboBoxGraphLastNDays
            // 
            this.comboBoxGraphLastNDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGraphLastNDays.FormattingEnabled = true;
            this.comboBoxGraphLastNDays.Items.AddRange(new object[] {
            "Last hour",
            "Last 24 hours",
            "Last 7 days",
            "Last 30 days",
            "Last 90 days"});
            this.comboBoxGraphLastNDays.Location = new System.Drawing.Point(7, 4);
            this.comboBoxGraphLastNDays.Name = "comboBoxGraphLastNDays";
            this.comboBoxGraphLastNDays.Size = new System.Drawing.Size(121, 21);
            this.comboBoxGraphLastNDays.TabIndex = 0;
            this.comboBoxGraphLastNDays.SelectedIndexChanged += new System.EventHandler(this.comboBoxGraphLastNDays_SelectedIndexChanged);
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.panelAuditLog);
            this.tabPageLog.Location = new System.Drawing.Point(4, 22);
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLog.Size = new System.Drawing.Size(1057, 200);
            this.tabPageLog.TabIndex = 0;
            this.tabPageLog.Text = "Detailed Log";
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // panelAuditLog
            // 
            this.panelAuditLog.Controls.Add(this.listViewAuditLog);
            this.panelAuditLog.Controls.Add(this.labelNoAuditLog);
            this.panelAuditLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAuditLog.Location = new System.Drawing.Point(3, 3);
            this.panelAuditLog.Name = "panelAuditLog";
            this.panelAuditLog.Size = new System.Drawing.Size(1051, 194);
            this.panelAuditLog.TabIndex = 7;
            this.panelAuditLog.Visible = false;
            // 
            // listViewAuditLog
            // 
            this.listViewAuditLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader13,
            this.columnHeader15});
            this.listViewAuditLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewAuditLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listViewAuditLog.FullRowSelect = true;
            this.listViewAuditLog.HideSelection = false;
            this.listViewAuditLog.Location = new System.Drawing.Point(0, 0);
            this.listViewAuditLog.MultiSelect = false;
            this.listViewAuditLog.Name = "listViewAuditLog";
            this.listViewAuditLog.Size = new System.Drawing.Size(1051, 194);
            this.listViewAuditLog.SmallImageList = this.imageList;
            this.listViewAuditLog.TabIndex = 5;
            this.listViewAuditLog.UseCompatibleStateImageBehavior = false;
            this.listViewAuditLog.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Date/Time";
            this.columnHeader14.Width = 150;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Log";
            this.columnHeader13.Width = 500;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Level";
            this.columnHeader15.Width = 90;
            // 
            // labelNoAuditLog
            // 
            this.labelNoAuditLog.AutoSize = true;
            this.labelNoAuditLog.Location = new System.Drawing.Point(15, 13);
            this.labelNoAuditLog.Name = "labelNoAuditLog";
            this.labelNoAuditLog.Size = new System.Drawing.Size(281, 13);
            this.labelNoAuditLog.TabIndex = 6;
            this.labelNoAuditLog.Text = "Detailed Execution Log was not enabled for this execution";
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Stop Time";
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Runtime (sec)";
            // 
            // FormExecHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(1065, 560);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "FormExecHistory";
            this.ShowIcon = false;
            this.Text = "Execution History";
            this.Load += new System.EventHandler(this.FormExecHistory_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageOverview.ResumeLayout(false);
            this.panelGraphs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartLineLastNDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartCounts)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabPageLog.ResumeLayout(false);
            this.panelAuditLog.ResumeLayout(false);
            this.panelAuditLog.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ListView listViewHistory;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxMaxCount;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFilter;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView listViewAuditLog;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.Label labelNoAuditLog;
        private System.Windows.Forms.Panel panelAuditLog;
        private System.Windows.Forms.Panel panelGraphs;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartLineLastNDays;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox comboBoxGraphLastNDays;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageLog;
        private System.Windows.Forms.TabPage tabPageOverview;
        private System.Windows.Forms.CheckBox checkBoxShowDeleted;
        private System.Windows.Forms.CheckBox checkBoxShowProcessed;
        private System.Windows.Forms.CheckBox checkBoxShowAvailable;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartCounts;
        private System.Windows.Forms.CheckBox checkBoxShowRead;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBoxShowErrors;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
    }
}
