namespace ZALBEFEN.DataSync.Transformation
{
    /// <summary>
    /// T is the concrete type that FromJson builds.
    /// </summary>
    public class BaseTransformation<T>
        where T : ITransformation, new()
    {
        /// <summary>
        /// Serializes the runtime type, so the public properties of a subclass are included.
        /// </summary>
        public string AsJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// A descriptive name for this transformation.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Indicates whether this transformation is to be skipped during operation.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// Load a subclass of this class from a JSON string.
        /// </summary>
        public static T FromJson(string json)
        {
            // Malformed JSON makes Newtonsoft.Json throw.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }
}
