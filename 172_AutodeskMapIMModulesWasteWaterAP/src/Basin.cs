/*
 * Wraps one WW_BASIN feature record in a typed object: each public property reads or writes a
 * single named attribute of the underlying Feature. Text properties turn a database null into
 * string.Empty on read and store string.Empty for null or empty input, while numeric, date and
 * boolean properties pass null through in both directions. Two parent properties resolve the
 * stored FID_ENV_PARAMETERS and FID_LOCATION keys into related items on every read. Five child
 * collections are fetched on first access and then kept in fields marked ClearFeatureCacheField.
 * The static IsValidFeature and the overridden IsValidFeatureClass both accept only a class named
 * exactly WW_BASIN; Feature, Connection, FID and IsMemoryMode are not declared here and come from
 * the base type.
 */
using System;

using log4net;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Modules.Common.API;

using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  #region Feature class BASIN

  /// <summary>
  /// This class represents the WW_BASIN feature.
  /// </summary>
  [FeatureItem("WW_BASIN")]
  public class Basin: NodeFeature
  {
        #region Feature class constants

        /// <summary>
        /// feature class name constant
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_BASIN";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_FILTERLAYER = "FILTERLAYER";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_FOOTPRINT = "FOOTPRINT";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_ARRANGEMENT = "ID_ARRANGEMENT";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_BASIN_DESIGN = "ID_BASIN_DESIGN";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_BASIN_FUNCTION = "ID_BASIN_FUNCTION";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_BASIN_SHAPE = "ID_BASIN_SHAPE";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_BASIN_TYPE = "ID_BASIN_TYPE";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_BASIN_VERSION = "ID_BASIN_VERSION";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_FILTER_MATERIAL = "ID_FILTER_MATERIAL";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_ID_PLANTING = "ID_PLANTING";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_NUMBEROFCHAMBERS = "NUMBEROFCHAMBERS";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_NUMBEROFINLETS = "NUMBEROFINLETS";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_NUMBEROFOUTLETS = "NUMBEROFOUTLETS";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SITE_DEPTH = "SITE_DEPTH";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SITE_LENGTH = "SITE_LENGTH";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SITE_WIDTH = "SITE_WIDTH";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SLOPEINCLINATION = "SLOPEINCLINATION";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SPACE_ABOVE_GROUND = "SPACE_ABOVE_GROUND";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_SPACE_BELOW_GROUND = "SPACE_BELOW_GROUND";

        /// <summary>
        /// column name constant
        /// </summary>
        public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

        /// <summary>
        /// NamedLogger instance
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Basin));

        /// <summary>
        /// feature collection for generated relation WW_HYD_FREE_OUTFALL
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        /// <summary>
        /// feature collection for generated relation WW_HYD_STORAGE_SITE
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        /// <summary>
        /// feature collection for generated relation WW_IMPORTED_FEATURE
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// feature collection for generated relation WW_SITE_OBSERVE
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

        /// <summary>
        /// feature collection for generated relation WW_STOR_SITE_COMPUTATION
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Basin"/> class.
        /// </summary>
        /// <param name="utilityPoint">the utility point</param>
        public Basin([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        #endregion
        #region Static methods

        /// <summary>
        /// Determines whether the specified feature is valid.
        /// </summary>
        /// <param name="feature">the feature to validate</param>
        /// <returns>
        ///   <c>true</c> if the specified feature is valid; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null argument is turned away before any member is touched, so the FID and
            // FeatureClass reads further down never run on a null feature.
            if (feature == null)
            {
                // The caller gets no exception for a null argument, only false, and the event
                // shows up only when debug logging is enabled for this type.
                logger.Debug("argument is null");
                return false;
            }

            // Logging happens before the comparison, so every non-null call leaves a debug entry
            // with the FID and class, whether or not it passes.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Ordinal comparison is exact and case-sensitive: a class named "WW_BASIN" yields
            // true, while "ww_basin" or "WW_BASIN " with a trailing space yields false.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Gets or sets the sequence id.
        /// </summary>
        /// <value>
        /// the sequence id.
        /// </value>
        [Obsolete("Use SequenceID instead", true)]
        [CLSCompliant(false)]
        public long? Sequenceid
        {
          // Reads through SequenceID, so both names share the one SEQUENCEID column. Because
          // Obsolete is set with error true, any compiled reference to Sequenceid is a build
          // error, and callers must move to SequenceID.
          get
          {
                return this.SequenceID;
          }

          // Forwards the value unchanged, so null clears SEQUENCEID exactly as the SequenceID
          // setter does.
          set
          {
                this.SequenceID = value;
          }
        }

        /// <summary>
        /// Gets or sets the COLUMN ADDRESSOFMANUFACTURER attribute setting and getting
        /// </summary>
        [CanBeNullAttribute]
        [FeatureAttribute("ADDRESSOFMANUFACTURER")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ADDRESSOFMANUFACTURER")]
        public string AddressOfManufacturer
        {
            // Text getter; although the property is marked CanBeNull, a database null does not
            // come back as null but as string.Empty.
            get
            {
                // The attribute is looked up by its column name on every access; nothing is cached
                // in this object, so the value always reflects the current Feature.
                Attribute attr = Feature.Attributes.Get("ADDRESSOFMANUFACTURER");

                // IsDBNull is checked first, so ValueString is read only for a column that holds a
                // value.
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }

            // The setter treats null and "" alike: both end up as string.Empty, so this setter
            // never assigns null to the attribute.
            set
            {
                Attribute attr = Feature.Attributes.Get("ADDRESSOFMANUFACTURER");
                // Only a non-empty string is written as given; a string of spaces such as "  "
                // counts as non-empty and is stored unchanged, with no trimming.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    // Example: setting null, then reading, gives "" back through either branch of
                    // the getter, since the stored value is the empty string rather than a null.
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN CAPACITY attribute setting and getting
        /// </summary>
        [FeatureAttribute("CAPACITY")]
        [AttributeValidationRuleAttribute("WW_BASIN", "CAPACITY")]
        public double? Capacity
        {
            // Returns the nullable double as the attribute reports it, so an unset capacity can
            // reach the caller as null rather than as 0.
            get
            {
                Attribute attr = Feature.Attributes.Get("CAPACITY");
                return attr.ValueNullableDouble;
            }

            // Nullable setter pattern shared by every numeric, date and boolean property in this
            // class.
            set
            {
                Attribute attr = Feature.Attributes.Get("CAPACITY");
                // The null test must come first: reading value.Value on a null Nullable throws
                // InvalidOperationException, so null takes the other branch.
                if (value != null)
                {
                    // Example: Capacity = 12.5 stores the unwrapped double 12.5; no range or unit
                    // check is made here.
                    attr.Value = value.Value;
                }
                else
                {
                    // Assigning null clears the column instead of writing a default such as 0.
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN DATE_CREATION attribute setting and getting
        /// </summary>
        [FeatureAttribute("DATE_CREATION")]
        [AttributeValidationRuleAttribute("WW_BASIN", "DATE_CREATION")]
        public DateTime? DateCreation
        {
            // The creation date is returned as the attribute's nullable DateTime, so an empty
            // column is distinguishable from any real date.
            get
            {
                Attribute attr = Feature.Attributes.Get("DATE_CREATION");
                return attr.ValueNullableDateTime;
            }

            // The DateTime is stored as given; this code does no time-zone or Kind conversion.
            set
            {
                Attribute attr = Feature.Attributes.Get("DATE_CREATION");
                if (value != null)
                {
                    // Example: a value of noon on some day is written as that exact DateTime, time
                    // part included.
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN FID_ENV_PARAMETERS attribute setting and getting
        /// </summary>
        [FeatureAttribute("FID_ENV_PARAMETERS")]
        [AttributeValidationRuleAttribute("WW_BASIN", "FID_ENV_PARAMETERS")]
        public long? EnvParametersFID
        {
            // This key is what the EnvParameters property reads on each access, so changing it
            // here changes the parent returned there on the next read.
            get
            {
                Attribute attr = Feature.Attributes.Get("FID_ENV_PARAMETERS");
                return attr.ValueNullableLong;
            }

            // Setting null detaches the basin from its environment parameters; EnvParameters then
            // returns null without a lookup.
            set
            {
                Attribute attr = Feature.Attributes.Get("FID_ENV_PARAMETERS");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN FID_LOCATION attribute setting and getting
        /// </summary>
        [FeatureAttribute("FID_LOCATION")]
        [AttributeValidationRuleAttribute("WW_BASIN", "FID_LOCATION")]
        public long? LocationFID
        {
            // Key read by the Location property; the two stay in step because Location holds no
            // copy of its own.
            get
            {
                Attribute attr = Feature.Attributes.Get("FID_LOCATION");
                return attr.ValueNullableLong;
            }

            // Writing a new FID here is not checked against WW_LOCATION by this setter; Location
            // simply looks up whatever key is stored.
            set
            {
                Attribute attr = Feature.Attributes.Get("FID_LOCATION");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN FILTERLAYER attribute setting and getting
        /// </summary>
        [FeatureAttribute("FILTERLAYER")]
        [AttributeValidationRuleAttribute("WW_BASIN", "FILTERLAYER")]
        public double? FilterLayer
        {
            // Filter layer value as a nullable double; an empty column stays distinguishable from
            // 0.0.
            get
            {
                Attribute attr = Feature.Attributes.Get("FILTERLAYER");
                return attr.ValueNullableDouble;
            }

            // Example: FilterLayer = 0.3 stores 0.3, and FilterLayer = null clears the column.
            set
            {
                Attribute attr = Feature.Attributes.Get("FILTERLAYER");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN FOOTPRINT attribute setting and getting
        /// </summary>
        [FeatureAttribute("FOOTPRINT")]
        [AttributeValidationRuleAttribute("WW_BASIN", "FOOTPRINT")]
        public double? FootPrint
        {
            // Footprint is read as a nullable double from FOOTPRINT; the property name differs in
            // casing only.
            get
            {
                Attribute attr = Feature.Attributes.Get("FOOTPRINT");
                return attr.ValueNullableDouble;
            }

            // No relation to SiteLength or SiteWidth is computed or enforced here; each column is
            // written on its own.
            set
            {
                Attribute attr = Feature.Attributes.Get("FOOTPRINT");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_ARRANGEMENT attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_ARRANGEMENT")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_ARRANGEMENT")]
        public long? ArrangementID
        {
            // ID_ARRANGEMENT is held as a long; the getter does not resolve it into any related
            // item.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_ARRANGEMENT");
                return attr.ValueNullableLong;
            }

            // Example: ArrangementID = 4 stores 4 as a long; null clears the column.
            set
            {
                Attribute attr = Feature.Attributes.Get("ID_ARRANGEMENT");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_BASIN_DESIGN attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_BASIN_DESIGN")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_BASIN_DESIGN")]
        public long? BasinDesignID
        {
            // Plain numeric read of ID_BASIN_DESIGN; no lookup of what the number refers to is
            // made here.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_DESIGN");
                return attr.ValueNullableLong;
            }

            // Any long is accepted, including 0 and negatives; this setter checks no range.
            set
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_DESIGN");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_BASIN_FUNCTION attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_BASIN_FUNCTION")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_BASIN_FUNCTION")]
        public long? BasinFunctionID
        {
            // Returns ID_BASIN_FUNCTION as stored, null when the column has no value.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_FUNCTION");
                return attr.ValueNullableLong;
            }

            // Each of the ID setters in this class writes only its own column and leaves the
            // others untouched.
            set
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_FUNCTION");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_BASIN_SHAPE attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_BASIN_SHAPE")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_BASIN_SHAPE")]
        public long? BasinShapeID
        {
            // Nullable long read of ID_BASIN_SHAPE.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_SHAPE");
                return attr.ValueNullableLong;
            }

            // Clearing with null and writing a number follow the same two branches as Capacity.
            set
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_SHAPE");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_BASIN_TYPE attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_BASIN_TYPE")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_BASIN_TYPE")]
        public long? BasinTypeID
        {
            // Nullable long read of ID_BASIN_TYPE; callers should handle null, since an unset
            // column is passed through.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_TYPE");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_TYPE");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_BASIN_VERSION attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_BASIN_VERSION")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_BASIN_VERSION")]
        public long? BasinVersionID
        {
            // Nullable long read of ID_BASIN_VERSION.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_VERSION");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("ID_BASIN_VERSION");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_DISPOSITION_STATE attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_DISPOSITION_STATE")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_DISPOSITION_STATE")]
        public long? DispositionStateID
        {
            // Nullable long read of ID_DISPOSITION_STATE.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_DISPOSITION_STATE");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("ID_DISPOSITION_STATE");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_FILTER_MATERIAL attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_FILTER_MATERIAL")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_FILTER_MATERIAL")]
        public long? FilterMaterialID
        {
            // Nullable long read of ID_FILTER_MATERIAL; separate from the FilterLayer double.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_FILTER_MATERIAL");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("ID_FILTER_MATERIAL");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_HYDRAULIC_FUNCTION attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_HYDRAULIC_FUNCTION")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_HYDRAULIC_FUNCTION")]
        public long? HydraulicFunctionID
        {
            // Nullable long read of ID_HYDRAULIC_FUNCTION; distinct from ID_BASIN_FUNCTION, and
            // the two are never synchronised here.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_HYDRAULIC_FUNCTION");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("ID_HYDRAULIC_FUNCTION");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN ID_PLANTING attribute setting and getting
        /// </summary>
        [FeatureAttribute("ID_PLANTING")]
        [AttributeValidationRuleAttribute("WW_BASIN", "ID_PLANTING")]
        public long? PlantingID
        {
            // Nullable long read of ID_PLANTING.
            get
            {
                Attribute attr = Feature.Attributes.Get("ID_PLANTING");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("ID_PLANTING");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN IS_HANDOVER attribute setting and getting
        /// </summary>
        [FeatureAttribute("IS_HANDOVER")]
        [AttributeValidationRuleAttribute("WW_BASIN", "IS_HANDOVER")]
        public bool? IsHandover
        {
            // Three states reach the caller: true, false and null, so null must not be taken to
            // mean false.
            get
            {
                Attribute attr = Feature.Attributes.Get("IS_HANDOVER");
                return attr.ValueNullableBool;
            }

            // Boolean setter using the nullable pattern.
            set
            {
                Attribute attr = Feature.Attributes.Get("IS_HANDOVER");
                if (value != null)
                {
                    // Example: IsHandover = false stores false, which is a real value and differs
                    // from clearing the column.
                    attr.Value = value.Value;
                }
                else
                {
                    // Only null clears IS_HANDOVER.
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN LISA_GUID attribute setting and getting
        /// </summary>
        [CanBeNullAttribute]
        [FeatureAttribute("LISA_GUID")]
        [AttributeValidationRuleAttribute("WW_BASIN", "LISA_GUID")]
        public string LisaGuid
        {
            // Despite its name this is plain text, not a System.Guid; the getter does no parsing
            // or format check.
            get
            {
                Attribute attr = Feature.Attributes.Get("LISA_GUID");

                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }

            // Any non-empty string is stored as given, whether or not it looks like a GUID.
            set
            {
                Attribute attr = Feature.Attributes.Get("LISA_GUID");
                // An empty or null value becomes string.Empty, matching the other text setters.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN MANUFACTURER_TYPE attribute setting and getting
        /// </summary>
        [CanBeNullAttribute]
        [FeatureAttribute("MANUFACTURER_TYPE")]
        [AttributeValidationRuleAttribute("WW_BASIN", "MANUFACTURER_TYPE")]
        public string ManufacturerType
        {
            // Text getter for MANUFACTURER_TYPE; a database null comes back as "".
            get
            {
                Attribute attr = Feature.Attributes.Get("MANUFACTURER_TYPE");

                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }

            // Null or empty input stores string.Empty; other text is kept verbatim.
            set
            {
                Attribute attr = Feature.Attributes.Get("MANUFACTURER_TYPE");
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN NAME_NUMBER attribute setting and getting
        /// </summary>
        [CanBeNullAttribute]
        [FeatureAttribute("NAME_NUMBER")]
        [AttributeValidationRuleAttribute("WW_BASIN", "NAME_NUMBER")]
        public string NameNumber
        {
            // NAME_NUMBER and NAME_NUMBER_1 are separate columns; reading one never falls back to
            // the other.
            get
            {
                Attribute attr = Feature.Attributes.Get("NAME_NUMBER");

                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }

            // Writing NameNumber leaves NameNumber1 unchanged.
            set
            {
                Attribute attr = Feature.Attributes.Get("NAME_NUMBER");
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN NAME_NUMBER_1 attribute setting and getting
        /// </summary>
        [CanBeNullAttribute]
        [FeatureAttribute("NAME_NUMBER_1")]
        [AttributeValidationRuleAttribute("WW_BASIN", "NAME_NUMBER_1")]
        public string NameNumber1
        {
            // Text getter for NAME_NUMBER_1, with the same null-to-empty rule as NameNumber.
            get
            {
                Attribute attr = Feature.Attributes.Get("NAME_NUMBER_1");

                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }

            // Null or empty input stores string.Empty in NAME_NUMBER_1 only.
            set
            {
                Attribute attr = Feature.Attributes.Get("NAME_NUMBER_1");
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN NARRATIVE attribute setting and getting
        /// </summary>
        [CanBeNullAttribute]
        [FeatureAttribute("NARRATIVE")]
        [AttributeValidationRuleAttribute("WW_BASIN", "NARRATIVE")]
        public string Narrative
        {
            // Free-text getter; a database null becomes "".
            get
            {
                Attribute attr = Feature.Attributes.Get("NARRATIVE");

                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.ValueString;
                }
            }

            // Long narrative text is passed straight through; this setter neither trims nor
            // truncates.
            set
            {
                Attribute attr = Feature.Attributes.Get("NARRATIVE");
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN NUMBEROFCHAMBERS attribute setting and getting
        /// </summary>
        [FeatureAttribute("NUMBEROFCHAMBERS")]
        [AttributeValidationRuleAttribute("WW_BASIN", "NUMBEROFCHAMBERS")]
        public long? Numberofchambers
        {
            // Count of chambers as a nullable long; null means no value stored, not zero.
            get
            {
                Attribute attr = Feature.Attributes.Get("NUMBEROFCHAMBERS");
                return attr.ValueNullableLong;
            }

            // No lower bound is enforced here, so a negative count would be written as given.
            set
            {
                Attribute attr = Feature.Attributes.Get("NUMBEROFCHAMBERS");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN NUMBEROFINLETS attribute setting and getting
        /// </summary>
        [FeatureAttribute("NUMBEROFINLETS")]
        [AttributeValidationRuleAttribute("WW_BASIN", "NUMBEROFINLETS")]
        public long? Numberofinlets
        {
            // Count of inlets as a nullable long; it is not derived from any related items.
            get
            {
                Attribute attr = Feature.Attributes.Get("NUMBEROFINLETS");
                return attr.ValueNullableLong;
            }

            // Setting this does not add or remove any related features; it only writes the number.
            set
            {
                Attribute attr = Feature.Attributes.Get("NUMBEROFINLETS");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN NUMBEROFOUTLETS attribute setting and getting
        /// </summary>
        [FeatureAttribute("NUMBEROFOUTLETS")]
        [AttributeValidationRuleAttribute("WW_BASIN", "NUMBEROFOUTLETS")]
        public long? Numberofoutlets
        {
            // Count of outlets as a nullable long, independent of HydFreeOutfalls.Count; neither
            // is updated from the other here.
            get
            {
                Attribute attr = Feature.Attributes.Get("NUMBEROFOUTLETS");
                return attr.ValueNullableLong;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("NUMBEROFOUTLETS");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SEQUENCEID attribute setting and getting
        /// </summary>
        [FeatureAttribute("SEQUENCEID")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SEQUENCEID")]
        public long? SequenceID
        {
            // The one column behind both SequenceID and the obsolete Sequenceid alias.
            get
            {
                Attribute attr = Feature.Attributes.Get("SEQUENCEID");
                return attr.ValueNullableLong;
            }

            // Also the target of the Sequenceid setter, so both paths store exactly the same
            // value.
            set
            {
                Attribute attr = Feature.Attributes.Get("SEQUENCEID");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SITE_DEPTH attribute setting and getting
        /// </summary>
        [FeatureAttribute("SITE_DEPTH")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SITE_DEPTH")]
        public double? SiteDepth
        {
            // Site depth as a nullable double.
            get
            {
                Attribute attr = Feature.Attributes.Get("SITE_DEPTH");
                return attr.ValueNullableDouble;
            }

            // Example: SiteDepth = 2.0 stores 2.0; no relation to SpaceBelowGround is checked.
            set
            {
                Attribute attr = Feature.Attributes.Get("SITE_DEPTH");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SITE_LENGTH attribute setting and getting
        /// </summary>
        [FeatureAttribute("SITE_LENGTH")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SITE_LENGTH")]
        public double? SiteLength
        {
            // Site length as a nullable double; FootPrint is not recomputed from it.
            get
            {
                Attribute attr = Feature.Attributes.Get("SITE_LENGTH");
                return attr.ValueNullableDouble;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("SITE_LENGTH");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SITE_WIDTH attribute setting and getting
        /// </summary>
        [FeatureAttribute("SITE_WIDTH")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SITE_WIDTH")]
        public double? SiteWidth
        {
            // Site width as a nullable double; FootPrint is not recomputed from it either.
            get
            {
                Attribute attr = Feature.Attributes.Get("SITE_WIDTH");
                return attr.ValueNullableDouble;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("SITE_WIDTH");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SLOPEINCLINATION attribute setting and getting
        /// </summary>
        [FeatureAttribute("SLOPEINCLINATION")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SLOPEINCLINATION")]
        public double? Slopeinclination
        {
            // Slope inclination as a nullable double, stored in whatever units the column uses; no
            // conversion here.
            get
            {
                Attribute attr = Feature.Attributes.Get("SLOPEINCLINATION");
                return attr.ValueNullableDouble;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("SLOPEINCLINATION");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SPACE_ABOVE_GROUND attribute setting and getting
        /// </summary>
        [FeatureAttribute("SPACE_ABOVE_GROUND")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SPACE_ABOVE_GROUND")]
        public double? SpaceAboveGround
        {
            // Nullable double read of SPACE_ABOVE_GROUND.
            get
            {
                Attribute attr = Feature.Attributes.Get("SPACE_ABOVE_GROUND");
                return attr.ValueNullableDouble;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("SPACE_ABOVE_GROUND");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN SPACE_BELOW_GROUND attribute setting and getting
        /// </summary>
        [FeatureAttribute("SPACE_BELOW_GROUND")]
        [AttributeValidationRuleAttribute("WW_BASIN", "SPACE_BELOW_GROUND")]
        public double? SpaceBelowGround
        {
            // Nullable double read of SPACE_BELOW_GROUND.
            get
            {
                Attribute attr = Feature.Attributes.Get("SPACE_BELOW_GROUND");
                return attr.ValueNullableDouble;
            }

            set
            {
                Attribute attr = Feature.Attributes.Get("SPACE_BELOW_GROUND");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the COLUMN UFIS_CONSTRUCTIONNUMBER attribute setting and getting
        /// </summary>
        [FeatureAttribute("UFIS_CONSTRUCTIONNUMBER")]
        [AttributeValidationRuleAttribute("WW_BASIN", "UFIS_CONSTRUCTIONNUMBER")]
        public long? UfisConstructionNumber
        {
            // Held as a nullable long, so only whole numbers fit; a construction number with
            // letters cannot be stored through this property.
            get
            {
                Attribute attr = Feature.Attributes.Get("UFIS_CONSTRUCTIONNUMBER");
                return attr.ValueNullableLong;
            }

            // Same nullable write pattern; null clears UFIS_CONSTRUCTIONNUMBER.
            set
            {
                Attribute attr = Feature.Attributes.Get("UFIS_CONSTRUCTIONNUMBER");
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        #endregion
        #region Properties for related features

        /// <summary>
        /// Gets the feature for relation WW_ENV_PARAMETERS
        /// </summary>
        [CanBeNullAttribute]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            // The parent is resolved afresh on every read and never cached in this object.
            get
            {
                // Without a key there is no parent to fetch, so null is returned before Connection
                // is used.
                if (EnvParametersFID == null)
                {
                    return null;
                }

                // Looks up the WW_ENV_PARAMETERS item whose FID equals the stored key; a changed
                // EnvParametersFID is seen on the very next read.
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }

        /// <summary>
        /// Gets the feature for relation WW_LOCATION
        /// </summary>
        [CanBeNullAttribute]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            // Same on-demand parent lookup as EnvParameters, using the FID_LOCATION key.
            get
            {
                // A null key short-circuits to null with no lookup.
                if (LocationFID == null)
                {
                    return null;
                }

                // Fetches the WW_LOCATION item by FID; each read performs the lookup again.
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        /// <summary>
        /// Gets the features for relation WW_HYD_FREE_OUTFALL
        /// </summary>
        [NotNullAttribute]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            // Lazy child collection: built on first read, then served from
            // collectionHydFreeOutfalls until that field is reset.
            get
            {
                // Only the first read, or the first after the field is cleared, reaches the
                // branches below.
                if (collectionHydFreeOutfalls == null)
                {
                    // IsMemoryMode is consulted only when the collection is created; a later
                    // change of mode does not rebuild a cached collection.
                    if (IsMemoryMode)
                    {
                        // In memory mode no query runs: an empty collection tied to Connection is
                        // created for items to be added in memory.
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        // Otherwise loads WW_HYD_FREE_OUTFALL items whose FID_FEATURE equals this
                        // basin's FID.
                        collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                    } 
                }

                // Returns the cached instance, so items added to it are seen by later reads of
                // this property.
                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// Gets the features for relation WW_HYD_STORAGE_SITE
        /// </summary>
        [NotNullAttribute]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            // Lazily built and cached in collectionHydStorageSites, following the same steps as
            // HydFreeOutfalls.
            get
            {
                if (collectionHydStorageSites == null)
                {
                    // Memory mode yields an empty collection instead of a query.
                    if (IsMemoryMode)
                    {
                        collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    {
                        // Otherwise loads WW_HYD_STORAGE_SITE items whose FID_FEATURE matches this
                        // FID.
                        collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                    } 
                }

                return collectionHydStorageSites;
            }
        }

        /// <summary>
        /// Gets the features for relation WW_IMPORTED_FEATURE
        /// </summary>
        [NotNullAttribute]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // Lazily built and cached in collectionImportedFeatures.
            get
            {
                if (collectionImportedFeatures == null)
                {
                    // Memory mode yields an empty collection bound to Connection.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Otherwise loads WW_IMPORTED_FEATURE items whose FID_FEATURE matches this
                        // FID.
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    } 
                }

                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Gets the features for relation WW_SITE_OBSERVE
        /// </summary>
        [NotNullAttribute]
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            // Lazily built and cached in collectionSiteObservations; items are WWSiteObservation,
            // read from WW_SITE_OBSERVE.
            get
            {
                if (collectionSiteObservations == null)
                {
                    // Memory mode yields an empty collection rather than querying WW_SITE_OBSERVE.
                    if (IsMemoryMode)
                    {
                        collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    {
                        // Otherwise loads WW_SITE_OBSERVE items whose FID_FEATURE matches this
                        // FID.
                        collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
                    } 
                }

                return collectionSiteObservations;
            }
        }

        /// <summary>
        /// Gets the features for relation WW_STOR_SITE_COMPUTATION
        /// </summary>
        [NotNullAttribute]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            // Lazily built and cached in collectionStorSiteComputations.
            get
            {
                if (collectionStorSiteComputations == null)
                {
                    // Memory mode yields an empty collection bound to Connection.
                    if (IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    {
                        // Otherwise loads WW_STOR_SITE_COMPUTATION items whose FID_FEATURE matches
                        // this FID.
                        collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
                    } 
                }

                // The same instance is returned until the cache field is cleared.
                return collectionStorSiteComputations;
            }
        }

        #endregion

    /// <summary>
    /// Determines whether the specified feature class is valid.
    /// </summary>
    /// <param name="featureClass">the feature class to validate</param>
    /// <returns>
    ///   <c>true</c> if the specified feature class is valid; otherwise, <c>false</c>.
    /// </returns>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
      // Same exact, case-sensitive name rule as IsValidFeature, but without a null guard or
      // logging: featureClass.Name is read directly, so the caller must pass a non-null class.
      return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
  }

  #endregion

}
