using DataZen;
using DZDataLibs;
using DZFileLibs;
using DZOpenAPIControls;
using Newtonsoft.Json;
using OAuth2Wizard;
using System.Security.Cryptography;
using System.Windows.Forms;
using static DZOpenAPIControls.ucAPISpec;
using static TelroVan.openAPISpecAssistant;
namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        private Panel panelCustomScripts;
        private TabControl tabControlDB;
        private TabPage tabPage4;
        private Panel panelSQLUpsert;
        private RichTextBox richTextBoxUpsertScript;
        private Panel panelUpsertLinks;
        private Panel panelInfo;
        private LinkLabel linkLabelPreviewUpsert;
        private LinkLabel linkLabelGenerateScript;
        private Label label27;
        private TabPage tabPage5;
        private Panel panel5;
        private RichTextBox richTextBoxDeleteScript;
        private Panel panel6;
        private Panel panel7;
        private LinkLabel linkLabelPreviewDelete;
        private LinkLabel linkLabelGenerateDeleteScript;
        private Label label30;
        private Label labelScriptingEngine;
        private ComboBox comboBoxScriptFor;
        private Panel panelTargetDBOptions;
        private Label label25;
        private Label label26;
        private ComboBox comboBoxTargetSystem;
        private Label labelSourceDB;
        private Label label9;
        private Button buttonDDLScript;
        private Label label8;
        private ComboBox comboBoxTargetObject;
        private Label label2;
        private CheckBox checkBoxHighPerformance;
        private CheckBox checkBoxAutoRecreateTable;
        private NumericUpDown numericUpDownExecTimeout;
        private Label label4;
        private NumericUpDown numericUpDownBatch;
        private Label labelBatchCount;
        private LinkLabel linkLabelInsertJson;
        private Panel panelConnection;
        private Panel panelTarget;
        private Panel panelTargetContainer;
        private TabControl tabControlHttp;
        private TabPage tabPageUpsert;
        private Panel panel1;
        /// <summary>
        /// Unlike the other controls here, this upsert payload box is internal, so other code in
        /// the same assembly can read or change its text directly.
        /// </summary>
        internal RichTextBox richTextBoxUpsertBody;
        private Panel panel2;
        private Panel panel3;
        private LinkLabel linkLabelPreviewHttpUpsert;
        private LinkLabel linkLabelGenerateHttpPayload;
        private TabPage tabPageDelete;
        private Panel panel4;
        /// <summary>
        /// Internal, like the upsert payload box, so code elsewhere in the assembly can reach the
        /// delete payload text.
        /// </summary>
        internal RichTextBox richTextBoxDeleteBody;
        private Panel panel8;
        private Panel panel9;
        private LinkLabel linkLabelPreviewHttpDelete;
        private LinkLabel linkLabelGenerateDeleteHttpPayload;
        private Panel panelExtraSettings;
        private Panel panelTargetSettings;
        private Panel panelTargetMessagingOptions;
        private Panel panelNoTarget;
        private PictureBox pictureBox1;
        private Label label1;
        private Panel panelLicenseInfo1;
        private PictureBox pictureBox4;
        private Label label48;
        private Panel panelSelectTargetSystem;
        private PictureBox pictureBox2;
        private Label label5;
        private Panel panelExtraOptions;

        private LinkLabel linkLabelCompletionScript;
        private LinkLabel linkLabelInitScript;
        private Label labelFinalScript;
        private Label labelInitScript;
        private Panel panelSQLUpsertAlravioFunctions;
        private Panel panelSQLDeleteAlravioFunctions;
        private Panel panelHTTPUpsertAlravioFunctions;
        private Panel panelHTTPDeleteAlravioFunctions;
        private PictureBox pictureBoxFunctionFileName;
        private RichTextBox richTextBox1;
        private RichTextBox richTextBoxUpsertInfo;
        private RichTextBox richTextBox3;
        private RichTextBox richTextBox5;
        private CheckBox checkBoxAutoAddTackingDateFields;
        private ComboBox comboBoxSchemaDrifting;
        private Label label3;
        /// <summary>
        /// Being private, this event can only be subscribed to or raised from inside this class.
        /// </summary>
        private event Controls.Target.SchemaChangeDelegate OnSchemaChanged;
        /// <summary>
        /// Readable from outside, but only this class can change it.
        /// </summary>
        public bool AllowNoTargetSelection { get; private set; }

        /// <summary>
        /// Outside code may subscribe, but only this class can raise it. With no subscribers the
        /// event field is null, so raising it without a null check would throw.
        /// </summary>
        public event OnTextChangedDelegate OnConnectionChanged;
    }
}
