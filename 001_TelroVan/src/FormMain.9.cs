using DZAPISpec.Models;
using DZSharedLibs;
using EnzoEncryption;
using TelroVan.Helpers;
using TelroVan.Installer;
using TelroVan.Models;
using TelroVan.Models.DesiredState;
using TelroVan.Services;
using TelroVan.Services.DesiredState;
using ListViewItem = System.Windows.Forms.ListViewItem;
using Newtonsoft.Json;
using OAuth2Wizard;
using OAuth2Wizard.Exceptions;
using OAuth2Wizard.Helpers;
using OAuth2Wizard.Services;
using Org.BouncyCastle.Crypto.Macs;
using Server2.Services;
using Server2.Services.DesiredState;
using Syncranize.Controls.OpenAPIControls;
using Syncranize.Infrastructure.FileStorage;
using Syncranize.Services;
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using SysTask = System.Threading.Tasks;
using Timer = System.Windows.Forms.Timer;
using ZALBEFEN.DataSync;
using Enzo.Data.Manager.Control;
using TelroVan.Controls;
using TelroVan.Controls.ConfigToolbox;
using TelroVan.Services.MonitoringSetupControls;
using Syncranize.Controls.Schedulers;
namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Readers always match the package's own Guid, whatever the mode.
        /// </summary>
        private bool IsSelectedJobReader(JobReaderDefinition p) => p.Guid == SelectedJobPackage.Guid;

        /// <summary>
        /// In direct mode the writer is keyed by the package's TargetGuid, not its own Guid, so a
        /// writer stored under the package Guid is not matched then. Otherwise reader and writer
        /// share the package Guid.
        /// </summary>
        private bool IsSelectedJobWriter(JobWriterDefinition p) => p.Guid == (SelectedJobPackage.IsDirectMode ? SelectedJobPackage.TargetGuid : SelectedJobPackage.Guid);


        private bool MatchesSelectedReader(JobReaderDefinition p) => p.Guid == SelectedJobPackage.Guid;

        /// <summary>
        /// Same writer rule as IsSelectedJobWriter. The direct-mode branch must stay identical in
        /// all three writer predicates.
        /// </summary>
        private bool MatchesSelectedWriter(JobWriterDefinition p) => p.Guid == (SelectedJobPackage.IsDirectMode ? SelectedJobPackage.TargetGuid : SelectedJobPackage.Guid);


        private bool IsReaderOfSelectedJob(JobReaderDefinition p) => p.Guid == SelectedJobPackage.Guid;

        private bool IsWriterOfSelectedJob(JobWriterDefinition p) => p.Guid == (SelectedJobPackage.IsDirectMode ? SelectedJobPackage.TargetGuid : SelectedJobPackage.Guid);
    }
}
