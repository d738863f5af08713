/*
 * Selects job reader definitions whose job key equals the job key typed into the form.
 */
using ZALBEFEN.DataSync;
using System;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class FormSyncConsumer : Form
    {
        /// <summary>
        /// Ignores case and outer spaces, so " Job1 " matches "job1".
        /// </summary>
        bool PickReaderDefinition_Filter(JobReaderDefinition p) => p.JobKey.Trim().ToLower() == textBoxJobKey.Text.Trim().ToLower();
    }
}
