using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Translates resource elements using a resource manager and culture.
	/// </summary>
	public partial class ResourceTranslator
	{
		private CultureInfo resourceCulture;
		private ResourceManager resourceManager;

		/// <summary>
		/// The logger is created on first use, keyed to this class.
		/// </summary>
		private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceTranslator"/> class.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="resourceCulture">The culture which determines the current language.</param>
		public ResourceTranslator([CanBeNull] ResourceManager resourceManager, [CanBeNull] CultureInfo resourceCulture)
		{
			// Both values may be null; a null culture is passed as-is to
			// ResourceManager.GetString, which then uses the current UI culture.
			this.resourceManager = resourceManager;
			this.resourceCulture = resourceCulture;
		}

		/// <summary>
		/// Attempts to get a localized string from the given <see cref="ResourceElement"/> using the resource manager and culture passed in the constructor.
		/// </summary>
		/// <param name="resourceElement">The <see cref="ResourceElement"/> whose text is provided if no resource manager exists.</param>
		/// <param name="localizedString">The localized string if a resource could be found; otherwise, <c>null</c>.</param>
		/// <returns>
		/// 	<c>true</c> if a corresponding resource is found for the given key and is not empty; otherwise, <c>false</c>.
		/// </returns>
		public bool TryGetLocalizedString([NotNull] ResourceElement resourceElement, [CanBeNull] out string localizedString)
		{
			if (resourceElement == null)
				throw new ArgumentNullException("resourceElement");

			// Without a resource manager the stored text counts as the translation; with empty
			// text the call falls through and returns false.
			if (resourceManager == null && !string.IsNullOrEmpty(resourceElement.Text))
			{
				// If we have a text of a resource but no resource manager, then we simply use the text.
				localizedString = resourceElement.Text;
				logger.Value.DebugFormat(CultureInfo.CurrentCulture, "No resource manager found. The not translated text '{0}' is returned.", localizedString);
				return true;
			}

			// With a resource manager present, only the key is used, even when the element has
			// text.
			return TryGetLocalizedString(resourceElement.Key, out localizedString);
		}

		/// <summary>
		/// Attempts to get a localized string from the given <paramref name="key"/> using the resource manager and culture passed in the constructor.
		/// </summary>
		/// <param name="key">The resource key used to retrieve the localized string. Ignored if equal null or empty.</param>
		/// <param name="localizedString">The localized string if a resource could be found; otherwise, <c>null</c>.</param>
		/// <returns>
		/// 	<c>true</c> if a corresponding resource is found for the given key and is not empty; otherwise, <c>false</c>.
		/// </returns>
		public bool TryGetLocalizedString([CanBeNull] string key, [CanBeNull] out string localizedString)
		{
			// A null or empty key is never looked up, so it always reports no translation.
			if (string.IsNullOrEmpty(key) || resourceManager == null)
			{
				localizedString = null;
				return false;
			}

			// GetString returns null when the key is missing in the culture and in its fallback
			// cultures; an empty resource is treated the same way.
			string resource = resourceManager.GetString(key, resourceCulture);
			if (string.IsNullOrEmpty(resource))
			{
				localizedString = null;
				return false;
			}
			
			localizedString = resource;
			return true;
		}

		/// <summary>
		/// Gets a localized string for the given <see cref="ResourceElement"/> using the resource manager and culture passed in the constructor.
		/// </summary>
		/// <param name="resourceElement">The <see cref="ResourceElement"/> whose content is provided as fallback if no localized resource exists.</param>
		/// <returns>A resource string if any resource could be found; otherwise, the text of <paramref name="resourceElement"/> is returned.</returns>
		[CanBeNull]
		public string GetLocalizedString([NotNull] ResourceElement resourceElement)
		{
			if (resourceElement == null)
				throw new ArgumentNullException("resourceElement");

			// The element's own text is the fallback when no translation is found.
			return GetLocalizedString(resourceElement.Key, resourceElement.Text);
		}

		/// <summary>
		/// Gets a localized string for the given <paramref name="key"/> using the resource manager and culture passed in the constructor.
		/// </summary>
		/// <param name="key">The resource key used to retrieve the localized string. Ignored if equal null or empty.</param>
		/// <param name="fallbackText">The fallback text which is returned if no resource text exists.</param>
		/// <returns>A resource string if any resource could be found; otherwise, <paramref name="fallbackText"/> is returned.</returns>
		[CanBeNull]
		public string GetLocalizedString([CanBeNull] string key, [CanBeNull] string fallbackText)
		{
			string localizedString;
			// The fallback is returned whenever no non-empty translation exists, so the result is
			// null only when the fallback text is null.
			if (TryGetLocalizedString(key, out localizedString))
			{
				if (string.IsNullOrEmpty(localizedString))
				{
					logger.Value.WarnFormat(CultureInfo.CurrentCulture, "Empty resource found for resource key '{0}'. The fallback text '{1}' is returned.", key, fallbackText);
					localizedString = fallbackText;
				}
				return localizedString;
			}

			// A missing translation is logged at debug level only, since falling back to the
			// stored text is the usual case.
			logger.Value.DebugFormat(CultureInfo.CurrentCulture, "No resource found for resource key '{0}'. The fallback text '{1}' is returned.", key, fallbackText);
			localizedString = fallbackText;
			return localizedString;
		}
	}
}
