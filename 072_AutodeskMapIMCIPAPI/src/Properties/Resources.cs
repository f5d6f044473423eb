/*
 * Exposes the assembly's localized exception messages as static properties, each one a lookup by
 * key in a single shared ResourceManager.
 */
namespace Autodesk.Map.IM.CIP.API.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The assembly's string resources.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Built on first access and then cached in resourceMan. The base name has to match the
        /// embedded resources of this assembly.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("Autodesk.Map.IM.CIP.API.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// While this is null, GetString uses the current UI culture. Setting it changes the
        /// language of every lookup below.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string Exception_DuplicateAttrKeyFound => ResourceManager.GetString("Exception_DuplicateAttrKeyFound", Culture);

        internal static string Exception_DuplicateStateFound => ResourceManager.GetString("Exception_DuplicateStateFound", Culture);
    }
}
