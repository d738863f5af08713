using System;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Transformation;
using TelroVan.Transformation.External;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that runs a method of an external .NET library on the table
    /// (ExternalTransformationProxy).
    /// </summary>
    public class ExternalComponent : BaseComponent
    {
        private DataSyncStore _syncStore;
        /// <summary>
        /// A single instance is kept and returned by every GetTransformation call. A caller holding
        /// it sees later edits.
        /// </summary>
        private ExternalTransformationProxy _tx = new ExternalTransformationProxy();
        private TextBox textBoxDLLPath = new TextBox { Left = 110, Top = 5, Width = 320 };
        private Button buttonBrowse = new Button { Left = 435, Top = 4, Width = 75, Text = "Browse..." };
        private ComboBox comboBoxClass = new ComboBox { Left = 110, Top = 30, Width = 400, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox comboBoxMethod = new ComboBox { Left = 110, Top = 55, Width = 400, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The connection box is editable, so a name not in the list is accepted as typed.
        /// </summary>
        private ComboBox comboBoxConnection = new ComboBox { Left = 110, Top = 80, Width = 400 };

        public ExternalComponent(DataSyncStore syncStore)
        {
            _syncStore = syncStore;
            Panel p = new Panel();
            p.Controls.Add(new Label { Left = 5, Top = 8, Width = 100, Text = "Library (DLL)" });
            p.Controls.Add(new Label { Left = 5, Top = 33, Width = 100, Text = "Class" });
            p.Controls.Add(new Label { Left = 5, Top = 58, Width = 100, Text = "Method" });
            p.Controls.Add(new Label { Left = 5, Top = 83, Width = 100, Text = "Connection" });
            p.Controls.AddRange(new Control[] { textBoxDLLPath, buttonBrowse, comboBoxClass, comboBoxMethod, comboBoxConnection });
            SetBody(p);

            buttonBrowse.Click += ButtonBrowse_Click;
            // Methods are refilled for the new class before the step is marked dirty.
            comboBoxClass.SelectedIndexChanged += (s, e) => { FillMethods(); MarkDirty(s); };
            comboBoxMethod.SelectedIndexChanged += (s, e) => MarkDirty(s);
            comboBoxConnection.TextChanged += (s, e) => MarkDirty(s);
            comboBoxConnection.DropDown += ComboBoxConnection_DropDown;
        }

        public override string Title { get { return "External Library"; } }

        private void ComboBoxConnection_DropDown(object sender, EventArgs e)
        {
            try
            {
                // The list is loaded once, on the first drop-down that has a store. Later
                // drop-downs reuse it, and with no store it stays empty.
                if (comboBoxConnection.Items.Count > 0 || _syncStore == null) return;
                foreach (var c in _syncStore.GetConnectionStrings(null))
                    comboBoxConnection.Items.Add(c.Key);
            }
            catch (Exception ex)
            {
                // Errors are shown instead of thrown, so opening the list cannot take down the
                // form.
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Libraries (*.dll)|*.dll" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // The loader is declared outside the try so the finally block can unload its
                // AppDomain even when reading it fails.
                CustomExternalClass2 loader = null;
                try
                {
                    loader = ExternalComponentAssembly2.TryLoadAssembly(dlg.FileName);
                    _tx.DLLPath = dlg.FileName;
                    _tx.DLLVersion = loader.DLLVersion;
                    _tx.Company = loader.CompanyName;
                    _tx.FileSize = loader.FileSize;
                    _tx.AllMethodSignatures = loader.AvailableMethods;
                    // Class names are the keys of the method map, so FillMethods can look methods
                    // up by the selected class.
                    _tx.AllClassNames = loader.AvailableMethods.Keys.ToArray();
                    textBoxDLLPath.Text = dlg.FileName;
                    FillClasses();
                    MarkDirty(this);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error");
                }
                finally
                {
                    // Only the values copied into _tx outlive the loader. Its AppDomain is
                    // unloaded whether or not loading succeeded.
                    if (loader != null && loader.AppDomain != null) AppDomain.Unload(loader.AppDomain);
                }
            }
        }

        private void FillClasses()
        {
            comboBoxClass.Items.Clear();
            if (_tx.AllClassNames != null) comboBoxClass.Items.AddRange(_tx.AllClassNames);
            // A saved class is kept, otherwise the first class is chosen. Either selection raises
            // SelectedIndexChanged, which refills the methods and marks the step dirty.
            if (_tx.ClassName != null) comboBoxClass.SelectedItem = _tx.ClassName;
            else if (comboBoxClass.Items.Count > 0) comboBoxClass.SelectedIndex = 0;
        }

        private void FillMethods()
        {
            comboBoxMethod.Items.Clear();
            string cls = comboBoxClass.SelectedItem as string;
            if (cls != null && _tx.AllMethodSignatures != null && _tx.AllMethodSignatures.ContainsKey(cls))
                comboBoxMethod.Items.AddRange(_tx.AllMethodSignatures[cls]);
            // The saved method is kept only if the selected class offers it, otherwise the first
            // method is chosen.
            if (_tx.MethodSignature != null && comboBoxMethod.Items.Contains(_tx.MethodSignature)) comboBoxMethod.SelectedItem = _tx.MethodSignature;
            else if (comboBoxMethod.Items.Count > 0) comboBoxMethod.SelectedIndex = 0;
        }

        public override ITransformation GetTransformation()
        {
            _tx.Disabled = !IsActive;
            _tx.DLLPath = textBoxDLLPath.Text;
            // Class and method are null when nothing is selected.
            _tx.ClassName = comboBoxClass.SelectedItem as string;
            _tx.MethodSignature = comboBoxMethod.SelectedItem as string;
            _tx.Connection = comboBoxConnection.Text;
            return _tx;
        }

        public override void SetTransformation(ITransformation transformation)
        {
            // With "as", any other transformation type leaves _tx as it is and only refreshes the
            // fields.
            ExternalTransformation tx = transformation as ExternalTransformation;
            if (tx != null)
            {
                _tx.DLLPath = tx.DLLPath;
                _tx.ServerDLLPath = tx.ServerDLLPath;
                _tx.ShadowDLLPath = tx.ShadowDLLPath;
                _tx.ClassName = tx.ClassName;
                _tx.MethodSignature = tx.MethodSignature;
                _tx.DLLVersion = tx.DLLVersion;
                _tx.Company = tx.Company;
                _tx.FileSize = tx.FileSize;
                _tx.Connection = tx.Connection;
                _tx.AllClassNames = tx.AllClassNames;
                _tx.AllMethodSignatures = tx.AllMethodSignatures;
            }
            textBoxDLLPath.Text = _tx.DLLPath;
            comboBoxConnection.Text = _tx.Connection;
            FillClasses();
            // This is called after FillClasses so the dirty mark from its selection change is
            // cleared.
            base.SetTransformation(transformation);
        }
    }
}
