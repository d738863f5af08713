namespace TelroVan.Controls.Target
{
    /// <summary>
    /// Raised by ucTarget when the source schema it was given changes.
    /// </summary>
    public delegate void SchemaChangeDelegate();
}
