using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// A class that handles some resource translation stuff.
    /// </summary>
    /// <remarks>
    /// It provides methods to handle resources in a custom xml file. 
    /// A resource is defined by a <see cref="ResourceElement"/>. <para/>
    /// It takes as first translation a assembly manifest resource and on some error fall back to the given text <para/>
    /// It provides tries... methods that returns false if something happen.
    /// </remarks>
    public partial class ResourceTranslator
    {
        /// <summary>
        /// Holds the logger.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Holds a resource manager for assembly resources.
        /// </summary>
        [CanBeNull]
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// Holds the resource culture info for the manifest resources. 
        /// </summary>
        [CanBeNull]
        private readonly CultureInfo resourceCulture;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceTranslator"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager object to use for the translations.</param>
        /// <param name="resourceCulture">The culture of the resources.</param>
        public ResourceTranslator([CanBeNull]ResourceManager resourceManager, [CanBeNull]CultureInfo resourceCulture)
        {
            this.resourceManager = resourceManager;
            this.resourceCulture = resourceCulture;
        }

        /// <summary>
        /// Tries to get the localized string for the given resource element.
        /// </summary>
        /// <param name="resourceElement">The resource element to get the string out.</param>
        /// <param name="localizedString">The string as out value.</param>
        /// <returns><c>True</c> if a localized string exist, otherwise <c>false</c>. <para/>
        /// On no resources if the resource element has a not empty text this text will be returned.</returns>
        public bool TryGetLocalizedString([NotNull]ResourceElement resourceElement, [CanBeNull]out string localizedString)
        {
            if (resourceElement == null)
            {
                throw new ArgumentNullException("resourceElement");
            }

            // Without a resource manager a non-empty Text counts as success, and the key is then
            // never looked at.
            if (resourceManager == null && !string.IsNullOrEmpty(resourceElement.Text))
            {
                localizedString = resourceElement.Text;
                logger.Value.DebugFormat(CultureInfo.CurrentCulture, "No resource manager found. The not translated text '{0}' is returned.", localizedString);
                return true;
            }

            // The result depends only on the key: success needs a manager, a non-empty key and a
            // non-empty resource; otherwise the out value is null and the result is false.
            return TryGetLocalizedString(resourceElement.Key, out localizedString);
        }

        /// <summary>
        /// Tries to get the localized string for the given key.
        /// </summary>
        /// <param name="key">The resource key to get the string out.</param>
        /// <param name="localizedString">Is the localized text if the call returns <c>True</c>; otherwise <c>Null</c>.</param>
        /// <returns><c>True</c> if a localized string was found for this key; otherwise <c>False</c>.</returns>
        public bool TryGetLocalizedString([CanBeNull]string key, [CanBeNull]out string localizedString)
        {
            // With a null or empty key, or with no manager, the call fails quietly and never
            // throws.
            if (string.IsNullOrEmpty(key) || resourceManager == null)
            {
                localizedString = null;
                return false;
            }

            // A null resourceCulture makes GetString use the current UI culture, and the manager's
            // normal culture fallback still applies.
            var foundText = resourceManager.GetString(key, resourceCulture);
            // An empty resource string counts as not found, so the empty-string branch in
            // GetLocalizedString is never reached through this path.
            if (string.IsNullOrEmpty(foundText))
            {
                localizedString = null;
                return false;
            }

            localizedString = foundText;
            return true;
        }

        /// <summary>
        /// Gets the localized string for the given resource element.
        /// </summary>
        /// <param name="resourceElement">The resource element to get the string out.</param>
        /// <returns>Then localized string. </returns>
        /// <remarks>Returns the resource element txt property if the key is not found. If no text is available it return <c>null</c>.</remarks>
        [CanBeNull]
        public string GetLocalizedString([NotNull]ResourceElement resourceElement)
        {
            if (resourceElement == null)
            {
                throw new ArgumentNullException("resourceElement");
            }

            // Unlike TryGetLocalizedString, this path always tries the key first and uses Text
            // only as the fallback.
            return GetLocalizedString(resourceElement.Key, resourceElement.Text);
        }

        /// <summary>
        /// Gets the localized string for the given resource key.
        /// </summary>
        /// <param name="key">The resource element to get the string out.</param>
        /// <param name="fallbackText">The fallback text to us if no resource is found.</param>
        /// <returns>Then localized string. </returns>
        /// <remarks>Returns the resource element txt property if the key is not found. If no text is available it return <c>null</c>.</remarks>
        [CanBeNull]
        public string GetLocalizedString([CanBeNull]string key, [CanBeNull]string fallbackText)
        {
            string localizedText;
            if (TryGetLocalizedString(key, out localizedText))
            {
                if (string.IsNullOrEmpty(localizedText))
                {
                    // This branch is reached only if TryGetLocalizedString returns true with an
                    // empty text; the current lookup never does that.
                    logger.Value.WarnFormat(CultureInfo.CurrentCulture, "Empty resource found for resource key '{0}'. The fallback text '{1}' is returned.", key, fallbackText);
                    localizedText = fallbackText;
                }

                return localizedText;
            }

            logger.Value.DebugFormat(CultureInfo.CurrentCulture, "No resource found for resource key '{0}'. The fallback text '{1}' is returned.", key, fallbackText);
            // The fallback may be null, so callers must handle a null result, as the CanBeNull
            // attribute states.
            return fallbackText;
        }
    }
}
