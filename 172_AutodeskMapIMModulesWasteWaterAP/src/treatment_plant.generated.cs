/*
 * Wraps one treatment-plant node feature as a typed object. Each attribute property reads or
 * writes a named column through Feature.Attributes.Get. Numbers, dates and flags come back as
 * nullable values, and unset text comes back as string.Empty. Child collections are loaded on
 * first access, kept in private fields and reused from there. Parent navigation properties instead
 * fetch the related item from a foreign-key attribute on every read. In memory mode the child
 * collections are built from the connection without a lookup by FID. Two validators compare a
 * feature class name against FEATURE_CLASS_NAME by exact ordinal match, and the static one logs
 * its checks.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds the class to the feature class WW_TREATMENT_PLANT. The annotation repeats the same
    /// text as FEATURE_CLASS_NAME, while the validators at the end compare against the constant, so
    /// the literal and the constant must change together or the two checks will disagree.
    /// </summary>
    [FeatureItem("WW_TREATMENT_PLANT")]
    public class TreatmentPlant : NodeFeature
    {
        /// <summary>
        /// Every AttributeValidationRule annotation and both validators use this name. The
        /// validators compare it ordinally, so a feature class whose name differs only in letter
        /// case does not match.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_TREATMENT_PLANT";
        /// <summary>
        /// Each ATTRIBUTE_ constant is the column name passed to Feature.Attributes.Get in its
        /// property and repeated in that property's annotations. Changing a value redirects the
        /// read, the write and the validation rule to another column at once.
        /// </summary>
        public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        public const string ATTRIBUTE_AREA = "AREA";
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        /// <summary>
        /// Each of the seven FID_ columns holds a foreign key as long? and feeds one parent
        /// navigation property in the Relationships region. That property returns null without any
        /// lookup while its key is unset.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_FLOW_ACTUAL = "FLOW_ACTUAL";
        public const string ATTRIBUTE_FLOW_RATED = "FLOW_RATED";
        /// <summary>
        /// The ID_ columns are read and written as long?, just like the FID_ keys, but nothing in
        /// this class navigates from them to another item.
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        public const string ATTRIBUTE_ID_STRUCT_CONDITION = "ID_STRUCT_CONDITION";
        public const string ATTRIBUTE_ID_TREATMENT_PLANT_TYPE = "ID_TREATMENT_PLANT_TYPE";
        public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
        public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NR_PUMPS = "NR_PUMPS";
        public const string ATTRIBUTE_POPULATIONEQUIVALENTS = "POPULATIONEQUIVALENTS";
        /// <summary>
        /// This column backs both SequenceID and the obsolete Sequenceid alias, so either name
        /// reaches the same stored value.
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
        public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Cache for HydFreeOutfalls. Null means not loaded yet, and the getter assigns the field
        /// on its first read. This field and the other nine collection fields all carry the
        /// ClearFeatureCacheField tag.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls = null;
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites = null;
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures = null;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances = null;
        /// <summary>
        /// Cache for Manholes. Unlike most of these fields, it is filled through
        /// UtilityFeatureItem.Get and keyed on FID_TREATMENT_PLANT instead of FID_FEATURE.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionManholes = null;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers = null;
        /// <summary>
        /// Cache for Sections, filled through SoftSplitUtilityLineFeatureItem.Get, which is a third
        /// loader distinct from FeatureItem.Get and UtilityFeatureItem.Get.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionSections = null;
        /// <summary>
        /// Cache for Sites. It is keyed on FID_TREATMENT_PLANT like Manholes and Sections, but is
        /// loaded through the plain FeatureItem.Get.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionSites = null;
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations = null;
        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations = null;

        /// <summary>
        /// One logger is shared by every instance. Only the static IsValidFeature writes to it, and
        /// only at Debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(TreatmentPlant));

        /// <summary>
        /// Hands the utility point to NodeFeature. Feature, Connection, FID and IsMemoryMode are
        /// used throughout but not declared here, so every property depends on the base being built
        /// from a non-null point.
        /// </summary>
        public TreatmentPlant([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }
        /// <summary>
        /// Obsolete with its error flag set to true, so the compiler rejects any source reference
        /// to Sequenceid. Reached any other way, it forwards both get and set to SequenceID,
        /// keeping a single source of truth.
        /// </summary>
        [CLSCompliant(false), Obsolete("Use SequenceID instead", true)]
        public long? Sequenceid { get { return SequenceID; } set { SequenceID = value; } }
        #region Attributes
        /// <summary>Gets/sets the AddressOfManufacturer attribute (<see cref="ATTRIBUTE_ADDRESSOFMANUFACTURER"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        public string AddressOfManufacturer
        {
            // Text getter pattern, shared by LisaGuid, ManufacturerType, NameNumber, NameNumber1,
            // Narrative and UserFlag.
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
                // A DBNull column yields string.Empty rather than null, so callers can use the
                // result without a null check; otherwise ValueString is returned as stored.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
                 // Null and "" are both written as string.Empty, so this setter never stores a
                 // null. Any other text, including whitespace such as " ", is stored unchanged.
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        /// <summary>Gets/sets the Area attribute (<see cref="ATTRIBUTE_AREA"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AREA)]
        public double? Area
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // ValueNullableDouble maps the column to double?, so an unset area reads as null
                // rather than 0. Callers must decide how to treat a missing value.
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // Only a value with HasValue is unwrapped and stored. Null clears the column, so
                // setting null and then reading gives null again, not 0.
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the BottomElevation attribute (<see cref="ATTRIBUTE_BOTTOM_ELEVATION"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                // Same nullable pattern as Area. An elevation of 0.0 is a real stored value and
                // stays distinct from an unset one, which reads as null.
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the DateCreation attribute (<see cref="ATTRIBUTE_DATE_CREATION"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Read as DateTime? through ValueNullableDateTime. Apart from the nullable
                // wrapping, the property passes the value through unchanged in both directions.
                return attr.ValueNullableDateTime;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // value.Value unwraps the DateTime before storing, so the attribute receives a
                // plain DateTime, or null when none was given.
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the Dimension1 attribute (<see cref="ATTRIBUTE_DIMENSION_1"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                // Dimension1 and Dimension2 are separate double? columns. Nothing in this class
                // relates them or derives Area from them.
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the Dimension2 attribute (<see cref="ATTRIBUTE_DIMENSION_2"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the ConcessionaireFID attribute (<see cref="ATTRIBUTE_FID_CONCESSIONAIRE"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // This key drives ConcessionaireContact. While it reads null, that property
                // returns null without querying; setting a new number changes which contact the
                // property loads on its next read.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // Null clears the link. A number is stored as given, with no check in this setter
                // that a WW_CONTACT item with that FID exists.
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the EnvParametersFID attribute (<see cref="ATTRIBUTE_FID_ENV_PARAMETERS"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                // Feeds the EnvParameters navigation property, which looks this key up in
                // WW_ENV_PARAMETERS.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the InstallerFID attribute (<see cref="ATTRIBUTE_FID_INSTALLER"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                // Feeds InstallerContact. Like the concessionaire, maintenance, operator and owner
                // keys, it points into WW_CONTACT.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the LocationFID attribute (<see cref="ATTRIBUTE_FID_LOCATION"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                // Feeds Location, which resolves the key against WW_LOCATION.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the MaintenanceFID attribute (<see cref="ATTRIBUTE_FID_MAINTENANCE"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                // Feeds MaintenanceContact, a WW_CONTACT item. It is separate from the
                // Maintenances child collection, which is loaded from WW_MAINTENANCE through
                // FID_FEATURE.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the OperatorFID attribute (<see cref="ATTRIBUTE_FID_OPERATOR"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                // Feeds OperatorContact in WW_CONTACT.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the OwnerFID attribute (<see cref="ATTRIBUTE_FID_OWNER"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                // Feeds OwnerContact in WW_CONTACT.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the FlowActual attribute (<see cref="ATTRIBUTE_FLOW_ACTUAL"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FLOW_ACTUAL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLOW_ACTUAL)]
        public double? FlowActual
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLOW_ACTUAL);
                // FlowActual and FlowRated are stored independently. No code here compares actual
                // flow with rated flow or limits one by the other.
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLOW_ACTUAL);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the FlowRated attribute (<see cref="ATTRIBUTE_FLOW_RATED"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_FLOW_RATED), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLOW_RATED)]
        public double? FlowRated
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLOW_RATED);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLOW_RATED);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the DispositionStateID attribute (<see cref="ATTRIBUTE_ID_DISPOSITION_STATE"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                // Stored as a plain long?. This class makes no lookup from the number to a list of
                // states; the same holds for the hydraulic function, structural condition and
                // plant type IDs below.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the HydraulicFunctionID attribute (<see cref="ATTRIBUTE_ID_HYDRAULIC_FUNCTION"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        public long? HydraulicFunctionID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the StructConditionID attribute (<see cref="ATTRIBUTE_ID_STRUCT_CONDITION"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_STRUCT_CONDITION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_STRUCT_CONDITION)]
        public long? StructConditionID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCT_CONDITION);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCT_CONDITION);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the TreatmentPlantTypeID attribute (<see cref="ATTRIBUTE_ID_TREATMENT_PLANT_TYPE"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_TREATMENT_PLANT_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TREATMENT_PLANT_TYPE)]
        public long? TreatmentPlantTypeID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_TREATMENT_PLANT_TYPE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_TREATMENT_PLANT_TYPE);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the IsHandover attribute (<see cref="ATTRIBUTE_IS_HANDOVER"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_IS_HANDOVER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HANDOVER)]
        public bool? IsHandover
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                // bool? gives three states: true, false, and null for an unset column.
                return attr.ValueNullableBool;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                // Writing null clears the flag rather than storing false, so a cleared value reads
                // back as null.
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the LisaGuid attribute (<see cref="ATTRIBUTE_LISA_GUID"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_LISA_GUID), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
        public string LisaGuid
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                // Held as text, not as System.Guid. The value is neither parsed nor checked for
                // format here, and an unset column reads as string.Empty.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        /// <summary>Gets/sets the ManufacturerType attribute (<see cref="ATTRIBUTE_MANUFACTURER_TYPE"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANUFACTURER_TYPE)]
        public string ManufacturerType
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        /// <summary>Gets/sets the NameNumber attribute (<see cref="ATTRIBUTE_NAME_NUMBER"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NAME_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        /// <summary>Gets/sets the NameNumber1 attribute (<see cref="ATTRIBUTE_NAME_NUMBER_1"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        public string NameNumber1
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // NameNumber1 is its own column. Reading it never falls back to NameNumber, and
                // vice versa.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        /// <summary>Gets/sets the Narrative attribute (<see cref="ATTRIBUTE_NARRATIVE"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NARRATIVE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        /// <summary>Gets/sets the NrPumps attribute (<see cref="ATTRIBUTE_NR_PUMPS"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_NR_PUMPS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_PUMPS)]
        public long? NrPumps
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NR_PUMPS);
                // A count read as long?. The setter stores any long it receives, including a
                // negative one.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NR_PUMPS);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the Populationequivalents attribute (<see cref="ATTRIBUTE_POPULATIONEQUIVALENTS"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_POPULATIONEQUIVALENTS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POPULATIONEQUIVALENTS)]
        public long? Populationequivalents
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POPULATIONEQUIVALENTS);
                // Read and written with the same nullable long pattern as NrPumps.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POPULATIONEQUIVALENTS);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the SequenceID attribute (<see cref="ATTRIBUTE_SEQUENCEID"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_SEQUENCEID), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
        public long? SequenceID
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                // Also reached through the obsolete Sequenceid alias, so both names always return
                // the same value.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the UfisConstructionNumber attribute (<see cref="ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        public long? UfisConstructionNumber
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                // A numeric column read as long?, despite its text-like name, so it holds digits
                // only.
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                if (value.HasValue) attr.Value = value.Value; else attr.Value = null;
            }
        }
        /// <summary>Gets/sets the UserFlag attribute (<see cref="ATTRIBUTE_USER_FLAG"/> attribute of feature class Treatment plant <see cref="FEATURE_CLASS_NAME"/>).</summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_USER_FLAG), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A text flag, not a bool. An unset column reads as string.Empty, and the setter
                // writes null or "" back as string.Empty.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                 if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty;
            }
        }
        #endregion
        #region Relationships
        /// <summary>Gets List of HydFreeOutfall children (related by WW_HYD_FREE_OUTFALL.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
           get {
                // Loaded once. The first read fills collectionHydFreeOutfalls, and later reads
                // return that same instance while the field stays non-null, so changes made to the
                // collection are visible to every later reader of this property.
                if (collectionHydFreeOutfalls == null)
                {
                    // In memory mode, the collection is built from Connection alone, with no
                    // lookup of children by FID. Otherwise FeatureItem.Get loads
                    // WW_HYD_FREE_OUTFALL rows whose FID_FEATURE equals this feature's FID.
                    if (IsMemoryMode) collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    else collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                }
                return collectionHydFreeOutfalls;
        }}

        /// <summary>Gets List of HydStorageSite children (related by WW_HYD_STORAGE_SITE.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
           get {
                if (collectionHydStorageSites == null)
                {
                    // Same lazy pattern as HydFreeOutfalls. Outside memory mode, the
                    // WW_HYD_STORAGE_SITE rows are matched on FID_FEATURE.
                    if (IsMemoryMode) collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    else collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                }
                return collectionHydStorageSites;
        }}

        /// <summary>Gets List of ImportedFeature children (related by WW_IMPORTED_FEATURE.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
           get {
                if (collectionImportedFeatures == null)
                {
                    // Outside memory mode, WW_IMPORTED_FEATURE rows are matched on FID_FEATURE
                    // against this FID.
                    if (IsMemoryMode) collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    else collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                }
                return collectionImportedFeatures;
        }}

        /// <summary>Gets List of Maintenance children (related by WW_MAINTENANCE.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
           get {
                if (collectionMaintenances == null)
                {
                    // These are WW_MAINTENANCE rows matched on FID_FEATURE. They are not the
                    // contact reached through MaintenanceFID and MaintenanceContact.
                    if (IsMemoryMode) collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    else collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                }
                return collectionMaintenances;
        }}

        /// <summary>Gets List of Manhole children (related by WW_MANHOLE.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Manhole> Manholes
        {
           get {
                if (collectionManholes == null)
                {
                    // Uses UtilityFeatureItem.Get instead of FeatureItem.Get and filters
                    // WW_MANHOLE on FID_TREATMENT_PLANT, so manholes link through their own column
                    // rather than FID_FEATURE.
                    if (IsMemoryMode) collectionManholes = new FeatureItemCollection<Manhole>(Connection);
                    else collectionManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(Connection, "WW_MANHOLE", "FID_TREATMENT_PLANT", FID);
                }
                return collectionManholes;
        }}

        /// <summary>Gets List of Marker children (related by WW_MARKER.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
           get {
                if (collectionMarkers == null)
                {
                    // Outside memory mode, WW_MARKER rows are matched on FID_FEATURE.
                    if (IsMemoryMode) collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    else collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                }
                return collectionMarkers;
        }}

        /// <summary>Gets List of Section children (related by WW_SECTION.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_SECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Section> Sections
        {
           get {
                if (collectionSections == null)
                {
                    // Loaded through SoftSplitUtilityLineFeatureItem.Get, with FID_TREATMENT_PLANT
                    // as the link column, as for Manholes and Sites.
                    if (IsMemoryMode) collectionSections = new FeatureItemCollection<Section>(Connection);
                    else collectionSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(Connection, "WW_SECTION", "FID_TREATMENT_PLANT", FID);
                }
                return collectionSections;
        }}

        /// <summary>Gets List of WWSite children (related by WW_SITE.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSite> Sites
        {
           get {
                if (collectionSites == null)
                {
                    // Filters WW_SITE on FID_TREATMENT_PLANT but loads through the plain
                    // FeatureItem.Get.
                    if (IsMemoryMode) collectionSites = new FeatureItemCollection<WWSite>(Connection);
                    else collectionSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(Connection, "WW_SITE", "FID_TREATMENT_PLANT", FID);
                }
                return collectionSites;
        }}

        /// <summary>Gets List of WWSiteObservation children (related by WW_SITE_OBSERVE.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
           get {
                if (collectionSiteObservations == null)
                {
                    // The table here is WW_SITE_OBSERVE, with the link on FID_FEATURE. In memory
                    // mode no query runs.
                    if (IsMemoryMode) collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    else collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
                }
                return collectionSiteObservations;
        }}

        /// <summary>Gets List of StorSiteComputation children (related by WW_STOR_SITE_COMPUTATION.FID = this.FID).</summary>
        [NotNull, ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
           get {
                if (collectionStorSiteComputations == null)
                {
                    // Outside memory mode, WW_STOR_SITE_COMPUTATION rows are matched on
                    // FID_FEATURE against this FID.
                    if (IsMemoryMode) collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    else collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
                }
                return collectionStorSiteComputations;
        }}

        /// <summary>Gets Contact of parent via navigation link WW_CONTACT.FID_CONCESSIONAIRE.</summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // No field caches the contact, so each read calls FeatureItem.Get again; with
                // ConcessionaireFID null, it returns null without calling Get. For example,
                // ConcessionaireFID = 42 loads the WW_CONTACT item whose FID is 42.
                return ConcessionaireFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value) : null;
            }
        }
        /// <summary>Gets EnvParameters of parent via navigation link WW_ENV_PARAMETERS.FID_ENV_PARAMETERS.</summary>
        [CanBeNull, ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            get
            {
                // Returns null while EnvParametersFID is unset. Otherwise it fetches that FID from
                // WW_ENV_PARAMETERS on every read.
                return EnvParametersFID.HasValue ? FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value) : null;
            }
        }
        /// <summary>Gets Contact of parent via navigation link WW_CONTACT.FID_INSTALLER.</summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                // Same uncached lookup in WW_CONTACT, driven by InstallerFID.
                return InstallerFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value) : null;
            }
        }
        /// <summary>Gets Location of parent via navigation link WW_LOCATION.FID_LOCATION.</summary>
        [CanBeNull, ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                // Returns null without a query when LocationFID is unset. Otherwise it loads that
                // FID from WW_LOCATION on each read.
                return LocationFID.HasValue ? FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value) : null;
            }
        }
        /// <summary>Gets Contact of parent via navigation link WW_CONTACT.FID_MAINTENANCE.</summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                // Uncached WW_CONTACT lookup driven by MaintenanceFID.
                return MaintenanceFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value) : null;
            }
        }
        /// <summary>Gets Contact of parent via navigation link WW_CONTACT.FID_OPERATOR.</summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                // Uncached WW_CONTACT lookup driven by OperatorFID.
                return OperatorFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value) : null;
            }
        }
        /// <summary>Gets Contact of parent via navigation link WW_CONTACT.FID_OWNER.</summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                // Uncached WW_CONTACT lookup driven by OwnerFID. Four of these navigation
                // properties share WW_CONTACT and differ only in which key they read.
                return OwnerFID.HasValue ? FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value) : null;
            }
        }
        #endregion
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so characters and case must match exactly: a class named
            // "ww_treatment_plant" gives false. featureClass.Name is read directly, so the caller
            // must pass a non-null feature class.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged and reported as false rather than throwing, so callers can
            // test any Feature before wrapping it.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }
            // The FID and feature class are logged before the comparison. feature.FeatureClass is
            // then read for its Name, so a feature with no class reaches the next line with
            // nothing to compare.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same exact ordinal name check as IsValidFeatureClass, made here without needing an
            // instance of this class.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
