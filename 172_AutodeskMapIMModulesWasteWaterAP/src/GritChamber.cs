/*
 * Wraps a feature of the WW_GRIT_CHAMBER class, built from a UtilityPoint, and exposes its stored
 * attributes as typed nullable properties. These properties read and write the underlying
 * Feature's attributes by name on every access and keep no copy. Reference columns such as
 * FID_OWNER or FID_SITE feed the parent-relation properties, which look up the referenced contact,
 * location, site or environment record on each read and return null when the reference is empty.
 * Child relations (covers, imported features, maintenances, markers, sub drain areas) are loaded
 * on first access into private fields marked with ClearFeatureCacheField and reused afterwards; in
 * memory mode they start as empty collections on the same connection instead of being queried. Two
 * checks match a feature class name against the class constant by exact, case-sensitive
 * comparison: an instance override, and a static helper that also logs.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    ///<summary>
    /// Represent WW_GRIT_CHAMBER feature
    ///</summary>
    [FeatureItem(GritChamber.FEATURE_CLASS_NAME)]
    public class GritChamber : NodeFeature
    {
        ///<summary>
        /// Feature class name
        ///</summary>
        public const string FEATURE_CLASS_NAME = "WW_GRIT_CHAMBER";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_DEPTH = "DEPTH";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_FLOW_CAPACITY = "FLOW_CAPACITY";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_SEPARATE_OIL = "SEPARATE_OIL";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_STORAGE_CAPACITY = "STORAGE_CAPACITY";

        ///<summary>
        /// Attribute name
        ///</summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        ///<summary>
        /// Covers1
        ///</summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers1;

        ///<summary>
        /// Covers2
        ///</summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers2;

        ///<summary>
        /// ImportedFeatures
        ///</summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        ///<summary>
        /// Maintenances
        ///</summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        ///<summary>
        /// Markers
        ///</summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        ///<summary>
        /// SubDrainAreas
        ///</summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        ///<summary>
        ///</summary>
        ///<param name="utilityPoint"></param>
        public GritChamber([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            // The getter looks the attribute up by name on each call, so a value written through
            // Feature.Attributes elsewhere is seen at once; this object holds no copy of it.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                // A null argument clears the column by writing null rather than zero, so reading
                // back yields null again; any number, including 0.0, is stored unchanged. For
                // example, setting 12.5 stores 12.5 and setting null stores null.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_CAPACITY)]
        public double? Capacity
        {
            // This uses the same name-based lookup as BottomElevation; the attribute's nullable
            // double accessor decides what an empty column reads as.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                // The value.Value branch stores a plain double in the attribute, and the else
                // branch stores null; the setter writes in no other way.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            // The value is read through the attribute's nullable DateTime accessor, so callers get
            // a date value rather than text.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return item.ValueNullableDateTime;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // The DateTime is written as given, including its time of day; this setter does
                // not cut it down to a date.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_DEPTH)]
        public double? Depth
        {
            // The getter does no range checking of its own; the AttributeValidationRule attribute
            // above only names the class and attribute that a rule applies to.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                // Negative or zero depths pass straight through to the column, because only null
                // is treated specially here.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            // Dimension1 and Dimension2 are separate columns; nothing here relates one to the
            // other or to Depth.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                // This writes only DIMENSION_2, so setting it leaves DIMENSION_1 untouched.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            // ConcessionaireContact reads this key; a null here makes that property return null
            // without any lookup.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // A new key changes which contact ConcessionaireContact returns on its next read,
                // because that property does not cache. Nothing here checks that a WW_CONTACT row
                // with this FID exists.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            // This key selects the record that the EnvParameters property loads from
            // WW_ENV_PARAMETERS.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            // InstallerContact reads this key, using the same null-means-no-lookup rule as the
            // other contact references.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            // The Location property reads this key to fetch its WW_LOCATION row.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            // This is a single contact reference used by MaintenanceContact. It is separate from
            // the Maintenances collection, which is found through FID_FEATURE on WW_MAINTENANCE.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            // OperatorContact reads this key.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            // OwnerContact reads this key; owner, operator, installer, maintenance and
            // concessionaire all point into the same WW_CONTACT table through different columns.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FID_SITE)]
        public long? SiteFID
        {
            // The overridden Site property reads this key, so clearing it makes Site return null.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_FLOW_CAPACITY)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_FLOW_CAPACITY)]
        public double? FlowCapacity
        {
            // This is read through the same nullable double accessor as Capacity and
            // StorageCapacity; the three are separate columns and are not derived from one another
            // here.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FLOW_CAPACITY);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_FLOW_CAPACITY);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            // The state is stored as a long id; this class holds no mapping from the id to a
            // meaning.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_ID_INSTALLATION_TYPE)]
        public long? InstallationTypeID
        {
            // The installation type is kept as a long id, like DispositionStateID and MaterialID,
            // and is read through the nullable long accessor.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            // The material id follows the same nullable long pattern as the other ID_ columns.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return item.ValueNullableLong;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_INPUT_ELEVATION)]
        public double? InputElevation
        {
            // InputElevation and OutpoutElevation are separate columns; no comparison between them
            // happens in this class.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            // String properties handle an empty column differently from the numeric ones: they
            // turn database null into string.Empty instead of returning null.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // When the column holds database null, the getter returns "" and skips
                // ValueString, so callers do not need a null check for a missing value.
                if (item.IsDBNull)
                {
                    return string.Empty;
                }
                return item.ValueString;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and "" both become string.Empty, so this setter never writes null itself.
                // For example, setting null and then reading gives "".
                if (!string.IsNullOrEmpty(value))
                {
                    item.Value = value;
                }
                else
                {
                    item.Value = string.Empty;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_NAME_NUMBER_1)]
        [CanBeNull]
        public string NameNumber1
        {
            // This follows the same pattern as NameNumber, but for a separate NAME_NUMBER_1
            // column; setting one leaves the other unchanged.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                if (item.IsDBNull)
                {
                    return string.Empty;
                }
                return item.ValueString;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // An empty or null input is stored as string.Empty, as in NameNumber.
                if (!string.IsNullOrEmpty(value))
                {
                    item.Value = value;
                }
                else
                {
                    item.Value = string.Empty;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            // Free text is read through ValueString, with database null turned into "".
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (item.IsDBNull)
                {
                    return string.Empty;
                }
                return item.ValueString;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Any non-empty text, including whitespace only, is written as given; only null
                // and "" are turned into string.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    item.Value = value;
                }
                else
                {
                    item.Value = string.Empty;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_OUTPOUT_ELEVATION)]
        public double? OutpoutElevation
        {
            // The spelling OutpoutElevation matches the ATTRIBUTE_OUTPOUT_ELEVATION string used
            // for the lookup, so renaming the constant's value would stop the attribute from being
            // found.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_SEPARATE_OIL)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_SEPARATE_OIL)]
        public bool? SeparateOil
        {
            // There are three states: true, false, and null for unset. They are read through the
            // attribute's nullable bool accessor.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_SEPARATE_OIL);
                return item.ValueNullableBool;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_SEPARATE_OIL);
                // Only a non-null argument stores a bool; null clears the column, so false and
                // unset stay distinct.
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_STORAGE_CAPACITY)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_STORAGE_CAPACITY)]
        public double? StorageCapacity
        {
            // StorageCapacity uses the same nullable double read and write pattern as Capacity and
            // FlowCapacity.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_STORAGE_CAPACITY);
                return item.ValueNullableDouble;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_STORAGE_CAPACITY);
                if (value != null)
                {
                    item.Value = value.Value;
                }
                else
                {
                    item.Value = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets attribut value
        ///</summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule("WW_GRIT_CHAMBER", ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            // UserFlag is a string attribute, so database null reads back as "" rather than null.
            get
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (item.IsDBNull)
                {
                    return string.Empty;
                }
                return item.ValueString;
            }
            set
            {
                Attribute item = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null or empty input is written as string.Empty, the same as the other string
                // properties.
                if (!string.IsNullOrEmpty(value))
                {
                    item.Value = value;
                }
                else
                {
                    item.Value = string.Empty;
                }
            }
        }

        ///<summary>
        /// Called to access property value for WW_COVER relation
        ///</summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers1
        {
            // The first read fills collectionCovers1. Once the field holds a collection, later
            // reads reuse it until the field is reset, which the ClearFeatureCacheField marker on
            // the field allows.
            get
            {
                if (collectionCovers1 == null)
                {
                    // In memory mode no query runs; an empty collection bound to the same
                    // Connection is cached instead, so covers already stored for this FID are not
                    // listed.
                    if (IsMemoryMode)
                    {
                        collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        // This loads WW_COVER rows whose FID_FEATURE_1 column equals this
                        // chamber's FID.
                        collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
                    }
                }
                return collectionCovers1;
            }
        }

        ///<summary>
        /// Called to access property value for WW_COVER relation
        ///</summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers2
        {
            // Covers2 is built like Covers1 but matches WW_COVER on FID_FEATURE_2. A cover whose
            // two columns both hold this FID would appear in both collections.
            get
            {
                if (collectionCovers2 == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionCovers2 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        // The query column FID_FEATURE_2 is the only difference from the Covers1
                        // load.
                        collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
                    }
                }
                return collectionCovers2;
            }
        }

        ///<summary>
        /// Called to access property value for WW_CONTACT relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            // The result is not cached; every read does a new lookup by FID.
            get
            {
                // Checking for null first avoids calling .Value on an empty nullable, which would
                // throw InvalidOperationException.
                if (ConcessionaireFID == null)
                {
                    return null;
                }
                // This fetches the WW_CONTACT row whose FID equals the stored concessionaire key.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_ENV_PARAMETERS relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            // This returns null when EnvParametersFID is unset; otherwise it loads the
            // WW_ENV_PARAMETERS record by that key on each read.
            get
            {
                if (EnvParametersFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_CONTACT relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            // The installer contact is looked up freshly from WW_CONTACT on every access, so a
            // changed InstallerFID takes effect at once.
            get
            {
                if (InstallerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_LOCATION relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            // The location is fetched from WW_LOCATION by LocationFID each time; a null key gives
            // null with no lookup.
            get
            {
                if (LocationFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_CONTACT relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            // The maintenance contact is resolved on each read from MaintenanceFID.
            get
            {
                if (MaintenanceFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_CONTACT relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            // The operator contact is resolved on each read from OperatorFID.
            get
            {
                if (OperatorFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_CONTACT relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            // The owner contact is resolved on each read from OwnerFID, with no caching.
            get
            {
                if (OwnerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_SITE relation
        ///</summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_SITE")]
        public override WWSite Site
        {
            // This overrides the base Site property by resolving SiteFID against WW_SITE on every
            // read, returning null when the key is empty.
            get
            {
                if (SiteFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
            }
        }

        ///<summary>
        /// Called to access property value for WW_IMPORTED_FEATURE relation
        ///</summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // The collection is cached on first access like the covers. In stored mode it holds
            // the WW_IMPORTED_FEATURE rows whose FID_FEATURE equals this FID.
            get
            {
                if (collectionImportedFeatures == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Here the link column is FID_FEATURE, not FID as named in the
                        // ChildRelation attribute.
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }
                return collectionImportedFeatures;
            }
        }

        ///<summary>
        /// Called to access property value for WW_MAINTENANCE relation
        ///</summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            // Maintenance records are loaded once, from WW_MAINTENANCE rows with FID_FEATURE equal
            // to this FID, and reused afterwards; in memory mode the collection starts empty.
            get
            {
                if (collectionMaintenances == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                    }
                }
                return collectionMaintenances;
            }
        }

        ///<summary>
        /// Called to access property value for WW_MARKER relation
        ///</summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            // Markers are loaded once from WW_MARKER by FID_FEATURE and kept in collectionMarkers
            // for later reads.
            get
            {
                if (collectionMarkers == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }
                return collectionMarkers;
            }
        }

        ///<summary>
        /// Called to access property value for WW_SUB_DRAIN_AREA relation
        ///</summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            // Sub drain areas are found through the FID_END_POINT_ATTR column, so only areas whose
            // end point refers to this chamber are included.
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        // The query links on FID_END_POINT_ATTR against this chamber's FID.
                        collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
                    }
                }
                return collectionSubDrainAreas;
            }
        }

        /// <summary>
        /// Checks whether FeatureClass is valid
        /// </summary>
        /// <param name="featureClass">
        /// <see cref="FeatureClass">FeatureClass</see> to validate
        /// </param>
        /// <returns>
        /// true, if FeatureClass is valid, otherwise false
        /// </returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The ordinal comparison is exact and case-sensitive. For example, "WW_GRIT_CHAMBER"
            // matches, but "ww_grit_chamber" and "WW_GRIT_CHAMBER " return false.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Checks whether Feature is valid WW_GRIT_CHAMBER feature
        /// </summary>
        /// <param name="feature"><see cref="Feature">Feature</see> to validate</param>
        /// <returns>true, if Feature has been created for valid FeatureClass, otherwise false</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged and rejected before any member is touched, so the FID and
            // FeatureClass reads below cannot hit a null feature.
            if (feature == null)
            {
                // nothing to validate

                logger.Debug("argument is null");
                return false;
            }
            // The FID and feature class are logged at debug level before the check, so a rejected
            // feature still leaves a trace when debug logging is on.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // This uses the same exact, case-sensitive rule as IsValidFeatureClass, applied to the
            // feature's own class name.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #region Fields

        /// <summary>
        /// There is one static logger for all GritChamber instances, named after this type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(GritChamber));

        #endregion // Fields
    }
}
