/*
 * Hosts a target-editing user control and fills it from a saved job writer definition. The
 * constructor builds the form, sets default combo selections, embeds a connection-string editor
 * filtered to DB, HTTP, messaging, drive and big-data connections, and hooks the login-text and
 * schema-change events. SetJobWriter then loads a definition in a fixed order: connection string,
 * the DB target system, a UI refresh, the target object, the per-system options, and last the
 * upsert and delete scripts.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.Utilities.Data;
using Quartz;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Forms;
using TelroVan.Controls.Target;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        bool _isUpdate = false;
        ucConnectionString _connection = null;
        DataSyncStore _syncStore = null;
        AgentStatusResult _agentStatus = null;
        JobWriterDefinition _jobWriter = null;

        List<SourceColumn> _schemaTable = null;
        string _upsertColumns = null;
        bool _rawMessagePassthrough = false;

        private IContainer components = null;

        public ucTarget(DataSyncStore syncStore, AgentStatusResult agentStatus = null)
        {
            InitializeComponent();
            _syncStore = syncStore;
            // When no agent status is passed in, one is fetched from the store with the argument
            // 10.0.
            _agentStatus = agentStatus??syncStore.GetAgentStatus(10.0);

            // Both combos start at their first entry; SetJobWriter may later replace these
            // defaults.
            comboBoxTargetSystem.SelectedIndex = 0;

            comboBoxSchemaDrifting.SelectedIndex = 0;

            // The editor is created with false and the combined filter flags, then placed in
            // panelConnection so it shows inside this control.
            _connection = new ucConnectionString(
                syncStore,
                false,
                ConnectionTypeFilter.DB
                | ConnectionTypeFilter.HTTP
                | ConnectionTypeFilter.Messaging
                | ConnectionTypeFilter.Drive
                | ConnectionTypeFilter.BigData
                );
            _connection.OnLoginTextChanged += new OnTextChangedDelegate(_connection_OnLoginTextChanged);
            panelConnection.Controls.Add(_connection);
            tabControlDB.Dock = DockStyle.Fill;
            SetAlravioFunctions();
            OnSchemaChanged += UcTarget_OnSchemaChanged;
            ApplyLicense();

        }

        /// <summary>
        /// value must not be null, since its ConnectionString is read at once; ConnectionType is
        /// checked only after ConnectionString is assigned.
        /// </summary>
        public void SetJobWriter(JobWriterDefinition value)
        {
            _jobWriter = value;
            
            ConnectionString = value.ConnectionString;
            if (ConnectionType==ConnectionTypes.DB)
            {
                // A null TargetSystem gives a null cst and falls to the default, index 0. For
                // example "ODBC" becomes "odbc" and selects index 2, while any unlisted name also
                // selects 0.
                var cst = value.TargetSystem?.ToLower();
                switch (cst)
                {
                    case "sqlserver": this.SelectedTargetSystem = 0; break;
                    case "sqlservercustom": this.SelectedTargetSystem = 1; break;
                    case "odbc": this.SelectedTargetSystem = 2; break;
                    case "oledb": this.SelectedTargetSystem = 3; break;
                    default:
                        this.SelectedTargetSystem = 0; break;
                }
            }

            // Runs after the target system is chosen and before the options are loaded into the
            // controls.
            UpdateUIOptions(false);

            TargetObject = value.TargetObject;

            if (value.Options != null)
            {
                // Missing values fall back to 0 for the timeout and 1000 for the batch count.
                this.ExecutionTimeout = value.Options.ExecTimeout ?? 0;
                this.BatchCount = value.Options.BatchCount??1000;

                // Any exception here is shown to the user. A null TargetSystem throws on ToUpper, so no
                // options below are loaded, and fields set before a failure keep their values.
                try {
                    // Comparing upper-cased text makes the match case-insensitive, so "Http" is
                    // handled as HTTP.
                    if (value.TargetSystem.ToUpper() == "HTTP")
                    {
                        // Options is read through dynamic, so these members are resolved at run
                        // time and a binding failure ends in the catch below.
                        OptionsUpsert = ((dynamic)value.Options).HttpUpsertSettings;
                        OptionsDelete = ((dynamic)value.Options).HttpDeleteSettings;
                    }
                    else if (value.TargetSystem.ToUpper() == "MESSAGING")
                    {
                        OptionsUpsert = ((dynamic)value.Options).MessagingUpsertSettings;
                        OptionsDelete = ((dynamic)value.Options).MessagingDeleteSettings;
                    }
                    else if (value.TargetSystem.ToUpper() == "BIGDATA")
                    {
                        OptionsUpsert = ((dynamic)value.Options).BigDataUpsertSettings;
                        OptionsDelete = ((dynamic)value.Options).BigDataDeleteSettings;
                        
                    }
                    // DRIVE
                    else if (value.TargetSystem.ToUpper() == "DRIVE")
                    {
                        TargetFileOptions = ((dynamic)value.Options).TargetFileOptions;
                    }
                    // DB
                    else 
                    {
                        // opts is a typed copy used for the flag checks, while the script and null
                        // checks read the raw dynamic object.
                        var opts=(((dynamic)value.Options).ToObject<ScriptExecOptions>());

                        if (((dynamic)value.Options).InitScript != null)
                        {
                            // When a script is null the label keeps the text it already had.
                            this.labelInitScript.Text = ((dynamic)value.Options).InitScript;
                        }
                        if (((dynamic)value.Options).FinalScript != null)
                        {
                            this.labelFinalScript.Text = ((dynamic)value.Options).FinalScript;
                        }
                        
                        // The drifting combo changes only when AutoAdjustTargetSchema is present.
                        // Flags are tested in order, so with both the new-column and
                        // existing-column flags true and the target-schema flag false, index 1 is
                        // chosen.
                        if (((dynamic)value.Options).AutoAdjustTargetSchema != null)
                        {
                            if (opts.AutoAdjustTargetSchema == true)
                                comboBoxSchemaDrifting.SelectedIndex = 3;
                            else if (opts.AutoAdjustNewColumns == true)
                                comboBoxSchemaDrifting.SelectedIndex = 1;
                            else if (opts.AutoAdjustExistingColumns == true)
                                comboBoxSchemaDrifting.SelectedIndex = 2;
                            else
                                comboBoxSchemaDrifting.SelectedIndex = 0;

                        }
                        checkBoxAutoAddTackingDateFields.Checked = opts.AutoAddTrackingDateFields;

                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Target options", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            // These assignments sit outside the Options check and the try, so the scripts are
            // still loaded when Options is null or loading the options failed.
            UpsertScript = value.UpsertScript;
            DeleteScript = value.DeleteScript;
        }

    }
}
