using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API {
	/// <summary>
	/// Object representing a row in the feature class WW_PRECIPITATION
	/// </summary>
	[FeatureItem("WW_PRECIPITATION")]
	public class Precipitation : FeatureItem {
		/// <summary>
		/// The feature class name
		/// </summary>
		public const String FEATURE_CLASS_NAME = "WW_PRECIPITATION";

		/// <summary>
		/// Name of attribute BLOCKRAIN_DURATION
		/// </summary>
		public const String ATTRIBUTE_BLOCKRAIN_DURATION = "BLOCKRAIN_DURATION";

		/// <summary>
		/// Name of attribute BLOCKRAIN_FREQUENCY
		/// </summary>
		public const String ATTRIBUTE_BLOCKRAIN_FREQUENCY = "BLOCKRAIN_FREQUENCY";

		/// <summary>
		/// Name of attribute BLOCKRAIN_TOTAL
		/// </summary>
		public const String ATTRIBUTE_BLOCKRAIN_TOTAL = "BLOCKRAIN_TOTAL";

		/// <summary>
		/// Name of attribute CONTINUUMRAIN_TOTAL
		/// </summary>
		public const String ATTRIBUTE_CONTINUUMRAIN_TOTAL = "CONTINUUMRAIN_TOTAL";

		/// <summary>
		/// Name of attribute DATE_END_CONTINUUMRAIN
		/// </summary>
		public const String ATTRIBUTE_DATE_END_CONTINUUMRAIN = "DATE_END_CONTINUUMRAIN";

		/// <summary>
		/// Name of attribute DATE_END_NATURALRAIN
		/// </summary>
		public const String ATTRIBUTE_DATE_END_NATURALRAIN = "DATE_END_NATURALRAIN";

		/// <summary>
		/// Name of attribute DATE_START_CONTINUUMRAIN
		/// </summary>
		public const String ATTRIBUTE_DATE_START_CONTINUUMRAIN = "DATE_START_CONTINUUMRAIN";

		/// <summary>
		/// Name of attribute DATE_START_NATURALRAIN
		/// </summary>
		public const String ATTRIBUTE_DATE_START_NATURALRAIN = "DATE_START_NATURALRAIN";

		/// <summary>
		/// Name of attribute FID_LOAD
		/// </summary>
		public const String ATTRIBUTE_FID_LOAD = "FID_LOAD";

		/// <summary>
		/// Name of attribute ID_CONTINUUM_TYPE
		/// </summary>
		public const String ATTRIBUTE_ID_CONTINUUM_TYPE = "ID_CONTINUUM_TYPE";

		/// <summary>
		/// Name of attribute ID_LOAD_TYPE
		/// </summary>
		public const String ATTRIBUTE_ID_LOAD_TYPE = "ID_LOAD_TYPE";

		/// <summary>
		/// Name of attribute ID_MODELRAIN_TYPE
		/// </summary>
		public const String ATTRIBUTE_ID_MODELRAIN_TYPE = "ID_MODELRAIN_TYPE";

		/// <summary>
		/// Name of attribute MODELRAIN_DURATION
		/// </summary>
		public const String ATTRIBUTE_MODELRAIN_DURATION = "MODELRAIN_DURATION";

		/// <summary>
		/// Name of attribute MODELRAIN_FREQUENCY
		/// </summary>
		public const String ATTRIBUTE_MODELRAIN_FREQUENCY = "MODELRAIN_FREQUENCY";

		/// <summary>
		/// Name of attribute MODELRAIN_TOTAL
		/// </summary>
		public const String ATTRIBUTE_MODELRAIN_TOTAL = "MODELRAIN_TOTAL";

		/// <summary>
		/// Name of attribute NAME_NUMBER
		/// </summary>
		public const String ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

		/// <summary>
		/// Name of attribute NARRATIVE
		/// </summary>
		public const String ATTRIBUTE_NARRATIVE = "NARRATIVE";

		/// <summary>
		/// Name of attribute NATURALRAIN_TOTAL
		/// </summary>
		public const String ATTRIBUTE_NATURALRAIN_TOTAL = "NATURALRAIN_TOTAL";

		/// <summary>
		/// Name of attribute STATION_DESIGNATION_CONT
		/// </summary>
		public const String ATTRIBUTE_STATION_DESIGNATION_CONT = "STATION_DESIGNATION_CONT";

		/// <summary>	
		/// Name of attribute STATION_DESIGNATION_NAT
		/// </summary>
		public const String ATTRIBUTE_STATION_DESIGNATION_NAT = "STATION_DESIGNATION_NAT";

		/// <summary>
		/// Name of attribute STATION_NAME_NUMBER_CONT
		/// </summary>
		public const String ATTRIBUTE_STATION_NAME_NUMBER_CONT = "STATION_NAME_NUMBER_CONT";

		/// <summary>
		/// Name of attribute STATION_NAME_NUMBER_NAT
		/// </summary>
		public const String ATTRIBUTE_STATION_NAME_NUMBER_NAT = "STATION_NAME_NUMBER_NAT";

		/// <summary>
		/// One logger is shared by all instances and is used only by the static IsValidFeature
		/// check.
		/// </summary>
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Precipitation));

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="feature">The underlying feature</param>
		public Precipitation([NotNull] Feature feature) : base(feature) {
		}

		/// <summary>
		///  Gets and sets the BlockrainDuration
		/// </summary>
		[FeatureAttribute("BLOCKRAIN_DURATION")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "BLOCKRAIN_DURATION")]
		public Nullable<Double> BlockrainDuration {
			get {
				// Every read fetches the attribute again by name, so the value always reflects the
				// current state of the underlying feature rather than a cached copy.
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BLOCKRAIN_DURATION);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BLOCKRAIN_DURATION);
				// A value is written as the plain double; no value clears the field to a database
				// null, so it reads back as null rather than zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the BlockrainFrequency
		/// </summary>
		[FeatureAttribute("BLOCKRAIN_FREQUENCY")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "BLOCKRAIN_FREQUENCY")]
		public Nullable<Double> BlockrainFrequency {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BLOCKRAIN_FREQUENCY);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BLOCKRAIN_FREQUENCY);
				// A missing frequency is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the BlockrainTotal
		/// </summary>
		[FeatureAttribute("BLOCKRAIN_TOTAL")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "BLOCKRAIN_TOTAL")]
		public Nullable<Double> BlockrainTotal {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BLOCKRAIN_TOTAL);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BLOCKRAIN_TOTAL);
				// A missing total is stored as a database null, not as zero, so a true zero total
				// stays distinguishable from no value.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the ContinuumrainTotal
		/// </summary>
		[FeatureAttribute("CONTINUUMRAIN_TOTAL")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "CONTINUUMRAIN_TOTAL")]
		public Nullable<Double> ContinuumrainTotal {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONTINUUMRAIN_TOTAL);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CONTINUUMRAIN_TOTAL);
				// A missing total is stored as a database null, not as zero, so a true zero total
				// stays distinguishable from no value.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the DateEndContinuumrain
		/// </summary>
		[FeatureAttribute("DATE_END_CONTINUUMRAIN")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "DATE_END_CONTINUUMRAIN")]
		public Nullable<DateTime> DateEndContinuumrain {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_END_CONTINUUMRAIN);
				return attribute.ValueNullableDateTime;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_END_CONTINUUMRAIN);
				// Without a value the end date is stored as a database null; no default date is
				// put in its place.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the DateEndNaturalrain
		/// </summary>
		[FeatureAttribute("DATE_END_NATURALRAIN")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "DATE_END_NATURALRAIN")]
		public Nullable<DateTime> DateEndNaturalrain {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_END_NATURALRAIN);
				return attribute.ValueNullableDateTime;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_END_NATURALRAIN);
				// Without a value the end date is stored as a database null; no default date is
				// put in its place.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the DateStartContinuumrain
		/// </summary>
		[FeatureAttribute("DATE_START_CONTINUUMRAIN")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "DATE_START_CONTINUUMRAIN")]
		public Nullable<DateTime> DateStartContinuumrain {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_START_CONTINUUMRAIN);
				return attribute.ValueNullableDateTime;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_START_CONTINUUMRAIN);
				// Without a value the start date is stored as a database null; no default date is
				// put in its place.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the DateStartNaturalrain
		/// </summary>
		[FeatureAttribute("DATE_START_NATURALRAIN")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "DATE_START_NATURALRAIN")]
		public Nullable<DateTime> DateStartNaturalrain {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_START_NATURALRAIN);
				return attribute.ValueNullableDateTime;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_START_NATURALRAIN);
				// Without a value the start date is stored as a database null; no default date is
				// put in its place.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the LoadFID
		/// </summary>
		[FeatureAttribute("FID_LOAD")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "FID_LOAD")]
		public Nullable<Int64> LoadFID {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOAD);
				// The parent key is read as a nullable long; the Load property depends on a null
				// here to mean no parent.
				return attribute.ValueNullableLong;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOAD);
				// Clearing the key writes a database null, which makes the Load property return
				// null afterwards.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the ContinuumTypeID
		/// </summary>
		[FeatureAttribute("ID_CONTINUUM_TYPE")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "ID_CONTINUUM_TYPE")]
		public Nullable<Int64> ContinuumTypeID {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTINUUM_TYPE);
				return attribute.ValueNullableLong;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CONTINUUM_TYPE);
				// Without a value the type id is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the LoadTypeID
		/// </summary>
		[FeatureAttribute("ID_LOAD_TYPE")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "ID_LOAD_TYPE")]
		public Nullable<Int64> LoadTypeID {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD_TYPE);
				return attribute.ValueNullableLong;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD_TYPE);
				// Without a value the type id is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the ModelrainTypeID
		/// </summary>
		[FeatureAttribute("ID_MODELRAIN_TYPE")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "ID_MODELRAIN_TYPE")]
		public Nullable<Int64> ModelrainTypeID {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MODELRAIN_TYPE);
				return attribute.ValueNullableLong;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MODELRAIN_TYPE);
				// Without a value the type id is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the ModelrainDuration
		/// </summary>
		[FeatureAttribute("MODELRAIN_DURATION")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "MODELRAIN_DURATION")]
		public Nullable<Double> ModelrainDuration {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODELRAIN_DURATION);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODELRAIN_DURATION);
				// Without a value the duration is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the ModelrainFrequency
		/// </summary>
		[FeatureAttribute("MODELRAIN_FREQUENCY")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "MODELRAIN_FREQUENCY")]
		public Nullable<Double> ModelrainFrequency {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODELRAIN_FREQUENCY);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODELRAIN_FREQUENCY);
				// Without a value the frequency is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the ModelrainTotal
		/// </summary>
		[FeatureAttribute("MODELRAIN_TOTAL")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "MODELRAIN_TOTAL")]
		public Nullable<Double> ModelrainTotal {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODELRAIN_TOTAL);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODELRAIN_TOTAL);
				// A missing total is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the NameNumber
		/// </summary>
		[CanBeNull]
		[FeatureAttribute("NAME_NUMBER")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "NAME_NUMBER")]
		public String NameNumber {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// A database null reads back as an empty string, so callers cannot tell a stored
				// null from a stored empty text through this property.
				if (attribute.IsDBNull) {
					return String.Empty;
				}
				return attribute.ValueString;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				// A null or empty input is always stored as an empty string, never as a database
				// null, so setting null and reading it back gives an empty string rather than
				// null.
				if (!String.IsNullOrEmpty(value)) {
					attribute.Value = value;
				} else {
					attribute.Value = String.Empty;
				}
			}
		}

		/// <summary>
		///  Gets and sets the Narrative
		/// </summary>
		[CanBeNull]
		[FeatureAttribute("NARRATIVE")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "NARRATIVE")]
		public String Narrative {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				if (attribute.IsDBNull) {
					return String.Empty;
				}
				return attribute.ValueString;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				// Null and empty input both end up as an empty string in the database.
				if (!String.IsNullOrEmpty(value)) {
					attribute.Value = value;
				} else {
					attribute.Value = String.Empty;
				}
			}
		}

		/// <summary>
		///  Gets and sets the NaturalrainTotal
		/// </summary>
		[FeatureAttribute("NATURALRAIN_TOTAL")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "NATURALRAIN_TOTAL")]
		public Nullable<Double> NaturalrainTotal {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NATURALRAIN_TOTAL);
				return attribute.ValueNullableDouble;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NATURALRAIN_TOTAL);
				// A missing total is stored as a database null, not as zero.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the StationDesignationCont
		/// </summary>
		[CanBeNull]
		[FeatureAttribute("STATION_DESIGNATION_CONT")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "STATION_DESIGNATION_CONT")]
		public String StationDesignationCont {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_DESIGNATION_CONT);
				if (attribute.IsDBNull) {
					return String.Empty;
				}
				return attribute.ValueString;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_DESIGNATION_CONT);
				// Null and empty input both end up as an empty string in the database.
				if (!String.IsNullOrEmpty(value)) {
					attribute.Value = value;
				} else {
					attribute.Value = String.Empty;
				}
			}
		}

		/// <summary>
		///  Gets and sets the StationDesignationNat
		/// </summary>
		[CanBeNull]
		[FeatureAttribute("STATION_DESIGNATION_NAT")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "STATION_DESIGNATION_NAT")]
		public String StationDesignationNat {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_DESIGNATION_NAT);
				if (attribute.IsDBNull) {
					return String.Empty;
				}
				return attribute.ValueString;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_DESIGNATION_NAT);
				// Null and empty input both end up as an empty string in the database.
				if (!String.IsNullOrEmpty(value)) {
					attribute.Value = value;
				} else {
					attribute.Value = String.Empty;
				}
			}
		}

		/// <summary>
		///  Gets and sets the StationNameNumberCont
		/// </summary>
		[FeatureAttribute("STATION_NAME_NUMBER_CONT")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "STATION_NAME_NUMBER_CONT")]
		public Nullable<Int64> StationNameNumberCont {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_NAME_NUMBER_CONT);
				return attribute.ValueNullableLong;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_NAME_NUMBER_CONT);
				// Unlike the string station fields, this station number clears to a database null
				// when no value is given.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}

		/// <summary>
		///  Gets and sets the StationNameNumberNat
		/// </summary>
		[FeatureAttribute("STATION_NAME_NUMBER_NAT")]
		[AttributeValidationRuleAttribute("WW_PRECIPITATION", "STATION_NAME_NUMBER_NAT")]
		public Nullable<Int64> StationNameNumberNat {
			get {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_NAME_NUMBER_NAT);
				return attribute.ValueNullableLong;
			}
			set {
				Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_STATION_NAME_NUMBER_NAT);
				// Unlike the string station fields, this station number clears to a database null
				// when no value is given.
				if (  value.HasValue ) {
					attribute.Value = value.Value;
				} else {
					attribute.Value = null;
				}
			}
		}
		
		/// <summary>
		/// Get parent item <see cref="Load"/> by using the attribute FID_LOAD
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_LOAD", "FID", "FID_LOAD")]
		public Load Load {
			get {
				// A record with no FID_LOAD has no parent, so null is returned without querying
				// the WW_LOAD table.
				if ( !LoadFID.HasValue ) {
					return null;
				}
				// Each read of Load runs a new lookup by FID against WW_LOAD on this item's
				// connection, so callers that need the parent several times should keep the result
				// rather than read the property again.
				Load load = Get<Load>(Connection, "WW_LOAD", LoadFID.Value);
				return load;
			}
		}

		/// <summary>
		/// Checks whether the feature class is WW_PRECIPITATION
		/// </summary>
		/// <param name="featureClass">A feature class</param>
		/// <returns>true if the feature class name matches</returns>
		protected override Boolean IsValidFeatureClass(FeatureClass featureClass) {
			// The base class uses this to accept or refuse the wrapped feature; it compares with
			// the same ordinal rule as IsValidFeature, so both checks agree on which features
			// belong to WW_PRECIPITATION.
			return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}


		/// <summary>
		/// Check if the feature is a <see cref="Precipitation"/>
		/// </summary>
		/// <param name="feature">A feature</param>
		/// <returns>true if feature is a <see cref="Precipitation"/></returns>
		public static Boolean IsValidFeature(Feature feature) {
			// A null feature gives false instead of an exception, so callers may pass an unchecked
			// value and branch on the result.
			if ( feature == null ) {
				logger.Debug("argument is null");
				return false;
			}
			// This runs before the name comparison, so a feature whose FeatureClass is null would
			// already fail here while building the log message.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

			// The match is ordinal and case-sensitive, so a class named "ww_precipitation" is
			// rejected; this keeps the static check in step with IsValidFeatureClass.
			return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
	}
}
