namespace TelroVan
{
    /// <summary>
    /// The name the connection dialogs and OAuth pages use for EnzoExceptionHandling
    /// (DisplayException, GetExceptionMsg).
    /// </summary>
    public class AlravioExceptionHandling : EnzoExceptionHandling
    {
    }
}
