/*
 * Configures the drive-source path controls from a connection string whenever one is assigned. The
 * setter stores the value, resets the path controls, then resolves the string through SyncStore
 * and reads its JSON "service" field. That field decides the path label, which buttons show and
 * whether the path box is editable. The getter returns the stored value unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucDriveSource : UserControl, ISourceControl
    {
        public string ConnectionString
        {
            set
            {
                // set backing field and update UI based on connection string values
                _connectionString = value;
                // The reset runs before any parsing, so a null or empty string leaves schema
                // picking disabled, the select button hidden and the path list empty.
                linkLabelPickSchema.Enabled = false;
                buttonSelectPath.Visible = false;
                comboBoxPath.Items.Clear();
                if (!(string.IsNullOrEmpty(_connectionString)))
                {
                    // Any exception from resolving or parsing is swallowed, and the controls keep
                    // whatever state they had reached.
                    try
                    {
                        // This reads through the getter, so it resolves the value just stored
                        // above.
                        string storeCs = SyncStore.ResolveConnectionString(ConnectionString);
                        dynamic connObj = JsonConvert.DeserializeObject(storeCs);
                        // Enable setup button if service is localpath
                        linkLabelPickSchema.Enabled = connObj.service?.ToString().ToLower() == "localpath";
                        // Disable the archive options until the service is known to be a local path
                        this.buttonArchiveFolder.Enabled = this.textBoxArchiveFolder.Enabled = this.checkBoxArchive.Enabled = false;
                        // The address the FTP branch wrote is no path for another connection.
                        if (this.labelPath.Text == "FTP URI:" && connObj.service?.ToString().ToLower() != "ftp")
                            this.comboBoxPath.Text = "";
                        // Service names are compared in lower case, so "LocalPath" also matches
                        // here.
                        if (connObj.service?.ToString().ToLower() == "localpath")
                        {
                            this.labelPath.Text = "Directory Override:";
                            this.buttonSelectPath.Visible = true;
                            this.comboBoxPath.Enabled = false;
                            this.checkBoxArchive.Enabled = true;
                            // The archive folder controls follow the archive checkbox's current
                            // checked state.
                            this.buttonArchiveFolder.Enabled = this.textBoxArchiveFolder.Enabled = checkBoxArchive.Checked;
                        }
                        else if (connObj.service?.ToString().ToLower() == "ftp")
                        {
                            this.labelPath.Text = "FTP URI:";
                            // A missing "uri" field leaves the path text null.
                            this.comboBoxPath.Text = connObj.uri?.ToString();
                            this.comboBoxPath.Enabled = false;
                        }
                        else
                        {
                            // Any other service, including a missing one, lets the user type the
                            // path.
                            this.comboBoxPath.Enabled = true;
                            if (connObj.service?.ToString().ToLower() == "awss3")
                            {
                                this.labelPath.Text = "Bucket Override:";
                            }
                            else
                            {
                                // Every service other than "awss3" gets the container label.
                                this.labelPath.Text = "Container Override:";
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            get
            {
                return _connectionString;
            }
        }
    }
}
