/*
 * Adapts a target-options control to the destination named by its connection string. Setting
 * ConnectionString resolves it through SyncStore and, when the result is a JSON object, reads its
 * service field to relabel the container input and, for FTP, prefill the path. The remaining
 * members report fixed batch and timeout capabilities and read or write the batch and timeout
 * values through numeric inputs.
 */
using ZALBEFEN.DataSync;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelroVan.Controls.Target
{
    public partial class ucDriveOptions : UserControl, ITargetControl
    {
        public string ConnectionString
        {
            get { return _connectionString; }
            set
            {

                _connectionString = value;

                // A null or empty value is stored but leaves the label and list untouched.
                if (!string.IsNullOrEmpty(_connectionString))
                {
                    try
                    {
                        var connstring = SyncStore.ResolveConnectionString(ConnectionString);
                        // Only resolved strings starting with "{" are parsed as JSON; any other
                        // form, or any exception while resolving or parsing, leaves the label as
                        // it was.
                        if (connstring.StartsWith("{"))
                        {
                            dynamic o = Newtonsoft.Json.JsonConvert.DeserializeObject(connstring);
                            // Service names are lowercased before comparing, so "LocalPath" and
                            // "localpath" both match.
                            if ((o.service?.ToString().ToLower()) == "localpath")
                            {

                                labelContainer.Text = "Path:";
                                comboBoxTargetDriveContainer.Items.Clear();

                            }
                            else if (o.service?.ToString().ToLower() == "ftp")
                            {
                                labelContainer.Text = "FTP Path:";
                                string si = o.uri?.ToString();
                                string base_directory = "";
                                var q = si.IndexOf("://");
                                var r = q > 0 ? si.IndexOf('/', q + 3) : -1;
                                if (r > 0)
                                {
                                    base_directory = si.Substring(r + 1);
                                    // Only fills the combo when it is blank, so a path the user
                                    // already entered is kept.
                                    if (comboBoxTargetDriveContainer.Text.Trim().Length == 0)
                                        comboBoxTargetDriveContainer.Text = base_directory;
                                }

                                comboBoxTargetDriveContainer.Items.Clear();

                            }

                            else if (o.service?.ToString().ToLower() == "awss3")
                                labelContainer.Text = "Bucket:";
                            else if (o.service?.ToString().ToLower() == "azcontainer")
                                labelContainer.Text = "Container:";
                            else
                                labelContainer.Text = "Container:";

                        }
                    }

                    catch { }

                }
            }
        }
        public void SetDeleteMode(bool isDeleteMode)
        {
            return;
        }

        public IParentTarget TargetContainer { get; set; }



        public void RefreshUpsertColumns(string upsertColumns)
        {
            try
            {
                // The not-recommended panel is shown whenever any upsert columns are given.
                panelUpsertNotRecommended.Visible = !string.IsNullOrEmpty(upsertColumns);
            }
            catch { }
        }

       
        /// <summary>
        /// Batching is reported as unsupported, yet the batch count is still read from and written
        /// to its numeric input.
        /// </summary>
        public bool SupportsBatch { get { return false; } }
        public int MaxBatchValue { get { return 1000; } }
        public int DefaultBatchValue { get { return Convert.ToInt32(numericUpDownBatchCount.Value); } set { numericUpDownBatchCount.Value = value; } }
        public bool SupportsExecTimeout { get { return true; } }
        public int DefaultExecTimeout { get { return 5; } }
        /// <summary>
        /// DefaultExecTimeout is a fixed 5, separate from the current value held in this numeric
        /// input.
        /// </summary>
        public int ExecTimeout { get { return Convert.ToInt32(numericUpDownExecTimeoutDrive.Value); } set { numericUpDownExecTimeoutDrive.Value = value; } }

    }
}
