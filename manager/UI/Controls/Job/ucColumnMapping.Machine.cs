namespace TelroVan.UI.Controls.Job
{
    public partial class ucColumnMapping
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
