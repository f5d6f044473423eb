/*
 * Reads the factory API's three strings by key from one lazily created ResourceManager, in the
 * culture set on Culture.
 */
namespace Autodesk.Factory.FactoryAPI.Properties
{
    /// <summary>
    /// The strings of the factory API, read from the embedded Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is made on first use and then reused. Its name must match the
                // embedded resource's name, or GetString cannot find the strings.
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("Autodesk.Factory.FactoryAPI.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Left null, GetString falls back to the current UI culture.
        /// </summary>
        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static string InvalidAssetInfoInput
        {
            get { return ResourceManager.GetString("InvalidAssetInfoInput", Culture); }
        }

        internal static string MissingAsset
        {
            get { return ResourceManager.GetString("MissingAsset", Culture); }
        }

        internal static string Missing2DAssetRepresentation
        {
            get { return ResourceManager.GetString("Missing2DAssetRepresentation", Culture); }
        }
    }
}
