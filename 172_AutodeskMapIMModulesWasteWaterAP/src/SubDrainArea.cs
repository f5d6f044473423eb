/*
 * Wraps one feature of the WW_SUB_DRAIN_AREA class as a typed object whose properties read or
 * write that feature's columns on every call, holding no copy of their own. Columns named FID_...
 * hold keys of related features, and navigation properties resolve them on the same connection,
 * returning null without a lookup when the key is null. The hydraulic-feature key is resolved by
 * HydFeature across ten hydraulic classes in a fixed order. The end-point key is exposed through
 * nine separate typed properties. The imported-feature child collection is built once and then
 * cached, and two checks confirm a feature or class by exact name.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The FeatureItem attribute binds this wrapper to the class named by FEATURE_CLASS_NAME.
    /// Within this class the same constant also feeds every validation rule attribute, the
    /// self-referencing parent relation and both name checks at the end, so that constant is the
    /// one place to change if the class is renamed.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SubDrainArea : PolygonFeatureItem
    {
        /// <summary>
        /// A single logger, keyed by this type and shared by all instances; IsValidFeature is the
        /// only member that writes to it, always at debug level.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(SubDrainArea));

        /// <summary>
        /// Key column used in the relation attributes below. For ParentRelation it is the related
        /// feature's key that is matched against one of this feature's FID_ columns. For the
        /// ImportedFeatures ChildRelation it appears on both sides.
        /// </summary>
        private const string FIELD_FID = ATTRIBUTE_FID;

        /// <summary>
        /// The feature must not be null. The class stores nothing from it beyond what the base
        /// keeps, so every property acts on the live Feature.Attributes and sees changes made
        /// through any other reference to the same feature.
        /// </summary>
        public SubDrainArea([NotNull] Feature feature) : base(feature)
        {
        }

        #region feature class name
        /// <summary>
        /// Compared with ordinal, case-sensitive equality in IsValidFeatureClass and
        /// IsValidFeature, so a class named in different letter case fails both checks.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SUB_DRAIN_AREA";
        #endregion

#region Field Name Constants
        /// <summary>
        /// Column names of the feature class. Each property passes its constant to
        /// Feature.Attributes.Get on every access and to its AttributeValidationRule, so a constant
        /// that does not match a real column breaks reading, writing and validation of that
        /// property together.
        /// </summary>
        public const string ATTRIBUTE_AREA_NUMBER = "AREA_NUMBER";
        public const string ATTRIBUTE_COMMERCIAL_INFLOW = "COMMERCIAL_INFLOW";
        public const string ATTRIBUTE_COVERED_AREA = "COVERED_AREA";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DISCHARGE_COEFFICIENT = "DISCHARGE_COEFFICIENT";
        public const string ATTRIBUTE_DRY_WEATHER_INFLOW = "DRY_WEATHER_INFLOW";
        public const string ATTRIBUTE_FACTOR_COV_AREA = "FACTOR_COV_AREA";
        public const string ATTRIBUTE_FACTOR_FLAT_ROOF_AREA = "FACTOR_FLAT_ROOF_AREA";
        public const string ATTRIBUTE_FACTOR_NOT_COV_AREA = "FACTOR_NOT_COV_AREA";
        public const string ATTRIBUTE_FACTOR_ROOF_AREA = "FACTOR_ROOF_AREA";
        /// <summary>
        /// The FID_ columns hold keys of other features and back the navigation properties in the
        /// object model region; the ID_ columns hold plain long values that this class exposes
        /// without any lookup.
        /// </summary>
        public const string ATTRIBUTE_FID_DRAIN_AREA = "FID_DRAIN_AREA";
        public const string ATTRIBUTE_FID_DRY_WEATHER = "FID_DRY_WEATHER";
        /// <summary>
        /// One key column shared by nine navigation properties, from Discharge through SepticTank,
        /// each of which searches its own feature class for this value.
        /// </summary>
        public const string ATTRIBUTE_FID_END_POINT_ATTR = "FID_END_POINT_ATTR";
        /// <summary>
        /// Key column resolved both by HydFeature, which tries ten classes in turn, and by ten
        /// single-class properties such as HydPump.
        /// </summary>
        public const string ATTRIBUTE_FID_HYD_FEATURE = "FID_HYD_FEATURE";
        public const string ATTRIBUTE_FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        /// <summary>
        /// Points back into this same feature class, which lets sub drain areas form a parent chain
        /// through ParentSubDrainArea.
        /// </summary>
        public const string ATTRIBUTE_FID_PARENT_SUB_DRAIN_AREA = "FID_PARENT_SUB_DRAIN_AREA";
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";
        public const string ATTRIBUTE_FLAT_ROOF_AREA = "FLAT_ROOF_AREA";
        public const string ATTRIBUTE_FOUL_WATER_INFLOW = "FOUL_WATER_INFLOW";
        public const string ATTRIBUTE_HOUSE_INFLOW = "HOUSE_INFLOW";
        public const string ATTRIBUTE_ID_ADDED_MATERIAL = "ID_ADDED_MATERIAL";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_ID_HYD_AREA_CHAR = "ID_HYD_AREA_CHAR";
        public const string ATTRIBUTE_ID_HYD_AREA_FUNCTION = "ID_HYD_AREA_FUNCTION";
        public const string ATTRIBUTE_ID_HYD_AREA_TYPE = "ID_HYD_AREA_TYPE";
        public const string ATTRIBUTE_ID_HYD_FOULING_CLASS = "ID_HYD_FOULING_CLASS";
        public const string ATTRIBUTE_ID_INCLINATION_CLASS = "ID_INCLINATION_CLASS";
        public const string ATTRIBUTE_ID_SOIL_TYPE = "ID_SOIL_TYPE";
        public const string ATTRIBUTE_ID_SUB_DRAIN_UTILISATION = "ID_SUB_DRAIN_UTILISATION";
        public const string ATTRIBUTE_IDENTIFIER = "IDENTIFIER";
        public const string ATTRIBUTE_INDUSTRIAL_INFLOW = "INDUSTRIAL_INFLOW";
        public const string ATTRIBUTE_INFILTRATION_INFLOW = "INFILTRATION_INFLOW";
        public const string ATTRIBUTE_INFILTRATION_WATER_COEFFICIENT = "INFILTRATION_WATER_COEFFICIENT";
        public const string ATTRIBUTE_INHABITANT = "INHABITANT";
        public const string ATTRIBUTE_INHABITANT_DENSITY = "INHABITANT_DENSITY";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NOT_COVERED_AREA = "NOT_COVERED_AREA";
        public const string ATTRIBUTE_RAIN_INFLOW = "RAIN_INFLOW";
        public const string ATTRIBUTE_ROOF_AREA = "ROOF_AREA";
        public const string ATTRIBUTE_SLOPE = "SLOPE";
        public const string ATTRIBUTE_SLOPE_CLASS = "SLOPE_CLASS";
        public const string ATTRIBUTE_SURFACE_AREA = "SURFACE_AREA";
        public const string ATTRIBUTE_USAGE_TIME_PER_DAY = "USAGE_TIME_PER_DAY";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        public const string ATTRIBUTE_WATER_USAGE = "WATER_USAGE";
#endregion

        /// <summary>
        /// Resolves HydFeatureFID without knowing which hydraulic class holds it by trying ten
        /// classes one after another and returning the first hit. The result is typed as the common
        /// base FeatureItem, so callers test its runtime type to learn which class matched.
        /// </summary>
        [CanBeNull]
        public FeatureItem HydFeature
        {
            get
            {
                // The null check skips all ten lookups when no hydraulic feature is linked, so an
                // unlinked area costs no query here.
                if (HydFeatureFID == null)
                {
                    return null;
                }

                // Order matters: if the same FID were present in more than one of these classes,
                // the earliest class in this sequence wins. For example, a key found in
                // HydFreeOutfall but not in HydDischarge returns after two lookups, and a key
                // found only in HydValve takes ten.
                FeatureItem item = Get<HydDischarge>(Connection, HydDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);

                // A null from Get is read as "not in this class", and the search moves on to the
                // next class instead of stopping.
                if (item != null)
                {
                    return item;
                }
                item = Get<HydFreeOutfall>(Connection, HydFreeOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydManhole>(Connection, HydManhole.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydOutfall>(Connection, HydOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydPump>(Connection, HydPump.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                // HydRestrCharLine is tried before HydRestrDischarge, so a key present in both
                // would resolve to the characteristic line.
                item = Get<HydRestrCharLine>(Connection, HydRestrCharLine.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydRestrDischarge>(Connection, HydRestrDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydSection>(Connection, HydSection.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydStorageSite>(Connection, HydStorageSite.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }
                item = Get<HydValve>(Connection, HydValve.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (item != null)
                {
                    return item;
                }

                // Reached only when HydFeatureFID is set but none of the ten classes returned a
                // feature, so a non-null key can still give a null result here.
                return null;
            }
        }

        #region Attribute Properties

        /// <summary>
        /// Integer column read through ValueNullableLong. The setter writes the unwrapped long when
        /// a value is given and null otherwise, which is the same pattern every long? property
        /// below follows.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AREA_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA_NUMBER)]
        public long? AreaNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA_NUMBER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AREA_NUMBER);
                // Branches on HasValue so that the attribute receives either the plain number or
                // null. Setting AreaNumber = 7 stores 7, and setting it to null stores null.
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
        /// One of seven inflow columns (commercial, dry weather, foul water, house, industrial,
        /// infiltration, rain). This class never sums or derives any of them; each is stored and
        /// read exactly as written, through ValueNullableDouble.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_COMMERCIAL_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMMERCIAL_INFLOW)]
        public double? CommercialInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMMERCIAL_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMMERCIAL_INFLOW);
                if (value != null)
                {
                    // value.Value unwraps the double, so for example 0.35 is written as 0.35,
                    // while null writes null; the same two-branch rule holds for every double?
                    // setter here.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Covered area and FactorCovArea are separate columns. This class multiplies nothing, so a
        /// caller that changes the area must update any dependent value itself.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_COVERED_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COVERED_AREA)]
        public double? CoveredArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COVERED_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COVERED_AREA);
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
        /// Date column read through ValueNullableDateTime. Nothing in this class fills it
        /// automatically; it changes only when the setter is called.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public System.DateTime? DateCreation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                if (value != null)
                {
                    // Writes the DateTime as given; no time-zone or precision adjustment happens
                    // in this setter.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Coefficient stored as a plain double with no range enforced by this property; any limits
        /// come from the validation rule attached to the column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DISCHARGE_COEFFICIENT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DISCHARGE_COEFFICIENT)]
        public double? DischargeCoefficient
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DISCHARGE_COEFFICIENT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DISCHARGE_COEFFICIENT);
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
        /// Independent of DryWeatherFID: this stores a number, while DryWeatherFID links to a
        /// DryWeather feature, and neither is updated from the other here.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DRY_WEATHER_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DRY_WEATHER_INFLOW)]
        public double? DryWeatherInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DRY_WEATHER_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DRY_WEATHER_INFLOW);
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
        /// Factor paired by name with CoveredArea; no code here applies it, and no default is
        /// supplied when it is null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FACTOR_COV_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FACTOR_COV_AREA)]
        public double? FactorCovArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_COV_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_COV_AREA);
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
        /// Factor paired by name with FlatRoofArea; stored and read unchanged, like the other three
        /// factor columns.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FACTOR_FLAT_ROOF_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FACTOR_FLAT_ROOF_AREA)]
        public double? FactorFlatRoofArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_FLAT_ROOF_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_FLAT_ROOF_AREA);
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
        /// Factor paired by name with NotCoveredArea; a null read means the column holds no value,
        /// with no fallback factor.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FACTOR_NOT_COV_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FACTOR_NOT_COV_AREA)]
        public double? FactorNotCovArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_NOT_COV_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_NOT_COV_AREA);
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
        /// Factor paired by name with RoofArea; as with the other factors, writing it does not
        /// touch the matching area.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FACTOR_ROOF_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FACTOR_ROOF_AREA)]
        public double? FactorRoofArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_ROOF_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FACTOR_ROOF_AREA);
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
        /// Key read by the DrainArea navigation property. Setting it to null makes DrainArea return
        /// null without a lookup, and setting a key that matches no drain area makes DrainArea
        /// return whatever Get yields for a miss.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_DRAIN_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DRAIN_AREA)]
        public long? DrainAreaFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DRAIN_AREA);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DRAIN_AREA);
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
        /// Key read by the DryWeather navigation property; this setter only writes the number and
        /// does not check that the target exists.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_DRY_WEATHER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DRY_WEATHER)]
        public long? DryWeatherFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DRY_WEATHER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DRY_WEATHER);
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
        /// The nine end-point properties all read this one key, so changing it retargets all of
        /// them at once; nothing here records which class the key is meant to refer to.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_END_POINT_ATTR), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_END_POINT_ATTR)]
        public long? EndPointAttrFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_END_POINT_ATTR);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_END_POINT_ATTR);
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
        /// Changing this key changes what HydFeature and all ten Hyd navigation properties return
        /// on their next read, since none of them caches a result.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYD_FEATURE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYD_FEATURE)]
        public long? HydFeatureFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_FEATURE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_FEATURE);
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
        /// Key read by HydraulicCollection, which looks it up in a class named by a string literal
        /// rather than a constant.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYDRAULIC_COLLECTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        public long? HydraulicCollectionFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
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
        /// Setting this to the FID of another sub drain area makes that area the parent returned by
        /// ParentSubDrainArea. No check here stops a value equal to this feature's own FID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_PARENT_SUB_DRAIN_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PARENT_SUB_DRAIN_AREA)]
        public long? ParentSubDrainAreaFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_PARENT_SUB_DRAIN_AREA);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_PARENT_SUB_DRAIN_AREA);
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
        /// Key read by the Section navigation property, which resolves it through
        /// SoftSplitUtilityLineFeatureItem.Get.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION)]
        public long? SectionFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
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
        /// Flat roof area, stored separately from RoofArea; this class keeps no sum or relation
        /// between the two.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLAT_ROOF_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLAT_ROOF_AREA)]
        public double? FlatRoofArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FLAT_ROOF_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FLAT_ROOF_AREA);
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
        /// Inflow value written and read as stored; see the note on CommercialInflow for the shared
        /// rule.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FOUL_WATER_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FOUL_WATER_INFLOW)]
        public double? FoulWaterInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FOUL_WATER_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FOUL_WATER_INFLOW);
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
        /// Inflow value written and read as stored; a null here is not treated as zero anywhere in
        /// this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HOUSE_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HOUSE_INFLOW)]
        public double? HouseInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_INFLOW);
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
        /// Code-list style ID column exposed as a raw long; no lookup of the matching entry is done
        /// in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_ADDED_MATERIAL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ADDED_MATERIAL)]
        public long? AddedMaterialID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ADDED_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ADDED_MATERIAL);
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
        /// Raw long ID; the class offers no navigation property for it, unlike the FID_ columns.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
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
        /// Raw long ID, stored and read without translation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_AREA_CHAR), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_AREA_CHAR)]
        public long? HydAreaCharID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_AREA_CHAR);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_AREA_CHAR);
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
        /// Raw long ID, stored and read without translation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_AREA_FUNCTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_AREA_FUNCTION)]
        public long? HydAreaFunctionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_AREA_FUNCTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_AREA_FUNCTION);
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
        /// Raw long ID, stored and read without translation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_AREA_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_AREA_TYPE)]
        public long? HydAreaTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_AREA_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_AREA_TYPE);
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
        /// Raw long ID, stored and read without translation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_FOULING_CLASS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_FOULING_CLASS)]
        public long? HydFoulingClassID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_FOULING_CLASS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_FOULING_CLASS);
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
        /// Raw long ID, unrelated in this code to Slope or SlopeClass; all three are stored
        /// independently.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_INCLINATION_CLASS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INCLINATION_CLASS)]
        public long? InclinationClassID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INCLINATION_CLASS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INCLINATION_CLASS);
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
        /// Raw long ID, stored and read without translation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_TYPE)]
        public long? SoilTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_TYPE);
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
        /// Raw long ID, stored and read without translation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SUB_DRAIN_UTILISATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SUB_DRAIN_UTILISATION)]
        public long? SubDrainUtilisationID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SUB_DRAIN_UTILISATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SUB_DRAIN_UTILISATION);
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
        /// Although marked CanBeNull, the getter never returns null: a database null reads as an
        /// empty string. The setter never writes null either. NameNumber, Narrative and UserFlag
        /// follow the same rules.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IDENTIFIER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IDENTIFIER), CanBeNull]
        public string Identifier
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IDENTIFIER);

                // IsDBNull is checked first so that ValueString is read only when the column holds
                // a value; a stored null and a stored empty string therefore both come back as "".
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IDENTIFIER);

                // Both null and "" take the else branch and store string.Empty, so assigning null
                // cannot put a database null into this column through this property. For example,
                // setting null and reading back gives "".
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Inflow value written and read as stored; see CommercialInflow.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INDUSTRIAL_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INDUSTRIAL_INFLOW)]
        public double? IndustrialInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INDUSTRIAL_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INDUSTRIAL_INFLOW);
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
        /// Stored separately from InfiltrationWaterCoefficient; the coefficient is not applied to
        /// this value anywhere in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INFILTRATION_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INFILTRATION_INFLOW)]
        public double? InfiltrationInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INFILTRATION_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INFILTRATION_INFLOW);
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
        /// Coefficient kept as a plain double; nothing here multiplies it into InfiltrationInflow.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INFILTRATION_WATER_COEFFICIENT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INFILTRATION_WATER_COEFFICIENT)]
        public double? InfiltrationWaterCoefficient
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INFILTRATION_WATER_COEFFICIENT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INFILTRATION_WATER_COEFFICIENT);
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
        /// Count of inhabitants as a long; InhabitantDensity is not derived from it and SurfaceArea
        /// here, so the two can disagree unless the caller sets both.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INHABITANT), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INHABITANT)]
        public long? Inhabitant
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT);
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
        /// Density held as a double and written as given; it is not recalculated when Inhabitant or
        /// SurfaceArea change.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INHABITANT_DENSITY), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INHABITANT_DENSITY)]
        public double? InhabitantDensity
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT_DENSITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INHABITANT_DENSITY);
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
        /// Text column with the same null-to-empty rules as Identifier: reads never return null,
        /// and null or "" is written as string.Empty.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER), CanBeNull]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Free text with the Identifier rules: a database null reads as "", and clearing it stores
        /// "" rather than null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE), CanBeNull]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Not covered area, paired by name with FactorNotCovArea; the two are stored
        /// independently.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NOT_COVERED_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NOT_COVERED_AREA)]
        public double? NotCoveredArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NOT_COVERED_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NOT_COVERED_AREA);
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
        /// Inflow value written and read as stored; see CommercialInflow.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RAIN_INFLOW), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RAIN_INFLOW)]
        public double? RainInflow
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RAIN_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RAIN_INFLOW);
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
        /// Roof area, paired by name with FactorRoofArea and kept separate from FlatRoofArea.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ROOF_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ROOF_AREA)]
        public double? RoofArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ROOF_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ROOF_AREA);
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
        /// Slope as a double, stored separately from SlopeClass; nothing here classifies a slope
        /// into a class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SLOPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SLOPE)]
        public double? Slope
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SLOPE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SLOPE);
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
        /// Class value as a long; not computed from Slope by this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SLOPE_CLASS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SLOPE_CLASS)]
        public long? SlopeClass
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SLOPE_CLASS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SLOPE_CLASS);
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
        /// Stored area value. This property does not measure the polygon geometry, so it changes
        /// only when it is written.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SURFACE_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SURFACE_AREA)]
        public double? SurfaceArea
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SURFACE_AREA);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SURFACE_AREA);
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
        /// Usage time stored as a double with no unit conversion in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USAGE_TIME_PER_DAY), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USAGE_TIME_PER_DAY)]
        public double? UsageTimePerDay
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USAGE_TIME_PER_DAY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USAGE_TIME_PER_DAY);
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
        /// Text column with the Identifier rules: no null on read, and null is written as
        /// string.Empty.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG), CanBeNull]
        public string UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Usage value stored and read as a double without conversion.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_WATER_USAGE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WATER_USAGE)]
        public double? WaterUsage
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_USAGE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WATER_USAGE);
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

        #region Object model definition

        #region Imported Feature

        /// <summary>
        /// Cache for ImportedFeatures, filled on first read and reused afterwards. The
        /// ClearFeatureCacheField marker flags it as a cache field, so it can be reset to null,
        /// which makes the next read build the collection again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Marked NotNull and kept that way by the getter, which always creates or loads a
        /// collection before returning.
        /// </summary>
        [NotNull, ChildRelation(ImportedFeature.FEATURE_CLASS_NAME, FIELD_FID, FIELD_FID, RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                // Only the first read, or the first after the field is reset, goes to the
                // connection; later reads return the same collection instance, so items added to
                // it are seen by every later caller.
                if (collectionImportedFeatures == null)
                {
                    // In memory mode nothing is loaded: the result is an empty collection on the
                    // connection, because a feature held only in memory has no stored children to
                    // query.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Loads the imported features whose ATTRIBUTE_FID_FEATURE column equals
                        // this feature's FID, then stores the result in the cache field.
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, ImportedFeature.FEATURE_CLASS_NAME, ImportedFeature.ATTRIBUTE_FID_FEATURE,
                            FID);
                    }
                }
                return collectionImportedFeatures;
            }
        }
        #endregion


        #region DrainArea

        /// <summary>
        /// Returns null when DrainAreaFID is null, otherwise the DrainArea with that FID. Each read
        /// calls Get again, because this property keeps no result of its own.
        /// </summary>
        [CanBeNull, ParentRelation(DrainArea.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_DRAIN_AREA)]
        public DrainArea DrainArea
        {
            get
            {
                return DrainAreaFID == null ? null : Get<DrainArea>(Connection, DrainArea.FEATURE_CLASS_NAME, DrainAreaFID.Value);
            }
        }
        #endregion


        #region DryWeather

        /// <summary>
        /// Null when DryWeatherFID is null; otherwise looks up the DryWeather feature with that key
        /// on every read.
        /// </summary>
        [CanBeNull, ParentRelation(DryWeather.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_DRY_WEATHER)]
        public DryWeather DryWeather
        {
            get
            {
                return DryWeatherFID == null ? null : Get<DryWeather>(Connection, DryWeather.FEATURE_CLASS_NAME, DryWeatherFID.Value);
            }
        }
        #endregion


        #region Discharge

        /// <summary>
        /// One of nine views of EndPointAttrFID. Each view looks only in its own class, so for a
        /// given key only the property whose class actually holds that FID is expected to return a
        /// feature. Lookups go through UtilityFeatureItem.Get.
        /// </summary>
        [CanBeNull, ParentRelation(Discharge.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public Discharge Discharge
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<Discharge>(Connection, Discharge.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region DisposalTank

        /// <summary>
        /// Looks for EndPointAttrFID in the disposal tank class only; returns null without a lookup
        /// when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(DisposalTank.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public DisposalTank DisposalTank
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<DisposalTank>(Connection, DisposalTank.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region GreaseTrap

        /// <summary>
        /// Looks for EndPointAttrFID in the grease trap class only; returns null without a lookup
        /// when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(GreaseTrap.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public GreaseTrap GreaseTrap
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<GreaseTrap>(Connection, GreaseTrap.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region GritChamber

        /// <summary>
        /// Looks for EndPointAttrFID in the grit chamber class only; returns null without a lookup
        /// when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(GritChamber.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public GritChamber GritChamber
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<GritChamber>(Connection, GritChamber.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region Manhole

        /// <summary>
        /// Looks for EndPointAttrFID in the manhole class, which is distinct from the HydManhole
        /// class reached through HydFeatureFID.
        /// </summary>
        [CanBeNull, ParentRelation(Manhole.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public Manhole Manhole
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<Manhole>(Connection, Manhole.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region Neutralizer

        /// <summary>
        /// Looks for EndPointAttrFID in the neutralizer class only; returns null without a lookup
        /// when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(Neutralizer.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public Neutralizer Neutralizer
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<Neutralizer>(Connection, Neutralizer.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region OilWaterSep

        /// <summary>
        /// Looks for EndPointAttrFID in the oil-water separator class only; returns null without a
        /// lookup when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(OilWaterSep.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public OilWaterSep OilWaterSep
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<OilWaterSep>(Connection, OilWaterSep.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region Outfall

        /// <summary>
        /// Looks for EndPointAttrFID in the outfall class, separate from the HydOutfall and
        /// HydFreeOutfall classes used by the hydraulic key.
        /// </summary>
        [CanBeNull, ParentRelation(Outfall.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public Outfall Outfall
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<Outfall>(Connection, Outfall.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region SepticTank

        /// <summary>
        /// Looks for EndPointAttrFID in the septic tank class only; returns null without a lookup
        /// when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(SepticTank.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_END_POINT_ATTR)]
        public SepticTank SepticTank
        {
            get
            {
                return EndPointAttrFID == null ? null : UtilityFeatureItem.Get<SepticTank>(Connection, SepticTank.FEATURE_CLASS_NAME, EndPointAttrFID.Value);
            }
        }
        #endregion


        #region HydDischarge

        /// <summary>
        /// Single-class version of HydFeature. It does the same first lookup but returns a typed
        /// HydDischarge, or null, without trying any other class.
        /// </summary>
        [CanBeNull, ParentRelation(HydDischarge.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydDischarge HydDischarge
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydDischarge>(Connection, HydDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydFreeOutfall

        /// <summary>
        /// Checks only HydFreeOutfall for HydFeatureFID. It can return a feature even when
        /// HydFeature returns a HydDischarge with the same key.
        /// </summary>
        [CanBeNull, ParentRelation(HydFreeOutfall.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydFreeOutfall HydFreeOutfall
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydFreeOutfall>(Connection, HydFreeOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydManhole

        /// <summary>
        /// Checks only HydManhole for HydFeatureFID; returns null when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydManhole.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydManhole HydManhole
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydManhole>(Connection, HydManhole.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydOutfall

        /// <summary>
        /// Checks only HydOutfall for HydFeatureFID; returns null when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydOutfall.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydOutfall HydOutfall
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydOutfall>(Connection, HydOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydPump

        /// <summary>
        /// Checks only HydPump for HydFeatureFID; returns null when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydPump.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydPump HydPump
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydPump>(Connection, HydPump.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydRestrCharLine

        /// <summary>
        /// Checks only HydRestrCharLine for HydFeatureFID; returns null when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydRestrCharLine.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydRestrCharLine HydRestrCharLine
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydRestrCharLine>(Connection, HydRestrCharLine.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydRestrDischarge

        /// <summary>
        /// Checks only HydRestrDischarge for HydFeatureFID; returns null when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydRestrDischarge.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydRestrDischarge HydRestrDischarge
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydRestrDischarge>(Connection, HydRestrDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydSection

        /// <summary>
        /// Checks only HydSection for HydFeatureFID. This is a hydraulic class, separate from the
        /// Section property, which uses SectionFID.
        /// </summary>
        [CanBeNull, ParentRelation(HydSection.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydSection HydSection
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydSection>(Connection, HydSection.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydStorageSite

        /// <summary>
        /// Checks only HydStorageSite for HydFeatureFID; returns null when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydStorageSite.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydStorageSite HydStorageSite
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydStorageSite>(Connection, HydStorageSite.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydValve

        /// <summary>
        /// Checks only HydValve, the last class HydFeature tries, for HydFeatureFID; returns null
        /// when the key is null.
        /// </summary>
        [CanBeNull, ParentRelation(HydValve.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydValve HydValve
        {
            get
            {
                return HydFeatureFID == null ? null : Get<HydValve>(Connection, HydValve.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }
        #endregion


        #region HydraulicCollection

        /// <summary>
        /// The class name appears as the same literal in the relation attribute and in the Get
        /// call, so both must be changed together. The result is typed as HydraulicData.
        /// </summary>
        [CanBeNull, ParentRelation("WW_HYDRAULIC_COLLECTION", FIELD_FID, ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        public HydraulicData HydraulicCollection
        {
            get
            {
                return HydraulicCollectionFID == null ? null : Get<HydraulicData>(Connection, "WW_HYDRAULIC_COLLECTION", HydraulicCollectionFID.Value);
            }
        }
        #endregion


        #region ParentSubDrainArea

        /// <summary>
        /// Self-relation: returns the sub drain area whose FID equals ParentSubDrainAreaFID.
        /// Repeated calls on each result walk up one level at a time until a null key ends the
        /// chain, and no loop detection happens here.
        /// </summary>
        [CanBeNull, ParentRelation(FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_PARENT_SUB_DRAIN_AREA)]
        public SubDrainArea ParentSubDrainArea
        {
            get
            {
                return ParentSubDrainAreaFID == null ? null : Get<SubDrainArea>(Connection, FEATURE_CLASS_NAME, ParentSubDrainAreaFID.Value);
            }
        }
        #endregion


        #region Section
        /// <summary>
        /// Resolved through SoftSplitUtilityLineFeatureItem.Get rather than the inherited Get;
        /// returns null without a lookup when SectionFID is null.
        /// </summary>
        [CanBeNull, ParentRelation(Section.FEATURE_CLASS_NAME, FIELD_FID, ATTRIBUTE_FID_SECTION)]
        public Section Section
        {
            get
            {
                return SectionFID == null ? null : SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, Section.FEATURE_CLASS_NAME, SectionFID.Value);
            }
        }
#endregion

#endregion

#region Helpers
        /// <summary>
        /// Accepts a class only when its name equals FEATURE_CLASS_NAME exactly; featureClass must
        /// not be null, since its Name is read directly.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(SubDrainArea.FEATURE_CLASS_NAME, featureClass.Name, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check usable before wrapping a feature. It returns false for null, and otherwise
        /// compares the feature's class name by exact ordinal match.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // The null case is logged and answered with false rather than an exception, so callers
            // can pass an unchecked feature.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and class at debug level before comparing; this line already reads
            // FeatureClass, so the feature's class must be set.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Same exact, case-sensitive name test as IsValidFeatureClass. For example, a class
            // named "ww_sub_drain_area" gives false.
            return string.Equals(SubDrainArea.FEATURE_CLASS_NAME, feature.FeatureClass.Name, System.StringComparison.Ordinal);
        }
#endregion
    }
}
