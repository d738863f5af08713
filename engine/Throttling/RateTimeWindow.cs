namespace ZALBEFEN.DataSync.Throttling
{
    /// <summary>
    /// Saved as the index of the editors' window list (Second, Minute, Hour, Day).
    /// </summary>
    public enum RateTimeWindow
    {
        Second = 0,
        Minute = 1,
        Hour = 2,
        Day = 3,
    }
}
