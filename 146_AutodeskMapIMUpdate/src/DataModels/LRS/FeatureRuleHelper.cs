/*
 * Holds the names of LRS feature rules as compile-time string constants, grouped by feature class,
 * along with the name of the business logic DLL and the name of its rules type. The class has no
 * state, fields or methods. Each value is a literal string with no shared building logic, so
 * editing one changes only that name. C# copies const values into every assembly that references
 * them at compile time. A changed value therefore reaches another assembly only after that
 * assembly is rebuilt.
 */
using Autodesk.Map.IM.FeatureRules;
using System.Data.Common;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
	/// <summary>
	/// Names of the LRS feature rules.
	/// </summary>
	public class FeatureRuleHelper
	{
		#region Constants required for FIM <-> IM integration

		// NOTE!!!! If you change these values, then FIM will need to be changed as well. You can not change the business rule (FR).

		/// <summary>
		/// DLL required for FIM <-> IM integration
		/// </summary>
		public const string IndustryModelLrsBusinessLogicDll = "Autodesk.Map.IM.LRS.BusinessLogic.dll";

		/// <summary>
		/// FR required for FIM <-> IM integration
		/// </summary>
		public const string IndustryModelLrsBusinessLogicLrsFeatureRules = "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules";

		#endregion

		#region LRS Segment Feature

		#region Update geometry
		/// <summary>
		/// Values follow the pattern prefix, underscore, action, underscore, suffix. These geometry
		/// names use the LrsSegmentFeatureGeometry prefix. The split, join and delete names below
		/// use LrsSegmentFeature, so one region holds two prefixes.
		/// </summary>
		public const string LrsSegmentFeatureGeometryUpdateAxisAssetRouteGeometriesBiu = "LrsSegmentFeatureGeometry_UpdateAxisAssetRouteGeometries_BIU";
		public const string LrsSegmentFeatureGeometryUpdateAxisGeometryAiu = "LrsSegmentFeatureGeometry_UpdateAxisGeometry_AIU";
		public const string LrsSegmentFeatureGeometryUpdateAssetGeometryAiu = "LrsSegmentFeatureGeometry_UpdateAssetGeometry_AIU";
		public const string LrsSegmentFeatureGeometryUpdateRouteSegmentGeometryAiu = "LrsSegmentFeatureGeometry_UpdateRouteSegmentGeometry_AIU";

		#endregion

		#region Split Join Segments

        /// <summary>
        /// Split, join and delete names come in pairs whose values differ only in the final suffix,
        /// such as BD and AD here. Changing one member of a pair leaves the other unchanged.
        /// </summary>
        public const string LrsSegmentFeatureSplitSegmentsBd = "LrsSegmentFeature_SplitSegments_BD";
		public const string LrsSegmentFeatureSplitSegmentsAd = "LrsSegmentFeature_SplitSegments_AD";

        public const string LrsSegmentFeatureJoinSegmentsBi = "LrsSegmentFeature_JoinSegments_BI";
		public const string LrsSegmentFeatureJoinSegmentsAi = "LrsSegmentFeature_JoinSegments_AI";

		public const string LrsSegmentFeatureDeleteBd = "LrsSegmentFeature_Delete_BD";
		public const string LrsSegmentFeatureDeleteAd = "LrsSegmentFeature_Delete_AD";

		#endregion

		#endregion

		#region LRS Axis Segment Feature

		public const string LrsAxisSegmentFeatureValidateDataBi = "LrsAxisSegmentFeature_ValidateData_BI";

		public const string LrsAxisSegmentFeatureUpdateAxisGeometryAiu = "LrsAxisSegmentFeature_UpdateAxisGeometry_AIU";

		public const string LrsAxisSegmentFeatureUpdateMeasureBi = "LrsAxisSegmentFeature_UpdateMeasure_BI";

		public const string LrsAxisSegmentFeatureUpdateMeasureAi = "LrsAxisSegmentFeature_UpdateMeasure_AI";

		public const string LrsAxisSegmentFeatureUpdateMeasureBu = "LrsAxisSegmentFeature_UpdateMeasure_BU";

		public const string LrsAxisSegmentFeatureUpdateMeasureAu = "LrsAxisSegmentFeature_UpdateMeasure_AU";

		public const string LrsAxisSegmentFeaturePreventReferenceFidUpdatesBu = "LrsAxisSegmentFeature_PreventReferenceFidUpdates_BU";

		/// <summary>
		/// Internal, unlike most members here, so only code in this assembly can reference it. The
		/// member name reads Geomety while the value reads Geometry, and callers receive the value
		/// string.
		/// </summary>
		internal const string LrsAxisSegmentFeatureUpdateAxisGeometyBd = "LrsAxisSegmentFeature_UpdateAxisGeometry_BD";

		internal const string LrsAxisSegmentFeatureUpdateAxisGeometyAd = "LrsAxisSegmentFeature_UpdateAxisGeometry_AD";

		public const string LrsAxisSegmentFeatureUpdateAxisBd = "LrsAxisSegmentFeature_UpdateAxis_BD";
		public const string LrsAxisSegmentFeatureUpdateAxisAd = "LrsAxisSegmentFeature_UpdateAxis_AD";

		/// <summary>
		/// The RoundValues members write their suffix as upper-case BIU in the member name, where
		/// most members write Bi, Aiu and so on. Only the identifier differs; the value keeps the
		/// same underscore format as the others.
		/// </summary>
		public const string LrsAxisSegmentFeatureRoundValuesBIU = "LrsAxisSegmentFeature_RoundValues_BIU";

		public const string LrsAxisSegmentFeatureDeleteSegmentBd = "LrsAxisSegmentFeature_DeleteSegment_BD";
		public const string LrsAxisSegmentFeatureDeleteSegmentAd = "LrsAxisSegmentFeature_DeleteSegment_AD";

		public const string LrsAxisSegmentFeatureConstraintBi = "LrsAxisSegmentFeature_Constraint_BI";
		#endregion

		#region LRS Asset Feature

		public const string LrsAssetFeaturePreventGeomEditBu = "LrsAssetFeature_PreventGeomEdit_BU";

		public const string LrsAssetFeatureGeometryUpdateAssetMeasureAu = "LrsAssetFeatureGeometry_UpdateAssetMeasure_AU";

		public const string LrsAssetFeatureSplitLineAssetBd = "LrsAssetFeature_SplitLineAsset_BD";
		public const string LrsAssetFeatureSplitLineAssetAd = "LrsAssetFeature_SplitLineAsset_AD";

		public const string LrsAssetFeatureJoinLineAssetsBi = "LrsAssetFeature_JoinLineAssets_BI";
		public const string LrsAssetFeatureJoinLineAssetsAi = "LrsAssetFeature_JoinLineAssets_AI";

		#endregion

		#region LRS Axis Asset Feature

		/// <summary>
		/// Mirrors the axis segment group. ValidateData and Constraint with BI,
		/// PreventReferenceFidUpdates with BU and RoundValues with BIU appear in both, and the
		/// values differ only in the LrsAxisAssetFeature prefix.
		/// </summary>
		public const string LrsAxisAssetFeatureValidateDataBi = "LrsAxisAssetFeature_ValidateData_BI";

		public const string LrsAxisAssetFeatureUpdateAssetBiu = "LrsAxisAssetFeature_UpdateAsset_BIU";

		public const string LrsAxisAssetFeatureUpdateAssetAiu = "LrsAxisAssetFeature_UpdateAsset_AIU";

		public const string LrsAxisAssetFeatureConstraintBi = "LrsAxisAssetFeature_Constraint_BI";

		public const string LrsAxisAssetFeaturePreventReferenceFidUpdatesBu = "LrsAxisAssetFeature_PreventReferenceFidUpdates_BU";

		public const string LrsAxisAssetFeatureRoundValuesBIU = "LrsAxisAssetFeature_RoundValues_BIU";

		public const string LrsAxisAssetFeatureDeleteAssetBd = "LrsAxisAssetFeature_DeleteAsset_BD";

		public const string LrsAxisAssetFeatureDeleteAssetAd = "LrsAxisAssetFeature_DeleteAsset_AD";

		#endregion

		#region LRS Axis Feature

		/// <summary>
		/// PreventGeomEdit carries the BIU suffix here but BU in the LRS Asset Feature group, so
		/// the two values are distinct strings beyond their prefixes.
		/// </summary>
		public const string LrsAxisFeaturePreventGeomEditBiu = "LrsAxisFeature_PreventGeomEdit_BIU";

		public const string LrsAxisFeatureDeleteBd = "LrsAxisFeature_Delete_BD";
		public const string LrsAxisFeatureDeleteAd = "LrsAxisFeature_Delete_AD";

		public const string LrsAxisFeatureUpdateGeometryAi = "LrsAxisFeature_UpdateGeometry_AI";
		#endregion

		#region LRS Route Segment Feature

		public const string LrsRouteSegmentFeatureUpdateGeometryBiu = "LrsRouteSegmentFeature_UpdateGeometry_BIU";

		public const string LrsRouteSegmentFeatureUpdateGeometryAiu = "LrsRouteSegmentFeature_UpdateGeometry_AIU";

		public const string LrsRouteSegmentFeaturePreventGeometryEditBiu = "LrsRouteSegmentFeature_PreventGeometryEdit_BIU";

		public const string LrsRouteSegmentFeatureRoundValuesBIU = "LrsRouteSegmentFeature_RoundValues_BIU";

		/// <summary>
		/// Shares its action name with the next constant; the two values differ only in the BI
		/// versus BIU suffix. Only this one is internal, so code outside the assembly can reach
		/// just the BIU name.
		/// </summary>
		internal const string LrsRouteSegmentFeaturePreventSegmentsOutOfAxisBoundariesBi = "LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BI";
		public const string LrsRouteSegmentFeaturePreventSegmentsOutOfAxisBoundariesBiu = "LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BIU";
		#endregion
	}
}
