namespace TelroVan
{
    /// <summary>
    /// Raised when the picked connection changes (ucConnectionString.OnLoginTextChanged,
    /// ucTarget.OnConnectionChanged).
    /// </summary>
    public delegate void OnTextChangedDelegate(object sender, System.EventArgs e);
}
