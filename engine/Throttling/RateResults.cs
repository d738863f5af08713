namespace ZALBEFEN.DataSync.Throttling
{
    /// <summary>
    /// What one send used up, charged afterwards to the connection's rate limits.
    /// </summary>
    public class RateResults
    {
        public int TotalCallsMade { get; set; }
        public double TotalsKBSent { get; set; }
    }
}
