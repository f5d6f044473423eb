/*
 * Wraps one database feature of the WW_HYD_STORAGE_SITE class as a typed object whose properties
 * read and write the wrapped Feature's attributes by column name, with no state of their own.
 * Numeric and boolean properties pass database nulls through as C# nulls, while the two text
 * properties turn a database null into an empty string on read and store an empty string for null
 * or empty input. Child collections are built on first access and cached in fields marked for
 * cache clearing, and parent references are looked up again on every read. Two checks, one static
 * and one overridden, decide whether a feature or feature class belongs here by an exact,
 * case-sensitive name match.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

#nullable enable

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Public class HydStorageSite
    /// ---------------------------
    /// Represents a single feature instance of the HydStorageSite feature class.
    /// </summary>
    [FeatureItem("WW_HYD_STORAGE_SITE")]
    public class HydStorageSite : FeatureItem
    {
        /// <summary>
        /// Feature class name shared by the FeatureItem mapping attribute, every validation-rule
        /// attribute and both validity checks, so all of them must change together if the table is
        /// renamed.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_STORAGE_SITE";

        /// <summary>
        /// Column-name constants; each property passes its own constant to Feature.Attributes.Get
        /// and to its mapping and validation attributes, so a constant must match the database
        /// column exactly.
        /// </summary>
        public const string ATTRIBUTE_BED_KF_VALUE = "BED_KF_VALUE";
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";
        public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string ATTRIBUTE_ID_HYD_STORAGE_SITE = "ID_HYD_STORAGE_SITE";
        public const string ATTRIBUTE_INF_SURFACE = "INF_SURFACE";
        public const string ATTRIBUTE_INF_WATER_LEVEL = "INF_WATER_LEVEL";
        public const string ATTRIBUTE_INITIAL_CAPACITY = "INITIAL_CAPACITY";
        public const string ATTRIBUTE_IS_RESTRICTOR_DISCHARGE = "IS_RESTRICTOR_DISCHARGE";
        public const string ATTRIBUTE_IS_RESTRICTOR_LINE = "IS_RESTRICTOR_LINE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_SLOPE_KF_VALUE = "SLOPE_KF_VALUE";
        public const string ATTRIBUTE_WATER_LEVEL = "WATER_LEVEL";

        /// <summary>
        /// Initialize a new instance of the <see cref="HydStorageSite"/> class.
        /// </summary>
        /// <param name="feature">The feature which is wrapped by this HydStorageSite instance.</param>
        public HydStorageSite([NotNull] Feature feature)
            : base(feature)
        { }

        /// <summary>
        /// Property BedKfValue. Represents the value of the attribute BED_KF_VALUE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BED_KF_VALUE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_BED_KF_VALUE)]
        public double? BedKfValue
        {
            // Reads go straight to the wrapped Feature on every call; nothing is cached in this
            // object, so a value set elsewhere on the same Feature is seen at once.
            get
            {
                // Looks up the attribute by its column name on each access rather than holding a
                // reference across calls.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BED_KF_VALUE);
                // ValueNullableDouble yields null when the column holds a database null, so
                // callers can tell "not set" apart from 0.0.
                return attribute.ValueNullableDouble;
            }
            // The setter writes through to the Feature's attribute; storing the value is left to
            // whatever code later saves the Feature.
            set
            {

                // The attribute is fetched again in the setter rather than shared with the getter,
                // since each accessor is independent.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BED_KF_VALUE);
                // A value such as 0.5 is stored unboxed from the nullable as a plain double; a
                // null input stores null so the column is cleared instead of being set to zero.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property Capacity. Represents the value of the attribute CAPACITY in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            // Same read pattern as BedKfValue: the attribute value is returned directly as a
            // nullable double.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                // A database null reads back as null, not 0, so a missing capacity is not mistaken
                // for an empty one.
                return attribute.ValueNullableDouble;
            }
            // Setting 12.5 stores 12.5; setting null clears the column.
            set
            {

                // Fetched by the CAPACITY column name on every set.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                // The HasValue branch keeps the stored value a non-nullable double when a number
                // is given.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property ComputedNetFID. Represents the value of the attribute FID_COMPUTED_NET in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_COMPUTED_NET)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_FID_COMPUTED_NET)]
        public long? ComputedNetFID
        {
            // Holds the foreign key used by the ComputedNet property below; a null here makes that
            // property return null without a lookup.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // ValueNullableLong gives null for a database null, so an unset key is not read as
                // FID 0.
                return attribute.ValueNullableLong;
            }
            // Changing this value changes which computed net the ComputedNet property resolves to
            // on its next read, because that property caches nothing.
            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // Null clears the link; any number is written as the key even if no such computed
                // net row exists, since no check is made here.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property FeatureFID. Represents the value of the attribute FID_FEATURE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
        public long? FeatureFID
        {
            // This one key is shared by every parent property below that names FID_FEATURE, from
            // AccBasin through Valve.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                // Returned as a nullable long; null makes every one of those parent properties
                // return null.
                return attribute.ValueNullableLong;
            }
            // Setting this key changes what all of the FID_FEATURE parent properties resolve to at
            // once.
            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                // Null clears the key; a value is stored as given.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property HydObjectTypeID. Represents the value of the attribute ID_HYD_OBJECT_TYPE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            // Type identifier read as a nullable long; no lookup of the referenced type is done
            // here.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // A database null comes back as null rather than 0.
                return attribute.ValueNullableLong;
            }
            set
            {

                // Writes to the ID_HYD_OBJECT_TYPE column of the wrapped Feature.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property HydStorageSiteID. Represents the value of the attribute ID_HYD_STORAGE_SITE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_STORAGE_SITE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_STORAGE_SITE)]
        public long? HydStorageSiteID
        {
            // Identifier column distinct from the feature's own FID used by the child collections.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_STORAGE_SITE);
                // Read as a nullable long, so an unset identifier is null.
                return attribute.ValueNullableLong;
            }
            set
            {

                // Null clears the column; a number is stored unchanged.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_STORAGE_SITE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property InfSurface. Represents the value of the attribute INF_SURFACE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INF_SURFACE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_INF_SURFACE)]
        public double? InfSurface
        {
            // Read as a nullable double, in the same way as the other numeric attributes.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INF_SURFACE);
                // Null means the column holds a database null.
                return attribute.ValueNullableDouble;
            }
            set
            {

                // Same write pattern: a value is stored as a double, null clears the column.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INF_SURFACE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property InfWaterLevel. Represents the value of the attribute INF_WATER_LEVEL in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INF_WATER_LEVEL)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_INF_WATER_LEVEL)]
        public double? InfWaterLevel
        {
            // Read as a nullable double from INF_WATER_LEVEL, independent of WaterLevel.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INF_WATER_LEVEL);
                return attribute.ValueNullableDouble;
            }
            set
            {

                // Null input clears the column rather than writing 0.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INF_WATER_LEVEL);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property InitialCapacity. Represents the value of the attribute INITIAL_CAPACITY in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INITIAL_CAPACITY)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_INITIAL_CAPACITY)]
        public double? InitialCapacity
        {
            // Read as a nullable double, separate from Capacity; no relation between the two
            // values is enforced here.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INITIAL_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {

                // Written without comparison to Capacity or any range check.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INITIAL_CAPACITY);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property IsRestrictorDischarge. Represents the value of the attribute IS_RESTRICTOR_DISCHARGE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_RESTRICTOR_DISCHARGE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_IS_RESTRICTOR_DISCHARGE)]
        public bool? IsRestrictorDischarge
        {
            // Three states: true, false, or null when the column holds a database null.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_RESTRICTOR_DISCHARGE);
                // ValueNullableBool keeps the unset state instead of collapsing it to false.
                return attribute.ValueNullableBool;
            }
            set
            {

                // Setting null clears the flag; false is stored as a real false, not as null.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_RESTRICTOR_DISCHARGE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property IsRestrictorLine. Represents the value of the attribute IS_RESTRICTOR_LINE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_RESTRICTOR_LINE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_IS_RESTRICTOR_LINE)]
        public bool? IsRestrictorLine
        {
            // Same three-state read as IsRestrictorDischarge, from its own column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_RESTRICTOR_LINE);
                return attribute.ValueNullableBool;
            }
            set
            {

                // Null clears the flag rather than writing false.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_IS_RESTRICTOR_LINE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property NameNumber. Represents the value of the attribute NAME_NUMBER in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            // A database null is returned as an empty string, so a read from this getter does not
            // yield null for an unset column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // IsDBNull is checked first; only a non-null column is read through ValueString.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            // Null and empty input are treated the same: both store an empty string, so the column
            // is never set to database null through this property.
            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Setting "A-12" stores "A-12"; setting null or "" stores "", and a later read
                // returns "".
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Property Narrative. Represents the value of the attribute NARRATIVE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            // Same text mapping as NameNumber: a database null reads back as an empty string.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // IsDBNull is tested before ValueString is used.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {

                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null or empty input is written as an empty string rather than as a database
                // null.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>
        /// Property SlopeKfValue. Represents the value of the attribute SLOPE_KF_VALUE in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SLOPE_KF_VALUE)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_SLOPE_KF_VALUE)]
        public double? SlopeKfValue
        {
            // Read as a nullable double, separate from BedKfValue; no relation between the two is
            // enforced here.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SLOPE_KF_VALUE);
                return attribute.ValueNullableDouble;
            }
            set
            {

                // Null clears the column; a number is stored as a double.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SLOPE_KF_VALUE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Property WaterLevel. Represents the value of the attribute WATER_LEVEL in the database
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_WATER_LEVEL)]
        [Data.DataValidation.AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_WATER_LEVEL)]
        public double? WaterLevel
        {
            // Read as a nullable double, separate from InfWaterLevel.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
                return attribute.ValueNullableDouble;
            }
            set
            {

                // Null input clears the column rather than writing 0.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_LEVEL);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Child relation to class HydCapacityLine using a 1:n relationship with the Fid_hyd_storage_site attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_CAPACITY_LINE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydCapacityLine> HydCapacityLines
        {
            // Built on first access, then the same collection instance is returned until its cache
            // field is cleared.
            get
            {
                // Only a null field triggers creation, so additions made to the returned
                // collection stay visible through later reads.
                if (collectionHydCapacityLines == null)
                {
                    // In memory mode no query is run and the collection starts empty, bound to
                    // this item's Connection so items can be added to it.
                    if (IsMemoryMode)
                    {
                        collectionHydCapacityLines = new FeatureItemCollection<HydCapacityLine>(Connection);
                    }
                    else
                    {
                        // Otherwise loads the rows of WW_HYD_CAPACITY_LINE whose
                        // FID_HYD_STORAGE_SITE column equals this feature's FID.
                        collectionHydCapacityLines = Get<HydCapacityLine, FeatureItemCollection<HydCapacityLine>>(Connection, "WW_HYD_CAPACITY_LINE", "FID_HYD_STORAGE_SITE", FID);
                    }
                }
                // Returns the cached collection, whether it was just created or built on an
                // earlier read.
                return collectionHydCapacityLines;
            }
        }
        /// <summary>
        /// Marked for the feature cache clearing; once reset to null, the next read of
        /// HydCapacityLines queries again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydCapacityLine>? collectionHydCapacityLines;

        /// <summary>
        /// Child relation to class HydInfiltrationLine using a 1:n relationship with the Fid_hyd_storage_site attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_INFILTRATION_LINE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydInfiltrationLine> HydInfiltrationLines
        {
            // Same lazy pattern as HydCapacityLines, for WW_HYD_INFILTRATION_LINE rows.
            get
            {
                // Created once, then the cached collection is returned on later reads.
                if (collectionHydInfiltrationLines == null)
                {
                    // In memory mode an empty collection bound to Connection is used in place of a
                    // query.
                    if (IsMemoryMode)
                    {
                        collectionHydInfiltrationLines = new FeatureItemCollection<HydInfiltrationLine>(Connection);
                    }
                    else
                    {
                        // Child rows match when their FID_HYD_STORAGE_SITE equals this feature's
                        // FID.
                        collectionHydInfiltrationLines = Get<HydInfiltrationLine, FeatureItemCollection<HydInfiltrationLine>>(Connection, "WW_HYD_INFILTRATION_LINE", "FID_HYD_STORAGE_SITE", FID);
                    }
                }
                return collectionHydInfiltrationLines;
            }
        }
        /// <summary>
        /// Reset by cache clearing so that the next read loads fresh rows.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydInfiltrationLine>? collectionHydInfiltrationLines;

        /// <summary>
        /// Child relation to class HydRestrCharLine using a 1:n relationship with the Fid_hyd_storage_site attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_RESTR_CHAR_LINE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydRestrCharLine> HydRestrCharLines
        {
            // Lazily built collection of WW_HYD_RESTR_CHAR_LINE rows, cached after the first read.
            get
            {
                if (collectionHydRestrCharLines == null)
                {
                    // Memory mode skips the query and starts with an empty collection.
                    if (IsMemoryMode)
                    {
                        collectionHydRestrCharLines = new FeatureItemCollection<HydRestrCharLine>(Connection);
                    }
                    else
                    {
                        // Child rows are selected by FID_HYD_STORAGE_SITE equal to this FID.
                        collectionHydRestrCharLines = Get<HydRestrCharLine, FeatureItemCollection<HydRestrCharLine>>(Connection, "WW_HYD_RESTR_CHAR_LINE", "FID_HYD_STORAGE_SITE", FID);
                    }
                }
                return collectionHydRestrCharLines;
            }
        }
        /// <summary>
        /// Cleared with the feature cache; the next read builds the collection again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydRestrCharLine>? collectionHydRestrCharLines;

        /// <summary>
        /// Child relation to class HydRestrDischarge using a 1:n relationship with the Fid_hyd_storage_site attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_RESTR_DISCHARGE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydRestrDischarge> HydRestrDischarges
        {
            // Lazily built collection of WW_HYD_RESTR_DISCHARGE rows, cached after the first read.
            get
            {
                if (collectionHydRestrDischarges == null)
                {
                    // Memory mode starts with an empty collection on the same Connection.
                    if (IsMemoryMode)
                    {
                        collectionHydRestrDischarges = new FeatureItemCollection<HydRestrDischarge>(Connection);
                    }
                    else
                    {
                        // Selects rows whose FID_HYD_STORAGE_SITE equals this FID.
                        collectionHydRestrDischarges = Get<HydRestrDischarge, FeatureItemCollection<HydRestrDischarge>>(Connection, "WW_HYD_RESTR_DISCHARGE", "FID_HYD_STORAGE_SITE", FID);
                    }
                }
                return collectionHydRestrDischarges;
            }
        }
        /// <summary>
        /// Cache field; nulling it makes the next read run the query again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydRestrDischarge>? collectionHydRestrDischarges;

        /// <summary>
        /// Property reference to the class ComputedNet event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_COMPUTED_NET", "FID", "FID_COMPUTED_NET")]
        public ComputedNet? ComputedNet
        {
            // Unlike the child collections, nothing is cached: each read resolves the parent again
            // from the current ComputedNetFID.
            get
            {
                // With no key set, returns null without touching the database.
                if (!ComputedNetFID.HasValue)
                    return null;
                // Looks up WW_COMPUTED_NET by the key value; the result depends on Get when no row
                // matches.
                return Get<ComputedNet>(Connection, "WW_COMPUTED_NET", ComputedNetFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class AccumulationBasin event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ACC_BASIN", "FID", "FID_FEATURE")]
        public AccumulationBasin? AccBasin
        {
            // Resolved again on each read from the shared FeatureFID.
            get
            {
                // A null FeatureFID short-circuits every parent property that uses it.
                if (!FeatureFID.HasValue)
                    return null;
                // Looks the FeatureFID value up in WW_ACC_BASIN through the UtilityFeatureItem
                // helper.
                return UtilityFeatureItem.Get<AccumulationBasin>(Connection, "WW_ACC_BASIN", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Basin event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_BASIN", "FID", "FID_FEATURE")]
        public Basin? Basin
        {
            // Resolved fresh from FeatureFID on each read.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                // Looks the same FeatureFID value up in WW_BASIN; which of these parent properties
                // returns an item depends on which table holds that FID.
                return UtilityFeatureItem.Get<Basin>(Connection, "WW_BASIN", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Discharge event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_DISCHARGE", "FID", "FID_FEATURE")]
        public Discharge? Discharge
        {
            // Same shared key, looked up in WW_DISCHARGE.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Discharge>(Connection, "WW_DISCHARGE", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class DisposalTank event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_DISPOSAL_TANK", "FID", "FID_FEATURE")]
        public DisposalTank? DisposalTank
        {
            get
            {
                // Null key means no lookup and a null result.
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<DisposalTank>(Connection, "WW_DISPOSAL_TANK", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class EmulsionSplit event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_EMULSION_SPLIT", "FID", "FID_FEATURE")]
        public EmulsionSplit? EmulsionSplit
        {
            // Same shared key, looked up in WW_EMULSION_SPLIT.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<EmulsionSplit>(Connection, "WW_EMULSION_SPLIT", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class FrenchDrains event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_FRENCH_DRAINS", "FID", "FID_FEATURE")]
        public FrenchDrains? FrenchDrains
        {
            // Same shared key, looked up in WW_FRENCH_DRAINS.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<FrenchDrains>(Connection, "WW_FRENCH_DRAINS", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Manhole event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", "FID_FEATURE")]
        public Manhole? Manhole
        {
            // Same shared key, looked up in WW_MANHOLE.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class MiscPlant event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MISC_PLANT", "FID", "FID_FEATURE")]
        public MiscPlant? MiscPlant
        {
            // Same shared key, looked up in WW_MISC_PLANT.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<MiscPlant>(Connection, "WW_MISC_PLANT", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Outfall event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_OUTFALL", "FID", "FID_FEATURE")]
        public Outfall? Outfall
        {
            // Same shared key, looked up in WW_OUTFALL.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Pump event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_PUMP", "FID", "FID_FEATURE")]
        public Pump? Pump
        {
            // Same shared key, looked up in WW_PUMP.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Pump>(Connection, "WW_PUMP", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Restrictor event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_RESTRICTOR", "FID", "FID_FEATURE")]
        public Restrictor? Restrictor
        {
            // Same shared key, looked up in WW_RESTRICTOR.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Restrictor>(Connection, "WW_RESTRICTOR", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Screen event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SCREEN", "FID", "FID_FEATURE")]
        public Screen? Screen
        {
            // Same shared key, looked up in WW_SCREEN.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Screen>(Connection, "WW_SCREEN", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Section event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SECTION", "FID", "FID_FEATURE")]
        public Section? Section
        {
            // Same shared key, but resolved through the SoftSplitUtilityLineFeatureItem helper
            // instead of UtilityFeatureItem.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                // Looks the FeatureFID value up in WW_SECTION through the line-feature helper.
                return SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Site event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_FEATURE")]
        public WWSite? Site
        {
            // Same shared key, resolved through the inherited Get rather than a utility helper.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                // Looks the FeatureFID value up in WW_SITE and returns it typed as WWSite.
                return Get<WWSite>(Connection, "WW_SITE", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Starch event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_STARCH", "FID", "FID_FEATURE")]
        public Starch? Starch
        {
            // Same shared key, looked up in WW_STARCH.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Starch>(Connection, "WW_STARCH", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Strainer event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_STRAINER", "FID", "FID_FEATURE")]
        public Strainer? Strainer
        {
            // Same shared key, looked up in WW_STRAINER.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Strainer>(Connection, "WW_STRAINER", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class TreatmentPlant event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_FEATURE")]
        public TreatmentPlant? TreatmentPlant
        {
            // Same shared key, looked up in WW_TREATMENT_PLANT.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Property reference to the class Valve event.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_VALVE", "FID", "FID_FEATURE")]
        public Valve? Valve
        {
            // Same shared key, looked up in WW_VALVE.
            get
            {
                if (!FeatureFID.HasValue)
                    return null;
                return UtilityFeatureItem.Get<Valve>(Connection, "WW_VALVE", FeatureFID.Value);
            }
        }

        /// <summary>
        /// Child relation to class ImportedFeature using a 1:n relationship with the Fid_feature attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // Lazily built and cached like the other child collections.
            get
            {
                // Created only while the cache field is null.
                if (collectionImportedFeatures == null)
                {
                    // Memory mode gives an empty collection with no query.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // The FID_FEATURE column-name constant of this class is reused as the
                        // foreign key column in WW_IMPORTED_FEATURE, matched against this FID.
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", ATTRIBUTE_FID_FEATURE, FID);
                    }
                }
                return collectionImportedFeatures;
            }
        }
        /// <summary>
        /// Cleared with the feature cache; the next read queries again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature>? collectionImportedFeatures;

        /// <summary>
        /// Child relation to class SingleDischarger using a 1:n relationship with the Fid_hyd_feature attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            // Lazily built collection of WW_SINGLE_DISCHARGER rows.
            get
            {
                if (collectionSingleDischargers == null)
                {
                    // Memory mode starts empty on the same Connection.
                    if (IsMemoryMode)
                    {
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    }
                    else
                    {
                        // Child rows are matched on FID_HYD_FEATURE, not FID_HYD_STORAGE_SITE,
                        // against this FID.
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", FID);
                    }
                }
                return collectionSingleDischargers;
            }
        }
        /// <summary>
        /// Cache field reset by cache clearing.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger>? collectionSingleDischargers;

        /// <summary>
        /// Child relation to class SubDrainArea using a 1:n relationship with the Fid_hyd_feature attribute.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            // Lazily built collection of WW_SUB_DRAIN_AREA rows.
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    // Memory mode starts empty with no query.
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        // Child rows are matched on FID_HYD_FEATURE against this FID.
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", FID);
                    }
                }
                return collectionSubDrainAreas;
            }
        }
        /// <summary>
        /// Cache field reset by cache clearing, after which the next read reloads.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea>? collectionSubDrainAreas;

        /// <summary>
        /// Is the provided feature class supported by this FeatureItem class.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <returns>True if the feature class is supported, and false otherwise.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is exact and case-sensitive: "ww_hyd_storage_site" would not
            // match.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether or not a feature is supported by this feature item class.
        /// </summary>
        /// <param name="feature">The feature to validate.</param>
        /// <returns>True if the feature is valid, false otherwise.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature gives false with a debug log entry instead of an exception.
            if (feature is null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before the check, at debug level only.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same exact, case-sensitive name test as IsValidFeatureClass, applied to the
            // feature's class.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// One logger shared by all instances, written to only by IsValidFeature.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(HydStorageSite));
    }
}
