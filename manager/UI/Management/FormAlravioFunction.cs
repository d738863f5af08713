using System.Windows.Forms;
using TelroVan.UI.Controls.Other;
using ZALBEFEN.DataSync;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.UI.Management
{
    /// <summary>
    /// Function and expression builder: an expression box above the function catalogue
    /// (ucAlravioFunctions); double-clicking an entry inserts it at the cursor.
    /// </summary>
    public partial class FormAlravioFunction : Form
    {
        private TextBox textBoxFunction;
        private ucAlravioFunctions ucFunctions;
        private Button buttonOK;
        private Button buttonCancel;

        public FormAlravioFunction(string function, DataSyncStore syncStore, SourceColumn[] columns, SourceColumn[] parameters,
            ucAlravioFunctions.RuntimeDisplayOptions runtimeOptions = ucAlravioFunctions.RuntimeDisplayOptions.None)
        {
            InitializeComponent();
            textBoxFunction.Text = function;
            // runtimeOptions defaults to None.
            ucFunctions.InitializeFunctions(syncStore, columns, parameters, runtimeOptions);
            // SelectedText replaces any selection, or inserts at the caret when nothing is
            // selected.
            ucFunctions.OnExpressionSelected += (expression) => textBoxFunction.SelectedText = expression;
        }

        /// <summary>
        /// ucFunctions is added before the docked box and panel so it fills the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxFunction = new TextBox { Dock = DockStyle.Top, Height = 60, Multiline = true, ScrollBars = ScrollBars.Vertical };
            ucFunctions = new ucAlravioFunctions { Dock = DockStyle.Fill };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 380, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 460, Top = 8, Width = 75 };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(ucFunctions);
            Controls.Add(textBoxFunction);
            Controls.Add(panelBottom);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Text = "Functions";
            ClientSize = new System.Drawing.Size(545, 480);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The expression as edited.
        /// </summary>
        public string Function { get { return textBoxFunction.Text; } }

        public void RemoveSchemaNode()
        {
            ucFunctions.RemoveSchemaNode();
        }

        public void RemoveDynamicParametersNode()
        {
            ucFunctions.RemoveDynamicParametersNode();
        }
    }
}
