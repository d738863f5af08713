namespace ZALBEFEN.DataSync.Http.Paging
{
    /// <summary>
    /// Offset paging: URLOffsetParam carries the number of records read so far.
    /// </summary>
    public class HttpSimpleOffsetStrategy
    {
        public string URLOffsetParam { get; set; }
        public string URLCountParam { get; set; }
    }
}
