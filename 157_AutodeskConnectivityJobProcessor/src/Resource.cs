/*
 * Looks up the assembly's localized texts by key: a resource manager is built on first use, and
 * each text property asks it for its key under Culture.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
    /// <summary>
    /// The texts of Resource.resx.
    /// </summary>
    internal static class Resource
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Built once, on the first read, from the resources embedded in this assembly
                // under that base name.
                if (s_resourceManager == null)
                    s_resourceManager = new ResourceManager("Autodesk.Connectivity.JobProcessor.Extensibility.Resource", typeof(Resource).Assembly);
                return s_resourceManager;
            }
        }

        /// <summary>
        /// Null unless set, and GetString then uses the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks its text up again on every read, and a key missing from the
        /// resources yields null.
        /// </summary>
        internal static string dwfCreateJobDescription { get { return ResourceManager.GetString("dwfCreateJobDescription", Culture); } }
        internal static string errorJobParamError { get { return ResourceManager.GetString("errorJobParamError", Culture); } }
        internal static string errorJobTypeError { get { return ResourceManager.GetString("errorJobTypeError", Culture); } }
        internal static string IDS_UPDATERT_DESCRIPTION { get { return ResourceManager.GetString("IDS_UPDATERT_DESCRIPTION", Culture); } }
        internal static string syncPropJobDescription { get { return ResourceManager.GetString("syncPropJobDescription", Culture); } }
        internal static string syncPropJobDescriptionQueueDwfCreateJob { get { return ResourceManager.GetString("syncPropJobDescriptionQueueDwfCreateJob", Culture); } }
    }
}
