namespace ZALBEFEN.DataSync.Drive
{
    public class BaseDriveConnection
    {
        /// <summary>
        /// Public way to set the override, since its setter is internal.
        /// </summary>
        public void SetPathOverride(string pathOverride)
        {
            PathOrContainerOverride = pathOverride;
        }
                          
        /// <summary>
        /// Directory path override to use (Does not account for [dz_pcid]).
        /// </summary>
        public string PathOrContainerOverride { get; internal set; }

        /// <summary>
        /// Default path/container to use.
        /// </summary>
        public string DefaultPathOrContainer { get; set; }

        /// <summary>
        /// Path or container to use taking into consideration override. 
        /// </summary>
        public string PathOrContainerToUse
        {
            get
            {
                // An empty override counts as unset, so passing null or an empty string here
                // restores the default.
                if (string.IsNullOrEmpty(PathOrContainerOverride))
                {
                    return DefaultPathOrContainer;
                }
                else
                {
                    return PathOrContainerOverride;
                }

            }
        }
    }
}
