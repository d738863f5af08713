namespace ZALBEFEN.DataSync.AlravioFunctions
{
    /// <summary>
    /// A function that templates can call as #name(...), with what the function picker shows
    /// about it.
    /// </summary>
    public interface IFunctionDefinition
    {
        string Name { get; }
        string Description { get; }
        string[] Examples { get; }
        string GroupName { get; }
        bool IsInternal { get; }
        object Parse(string command);
    }
}
