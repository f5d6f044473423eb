using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>Representation of the database table <c>WW_MEASURING_STATION</c>.</summary>
	[FeatureItem(FEATURE_CLASS_NAME)]
	public class MeasuringStation : PointFeatureItem
	{
		/// <summary>Name of the class or table in database.</summary>
		public const string FEATURE_CLASS_NAME = "WW_MEASURING_STATION";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_DEPTH_FILTER = "DEPTH_FILTER";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_DIAMETER = "DIAMETER";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_ELEVATION_EDGE = "ELEVATION_EDGE";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_END_FILTER = "END_FILTER";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_FID_OPERATING_COLLECTION = "FID_OPERATING_COLLECTION";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_ID_CYCLE = "ID_CYCLE";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_OUTERFIELD_DESCRIPTION = "OUTERFIELD_DESCRIPTION";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_SOIL_CHARACTERISTIC = "SOIL_CHARACTERISTIC";
		/// <summary>Name of the attribute or column in database.</summary>
		public const string ATTRIBUTE_START_FILTER = "START_FILTER";
		/// <summary>
		/// Marked for clearing when the feature cache is cleared, so the next read of
		/// ImportedFeatures queries again instead of serving a stale list.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
		/// <summary>
		/// Cleared with the feature cache like the imported-feature list, so Measurings is rebuilt
		/// on its next read.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<Measuring> collectionMeasurings;
		private static readonly ILog logger = LogManager.GetLogger(typeof (MeasuringStation));
		/// <summary>Creates an instance of MeasuringStation class.</summary>
		/// <param name="feature">Value resolved in order to build up the instance.</param>
		public MeasuringStation([NotNull] Feature feature)
			: base(feature)
		{}

		/// <summary>A collection of FeatureItems, of type <see cref="Measuring" />.</summary>
		/// <exception cref="InvalidOperationException">The used <see cref="FeatureConnection"/> is not open.</exception>
		/// <exception cref="InvalidOperationException">The FID of this FeatureItem <see cref="FeatureItem.FID"/> is invalid, e.g. because this instance was created extenally.</exception>
		/// <exception cref="InvalidOperationException">The database table <em>WW_MEASURING.FID_MEASURING_STATION</em> is missing or the associated column is missing.</exception>
		[NotNull]
		[Obsolete("Use Measurings instead.",true)]
		public FeatureItemCollection<Measuring> Stations
		{
			// Forwards to Measurings, so both names share one cached collection; the obsolete
			// attribute with error set to true makes any compiled use of this name fail.
			get { return Measurings; }
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_DATE_CREATION"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
		public DateTime? DateCreation
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				return attribute.ValueNullableDateTime;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				// Unlike the string properties, a null here is written as a database null, so the
				// value round-trips as null.
				if (value != null)
					attribute.Value = (DateTime) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_DEPTH_FILTER"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_DEPTH_FILTER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH_FILTER)]
		public double? DepthFilter
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH_FILTER);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH_FILTER);
				// A null value clears the column; a non-null value is stored unwrapped as a
				// double.
				if (value != null)
					attribute.Value = (double) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_DIAMETER"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_DIAMETER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIAMETER)]
		public long? Diameter
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DIAMETER);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_DIAMETER);
				// A null value clears the column; a non-null value is stored unwrapped as a long.
				if (value != null)
					attribute.Value = (long) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>
		/// Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.
		/// <see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_ELEVATION_EDGE"/>.
		/// </summary>   
		[FeatureAttribute(ATTRIBUTE_ELEVATION_EDGE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ELEVATION_EDGE)]
		public double? ElevationEdge
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ELEVATION_EDGE);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ELEVATION_EDGE);
				// A null value clears the column.
				if (value != null)
					attribute.Value = (double) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_END_FILTER"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_END_FILTER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_END_FILTER)]
		public double? EndFilter
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_END_FILTER);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_END_FILTER);
				// A null value clears the column.
				if (value != null)
					attribute.Value = (double) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_FID_OPERATING_COLLECTION"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_FID_OPERATING_COLLECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATING_COLLECTION)]
		public long? OperatingCollectionFID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATING_COLLECTION);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATING_COLLECTION);
				// Clearing this FID makes OperatingCollection return null.
				if (value != null)
					attribute.Value = (long) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_ID_ACCURACY"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
		public long? AccuracyID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
				// A null value clears the column.
				if (value != null)
					attribute.Value = (long) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_ID_CYCLE"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_ID_CYCLE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CYCLE)]
		public long? CycleID
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CYCLE);
				return attribute.ValueNullableLong;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CYCLE);
				// A null value clears the column.
				if (value != null)
					attribute.Value = (long) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_NAME_NUMBER"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
		[CanBeNull]
		public string NameNumber
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// A database null is reported as an empty string, so callers never see null here
				// despite the CanBeNull mark.
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// Null and empty are both stored as an empty string, never as a database null;
				// reading back either gives an empty string.
				if (!String.IsNullOrEmpty(value))
					attribute.Value = value;
				else
					attribute.Value = String.Empty;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_NARRATIVE"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_NARRATIVE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
		[CanBeNull]
		public string Narrative
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// Same mapping as NameNumber: a database null reads as an empty string.
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// Null and empty input are both written as an empty string.
				if (!String.IsNullOrEmpty(value))
					attribute.Value = value;
				else
					attribute.Value = String.Empty;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_OUTERFIELD_DESCRIPTION"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_OUTERFIELD_DESCRIPTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTERFIELD_DESCRIPTION)]
		[CanBeNull]
		public string OuterfieldDescription
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTERFIELD_DESCRIPTION);
				// A database null reads as an empty string.
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTERFIELD_DESCRIPTION);
				// Null and empty input are both written as an empty string.
				if (!String.IsNullOrEmpty(value))
					attribute.Value = value;
				else
					attribute.Value = String.Empty;
			}
		}

		/// <summary>
		/// Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.
		/// <see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_SOIL_CHARACTERISTIC"/>.
		/// </summary>   
		[FeatureAttribute(ATTRIBUTE_SOIL_CHARACTERISTIC)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SOIL_CHARACTERISTIC)]
		[CanBeNull]
		public string SoilCharacteristic
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_SOIL_CHARACTERISTIC);
				// A database null reads as an empty string.
				return attribute.IsDBNull ? string.Empty : attribute.ValueString;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_SOIL_CHARACTERISTIC);
				// Null and empty input are both written as an empty string.
				if (!String.IsNullOrEmpty(value))
					attribute.Value = value;
				else
					attribute.Value = String.Empty;
			}
		}

		/// <summary>Column of <see cref="FeatureItem.Feature"></see>.<see cref="Feature.Attributes"></see>.<see cref="Attributes.Get(string)"></see> with name <see cref="ATTRIBUTE_START_FILTER"/>.</summary>   
		[FeatureAttribute(ATTRIBUTE_START_FILTER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_START_FILTER)]
		public double? StartFilter
		{
			get
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_START_FILTER);
				return attribute.ValueNullableDouble;
			}
			set
			{
				var attribute = Feature.Attributes.Get(ATTRIBUTE_START_FILTER);
				// A null value clears the column.
				if (value != null)
					attribute.Value = (double) value;
				else
					attribute.Value = null;
			}
		}

		/// <summary>The collection of <see cref="ImportedFeature"/> child items.</summary>
		/// <exception cref="InvalidOperationException">The used <see cref="FeatureConnection"/> is not open.</exception>
		/// <exception cref="InvalidOperationException">The FID of this FeatureItem <see cref="FeatureItem.FID"/> is invalid, e.g. because this instance was created extenally.</exception>
		/// <exception cref="InvalidOperationException">The database table <em>WW_IMPORTED_FEATURE.FID_FEATURE</em> is missing or the associated column is missing.</exception>
		[NotNull]
		[ChildRelation(ImportedFeature.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, FeatureItem.ATTRIBUTE_FID, RelationType.OneToMany)]
		public FeatureItemCollection<ImportedFeature> ImportedFeatures
		{
			get
			{
				// The collection is built once and then cached in the field; later reads return
				// the same instance until the cache clear resets the field to null.
				if (collectionImportedFeatures == null)
				{
					// In memory mode there is no database row to query, so an empty collection
					// bound to the connection is used instead of a lookup by FID.
					if (IsMemoryMode)
						collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
					else
						collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, ImportedFeature.FEATURE_CLASS_NAME, ImportedFeature.ATTRIBUTE_FID_FEATURE, FID);
				}
				return collectionImportedFeatures;
			}
		}

		/// <summary>The collection of <see cref="Measuring"/> child items.</summary>
		/// <exception cref="InvalidOperationException">The used <see cref="FeatureConnection"/> is not open.</exception>
		/// <exception cref="InvalidOperationException">The FID of this FeatureItem <see cref="FeatureItem.FID"/> is invalid, e.g. because this instance was created extenally.</exception>
		/// <exception cref="InvalidOperationException">The database table <em>WW_MEASURING.FID_MEASURING_STATION</em> is missing or the associated column is missing.</exception>
		[NotNull]
		[ChildRelation(Measuring.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, FeatureItem.ATTRIBUTE_FID, RelationType.OneToMany)]
		public FeatureItemCollection<Measuring> Measurings
		{
			get
			{
				if (collectionMeasurings == null)
				{
					// Memory mode again yields an empty collection, so measurings saved later are
					// not seen here until the cache is cleared.
					if (IsMemoryMode)
						collectionMeasurings = new FeatureItemCollection<Measuring>(Connection);
					else
						collectionMeasurings = Get<Measuring, FeatureItemCollection<Measuring>>(Connection, Measuring.FEATURE_CLASS_NAME, Measuring.ATTRIBUTE_FID_MEASURING_STATION, FID);
				}
				return collectionMeasurings;
			}
		}

		/// <summary>The parent <see cref="OperationData"/> item.</summary>
		[CanBeNull]
		[ParentRelation("WW_OPERATING_COLLECTION", FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_OPERATING_COLLECTION)]
		public OperationData OperatingCollection
		{
			get
			{
				// No foreign key means no parent, so null is returned without any database call.
				if (OperatingCollectionFID == null)
					return null;
				// Unlike the child collections this lookup is not cached; each read fetches the
				// parent again through Get.
				return Get<OperationData>(Connection, "WW_OPERATING_COLLECTION", (long) OperatingCollectionFID);
			}
		}

		/// <summary>Evaluates the class name of this feature. This method is used by <see cref="PointFeatureItem(Feature)"></see>.</summary>
		/// <param name="featureClass">The FeatureClass</param>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// Ordinal and case-sensitive, so a class named with different casing is rejected.
			return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Evaluates the class name of the specified <see cref="Feature"/>. This method can be used before instantiating <see cref="FeatureItem"></see>.
		/// </summary>
		/// <param name="feature">The feature to investigate.</param>
		/// <returns>The evaluation result.</returns>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature is reported as invalid instead of throwing, so callers can test
			// before building a MeasuringStation.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			// Same ordinal, case-sensitive rule as IsValidFeatureClass, so the static check and
			// the instance check agree.
			return (String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal));
		}
	}
}
