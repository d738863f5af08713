/*
 * Gives the main form private named integer codes for job kinds: a writer, two messaging consumers
 * and four source types.
 */
using System.Data.SqlClient;
using System.Web;
using System.Windows.Forms;

using ZALBEFEN.DataSync;
using System.ServiceProcess;
using TelroVan;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Management;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Codes 2 to 4 have no name, yet casting them still succeeds.
        /// </summary>
        private enum JobIconEnum
        {
            JOB_WRITER = 1,
            MESSAGING_CONSUMER = 10,
            DIRECT_MESSAGING_CONSUMER = 9,
            CLOUD_SOURCE = 5,
            DRIVE_SOURCE = 6,
            DB_SOURCE = 7,
            BIGDATA_SOURCE = 8
        };
    }
}
