/*
 * Lists the kinds of error that data matching can report, and gives each one a localization key
 * through the LRKeyDescription attribute.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	/// <summary>
	/// No member has an explicit value, so values count up from zero in declaration order.
	/// Inserting or reordering a member changes the numbers of every member after it.
	/// </summary>
	public enum DataMatchingErrorCode
	{
		/// <summary>
		/// Each attribute names the localization key for its member's description; the key text is
		/// not always the same as the member name.
		/// </summary>
		[LRKeyDescription("DataMatchingAttributeValuesConflict")]
		AttributeValuesConflicting,
		[LRKeyDescription("DataMatchingCanNotFindImportFeature")]
		CanNotFindImportFeature,
		[LRKeyDescription("DataMatchingCanNotFindMainFeatureClass")]
		CanNotFindMainFeatureClass,
		[LRKeyDescription("DataMatchingCanNotLoadMatchingFeature")]
		CanNotLoadMainFeature,
		[LRKeyDescription("DataMatchingCanNotMatchThisFeatureClass")]
		CanNotMatchThisFeatureClass,
		[LRKeyDescription("DataMatchingDifferentNumberOfSoftSplits")]
		DifferentNumberOfSoftSplits,
		[LRKeyDescription("DataMatchingErrorMatchingParentFeature")]
		ErrorWhileMatchingParentFeature,
		[LRKeyDescription("DataMatchingCouldMatchManholesButNotSection")]
		FoundManholesButNotSection,
		[LRKeyDescription("DataMatchingInternalError")]
		InternalError,
		/// <summary>
		/// This member shares the key DataMatchingValueIsNull with ValueIsNull, so both codes
		/// resolve to the same description text.
		/// </summary>
		[LRKeyDescription("DataMatchingValueIsNull")]
		MatchingAttributeIsNull,

		[LRKeyDescription("DataMatchingUnknownFeatureClassHeuristically")]
		MatchingUnknownFeatureClassHeuristically,
		[LRKeyDescription("DataMatchingMultipleManholesSameName")]
		MultipleManholesFoundWithMatchingName,
		[LRKeyDescription("DataMatchingMultipleMatchingFeatures")]
		MultipleMatchingFeatures,
		[LRKeyDescription("DataMatchingParentNewNotInImport")]
		ParentNewAndNotInImport,
		[LRKeyDescription("DataMatchingUnableToFindUtilityGeometry")]
		UnableToFindUtilityGeometryFeature,
		[LRKeyDescription("DataMatchingUnableToMatchSoftSplit")]
		UnableToFindMatchingSoftSplit,
		[LRKeyDescription("DataMatchingValueIsInvalid")]
		ValueIsInvalid,
		[LRKeyDescription("DataMatchingValueIsNull")]
		ValueIsNull
	}
}
