using ZALBEFEN.DataSync.Connections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZALBEFEN.DataSync.Transformation
{
    /// <summary>
    /// Interface for handling external transformations
    /// </summary>
	[JsonDllDefinition]
    public interface ITransformationExternal
    {
        /// <summary>
        /// Applies the transformations as required for a given DataTable
        /// </summary>
        /// <param name="table">The table to be transformed</param>
        /// <param name="pipelineConnections">The pipeline connections.</param>
        /// <returns></returns>
        DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections);

        /// <summary>
        /// Determines the name of the ITransformationExternal, a definition that is used in 2 ways<br/>
        /// <list type="bullet">
        /// <item>As definition for printing it in the list of available transformations to be chosen from</item>
        /// <item>As definition for finding back the class indexed by its name when its required to be instantiated </item>
        /// </list>
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Ases the json
        /// </summary>
        /// <returns></returns>
        [CustomIgnore]
        string AsJson();

        /// <summary>
        /// Gets a value indicating whether this <see cref="ITransformationExternal" /> is disabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if disabled; otherwise, <c>false</c>.
        /// </value>
        [CustomIgnore]

        bool Disabled { get; }
    }
}
