using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class FormMain
    {
        /// <summary>
        /// Builds the controls FormMain's parts declare: menus, the agents panel (left), the job
        /// toolbar, job list and output log (centre), and the properties panel (right).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listViewJobs = new ListView();
            this.panel1 = new Panel();
            this.menuStrip1 = new MenuStrip();
            this.menuStrip2 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.panelProperties = new Panel();
            this.panelPropertiesHeader = new Panel();
            this.labelPropTitle = new Label();
            this.dgvProperties = new DataGridView();
            this.PropertyName = new DataGridViewTextBoxColumn();
            this.PropertyValue = new DataGridViewTextBoxColumn();
            this.panelAgents = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, WrapContents = false };
            this.imageList = new ImageList(this.components);
            this.imageList2 = new ImageList(this.components);
            this.labelSelectedGuid = new Label();
            this.panelLastStats = new Panel();
            this.panel3 = new Panel();
            this.labelLastExecTitle = new Label();
            this.dgvLastStats = new DataGridView();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.splitContainer3 = new SplitContainer();
            this.syncAgentToolStripMenuItem = new ToolStripMenuItem();
            this.registerToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.toolStripJobs = new ToolStrip();
            this.toolStripButtonDeleteJob = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonHistory = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.registerDataZenToolStripMenuItem = new ToolStripMenuItem();
            this.panelErrorMessage = new Panel();
            this.labelErrorMessage = new Label();
            this.unregisterSelectedAgentToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButtonEditJob = new ToolStripButton();
            this.panelJobsGrid = new Panel();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.imageListReadWrite = new ImageList(this.components);
            this.columnHeader5 = new ColumnHeader();
            this.toolStripButtonDisable = new ToolStripButton();
            this.toolStripButtonEnable = new ToolStripButton();
            this.toolStripDropDownButtonRun = new ToolStripDropDownButton();
            this.runJobNowDeltaSyncToolStripMenuItem = new ToolStripMenuItem();
            this.reinitializeDataFullSyncToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripDropDownButtonNew = new ToolStripDropDownButton();
            this.dataSyncReaderToolStripMenuItem = new ToolStripMenuItem();
            this.dataSyncWriterToolStripMenuItem = new ToolStripMenuItem();
            this.configurationToolStripMenuItem = new ToolStripMenuItem();
            this.agentSettingsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.panelMessage = new Panel();
            this.linkLabelEnableProcessing = new LinkLabel();
            this.label4 = new Label();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.dataSyncWriterFromSelectedReaderToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripJob = new ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.newSyncReaderToolStripMenuItem = new ToolStripMenuItem();
            this.newSyncWriterToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem6 = new ToolStripSeparator();
            this.newSyncWriterFromSelectedReaderToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.runToolStripMenuItem = new ToolStripMenuItem();
            this.reinitializeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem7 = new ToolStripSeparator();
            this.historyToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem8 = new ToolStripSeparator();
            this.enableToolStripMenuItem = new ToolStripMenuItem();
            this.disableToolStripMenuItem = new ToolStripMenuItem();
            this.checkForUpgradesToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem9 = new ToolStripSeparator();
            this.panelManagerUpgrade = new Panel();
            this.linkLabelCheckManagerUpdates = new LinkLabel();
            this.label2 = new Label();
            this.columnHeader6 = new ColumnHeader();
            this.toolStripButtonUpgrade = new ToolStripButton();
            this.checkForDataSyncUpgradesToolStripMenuItem = new ToolStripMenuItem();
            this.directDataSyncJobToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem10 = new ToolStripSeparator();
            this.newDirectDataSyncToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem11 = new ToolStripSeparator();
            this.panelOutput = new Panel();
            this.splitContainerJobs = new SplitContainer();
            this.textBoxOutput = new RichTextBox();
            this.toolStripDebug = new ToolStrip();
            this.toolStripButtonShowHide = new ToolStripButton();
            this.columnHeader7 = new ColumnHeader();
            this.stopToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButtonStop = new ToolStripButton();
            this.toolStripButtonExportLog = new ToolStripButton();
            this.saveFileDialogExport = new SaveFileDialog();
            this.buttonEditPointers = new Button();
            this.duplicateToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButtonDuplicate = new ToolStripButton();
            this.centralConnectionStringsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem12 = new ToolStripSeparator();
            this.createAndRegisterNewAgentToolStripMenuItem = new ToolStripMenuItem();
            this.messagingConsumerToolStripMenuItem = new ToolStripMenuItem();
            this.messagingConsumerToolStripMenuItem1 = new ToolStripMenuItem();
            this.panelLicenseExpired = new Panel();
            this.labelLicenseErrorMsg = new Label();
            this.toolStripMenuItem13 = new ToolStripSeparator();
            this.refreshSpeedToolStripMenuItem = new ToolStripMenuItem();
            this.manualToolStripMenuItem = new ToolStripMenuItem();
            this.slowToolStripMenuItem = new ToolStripMenuItem();
            this.fastToolStripMenuItem = new ToolStripMenuItem();
            this.refreshNowToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripLabelRefreshStatus = new ToolStripLabel();
            this.toolStripSplitButtonSetting = new ToolStripSplitButton();
            this.summaryOutputToolStripMenuItem = new ToolStripMenuItem();
            this.debugOutputToolStripMenuItem = new ToolStripMenuItem();
            this.panelLeftPadding = new Panel();
            this.pictureBoxOpenClose = new PictureBox();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.sendTestDataToolStripMenuItem = new ToolStripMenuItem();
            this.newPassthroughConsumerToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem14 = new ToolStripSeparator();
            this.applyJobPackLicenseToolStripMenuItem = new ToolStripMenuItem();
            this.replayToolStripMenuItem = new ToolStripMenuItem();
            this.replayToolStripMenuItemReplay = new ToolStripMenuItem();
            this.newHTTPDataSourceToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem15 = new ToolStripSeparator();
            this.toolStripComboBoxFilter = new ToolStripComboBox();
            this.toolStripMenuItem16 = new ToolStripSeparator();
            this.monitorToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButtonMonitor = new ToolStripButton();
            this.tabControlJobs = new TabControl();
            this.tabPageJobsList = new TabPage();
            this.tabPage2 = new TabPage();
            this.richTextBoxFullOutput = new RichTextBox();
            this.newDatabaseReaderToolStripMenuItem = new ToolStripMenuItem();
            this.newFileReaderToolStripMenuItem = new ToolStripMenuItem();
            this.newBigDataReaderToolStripMenuItem = new ToolStripMenuItem();
            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.showAgentsPanelToolStripMenuItem = new ToolStripMenuItem();
            this.propertiesPanelToolStripMenuItem = new ToolStripMenuItem();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabelConnected = new ToolStripStatusLabel();
            this.editPointersToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem17 = new ToolStripSeparator();
            this.runningJobsOnlyToolStripMenuItem = new ToolStripMenuItem();
            this.newConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.hTTPSEndpointToolStripMenuItem = new ToolStripMenuItem();
            this.newGenericHTTPSConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem18 = new ToolStripSeparator();
            this.messagingPlatformToolStripMenuItem = new ToolStripMenuItem();
            this.newGenericMessagingConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem21 = new ToolStripSeparator();
            this.newAWSSQSConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newAzureEventHubConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newAzureServiceBusConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newGCConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newKafkaConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newMSMQConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newRabbitMQConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.databaseConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newGenericDatabaseConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem20 = new ToolStripSeparator();
            this.newEnzoServerConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newSQLServerConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newMySQLConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newOracleConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newTeradataConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newODBCConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.driveConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newGenericDriveConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem19 = new ToolStripSeparator();
            this.newAWSS3ConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newAzureStorageConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newGoogleDriveConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newLocalDriveConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newFTPConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.bigDataConnectionsToolStripMenuItem = new ToolStripMenuItem();
            this.newGenericBigDataConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem22 = new ToolStripSeparator();
            this.newAzureCosmosDBConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.newGCBigQueryConnectionToolStripMenuItem = new ToolStripMenuItem();
            this.refreshHTTPSMenuOptionsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem23 = new ToolStripSeparator();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.menuStrip2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panelProperties.SuspendLayout();
            this.panelPropertiesHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProperties)).BeginInit();
            this.panelAgents.SuspendLayout();
            this.panelLastStats.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLastStats)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStripJobs.SuspendLayout();
            this.panelErrorMessage.SuspendLayout();
            this.panelJobsGrid.SuspendLayout();
            this.panelMessage.SuspendLayout();
            this.contextMenuStripJob.SuspendLayout();
            this.panelManagerUpgrade.SuspendLayout();
            this.panelOutput.SuspendLayout();
            this.splitContainerJobs.Panel1.SuspendLayout();
            this.splitContainerJobs.Panel2.SuspendLayout();
            this.splitContainerJobs.SuspendLayout();
            this.toolStripDebug.SuspendLayout();
            this.panelLicenseExpired.SuspendLayout();
            this.panelLeftPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpenClose)).BeginInit();
            this.tabControlJobs.SuspendLayout();
            this.tabPageJobsList.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.syncAgentToolStripMenuItem, this.configurationToolStripMenuItem, this.viewToolStripMenuItem, this.helpToolStripMenuItem });
            this.menuStrip1.Name = "menuStrip1";
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            //
            // fileToolStripMenuItem
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.exitToolStripMenuItem });
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            this.syncAgentToolStripMenuItem.Name = "syncAgentToolStripMenuItem";
            this.syncAgentToolStripMenuItem.Text = "&Agent";
            //
            // syncAgentToolStripMenuItem
            //
            this.syncAgentToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.registerToolStripMenuItem, this.createAndRegisterNewAgentToolStripMenuItem, this.toolStripMenuItem2, this.unregisterSelectedAgentToolStripMenuItem, this.toolStripMenuItem12, this.newConnectionToolStripMenuItem });
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Text = "&Register Existing Agent...";
            this.registerToolStripMenuItem.Click += new EventHandler(this.registerToolStripMenuItem_Click);
            this.createAndRegisterNewAgentToolStripMenuItem.Name = "createAndRegisterNewAgentToolStripMenuItem";
            this.createAndRegisterNewAgentToolStripMenuItem.Text = "&Create and Register New Agent...";
            this.createAndRegisterNewAgentToolStripMenuItem.Click += new EventHandler(this.createAndRegisterNewAgentToolStripMenuItem_Click);
            this.unregisterSelectedAgentToolStripMenuItem.Name = "unregisterSelectedAgentToolStripMenuItem";
            this.unregisterSelectedAgentToolStripMenuItem.Text = "&Unregister Selected Agent";
            this.unregisterSelectedAgentToolStripMenuItem.Click += new EventHandler(this.unregisterSelectedAgentToolStripMenuItem_Click);
            this.newConnectionToolStripMenuItem.Name = "newConnectionToolStripMenuItem";
            this.newConnectionToolStripMenuItem.Text = "&New Connection";
            //
            // newConnectionToolStripMenuItem
            //
            this.newConnectionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.databaseConnectionToolStripMenuItem, this.driveConnectionToolStripMenuItem, this.messagingPlatformToolStripMenuItem, this.bigDataConnectionsToolStripMenuItem, this.toolStripMenuItem18, this.hTTPSEndpointToolStripMenuItem, this.refreshHTTPSMenuOptionsToolStripMenuItem });
            this.databaseConnectionToolStripMenuItem.Name = "databaseConnectionToolStripMenuItem";
            this.databaseConnectionToolStripMenuItem.Text = "Database";
            //
            // databaseConnectionToolStripMenuItem
            //
            this.databaseConnectionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.newGenericDatabaseConnectionToolStripMenuItem, this.toolStripMenuItem20, this.newEnzoServerConnectionToolStripMenuItem, this.newSQLServerConnectionToolStripMenuItem, this.newMySQLConnectionToolStripMenuItem, this.newOracleConnectionToolStripMenuItem, this.newTeradataConnectionToolStripMenuItem, this.newODBCConnectionToolStripMenuItem });
            this.newGenericDatabaseConnectionToolStripMenuItem.Name = "newGenericDatabaseConnectionToolStripMenuItem";
            this.newGenericDatabaseConnectionToolStripMenuItem.Text = "New Database Connection...";
            this.newGenericDatabaseConnectionToolStripMenuItem.Click += new EventHandler(this.newGenericDatabaseConnectionToolStripMenuItem_Click);
            this.newEnzoServerConnectionToolStripMenuItem.Name = "newEnzoServerConnectionToolStripMenuItem";
            this.newEnzoServerConnectionToolStripMenuItem.Text = "New Enzo Server Connection...";
            this.newEnzoServerConnectionToolStripMenuItem.Click += new EventHandler(this.newEnzoServerConnectionToolStripMenuItem_Click);
            this.newSQLServerConnectionToolStripMenuItem.Name = "newSQLServerConnectionToolStripMenuItem";
            this.newSQLServerConnectionToolStripMenuItem.Text = "New SQL Server Connection...";
            this.newSQLServerConnectionToolStripMenuItem.Click += new EventHandler(this.newSQLServerConnectionToolStripMenuItem_Click);
            this.newMySQLConnectionToolStripMenuItem.Name = "newMySQLConnectionToolStripMenuItem";
            this.newMySQLConnectionToolStripMenuItem.Text = "New MySQL Connection...";
            this.newMySQLConnectionToolStripMenuItem.Click += new EventHandler(this.newMySQLConnectionToolStripMenuItem_Click);
            this.newOracleConnectionToolStripMenuItem.Name = "newOracleConnectionToolStripMenuItem";
            this.newOracleConnectionToolStripMenuItem.Text = "New Oracle Connection...";
            this.newOracleConnectionToolStripMenuItem.Click += new EventHandler(this.newOracleConnectionToolStripMenuItem_Click);
            this.newTeradataConnectionToolStripMenuItem.Name = "newTeradataConnectionToolStripMenuItem";
            this.newTeradataConnectionToolStripMenuItem.Text = "New Teradata Connection...";
            this.newTeradataConnectionToolStripMenuItem.Click += new EventHandler(this.newTeradataConnectionToolStripMenuItem_Click);
            this.newODBCConnectionToolStripMenuItem.Name = "newODBCConnectionToolStripMenuItem";
            this.newODBCConnectionToolStripMenuItem.Text = "New ODBC Connection...";
            this.newODBCConnectionToolStripMenuItem.Click += new EventHandler(this.newODBCConnectionToolStripMenuItem_Click);
            this.driveConnectionToolStripMenuItem.Name = "driveConnectionToolStripMenuItem";
            this.driveConnectionToolStripMenuItem.Text = "Drive";
            //
            // driveConnectionToolStripMenuItem
            //
            this.driveConnectionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.newGenericDriveConnectionToolStripMenuItem, this.toolStripMenuItem19, this.newAWSS3ConnectionToolStripMenuItem, this.newAzureStorageConnectionToolStripMenuItem, this.newGoogleDriveConnectionToolStripMenuItem, this.newLocalDriveConnectionToolStripMenuItem, this.newFTPConnectionToolStripMenuItem });
            this.newGenericDriveConnectionToolStripMenuItem.Name = "newGenericDriveConnectionToolStripMenuItem";
            this.newGenericDriveConnectionToolStripMenuItem.Text = "New Drive Connection...";
            this.newGenericDriveConnectionToolStripMenuItem.Click += new EventHandler(this.newGenericDriveConnectionToolStripMenuItem_Click);
            this.newAWSS3ConnectionToolStripMenuItem.Name = "newAWSS3ConnectionToolStripMenuItem";
            this.newAWSS3ConnectionToolStripMenuItem.Text = "New AWS S3 Connection...";
            this.newAWSS3ConnectionToolStripMenuItem.Click += new EventHandler(this.newAWSS3ConnectionToolStripMenuItem_Click);
            this.newAzureStorageConnectionToolStripMenuItem.Name = "newAzureStorageConnectionToolStripMenuItem";
            this.newAzureStorageConnectionToolStripMenuItem.Text = "New Azure Storage Connection...";
            this.newAzureStorageConnectionToolStripMenuItem.Click += new EventHandler(this.newAzureStorageConnectionToolStripMenuItem_Click);
            this.newGoogleDriveConnectionToolStripMenuItem.Name = "newGoogleDriveConnectionToolStripMenuItem";
            this.newGoogleDriveConnectionToolStripMenuItem.Text = "New Google Drive Connection...";
            this.newGoogleDriveConnectionToolStripMenuItem.Click += new EventHandler(this.newGoogleDriveConnectionToolStripMenuItem_Click);
            this.newLocalDriveConnectionToolStripMenuItem.Name = "newLocalDriveConnectionToolStripMenuItem";
            this.newLocalDriveConnectionToolStripMenuItem.Text = "New Local Drive Connection...";
            this.newLocalDriveConnectionToolStripMenuItem.Click += new EventHandler(this.newLocalDriveConnectionToolStripMenuItem_Click);
            this.newFTPConnectionToolStripMenuItem.Name = "newFTPConnectionToolStripMenuItem";
            this.newFTPConnectionToolStripMenuItem.Text = "New FTP Connection...";
            this.newFTPConnectionToolStripMenuItem.Click += new EventHandler(this.newFTPConnectionToolStripMenuItem_Click);
            this.messagingPlatformToolStripMenuItem.Name = "messagingPlatformToolStripMenuItem";
            this.messagingPlatformToolStripMenuItem.Text = "Messaging Platform";
            //
            // messagingPlatformToolStripMenuItem
            //
            this.messagingPlatformToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.newGenericMessagingConnectionToolStripMenuItem, this.toolStripMenuItem21, this.newAWSSQSConnectionToolStripMenuItem, this.newAzureEventHubConnectionToolStripMenuItem, this.newAzureServiceBusConnectionToolStripMenuItem, this.newGCConnectionToolStripMenuItem, this.newKafkaConnectionToolStripMenuItem, this.newMSMQConnectionToolStripMenuItem, this.newRabbitMQConnectionToolStripMenuItem });
            this.newGenericMessagingConnectionToolStripMenuItem.Name = "newGenericMessagingConnectionToolStripMenuItem";
            this.newGenericMessagingConnectionToolStripMenuItem.Text = "New Messaging Connection...";
            this.newGenericMessagingConnectionToolStripMenuItem.Click += new EventHandler(this.newGenericMessagingConnectionToolStripMenuItem_Click);
            this.newAWSSQSConnectionToolStripMenuItem.Name = "newAWSSQSConnectionToolStripMenuItem";
            this.newAWSSQSConnectionToolStripMenuItem.Text = "New AWS SQS Connection...";
            this.newAWSSQSConnectionToolStripMenuItem.Click += new EventHandler(this.newAWSSQSConnectionToolStripMenuItem_Click);
            this.newAzureEventHubConnectionToolStripMenuItem.Name = "newAzureEventHubConnectionToolStripMenuItem";
            this.newAzureEventHubConnectionToolStripMenuItem.Text = "New Azure Event Hub Connection...";
            this.newAzureEventHubConnectionToolStripMenuItem.Click += new EventHandler(this.newAzureEventHubConnectionToolStripMenuItem_Click);
            this.newAzureServiceBusConnectionToolStripMenuItem.Name = "newAzureServiceBusConnectionToolStripMenuItem";
            this.newAzureServiceBusConnectionToolStripMenuItem.Text = "New Azure Service Bus Connection...";
            this.newAzureServiceBusConnectionToolStripMenuItem.Click += new EventHandler(this.newAzureServiceBusConnectionToolStripMenuItem_Click);
            this.newGCConnectionToolStripMenuItem.Name = "newGCConnectionToolStripMenuItem";
            this.newGCConnectionToolStripMenuItem.Text = "New Google Pub/Sub Connection...";
            this.newGCConnectionToolStripMenuItem.Click += new EventHandler(this.newGCConnectionToolStripMenuItem_Click);
            this.newKafkaConnectionToolStripMenuItem.Name = "newKafkaConnectionToolStripMenuItem";
            this.newKafkaConnectionToolStripMenuItem.Text = "New Kafka Connection...";
            this.newKafkaConnectionToolStripMenuItem.Click += new EventHandler(this.newKafkaConnectionToolStripMenuItem_Click);
            this.newMSMQConnectionToolStripMenuItem.Name = "newMSMQConnectionToolStripMenuItem";
            this.newMSMQConnectionToolStripMenuItem.Text = "New MSMQ Connection...";
            this.newMSMQConnectionToolStripMenuItem.Click += new EventHandler(this.newMSMQConnectionToolStripMenuItem_Click);
            this.newRabbitMQConnectionToolStripMenuItem.Name = "newRabbitMQConnectionToolStripMenuItem";
            this.newRabbitMQConnectionToolStripMenuItem.Text = "New RabbitMQ Connection...";
            this.newRabbitMQConnectionToolStripMenuItem.Click += new EventHandler(this.newRabbitMQConnectionToolStripMenuItem_Click);
            this.bigDataConnectionsToolStripMenuItem.Name = "bigDataConnectionsToolStripMenuItem";
            this.bigDataConnectionsToolStripMenuItem.Text = "Big Data";
            //
            // bigDataConnectionsToolStripMenuItem
            //
            this.bigDataConnectionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.newGenericBigDataConnectionToolStripMenuItem, this.toolStripMenuItem22, this.newAzureCosmosDBConnectionToolStripMenuItem, this.newGCBigQueryConnectionToolStripMenuItem });
            this.newGenericBigDataConnectionToolStripMenuItem.Name = "newGenericBigDataConnectionToolStripMenuItem";
            this.newGenericBigDataConnectionToolStripMenuItem.Text = "New Big Data Connection...";
            this.newGenericBigDataConnectionToolStripMenuItem.Click += new EventHandler(this.newGenericBigDataConnectionToolStripMenuItem_Click);
            this.newAzureCosmosDBConnectionToolStripMenuItem.Name = "newAzureCosmosDBConnectionToolStripMenuItem";
            this.newAzureCosmosDBConnectionToolStripMenuItem.Text = "New Azure Cosmos DB Connection...";
            this.newAzureCosmosDBConnectionToolStripMenuItem.Click += new EventHandler(this.newAzureCosmosDBConnectionToolStripMenuItem_Click);
            this.newGCBigQueryConnectionToolStripMenuItem.Name = "newGCBigQueryConnectionToolStripMenuItem";
            this.newGCBigQueryConnectionToolStripMenuItem.Text = "New Google BigQuery Connection...";
            this.newGCBigQueryConnectionToolStripMenuItem.Click += new EventHandler(this.newGCBigQueryConnectionToolStripMenuItem_Click);
            this.hTTPSEndpointToolStripMenuItem.Name = "hTTPSEndpointToolStripMenuItem";
            this.hTTPSEndpointToolStripMenuItem.Text = "HTTPS Endpoint";
            this.hTTPSEndpointToolStripMenuItem.Click += new EventHandler(this.hTTPSEndpointToolStripMenuItem_Click);
            //
            // hTTPSEndpointToolStripMenuItem
            //
            this.hTTPSEndpointToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.newGenericHTTPSConnectionToolStripMenuItem, this.toolStripMenuItem23 });
            this.newGenericHTTPSConnectionToolStripMenuItem.Name = "newGenericHTTPSConnectionToolStripMenuItem";
            this.newGenericHTTPSConnectionToolStripMenuItem.Text = "New HTTPS Connection...";
            this.newGenericHTTPSConnectionToolStripMenuItem.Click += new EventHandler(this.newGenericHTTPSConnectionToolStripMenuItem_Click);
            this.refreshHTTPSMenuOptionsToolStripMenuItem.Name = "refreshHTTPSMenuOptionsToolStripMenuItem";
            this.refreshHTTPSMenuOptionsToolStripMenuItem.Text = "Refresh HTTPS Connection List";
            this.refreshHTTPSMenuOptionsToolStripMenuItem.Click += new EventHandler(this.refreshHTTPSMenuOptionsToolStripMenuItem_Click);
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.Text = "&Configuration";
            this.configurationToolStripMenuItem.Click += new EventHandler(this.configurationToolStripMenuItem_Click);
            //
            // configurationToolStripMenuItem
            //
            this.configurationToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.agentSettingsToolStripMenuItem, this.centralConnectionStringsToolStripMenuItem, this.toolStripMenuItem1, this.optionsToolStripMenuItem });
            this.agentSettingsToolStripMenuItem.Name = "agentSettingsToolStripMenuItem";
            this.agentSettingsToolStripMenuItem.Text = "&Agent Settings...";
            this.agentSettingsToolStripMenuItem.Click += new EventHandler(this.agentSettingsToolStripMenuItem_Click);
            this.centralConnectionStringsToolStripMenuItem.Name = "centralConnectionStringsToolStripMenuItem";
            this.centralConnectionStringsToolStripMenuItem.Text = "&Central Connection Strings...";
            this.centralConnectionStringsToolStripMenuItem.Click += new EventHandler(this.centralConnectionStringsToolStripMenuItem_Click);
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Text = "&Options...";
            this.optionsToolStripMenuItem.Click += new EventHandler(this.optionsToolStripMenuItem_Click);
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "&View";
            //
            // viewToolStripMenuItem
            //
            this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.showAgentsPanelToolStripMenuItem, this.propertiesPanelToolStripMenuItem, this.toolStripMenuItem17, this.runningJobsOnlyToolStripMenuItem, this.toolStripMenuItem16, this.refreshSpeedToolStripMenuItem });
            this.showAgentsPanelToolStripMenuItem.Name = "showAgentsPanelToolStripMenuItem";
            this.showAgentsPanelToolStripMenuItem.Text = "Agents Panel";
            this.showAgentsPanelToolStripMenuItem.Click += new EventHandler(this.showAgentsPanelToolStripMenuItem_Click);
            this.propertiesPanelToolStripMenuItem.Name = "propertiesPanelToolStripMenuItem";
            this.propertiesPanelToolStripMenuItem.Text = "Properties Panel";
            this.propertiesPanelToolStripMenuItem.Click += new EventHandler(this.propertiesPanelToolStripMenuItem_Click);
            this.runningJobsOnlyToolStripMenuItem.Name = "runningJobsOnlyToolStripMenuItem";
            this.runningJobsOnlyToolStripMenuItem.Text = "Running Jobs Only";
            this.runningJobsOnlyToolStripMenuItem.Click += new EventHandler(this.runningJobsOnlyToolStripMenuItem_Click);
            this.refreshSpeedToolStripMenuItem.Name = "refreshSpeedToolStripMenuItem";
            this.refreshSpeedToolStripMenuItem.Text = "Refresh Speed";
            //
            // refreshSpeedToolStripMenuItem
            //
            this.refreshSpeedToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.manualToolStripMenuItem, this.slowToolStripMenuItem, this.fastToolStripMenuItem, this.toolStripMenuItem13, this.refreshNowToolStripMenuItem });
            this.manualToolStripMenuItem.Name = "manualToolStripMenuItem";
            this.manualToolStripMenuItem.Text = "Manual";
            this.manualToolStripMenuItem.Click += new EventHandler(this.manualToolStripMenuItem_Click);
            this.slowToolStripMenuItem.Name = "slowToolStripMenuItem";
            this.slowToolStripMenuItem.Text = "Slow (10 seconds)";
            this.slowToolStripMenuItem.Click += new EventHandler(this.slowToolStripMenuItem_Click);
            this.fastToolStripMenuItem.Name = "fastToolStripMenuItem";
            this.fastToolStripMenuItem.Text = "Fast (2 seconds)";
            this.fastToolStripMenuItem.Click += new EventHandler(this.fastToolStripMenuItem_Click);
            this.refreshNowToolStripMenuItem.Name = "refreshNowToolStripMenuItem";
            this.refreshNowToolStripMenuItem.Text = "Refresh Now";
            this.refreshNowToolStripMenuItem.Click += new EventHandler(this.refreshNowToolStripMenuItem_Click);
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Click += new EventHandler(this.helpToolStripMenuItem_Click);
            //
            // helpToolStripMenuItem
            //
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.checkForUpgradesToolStripMenuItem, this.checkForDataSyncUpgradesToolStripMenuItem, this.toolStripMenuItem9, this.applyJobPackLicenseToolStripMenuItem, this.toolStripMenuItem14, this.registerDataZenToolStripMenuItem, this.aboutToolStripMenuItem });
            this.checkForUpgradesToolStripMenuItem.Name = "checkForUpgradesToolStripMenuItem";
            this.checkForUpgradesToolStripMenuItem.Text = "Check for Manager &Upgrades...";
            this.checkForUpgradesToolStripMenuItem.Click += new EventHandler(this.checkForUpgradesToolStripMenuItem_Click);
            this.checkForDataSyncUpgradesToolStripMenuItem.Name = "checkForDataSyncUpgradesToolStripMenuItem";
            this.checkForDataSyncUpgradesToolStripMenuItem.Text = "Check for &Agent Upgrades...";
            this.checkForDataSyncUpgradesToolStripMenuItem.Click += new EventHandler(this.checkForDataSyncUpgradesToolStripMenuItem_Click);
            this.applyJobPackLicenseToolStripMenuItem.Name = "applyJobPackLicenseToolStripMenuItem";
            this.applyJobPackLicenseToolStripMenuItem.Text = "Apply &Job Pack License...";
            this.applyJobPackLicenseToolStripMenuItem.Click += new EventHandler(this.applyJobPackLicenseToolStripMenuItem_Click);
            this.registerDataZenToolStripMenuItem.Name = "registerDataZenToolStripMenuItem";
            this.registerDataZenToolStripMenuItem.Text = "&Register...";
            this.registerDataZenToolStripMenuItem.Click += new EventHandler(this.registerDataZenToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            this.hTTPSEndpointToolStripMenuItem.DropDownOpening += new EventHandler(this.hTTPSEndpointToolStripMenuItem_DropDownOpening);
            this.agentSettingsToolStripMenuItem.Enabled = false;
            this.centralConnectionStringsToolStripMenuItem.Enabled = false;
            this.newConnectionToolStripMenuItem.Enabled = false;
            this.checkForDataSyncUpgradesToolStripMenuItem.Enabled = false;
            this.applyJobPackLicenseToolStripMenuItem.Enabled = false;
            this.showAgentsPanelToolStripMenuItem.Checked = true;
            this.showAgentsPanelToolStripMenuItem.CheckOnClick = true;
            this.propertiesPanelToolStripMenuItem.CheckOnClick = true;
            this.runningJobsOnlyToolStripMenuItem.CheckOnClick = true;
            this.exitToolStripMenuItem.Image = global::TelroVan.Properties.Resources.Cancel_16x;
            this.refreshNowToolStripMenuItem.Image = global::TelroVan.Properties.Resources.Refresh_16x;
            this.aboutToolStripMenuItem.Image = global::TelroVan.Properties.Resources.InformationSymbol_16x;
            this.refreshHTTPSMenuOptionsToolStripMenuItem.Image = global::TelroVan.Properties.Resources.Refresh_16x;
            this.hTTPSEndpointToolStripMenuItem.Image = global::TelroVan.Properties.Resources.PublicWebSite_16x;
            //
            // menuStrip2
            //
            this.menuStrip2.Name = "menuStrip2";
            this.menuStrip2.Visible = false;
            //
            // toolStripJobs
            //
            this.toolStripJobs.Items.AddRange(new ToolStripItem[] { this.toolStripDropDownButtonNew, this.toolStripButtonEditJob, this.toolStripButtonDuplicate, this.toolStripButtonDeleteJob, this.toolStripSeparator1, this.toolStripDropDownButtonRun, this.toolStripButtonStop, this.toolStripSeparator2, this.toolStripButtonEnable, this.toolStripButtonDisable, this.toolStripSeparator3, this.toolStripButtonHistory, this.toolStripButtonMonitor, this.toolStripSeparator4, this.toolStripLabel1, this.toolStripComboBoxFilter, this.toolStripButtonUpgrade, this.toolStripLabelRefreshStatus });
            this.toolStripJobs.Name = "toolStripJobs";
            this.toolStripJobs.Enabled = false;
            this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
            this.toolStripDropDownButtonNew.Text = "New";
            this.toolStripDropDownButtonNew.Image = global::TelroVan.Properties.Resources.Add_16x;
            this.toolStripDropDownButtonNew.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripDropDownButtonNew.Click += new EventHandler(this.toolStripDropDownButtonNew_Click);
            this.toolStripButtonEditJob.Name = "toolStripButtonEditJob";
            this.toolStripButtonEditJob.Text = "Edit";
            this.toolStripButtonEditJob.Image = global::TelroVan.Properties.Resources.Edit_16x;
            this.toolStripButtonEditJob.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonEditJob.Click += new EventHandler(this.toolStripButtonEditJob_Click);
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Text = "Duplicate";
            this.toolStripButtonDuplicate.Image = global::TelroVan.Properties.Resources.ImportCatalogPart_16x;
            this.toolStripButtonDuplicate.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonDuplicate.Click += new EventHandler(this.toolStripButtonDuplicate_Click);
            this.toolStripButtonDeleteJob.Name = "toolStripButtonDeleteJob";
            this.toolStripButtonDeleteJob.Text = "Delete";
            this.toolStripButtonDeleteJob.Image = global::TelroVan.Properties.Resources.Cancel_16x;
            this.toolStripButtonDeleteJob.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonDeleteJob.Click += new EventHandler(this.toolStripButtonDeleteJob_Click);
            this.toolStripDropDownButtonRun.Name = "toolStripDropDownButtonRun";
            this.toolStripDropDownButtonRun.Text = "Run";
            this.toolStripDropDownButtonRun.Image = global::TelroVan.Properties.Resources.Run_16x;
            this.toolStripDropDownButtonRun.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Text = "Stop";
            this.toolStripButtonStop.Image = global::TelroVan.Properties.Resources.Stop_16x;
            this.toolStripButtonStop.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonStop.Click += new EventHandler(this.toolStripButtonStop_Click);
            this.toolStripButtonEnable.Name = "toolStripButtonEnable";
            this.toolStripButtonEnable.Text = "Enable";
            this.toolStripButtonEnable.Image = global::TelroVan.Properties.Resources.StatusRunOutline_16x;
            this.toolStripButtonEnable.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonEnable.Click += new EventHandler(this.toolStripButtonEnable_Click);
            this.toolStripButtonDisable.Name = "toolStripButtonDisable";
            this.toolStripButtonDisable.Text = "Disable";
            this.toolStripButtonDisable.Image = global::TelroVan.Properties.Resources.Pause_16x;
            this.toolStripButtonDisable.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonDisable.Click += new EventHandler(this.toolStripButtonDisable_Click);
            this.toolStripButtonHistory.Name = "toolStripButtonHistory";
            this.toolStripButtonHistory.Text = "History";
            this.toolStripButtonHistory.Image = global::TelroVan.Properties.Resources.History_16x;
            this.toolStripButtonHistory.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonHistory.Click += new EventHandler(this.toolStripButtonHistory_Click);
            this.toolStripButtonMonitor.Name = "toolStripButtonMonitor";
            this.toolStripButtonMonitor.Text = "Monitor";
            this.toolStripButtonMonitor.Image = global::TelroVan.Properties.Resources.ResultToDataGrid_16x;
            this.toolStripButtonMonitor.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonMonitor.Click += new EventHandler(this.toolStripButtonMonitor_Click);
            this.toolStripButtonUpgrade.Name = "toolStripButtonUpgrade";
            this.toolStripButtonUpgrade.Text = "Upgrade Agent";
            this.toolStripButtonUpgrade.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
            this.toolStripButtonUpgrade.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonUpgrade.Click += new EventHandler(this.toolStripButtonUpgrade_Click);
            this.toolStripButtonEditJob.Enabled = false;
            this.toolStripButtonDuplicate.Enabled = false;
            this.toolStripButtonDeleteJob.Enabled = false;
            this.toolStripDropDownButtonRun.Enabled = false;
            this.toolStripButtonStop.Enabled = false;
            this.toolStripButtonEnable.Enabled = false;
            this.toolStripButtonDisable.Enabled = false;
            this.toolStripButtonHistory.Enabled = false;
            this.toolStripButtonMonitor.Enabled = false;
            this.toolStripButtonUpgrade.Visible = false;
            this.toolStripButtonUpgrade.Alignment = ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Text = "Filter:";
            this.toolStripComboBoxFilter.Name = "toolStripComboBoxFilter";
            this.toolStripComboBoxFilter.Size = new Size(160, 25);
            this.toolStripComboBoxFilter.KeyPress += new KeyPressEventHandler(this.toolStripComboBoxFilter_KeyPress);
            this.toolStripComboBoxFilter.SelectedIndexChanged += new EventHandler(this.toolStripComboBoxFilter_SelectedIndexChanged);
            this.toolStripLabelRefreshStatus.Name = "toolStripLabelRefreshStatus";
            this.toolStripLabelRefreshStatus.Text = "Refreshing...";
            this.toolStripLabelRefreshStatus.Alignment = ToolStripItemAlignment.Right;
            this.toolStripLabelRefreshStatus.Visible = false;
            //
            // toolStripDropDownButtonNew
            //
            this.toolStripDropDownButtonNew.DropDownItems.AddRange(new ToolStripItem[] { this.dataSyncReaderToolStripMenuItem, this.dataSyncWriterToolStripMenuItem, this.toolStripMenuItem3, this.dataSyncWriterFromSelectedReaderToolStripMenuItem, this.toolStripMenuItem10, this.directDataSyncJobToolStripMenuItem, this.newDatabaseReaderToolStripMenuItem, this.newFileReaderToolStripMenuItem, this.newBigDataReaderToolStripMenuItem, this.toolStripMenuItem15, this.newHTTPDataSourceToolStripMenuItem, this.toolStripMenuItem11, this.messagingConsumerToolStripMenuItem, this.newPassthroughConsumerToolStripMenuItem });
            this.dataSyncReaderToolStripMenuItem.Name = "dataSyncReaderToolStripMenuItem";
            this.dataSyncReaderToolStripMenuItem.Text = "Data Sync Reader (DB, Drive, Big Data)...";
            this.dataSyncReaderToolStripMenuItem.Click += new EventHandler(this.dataSyncReaderToolStripMenuItem_Click_1);
            this.dataSyncWriterToolStripMenuItem.Name = "dataSyncWriterToolStripMenuItem";
            this.dataSyncWriterToolStripMenuItem.Text = "Data Sync Writer...";
            this.dataSyncWriterToolStripMenuItem.Click += new EventHandler(this.dataSyncWriterToolStripMenuItem_Click);
            this.dataSyncWriterFromSelectedReaderToolStripMenuItem.Name = "dataSyncWriterFromSelectedReaderToolStripMenuItem";
            this.dataSyncWriterFromSelectedReaderToolStripMenuItem.Text = "Data Sync Writer from Selected Reader...";
            this.dataSyncWriterFromSelectedReaderToolStripMenuItem.Click += new EventHandler(this.dataSyncWriterFromSelectedReaderToolStripMenuItem_Click);
            this.directDataSyncJobToolStripMenuItem.Name = "directDataSyncJobToolStripMenuItem";
            this.directDataSyncJobToolStripMenuItem.Text = "Direct Data Sync Job...";
            this.directDataSyncJobToolStripMenuItem.Click += new EventHandler(this.directDataSyncJobToolStripMenuItem_Click);
            this.newDatabaseReaderToolStripMenuItem.Name = "newDatabaseReaderToolStripMenuItem";
            this.newDatabaseReaderToolStripMenuItem.Text = "Direct Database Job...";
            this.newDatabaseReaderToolStripMenuItem.Click += new EventHandler(this.newDatabaseReaderToolStripMenuItem_Click);
            this.newFileReaderToolStripMenuItem.Name = "newFileReaderToolStripMenuItem";
            this.newFileReaderToolStripMenuItem.Text = "Direct File Job...";
            this.newFileReaderToolStripMenuItem.Click += new EventHandler(this.newFileReaderToolStripMenuItem_Click);
            this.newBigDataReaderToolStripMenuItem.Name = "newBigDataReaderToolStripMenuItem";
            this.newBigDataReaderToolStripMenuItem.Text = "Direct Big Data Job...";
            this.newBigDataReaderToolStripMenuItem.Click += new EventHandler(this.newBigDataReaderToolStripMenuItem_Click);
            this.newHTTPDataSourceToolStripMenuItem.Name = "newHTTPDataSourceToolStripMenuItem";
            this.newHTTPDataSourceToolStripMenuItem.Text = "HTTP Data Source Job...";
            this.newHTTPDataSourceToolStripMenuItem.Click += new EventHandler(this.newHTTPDataSourceToolStripMenuItem_Click);
            this.messagingConsumerToolStripMenuItem.Name = "messagingConsumerToolStripMenuItem";
            this.messagingConsumerToolStripMenuItem.Text = "Messaging Consumer...";
            this.messagingConsumerToolStripMenuItem.Click += new EventHandler(this.messagingConsumerToolStripMenuItem_Click);
            this.newPassthroughConsumerToolStripMenuItem.Name = "newPassthroughConsumerToolStripMenuItem";
            this.newPassthroughConsumerToolStripMenuItem.Text = "Passthrough Consumer...";
            this.newPassthroughConsumerToolStripMenuItem.Click += new EventHandler(this.newPassthroughConsumerToolStripMenuItem_Click);
            //
            // toolStripDropDownButtonRun
            //
            this.toolStripDropDownButtonRun.DropDownItems.AddRange(new ToolStripItem[] { this.runJobNowDeltaSyncToolStripMenuItem, this.reinitializeDataFullSyncToolStripMenuItem, this.replayToolStripMenuItemReplay });
            this.runJobNowDeltaSyncToolStripMenuItem.Name = "runJobNowDeltaSyncToolStripMenuItem";
            this.runJobNowDeltaSyncToolStripMenuItem.Text = "Run Job Now (delta sync)";
            this.runJobNowDeltaSyncToolStripMenuItem.Click += new EventHandler(this.runJobNowDeltaSyncToolStripMenuItem_Click);
            this.reinitializeDataFullSyncToolStripMenuItem.Name = "reinitializeDataFullSyncToolStripMenuItem";
            this.reinitializeDataFullSyncToolStripMenuItem.Text = "Reinitialize Data (full sync)...";
            this.reinitializeDataFullSyncToolStripMenuItem.Click += new EventHandler(this.reinitializeDataFullSyncToolStripMenuItem_Click);
            this.replayToolStripMenuItemReplay.Name = "replayToolStripMenuItemReplay";
            this.replayToolStripMenuItemReplay.Text = "Replay...";
            this.replayToolStripMenuItemReplay.Click += new EventHandler(this.replayToolStripMenuItemReplay_Click);
            //
            // contextMenuStripJob
            //
            this.contextMenuStripJob.Items.AddRange(new ToolStripItem[] { this.newToolStripMenuItem, this.editToolStripMenuItem, this.duplicateToolStripMenuItem, this.copyToolStripMenuItem, this.pasteToolStripMenuItem, this.toolStripMenuItem4, this.deleteToolStripMenuItem, this.toolStripMenuItem5, this.runToolStripMenuItem, this.reinitializeToolStripMenuItem, this.replayToolStripMenuItem, this.stopToolStripMenuItem, this.sendTestDataToolStripMenuItem, this.toolStripMenuItem7, this.historyToolStripMenuItem, this.monitorToolStripMenuItem, this.editPointersToolStripMenuItem, this.toolStripMenuItem8, this.enableToolStripMenuItem, this.disableToolStripMenuItem });
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Text = "New";
            //
            // newToolStripMenuItem
            //
            this.newToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.newSyncReaderToolStripMenuItem, this.newSyncWriterToolStripMenuItem, this.toolStripMenuItem6, this.newSyncWriterFromSelectedReaderToolStripMenuItem, this.newDirectDataSyncToolStripMenuItem, this.messagingConsumerToolStripMenuItem1 });
            this.newSyncReaderToolStripMenuItem.Name = "newSyncReaderToolStripMenuItem";
            this.newSyncReaderToolStripMenuItem.Text = "Data Sync Reader...";
            this.newSyncReaderToolStripMenuItem.Click += new EventHandler(this.newSyncReaderToolStripMenuItem_Click);
            this.newSyncWriterToolStripMenuItem.Name = "newSyncWriterToolStripMenuItem";
            this.newSyncWriterToolStripMenuItem.Text = "Data Sync Writer...";
            this.newSyncWriterToolStripMenuItem.Click += new EventHandler(this.newSyncWriterToolStripMenuItem_Click);
            this.newSyncWriterFromSelectedReaderToolStripMenuItem.Name = "newSyncWriterFromSelectedReaderToolStripMenuItem";
            this.newSyncWriterFromSelectedReaderToolStripMenuItem.Text = "Data Sync Writer from Selected Reader...";
            this.newSyncWriterFromSelectedReaderToolStripMenuItem.Click += new EventHandler(this.newSyncWriterFromSelectedReaderToolStripMenuItem_Click);
            this.newDirectDataSyncToolStripMenuItem.Name = "newDirectDataSyncToolStripMenuItem";
            this.newDirectDataSyncToolStripMenuItem.Text = "Direct Data Sync Job...";
            this.newDirectDataSyncToolStripMenuItem.Click += new EventHandler(this.newDirectDataSyncToolStripMenuItem_Click);
            this.messagingConsumerToolStripMenuItem1.Name = "messagingConsumerToolStripMenuItem1";
            this.messagingConsumerToolStripMenuItem1.Text = "Messaging Consumer...";
            this.messagingConsumerToolStripMenuItem1.Click += new EventHandler(this.messagingConsumerToolStripMenuItem1_Click);
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Text = "Edit...";
            this.editToolStripMenuItem.Click += new EventHandler(this.editToolStripMenuItem_Click);
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            this.duplicateToolStripMenuItem.Text = "Duplicate...";
            this.duplicateToolStripMenuItem.Click += new EventHandler(this.duplicateToolStripMenuItem_Click);
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new EventHandler(this.pasteToolStripMenuItem_Click);
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
            this.runToolStripMenuItem.Name = "runToolStripMenuItem";
            this.runToolStripMenuItem.Text = "Run Now";
            this.runToolStripMenuItem.Click += new EventHandler(this.runToolStripMenuItem_Click);
            this.reinitializeToolStripMenuItem.Name = "reinitializeToolStripMenuItem";
            this.reinitializeToolStripMenuItem.Text = "Reinitialize (full sync)...";
            this.reinitializeToolStripMenuItem.Click += new EventHandler(this.reinitializeToolStripMenuItem_Click);
            this.replayToolStripMenuItem.Name = "replayToolStripMenuItem";
            this.replayToolStripMenuItem.Text = "Replay...";
            this.replayToolStripMenuItem.Click += new EventHandler(this.replayToolStripMenuItem_Click);
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Text = "Stop";
            this.stopToolStripMenuItem.Click += new EventHandler(this.stopToolStripMenuItem_Click);
            this.sendTestDataToolStripMenuItem.Name = "sendTestDataToolStripMenuItem";
            this.sendTestDataToolStripMenuItem.Text = "Send Test Record...";
            this.sendTestDataToolStripMenuItem.Click += new EventHandler(this.sendTestDataToolStripMenuItem_Click);
            this.historyToolStripMenuItem.Name = "historyToolStripMenuItem";
            this.historyToolStripMenuItem.Text = "History...";
            this.historyToolStripMenuItem.Click += new EventHandler(this.historyToolStripMenuItem_Click);
            this.monitorToolStripMenuItem.Name = "monitorToolStripMenuItem";
            this.monitorToolStripMenuItem.Text = "Monitor...";
            this.monitorToolStripMenuItem.Click += new EventHandler(this.monitorToolStripMenuItem_Click);
            this.editPointersToolStripMenuItem.Name = "editPointersToolStripMenuItem";
            this.editPointersToolStripMenuItem.Text = "Edit Pointers...";
            this.editPointersToolStripMenuItem.Click += new EventHandler(this.editPointersToolStripMenuItem_Click);
            this.enableToolStripMenuItem.Name = "enableToolStripMenuItem";
            this.enableToolStripMenuItem.Text = "Enable";
            this.enableToolStripMenuItem.Click += new EventHandler(this.enableToolStripMenuItem_Click);
            this.disableToolStripMenuItem.Name = "disableToolStripMenuItem";
            this.disableToolStripMenuItem.Text = "Disable";
            this.disableToolStripMenuItem.Click += new EventHandler(this.disableToolStripMenuItem_Click);
            this.contextMenuStripJob.Name = "contextMenuStripJob";
            this.contextMenuStripJob.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripJob_Opening);
            //
            // toolStripDebug
            //
            this.toolStripDebug.Items.AddRange(new ToolStripItem[] { this.toolStripButtonShowHide, this.toolStripSplitButtonSetting, this.toolStripButtonExportLog });
            this.toolStripDebug.Name = "toolStripDebug";
            this.toolStripButtonShowHide.Name = "toolStripButtonShowHide";
            this.toolStripButtonShowHide.Text = "Show Output Log";
            this.toolStripButtonShowHide.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonShowHide.Image = global::TelroVan.Properties.Resources.Upload_gray_16x;
            this.toolStripButtonShowHide.Click += new EventHandler(this.toolStripButtonShowHide_Click);
            this.toolStripSplitButtonSetting.DropDownItems.AddRange(new ToolStripItem[] { this.summaryOutputToolStripMenuItem, this.debugOutputToolStripMenuItem });
            this.toolStripSplitButtonSetting.Name = "toolStripSplitButtonSetting";
            this.toolStripSplitButtonSetting.Text = "Output Level";
            this.toolStripSplitButtonSetting.Tag = "SUMMARY";
            this.toolStripSplitButtonSetting.Image = global::TelroVan.Properties.Resources.Log_16x;
            this.summaryOutputToolStripMenuItem.Name = "summaryOutputToolStripMenuItem";
            this.summaryOutputToolStripMenuItem.Text = "Summary Output";
            this.summaryOutputToolStripMenuItem.Click += new EventHandler(this.summaryOutputToolStripMenuItem_Click);
            this.debugOutputToolStripMenuItem.Name = "debugOutputToolStripMenuItem";
            this.debugOutputToolStripMenuItem.Text = "Debug Output";
            this.debugOutputToolStripMenuItem.Click += new EventHandler(this.debugOutputToolStripMenuItem_Click);
            this.toolStripButtonExportLog.Name = "toolStripButtonExportLog";
            this.toolStripButtonExportLog.Text = "Export Log";
            this.toolStripButtonExportLog.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.toolStripButtonExportLog.Image = global::TelroVan.Properties.Resources.ExportFile_16x;
            this.toolStripButtonExportLog.Click += new EventHandler(this.toolStripButtonExportLog_Click);
            //
            // imageList, imageList2, imageListReadWrite (blank placeholders; the job list uses indexes
            // 1 and 5-10 of imageListReadWrite, see JobIconEnum)
            //
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList2.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList2.ImageSize = new Size(16, 16);
            this.imageListReadWrite.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListReadWrite.ImageSize = new Size(16, 16);
            for (int i = 0; i <= 10; i++)
                this.imageListReadWrite.Images.Add(new Bitmap(16, 16));
            //
            // timerRefresh
            //
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            //
            // saveFileDialogExport
            //
            this.saveFileDialogExport.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabelConnected });
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabelConnected.Name = "toolStripStatusLabelConnected";
            this.toolStripStatusLabelConnected.Text = "Not Connected";
            //
            // panelManagerUpgrade
            //
            this.panelManagerUpgrade.BackColor = Color.LightYellow;
            this.panelManagerUpgrade.Controls.Add(this.linkLabelCheckManagerUpdates);
            this.panelManagerUpgrade.Controls.Add(this.label2);
            this.panelManagerUpgrade.Dock = DockStyle.Top;
            this.panelManagerUpgrade.Height = 26;
            this.panelManagerUpgrade.Name = "panelManagerUpgrade";
            this.panelManagerUpgrade.Visible = false;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 6);
            this.label2.Name = "label2";
            this.label2.Text = "A new version of the manager is available.";
            this.linkLabelCheckManagerUpdates.AutoSize = true;
            this.linkLabelCheckManagerUpdates.Location = new Point(260, 6);
            this.linkLabelCheckManagerUpdates.Name = "linkLabelCheckManagerUpdates";
            this.linkLabelCheckManagerUpdates.Text = "Upgrade now...";
            this.linkLabelCheckManagerUpdates.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelCheckManagerUpdates_LinkClicked);
            //
            // splitContainer3: agents on the left, jobs and properties on the right
            //
            this.splitContainer3.Dock = DockStyle.Fill;
            this.splitContainer3.FixedPanel = FixedPanel.Panel1;
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.panelAgents);
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer3.Size = new Size(1384, 720);
            this.splitContainer3.SplitterDistance = 250;
            this.panelAgents.AutoScroll = true;
            this.panelAgents.Dock = DockStyle.Fill;
            this.panelAgents.Name = "panelAgents";
            //
            // splitContainer1: jobs (Panel1) and properties (Panel2)
            //
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new Size(1130, 720);
            this.splitContainer1.SplitterDistance = 800;
            // The collapsed properties panel keeps a 5-pixel strip (SetPropertiesDisplay).
            this.splitContainer1.Panel2MinSize = 0;
            this.panel1.Controls.Add(this.splitContainerJobs);
            this.panel1.Controls.Add(this.panelLeftPadding);
            this.panel1.Controls.Add(this.toolStripJobs);
            this.panel1.Controls.Add(this.panelLicenseExpired);
            this.panel1.Controls.Add(this.panelErrorMessage);
            this.panel1.Controls.Add(this.panelMessage);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            //
            // panelMessage, panelErrorMessage, panelLicenseExpired
            //
            this.panelMessage.BackColor = Color.LightYellow;
            this.panelMessage.Controls.Add(this.linkLabelEnableProcessing);
            this.panelMessage.Controls.Add(this.label4);
            this.panelMessage.Dock = DockStyle.Top;
            this.panelMessage.Height = 26;
            this.panelMessage.Name = "panelMessage";
            this.panelMessage.Visible = false;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 6);
            this.label4.Name = "label4";
            this.label4.Text = "The agent is not processing jobs.";
            this.linkLabelEnableProcessing.AutoSize = true;
            this.linkLabelEnableProcessing.Location = new Point(220, 6);
            this.linkLabelEnableProcessing.Name = "linkLabelEnableProcessing";
            this.linkLabelEnableProcessing.Text = "Enable processing";
            this.linkLabelEnableProcessing.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelEnableProcessing_LinkClicked);
            this.panelErrorMessage.BackColor = Color.LightSalmon;
            this.panelErrorMessage.Controls.Add(this.labelErrorMessage);
            this.panelErrorMessage.Dock = DockStyle.Top;
            this.panelErrorMessage.Height = 26;
            this.panelErrorMessage.Name = "panelErrorMessage";
            this.panelErrorMessage.Visible = false;
            this.labelErrorMessage.Dock = DockStyle.Fill;
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.TextAlign = ContentAlignment.MiddleLeft;
            this.panelLicenseExpired.BackColor = Color.LightSalmon;
            this.panelLicenseExpired.Controls.Add(this.labelLicenseErrorMsg);
            this.panelLicenseExpired.Dock = DockStyle.Top;
            this.panelLicenseExpired.Height = 26;
            this.panelLicenseExpired.Name = "panelLicenseExpired";
            this.panelLicenseExpired.Visible = false;
            this.labelLicenseErrorMsg.Dock = DockStyle.Fill;
            this.labelLicenseErrorMsg.Name = "labelLicenseErrorMsg";
            this.labelLicenseErrorMsg.TextAlign = ContentAlignment.MiddleLeft;
            //
            // panelLeftPadding: the open/close handle of the properties panel
            //
            this.panelLeftPadding.Controls.Add(this.pictureBoxOpenClose);
            this.panelLeftPadding.Dock = DockStyle.Right;
            this.panelLeftPadding.Name = "panelLeftPadding";
            this.panelLeftPadding.Width = 20;
            this.pictureBoxOpenClose.BackColor = Color.LightGray;
            this.pictureBoxOpenClose.Dock = DockStyle.Top;
            this.pictureBoxOpenClose.Height = 20;
            this.pictureBoxOpenClose.Name = "pictureBoxOpenClose";
            this.pictureBoxOpenClose.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBoxOpenClose.Click += new EventHandler(this.pictureBoxOpenClose_Click);
            this.pictureBoxOpenClose.MouseHover += new EventHandler(this.pictureBoxOpenClose_MouseHover);
            this.pictureBoxOpenClose.MouseLeave += new EventHandler(this.pictureBoxOpenClose_MouseLeave);
            this.toolStripJobs.Dock = DockStyle.Top;
            //
            // splitContainerJobs: job list (Panel1) and the selected job's output (Panel2)
            //
            this.splitContainerJobs.Dock = DockStyle.Fill;
            this.splitContainerJobs.Name = "splitContainerJobs";
            this.splitContainerJobs.Orientation = Orientation.Horizontal;
            this.splitContainerJobs.Panel1.Controls.Add(this.tabControlJobs);
            this.splitContainerJobs.Panel2.Controls.Add(this.panelOutput);
            this.splitContainerJobs.Size = new Size(780, 640);
            this.splitContainerJobs.SplitterDistance = 480;
            // The hidden output log keeps a 25-pixel strip (UpdateOutputDisplayUISize).
            this.splitContainerJobs.Panel2MinSize = 0;
            this.tabControlJobs.Controls.Add(this.tabPageJobsList);
            this.tabControlJobs.Controls.Add(this.tabPage2);
            this.tabControlJobs.Dock = DockStyle.Fill;
            this.tabControlJobs.Name = "tabControlJobs";
            this.tabControlJobs.SelectedIndex = 0;
            this.tabControlJobs.SelectedIndexChanged += new EventHandler(this.tabControlJobs_SelectedIndexChanged);
            this.tabPageJobsList.Controls.Add(this.panelJobsGrid);
            this.tabPageJobsList.Name = "tabPageJobsList";
            this.tabPageJobsList.Text = "Jobs";
            this.tabPageJobsList.UseVisualStyleBackColor = true;
            // The designer list view is replaced by a ListViewJobs in FormMain_Load.
            this.panelJobsGrid.Controls.Add(this.listViewJobs);
            this.panelJobsGrid.Dock = DockStyle.Fill;
            this.panelJobsGrid.Name = "panelJobsGrid";
            this.panelJobsGrid.Visible = false;
            this.listViewJobs.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3, this.columnHeader4, this.columnHeader5, this.columnHeader6, this.columnHeader7 });
            this.listViewJobs.Dock = DockStyle.Fill;
            this.listViewJobs.FullRowSelect = true;
            this.listViewJobs.Name = "listViewJobs";
            this.listViewJobs.SmallImageList = this.imageListReadWrite;
            this.listViewJobs.View = View.Details;
            this.columnHeader1.Text = "Name";
            this.columnHeader2.Text = "Status";
            this.columnHeader3.Text = "System";
            this.columnHeader4.Text = "Last Run On";
            this.columnHeader5.Text = "Schedule";
            this.columnHeader6.Text = "Last Error";
            this.columnHeader7.Text = "Guid";
            this.tabPage2.Controls.Add(this.richTextBoxFullOutput);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Agent Output";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.richTextBoxFullOutput.BackColor = Color.Black;
            this.richTextBoxFullOutput.Dock = DockStyle.Fill;
            this.richTextBoxFullOutput.ForeColor = Color.White;
            this.richTextBoxFullOutput.Name = "richTextBoxFullOutput";
            this.richTextBoxFullOutput.ReadOnly = true;
            this.panelOutput.Controls.Add(this.textBoxOutput);
            this.panelOutput.Controls.Add(this.toolStripDebug);
            this.panelOutput.Dock = DockStyle.Fill;
            this.panelOutput.Name = "panelOutput";
            this.toolStripDebug.Dock = DockStyle.Top;
            this.textBoxOutput.BackColor = Color.Black;
            this.textBoxOutput.Dock = DockStyle.Fill;
            this.textBoxOutput.ForeColor = Color.White;
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            //
            // splitContainer2: job properties (Panel1) and last execution (Panel2)
            //
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.panelProperties);
            this.splitContainer2.Panel2.Controls.Add(this.panelLastStats);
            this.splitContainer2.Size = new Size(326, 720);
            this.splitContainer2.SplitterDistance = 400;
            this.panelProperties.Controls.Add(this.dgvProperties);
            this.panelProperties.Controls.Add(this.panelPropertiesHeader);
            this.panelProperties.Dock = DockStyle.Fill;
            this.panelProperties.Name = "panelProperties";
            this.panelPropertiesHeader.Controls.Add(this.labelSelectedGuid);
            this.panelPropertiesHeader.Controls.Add(this.labelPropTitle);
            this.panelPropertiesHeader.Dock = DockStyle.Top;
            this.panelPropertiesHeader.Height = 24;
            this.panelPropertiesHeader.Name = "panelPropertiesHeader";
            this.labelPropTitle.Dock = DockStyle.Left;
            this.labelPropTitle.Name = "labelPropTitle";
            this.labelPropTitle.Text = "Job Properties";
            this.labelPropTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.labelPropTitle.Width = 110;
            this.labelSelectedGuid.Dock = DockStyle.Fill;
            this.labelSelectedGuid.ForeColor = Color.Gray;
            this.labelSelectedGuid.Name = "labelSelectedGuid";
            this.labelSelectedGuid.Text = "";
            this.labelSelectedGuid.TextAlign = ContentAlignment.MiddleRight;
            this.dgvProperties.AllowUserToAddRows = false;
            this.dgvProperties.AllowUserToDeleteRows = false;
            this.dgvProperties.BackgroundColor = SystemColors.Window;
            this.dgvProperties.Columns.AddRange(new DataGridViewColumn[] { this.PropertyName, this.PropertyValue });
            this.dgvProperties.Dock = DockStyle.Fill;
            this.dgvProperties.Name = "dgvProperties";
            this.dgvProperties.ReadOnly = true;
            this.dgvProperties.RowHeadersVisible = false;
            this.PropertyName.HeaderText = "Property";
            this.PropertyName.Name = "PropertyName";
            this.PropertyValue.HeaderText = "Value";
            this.PropertyValue.Name = "PropertyValue";
            this.panelLastStats.Controls.Add(this.dgvLastStats);
            this.panelLastStats.Controls.Add(this.panel3);
            this.panelLastStats.Dock = DockStyle.Fill;
            this.panelLastStats.Name = "panelLastStats";
            this.panel3.Controls.Add(this.labelLastExecTitle);
            this.panel3.Controls.Add(this.buttonEditPointers);
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Height = 26;
            this.panel3.Name = "panel3";
            this.labelLastExecTitle.Dock = DockStyle.Fill;
            this.labelLastExecTitle.Name = "labelLastExecTitle";
            this.labelLastExecTitle.Text = "Last Execution";
            this.labelLastExecTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonEditPointers.Dock = DockStyle.Right;
            this.buttonEditPointers.Enabled = false;
            this.buttonEditPointers.Name = "buttonEditPointers";
            this.buttonEditPointers.Text = "Edit Pointers...";
            this.buttonEditPointers.Width = 100;
            this.buttonEditPointers.Click += new EventHandler(this.buttonEditPointers_Click);
            this.dgvLastStats.AllowUserToAddRows = false;
            this.dgvLastStats.AllowUserToDeleteRows = false;
            this.dgvLastStats.BackgroundColor = SystemColors.Window;
            this.dgvLastStats.Columns.AddRange(new DataGridViewColumn[] { this.dataGridViewTextBoxColumn1, this.dataGridViewTextBoxColumn2 });
            this.dgvLastStats.Dock = DockStyle.Fill;
            this.dgvLastStats.Name = "dgvLastStats";
            this.dgvLastStats.ReadOnly = true;
            this.dgvLastStats.RowHeadersVisible = false;
            this.dataGridViewTextBoxColumn1.HeaderText = "Statistic";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            //
            // FormMain
            //
            this.ClientSize = new Size(1384, 790);
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.panelManagerUpgrade);
            this.Controls.Add(this.menuStrip2);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DATAZEN MANAGER";
            this.Load += new EventHandler(this.FormMain_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panelProperties.ResumeLayout(false);
            this.panelProperties.PerformLayout();
            this.panelPropertiesHeader.ResumeLayout(false);
            this.panelPropertiesHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProperties)).EndInit();
            this.panelAgents.ResumeLayout(false);
            this.panelAgents.PerformLayout();
            this.panelLastStats.ResumeLayout(false);
            this.panelLastStats.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLastStats)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.toolStripJobs.ResumeLayout(false);
            this.toolStripJobs.PerformLayout();
            this.panelErrorMessage.ResumeLayout(false);
            this.panelErrorMessage.PerformLayout();
            this.panelJobsGrid.ResumeLayout(false);
            this.panelJobsGrid.PerformLayout();
            this.panelMessage.ResumeLayout(false);
            this.panelMessage.PerformLayout();
            this.contextMenuStripJob.ResumeLayout(false);
            this.panelManagerUpgrade.ResumeLayout(false);
            this.panelManagerUpgrade.PerformLayout();
            this.panelOutput.ResumeLayout(false);
            this.panelOutput.PerformLayout();
            this.splitContainerJobs.Panel1.ResumeLayout(false);
            this.splitContainerJobs.Panel2.ResumeLayout(false);
            this.splitContainerJobs.ResumeLayout(false);
            this.toolStripDebug.ResumeLayout(false);
            this.toolStripDebug.PerformLayout();
            this.panelLicenseExpired.ResumeLayout(false);
            this.panelLicenseExpired.PerformLayout();
            this.panelLeftPadding.ResumeLayout(false);
            this.panelLeftPadding.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpenClose)).EndInit();
            this.tabControlJobs.ResumeLayout(false);
            this.tabPageJobsList.ResumeLayout(false);
            this.tabPageJobsList.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
