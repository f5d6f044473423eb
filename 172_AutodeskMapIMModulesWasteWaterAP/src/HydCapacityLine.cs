using System;

using Autodesk.Map.IM.Data.DataValidation;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{		
	/// <summary>
	/// 
 	/// Represented feature class: WW_HYD_CAPACITY_LINE
	/// </summary>	
	[FeatureItem("WW_HYD_CAPACITY_LINE")]
	public class HydCapacityLine : FeatureItem
	{
		/// <summary>
		/// Name of related feature class for this class.
		/// The naming convention for constants in this class: ATTRIBUTE_[name in ALL UPPER CASE seperated by underscore]
		/// The Full names (identifiers) of the fields in this class are derived from the name if not provided explicitly (FullName="..."), 
		/// as the naming context cannot be taken for granted at least for the names of relationships
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_HYD_CAPACITY_LINE";	

		/// <summary>
		/// Constructor(s)		
		/// </summary>
		/// <param name="feature">feature instance wrapped by this instance</param>
		public HydCapacityLine([NotNull]Feature feature) : base(feature)
		{
		}

		#region Attributes of feature

		/// <summary>
		/// Attribute description
		/// Specifies the representative capacity for hydraulic elements of the same system type: chambers, pipes, orifices, and so on.  Typically derived from further analysis using a network hydraulic model.
		/// </summary>
		public const string ATTRIBUTE_CAPACITY = "CAPACITY";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute CAPACITY</value>
		[FeatureAttributeAttribute("CAPACITY")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
		public double? Capacity
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
				// A null value clears the column. Any double, including 0 and negative values, is
				// written unchanged; this setter checks no range.
				if (value != null)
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
		/// Attribute description
		/// When the storage site FID equals the system capacity line FID, it is assumed this water level corresponds to the entire system capacity.  Otherwise, this is the capacity line for an hydraulic element of one system type, for example orifices.
		/// </summary>
		public const string ATTRIBUTE_FID_HYD_STORAGE_SITE = "FID_HYD_STORAGE_SITE";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The Int64 value from attribute FID_HYD_STORAGE_SITE</value>
		[FeatureAttributeAttribute("FID_HYD_STORAGE_SITE")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYD_STORAGE_SITE)]
		public Int64? HydStorageSiteFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_STORAGE_SITE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_STORAGE_SITE);
				// Clearing this FID makes the HydStorageSite property return null on its next
				// read, because the parent is looked up from this value each time.
				if (value != null)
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
		/// Attribute description
		/// Specifies the water level in feet corresponding to the discrete capacity volume for a hydraulic element or system type. 
		/// </summary>
		public const string ATTRIBUTE_WATER_LEVEL = "WATER_LEVEL";

		/// <summary>
		///  Get / Set attribute value
		/// </summary>
		/// <value>The double value from attribute WATER_LEVEL</value>
		[FeatureAttributeAttribute("WATER_LEVEL")]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WATER_LEVEL)]
		public double? WaterLevel
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
				if (value != null)
				{
					attribute.Value = value.Value;
				}
				else
				{
					attribute.Value = null;
				}
			}
		}
		#endregion

		#region Parent relations of feature
		/// <summary>
		/// Get return parent features of the type HydStorageSite
		/// </summary>
		[ParentRelationAttribute("WW_HYD_STORAGE_SITE", "FID", "FID_HYD_STORAGE_SITE")]				
		[CanBeNull]
		public HydStorageSite HydStorageSite { get { 
			// A null HydStorageSiteFID returns null without querying the connection. A set FID can
			// still yield null when no WW_HYD_STORAGE_SITE row has that FID, so callers must check
			// for null either way.
			return HydStorageSiteFID == null ? null : FeatureItem.Get<HydStorageSite>(Connection, "WW_HYD_STORAGE_SITE", HydStorageSiteFID.Value);
			} 
		}


		#endregion

		private static readonly ILog logger = LogManager.GetLogger(typeof(HydCapacityLine));

		#region protected methods
		/// <inheritdoc />
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// The comparison is ordinal and case-sensitive, so a feature class named
			// "ww_hyd_capacity_line" is rejected. The check must use the same rule as
			// IsValidFeature below, or the two can disagree about one feature.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}
		#endregion

		/// <summary>
		/// Determines whether a given feature is a valid HydCapacityLine
		/// </summary>
		/// <param name="feature">The feature to check.</param>
		/// <returns>
		///   <c>true</c> if the feature is a HydCapacityLine; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature is reported as invalid rather than throwing, so callers can pass any
			// candidate without checking it first.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}

			// The log line runs before the name check, so every call leaves a debug entry whether
			// or not the feature matches.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
	}
}
