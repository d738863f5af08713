/*
 * Partial Windows Forms user control implementing IParentTarget, holding rich text boxes for
 * upsert and delete bodies plus schema-change and connection-change events.
 */
using DZOpenAPIControls;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows.Forms;
namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        internal RichTextBox richTextBoxUpsertBody;
        internal RichTextBox richTextBoxDeleteBody;

        private event Controls.Target.SchemaChangeDelegate OnSchemaChanged;
        /// <summary>
        /// Only code inside this class can set this flag; other code can only read it.
        /// </summary>
        public bool AllowNoTargetSelection { get; private set; }

        public event OnTextChangedDelegate OnConnectionChanged;
    }
}
