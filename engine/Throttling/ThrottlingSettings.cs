namespace ZALBEFEN.DataSync.Throttling
{
    /// <summary>
    /// At most MaxRate calls (or KB) per Units windows of RateWindow, e.g. 100 per 5 minutes.
    /// </summary>
    public class ThrottlingSettings
    {
        public double MaxRate { get; set; }
        public RateTimeWindow RateWindow { get; set; }
        public int Units { get; set; } = 1;
        public bool AllowBursting { get; set; }
        public RateLimitMode RateMode { get; set; }
    }
}
