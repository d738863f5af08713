/*
 * Predicates that test whether a reader or writer definition belongs to the currently selected job
 * package, by comparing Guids. Each call reads SelectedJobPackage at that moment, so the result
 * follows whatever package is selected at that point.
 */
using ListViewItem = System.Windows.Forms.ListViewItem;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto.Macs;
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
using TelroVan.Controls;
namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// A reader matches only on the package's own Guid, whatever the mode.
        /// </summary>
        private bool IsSelectedJobReader(JobReaderDefinition p) => p.Guid == SelectedJobPackage.Guid;

        /// <summary>
        /// In direct mode the writer is identified by the package's TargetGuid; otherwise writer
        /// and package share the package Guid.
        /// </summary>
        private bool IsSelectedJobWriter(JobWriterDefinition p) => p.Guid == (SelectedJobPackage.IsDirectMode ? SelectedJobPackage.TargetGuid : SelectedJobPackage.Guid);


        private bool MatchesSelectedReader(JobReaderDefinition p) => p.Guid == SelectedJobPackage.Guid;

        /// <summary>
        /// Same mode-dependent Guid choice as IsSelectedJobWriter.
        /// </summary>
        private bool MatchesSelectedWriter(JobWriterDefinition p) => p.Guid == (SelectedJobPackage.IsDirectMode ? SelectedJobPackage.TargetGuid : SelectedJobPackage.Guid);


        private bool IsReaderOfSelectedJob(JobReaderDefinition p) => p.Guid == SelectedJobPackage.Guid;

        /// <summary>
        /// Same mode-dependent Guid choice as the other writer predicates.
        /// </summary>
        private bool IsWriterOfSelectedJob(JobWriterDefinition p) => p.Guid == (SelectedJobPackage.IsDirectMode ? SelectedJobPackage.TargetGuid : SelectedJobPackage.Guid);
    }
}
