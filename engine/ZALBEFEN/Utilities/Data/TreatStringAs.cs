namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// How string columns are sized in generated DDL: as the source reports them, or always as
    /// NVARCHAR(4000) or NVARCHAR(MAX).
    /// </summary>
    public enum TreatStringAs
    {
        UseSourcePrecision,
        TreatAsNvarchar4000,
        TreatAsNvarcharMax
    }
}
