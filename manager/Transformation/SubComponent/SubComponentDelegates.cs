namespace TelroVan.Transformation.SubComponent
{
    /// <summary>
    /// Raised by a step's core control when one of its settings changes.
    /// </summary>
    public delegate void OnDataChangeDeletage(object sender);

    /// <summary>
    /// Raised by a step's core control when it is clicked.
    /// </summary>
    public delegate void OnClickComponentDelegate(object sender);
}
