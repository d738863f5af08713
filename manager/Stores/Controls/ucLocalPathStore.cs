using System;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using TelroVan.Management;
using Newtonsoft.Json;

namespace TelroVan.Stores.Controls
{
    /// <summary>
    /// Local (or mounted) folder store, read by ConnectionLocalPath. The folder is optional: without
    /// one each job names its own.
    /// </summary>
    public partial class ucLocalPathStore : UserControl, IStoreControl
    {
        public const String _INTERNAL_NAME_ = "localpath";
        public const String _FRIENDLY_NAME_ = "Local Path";

        public ucLocalPathStore()
        {
            InitializeComponent();
        }

        public string ComponentName
        {
            get => _FRIENDLY_NAME_;
        }

        public string InternalName
        {
            get => _INTERNAL_NAME_;
        }

        public DataSyncStore SyncStore { get; set; }

        public string ConnectionString
        {
            get
            {
                // The JSON holds the service name next to the folder. A blank folder is written as
                // an empty string, which leaves the folder to each job.
                return JsonConvert.SerializeObject(new
                {
                    service = InternalName,
                    localpath = textBoxLocalPath.Text
                });
            }
            set
            {
                dynamic obj = JsonConvert.DeserializeObject(value);
                // A missing localpath loads as an empty box instead of null. The service value is
                // not read back.
                textBoxLocalPath.Text = (obj.localpath ?? "").ToString();
            }
        }

        public void SetReadOnly(Boolean readOnly)
        {
            this.Controls.SetEnabled(readOnly, false);
        }

        public void ValidateInput()
        {
        }
    }
}
