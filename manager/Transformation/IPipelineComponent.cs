namespace TelroVan.Transformation
{
    /// <summary>
    /// State of a step in the processing pipeline.
    /// </summary>
    public interface IPipelineComponent
    {
        bool IsActive { get; }
        bool IsClosed { get; }
        bool IsSelected { get; }
    }
}
