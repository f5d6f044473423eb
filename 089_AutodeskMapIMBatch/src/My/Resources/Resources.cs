/*
 * Provides typed access to the batch host's message strings. Each property looks up its own key
 * through one shared ResourceManager, which is created on first use. Each lookup passes
 * resourceCulture, so that field decides which culture's text is returned.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.Map.IM.Batch.My.Resources
{
    /// <summary>
    /// The batch host's messages, read from Autodesk.Map.IM.Batch.Resources.
    /// </summary>
    internal sealed class Resources
    {
        private static ResourceManager resourceMan;
        /// <summary>
        /// Nothing in this class assigns it, so it stays null and GetString uses the current UI
        /// culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is created once and reused by every later lookup.
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("Autodesk.Map.IM.Batch.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string CommandLineParameterMissing
        {
            get
            {
                // GetString returns null when the key is found in neither the requested culture
                // nor its fallbacks.
                return ResourceManager.GetString("CommandLineParameterMissing", resourceCulture);
            }
        }

        internal static string CommandLineUsingStatement
        {
            get
            {
                return ResourceManager.GetString("CommandLineUsingStatement", resourceCulture);
            }
        }

        internal static string ErrorMessageErrorInBatch
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageErrorInBatch", resourceCulture);
            }
        }

        internal static string ErrorMessageErrorOccurredInFeatureRule
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageErrorOccurredInFeatureRule", resourceCulture);
            }
        }

        internal static string ErrorMessageFileNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageFileNotFound", resourceCulture);
            }
        }

        internal static string ErrorMessageXmlFileCorrupt
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageXmlFileCorrupt", resourceCulture);
            }
        }
    }
}
