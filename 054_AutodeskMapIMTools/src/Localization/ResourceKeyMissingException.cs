using System;
using System.Resources;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// A framework <see cref="Exception"/> thrown when a localizable key string cannot
    /// be found in an application's <see cref="ResourceManager"/>, esp. sustain objects.
    /// </summary>
    public class ResourceKeyMissingException : IndustryModelException
    {
        /// <summary>
        /// Formats the localized message with the missing key and the resource manager's base name.
        /// </summary>
        internal ResourceKeyMissingException([NotNull] string keyName, [NotNull] string resourceName)
            : base(string.Format(Properties.Resources.NoValueFoundForKeyInResources, keyName, resourceName))
        {}
    }
}
