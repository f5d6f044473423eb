/*
 * Wraps a feature of class WW_IMP_FEAT_PARENT_MATCH as a typed item whose two long properties read
 * and write attribute values on the underlying feature. ImpFeatParent resolves the parent record
 * by looking up the stored FID in WW_IMP_FEAT_PARENT. Both class checks compare names exactly,
 * case included.
 */
using JetBrains.Annotations;
using System;
using log4net;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	[FeatureItem(FEATURE_CLASS_NAME)]
	public class ImpFeatParentMatch : FeatureItem
	{
		public const string FEATURE_CLASS_NAME = "WW_IMP_FEAT_PARENT_MATCH";
		public const string ATTRIBUTE_FID_IMP_FEAT_PARENT = "FID_IMP_FEAT_PARENT";
		public const string ATTRIBUTE_FID_PARENT_MATCHING = "FID_PARENT_MATCHING";

		public ImpFeatParentMatch([NotNull] Feature feature) : base(feature) { }

		[FeatureAttribute(ATTRIBUTE_FID_IMP_FEAT_PARENT)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_IMP_FEAT_PARENT)]
		public long ImpFeatParentFID
		{
			get
			{
				return Feature.Attributes.Get(ATTRIBUTE_FID_IMP_FEAT_PARENT).ValueLong;
			}
			set
			{
				Feature.Attributes.Get(ATTRIBUTE_FID_IMP_FEAT_PARENT).Value = value;
			}
		}

		[FeatureAttribute(ATTRIBUTE_FID_PARENT_MATCHING)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PARENT_MATCHING)]
		public long ParentMatchingFID
		{
			get
			{
				return Feature.Attributes.Get(ATTRIBUTE_FID_PARENT_MATCHING).ValueLong;
			}
			set
			{
				Feature.Attributes.Get(ATTRIBUTE_FID_PARENT_MATCHING).Value = value;
			}
		}

		[NotNull]
		[ParentRelation("WW_IMP_FEAT_PARENT", "FID", ATTRIBUTE_FID_IMP_FEAT_PARENT)]
		public ImpFeatParent ImpFeatParent => Get<ImpFeatParent>(Connection, "WW_IMP_FEAT_PARENT", ImpFeatParentFID);

		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// Ordinal comparison means a class named ww_imp_feat_parent_match in lower case is
			// rejected.
			return string.Equals(ImpFeatParentMatch.FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		public static bool IsValidFeature(Feature feature)
		{
			// A null feature yields false after a debug log instead of throwing.
			if(feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Static and shared by every instance; only the static IsValidFeature writes to it.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof(ImpFeatParentMatch));
	}
}
