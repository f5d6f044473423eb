using System;
using System.IO;

namespace Autodesk.Map.Metadata
{
    /// <summary>
    /// Where the metadata support files are installed and where the user's copies live.
    /// </summary>
    public static class MetadataConstants
    {
        /// <summary>
        /// The install folder, the folder of the metadata assemblies, ending with a separator.
        /// </summary>
        public static readonly string METADATA_CONFIGURATION_PATH =
            Path.GetDirectoryName(typeof(MetadataConstants).Assembly.Location) + Path.DirectorySeparatorChar;

        /// <summary>
        /// The user's metadata folder, which receives the storage configuration and the templates.
        /// </summary>
        public static readonly string METADATA_TEMPLATE_DIRECTORY =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "Runtime", "Metadata");
    }
}
