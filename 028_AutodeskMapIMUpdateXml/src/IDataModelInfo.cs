using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Version = System.Version;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Provides information about a data model.
	/// </summary>
	public interface IDataModelInfo : IDisposable
	{
		/// <summary>
		/// Gets the data model code number.
		/// </summary>
		/// <value>
		/// The IM data model number.
		/// </value>
		[CanBeNull]
		DMCodeNumber DataModelCode { get; }

		/// <summary>
		/// Gets the caption prefixed used when no <c>title</c> element is set in the XML file.
		/// </summary>
		/// <value>
		/// The caption prefix used when no <c>title</c> element is set in the XML file; otherwise, <c>null</c>.
		/// </value>
		[CanBeNull]
		string CaptionPrefixFallback { get; }

		/// <summary>
		/// Gets the collection that lists all required data models by this data model.
		/// </summary>
		/// <value>
		/// An <see cref="ICollection{DMCodeNumber}"/> with all required data models; otherwise, <c>null</c>.
		/// </value>
		/// <remarks>
		/// The collection act as a mask for data models required in a updated data model.
		/// Data model codes that are not present in the collection are ignored when updating.
		/// </remarks>
		[NotNull]
		ICollection<DMCodeNumber> RequiredDataModelCodes { get; }

		/// <summary>
		/// Gets the value that describes from what class to get localization resources when showing changes.
		/// </summary>
		/// <value>
		/// The value that describes from with class to get localization resources when showing changes;
		/// otherwise, <c>null</c>.
		/// </value>
		[CanBeNull]
		string LocalizationResourceFileName { get; }
		
		/// <summary>
		/// The highest data model version this information applies to, or null if none is given.
		/// When it is compared through the CompareTo extension, a non-null version is always
		/// greater than a null one, and the field count decides how many version parts are
		/// considered.
		/// </summary>
		[CanBeNull]
		Version MaxVersion { get; }

		/// <summary>
		/// Gets the description of the data model.
		/// </summary>
		[CanBeNull]
		ResourceElement DataModelDescription { get; }

		/// <summary>
		/// Gets the versions of the data model with their descriptions.
		/// </summary>
		[NotNull]
		IEnumerable<KeyValuePair<Version, ResourceElement>> GetVersions();

		/// <summary>
		/// Gets the full version graph of the data model.
		/// </summary>
		[NotNull]
		VersionGraph GetVersionGraph();
	}
}
