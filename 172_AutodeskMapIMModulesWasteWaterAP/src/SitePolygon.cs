using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Common.API;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// Polygon feature that represents Waste Water Site.
	/// </summary>
	[FeatureItem(FEATURE_CLASS_NAME)]
	public class SitePolygon : PolygonFeatureItem
	{
		/// <summary>
		/// Name of the feature class that contain Waste Water Site features.
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_SITE_POLYGON";

		/// <summary>
		/// Name of the attribute FID_SITE.
		/// </summary>
		public const string ATTRIBUTE_FID_SITE = "FID_SITE";

		/// <summary>
		/// Initializes a new instance of the <see cref="SitePolygon"/> class using the provided feature.
		/// </summary>
		/// <param name="feature">Feature with which new SitePolygon instance is initialized.</param>
		/// <exception cref="InvalidFeatureException">Thrown when the provided feature is invalid.</exception>
		/// <exception cref="System.ArgumentNullException">Thrown when <paramref name="feature"/> is null.</exception>
		public SitePolygon([NotNull] Feature feature)
		    : base(feature)
		{
		}

		/// <summary>
		/// Gets or sets the reference to the WW_SITE parent.
		/// </summary>
		/// <value>WW_SITE fid.</value>
		[FeatureAttribute(ATTRIBUTE_FID_SITE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
		public long? SiteFID
		{
			// An empty attribute reads back as null, so a site polygon with no parent gives a null
			// SiteFID and a null Site.
			get { return Feature.Attributes.Get(ATTRIBUTE_FID_SITE).ValueNullableLong; }
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
				// Null is written explicitly so that clearing the property removes the parent link
				// instead of leaving the old FID in place.
				if (value.HasValue)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets an instance of WWSite feature item that represents a relation to Waste Water Site.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_SITE", "FID", ATTRIBUTE_FID_SITE)]
		public WWSite Site => SiteFID.HasValue ? Get<WWSite>(Connection, "WW_SITE", SiteFID.Value) : null;

		/// <summary>
		///   Determines if the supplied <see cref="FeatureClass" /> is an appropriate type for this feature item class.
		/// </summary>
		/// <remarks>
		///   Normally you should not have to call IsValidFeatureClass since the class constructor will
		///   call it and throw an exception if the passed in feature class is invalid.
		/// </remarks>
		/// <param name="featureClass">The feature class.</param>
		/// <returns>
		///   <see langword="true" /> if the specified feature class is valid; otherwise, <see langword="false" />.
		/// </returns>
		/// <exception cref="System.NullReferenceException">If <paramref name="featureClass" /> is <see langword="null" /></exception>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// The match is ordinal and case sensitive, so only the exact name "WW_SITE_POLYGON"
			// passes.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		/// <summary>
		///   Determines if the supplied <see cref="Feature" /> is an appropriate type for this feature item class.
		/// </summary>
		/// <param name="feature">The feature we are testing.</param>
		/// <returns>
		///   <see langword="true" /> if the specified feature is valid; otherwise, <see langword="false" />.
		/// </returns>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature gives false rather than an exception, so callers can test any feature
			// without guarding first.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}

			// The class name is compared rather than the feature class object itself, so any
			// feature whose class carries this exact name is accepted.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}

		private static readonly ILog logger = LogManager.GetLogger(typeof(SitePolygon));
	}
}
