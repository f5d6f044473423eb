using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;




namespace Autodesk.Map.IM.Modules.WasteWater.API
{

    /// <summary>
    /// FeatureClass for Valve features
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class Valve : NodeFeature
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Valve));
        /// <summary>
        /// Name of the feature class that <see cref="Valve" /> is based on
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_VALVE";

        /// <summary>
        /// Name of the FC attribute AddressOfManufacturer. Since it equals the attributename "ADDRESSOFMANUFACTURER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        /// <summary>
        /// Name of the FC attribute BottomElevation. Since it equals the attributename "BOTTOM_ELEVATION", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        /// <summary>
        /// Name of the FC attribute DateCreation. Since it equals the attributename "DATE_CREATION", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        /// <summary>
        /// Name of the FC attribute DIMENSION_1. Since it equals the attributename "DIMENSION_1", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        /// <summary>
        /// Name of the FC attribute ConcessionaireFID. Since it equals the attributename "FID_CONCESSIONAIRE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        /// <summary>
        /// Name of the FC attribute EnvParametersFID. Since it equals the attributename "FID_ENV_PARAMETERS", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        /// <summary>
        /// Name of the FC attribute InstallerFID. Since it equals the attributename "FID_INSTALLER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        /// <summary>
        /// Name of the FC attribute LocationFID. Since it equals the attributename "FID_LOCATION", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        /// <summary>
        /// Name of the FC attribute MaintenanceFID. Since it equals the attributename "FID_MAINTENANCE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        /// <summary>
        /// Name of the FC attribute ManufacturerFID. Since it equals the attributename "FID_MANUFACTURER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
        /// <summary>
        /// Name of the FC attribute OperatorFID. Since it equals the attributename "FID_OPERATOR", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        /// <summary>
        /// Name of the FC attribute OwnerFID. Since it equals the attributename "FID_OWNER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        /// <summary>
        /// Name of the FC attribute DispositionStateID. Since it equals the attributename "ID_DISPOSITION_STATE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        /// <summary>
        /// Name of the FC attribute HydraulicFunctionID. Since it equals the attributename "ID_HYDRAULIC_FUNCTION", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        /// <summary>
        /// Name of the FC attribute ServiceTypeID. Since it equals the attributename "ID_SERVICE_TYPE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ID_SERVICE_TYPE = "ID_SERVICE_TYPE";
        /// <summary>
        /// Name of the FC attribute ValveStateID. Since it equals the attributename "ID_VALVE_STATE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ID_VALVE_STATE = "ID_VALVE_STATE";
        /// <summary>
        /// Name of the FC attribute ValveTypeID. Since it equals the attributename "ID_VALVE_TYPE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ID_VALVE_TYPE = "ID_VALVE_TYPE";
        /// <summary>
        /// Name of the FC attribute IsHandover. Since it equals the attributename "IS_HANDOVER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";
        /// <summary>
        /// Name of the FC attribute LisaGuid. Since it equals the attributename "LISA_GUID", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
        /// <summary>
        /// Name of the FC attribute ManufacturerType. Since it equals the attributename "MANUFACTURER_TYPE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        /// <summary>
        /// Name of the FC attribute MaxStrokeElevation. Since it equals the attributename "MAX_STROKE_ELEVATION", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_MAX_STROKE_ELEVATION = "MAX_STROKE_ELEVATION";
        /// <summary>
        /// Name of the FC attribute MovingSpeed. Since it equals the attributename "MOVING_SPEED", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_MOVING_SPEED = "MOVING_SPEED";
        /// <summary>
        /// Name of the FC attribute NameNumber. Since it equals the attributename "NAME_NUMBER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// Name of the FC attribute NameNumber1. Since it equals the attributename "NAME_NUMBER_1", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        /// <summary>
        /// Name of the FC attribute Narrative. Since it equals the attributename "NARRATIVE", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>
        /// Name of the FC attribute SequenceID. Since it equals the attributename "SEQUENCEID", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
        /// <summary>
        /// Name of the FC attribute UfisConstructionNumber. Since it equals the attributename "UFIS_CONSTRUCTIONNUMBER", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        /// <summary>
        /// Name of the FC attribute UserFlag. Since it equals the attributename "USER_FLAG", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        /// <summary>
        /// Name of the FC attribute ZeroPosition. Since it equals the attributename "ZERO_POSITION", we don't need to specify the attributename here
        /// </summary>
        public const string ATTRIBUTE_ZERO_POSITION = "ZERO_POSITION";


        /// <summary>
        /// Create a new instance of the <see cref="Valve" /> class in memory
        /// </summary>
        /// <param name="utilityPoint"><see cref="UtilityPoint" /> part of the feature</param>
        public Valve([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
        { }







        #region Attribute Properties

        /// <summary>
        /// Sequence ID
        /// </summary>
        [Obsolete("Use SequenceID instead", true)]
        [CLSCompliant(false)]
        public long? Sequenceid { get { return SequenceID; } set { SequenceID = value; } }

        /// <summary>
        /// Diameter
        /// </summary>
        [Obsolete("Use Dimension1 instead", true)]
        [CLSCompliant(false)]
        public double? Dimension { get { return Dimension1; } set { Dimension1 = value; } }


        /// <summary>
        /// The address of the manufacturer
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        [CanBeNull]
        public string AddressOfManufacturer { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// The elevation to which the valve can be shut (m)
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public double? BottomElevation { get { var attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION); return attr.ValueNullableDouble; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// The creation date is stored as a nullable date and time. Assigning null clears the
        /// column, and an unset column reads back as null, not as a default date.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation { get { var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION); return attr.ValueNullableDateTime; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Diameter
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1 { get { var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1); return attr.ValueNullableDouble; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Contact which links to Concessionaire. Related <see cref="Contact" /> can be fetched with <see cref="ConcessionaireContact" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to EnvParameters table linking EnvParameters to Element. Related <see cref="EnvParameters" /> can be fetched with <see cref="EnvParameters" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Contact which links to Installer. Related <see cref="Contact" /> can be fetched with <see cref="InstallerContact" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Location which links to Location. Related <see cref="Location" /> can be fetched with <see cref="Location" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Contact which links to Maintenance. Related <see cref="Contact" /> can be fetched with <see cref="MaintenanceContact" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Manufacturer Table, specifying a link to Manufacturer. Related <see cref="Manufacturer" /> can be fetched with <see cref="Manufacturer" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MANUFACTURER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Contact which links to Operator. Related <see cref="Contact" /> can be fetched with <see cref="OperatorContact" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Contact which links to Owner. Related <see cref="Contact" /> can be fetched with <see cref="OwnerContact" />
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Relationship from Structures – Disposition State Enumeration List
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Hydraulic Structure Type
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        public long? HydraulicFunctionID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Foreign Key to Control description
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SERVICE_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SERVICE_TYPE)]
        public long? ServiceTypeID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_SERVICE_TYPE); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_SERVICE_TYPE); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Describes the Valve state when fitted, e.g. open, closed or modulated.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_VALVE_STATE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_VALVE_STATE)]
        public long? ValveStateID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_VALVE_STATE); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_VALVE_STATE); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// A field category describing the type of Valve, valves that control flow like gates or valves or valves that only allows flow in one direction
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_VALVE_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_VALVE_TYPE)]
        public long? ValveTypeID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_VALVE_TYPE); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ID_VALVE_TYPE); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// data ut exchange specific
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_HANDOVER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HANDOVER)]
        public bool? IsHandover { get { var attr = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER); return attr.ValueNullableBool; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// The LISA GUID is handled as plain text. A database null reads as an empty string, and
        /// assigning null or an empty string stores an empty string, so this property never writes
        /// null to the column even though it is marked CanBeNull.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_LISA_GUID), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
        [CanBeNull]
        public string LisaGuid { get { var attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// The manufacturer's valve type name
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANUFACTURER_TYPE)]
        [CanBeNull]
        public string ManufacturerType { get { var attr = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// The elevation at the highest opening position of the valve (m)
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAX_STROKE_ELEVATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_STROKE_ELEVATION)]
        public double? MaxStrokeElevation { get { var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_STROKE_ELEVATION); return attr.ValueNullableDouble; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_MAX_STROKE_ELEVATION); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Indicates the speed of the valve, e.g. quick or slow.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MOVING_SPEED), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MOVING_SPEED)]
        public double? MovingSpeed { get { var attr = Feature.Attributes.Get(ATTRIBUTE_MOVING_SPEED); return attr.ValueNullableDouble; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_MOVING_SPEED); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// Owner number
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber { get { var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// Owner number mutation version
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        [CanBeNull]
        public string NameNumber1 { get { var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// Describes narrative including details about any bolts needed on assemblies.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative { get { var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// A key which may be used to access comprehensive details about the pipe section held in an external database authoritative for such attributes. The format is a versioned number
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SEQUENCEID), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
        public long? SequenceID { get { var attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// UFIS construction number
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        public long? UfisConstructionNumber { get { var attr = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER); return attr.ValueNullableLong; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }


        /// <summary>
        /// A flag indicating utility-specific handling of the asset. For example, a value of GRAVITY might be assigned to indicate all flow in closed conduits (links flagged as GRAVITY) are to be modeled under gravity flow conditions; similarly, a flag value of FREE might be used to indicate pump wet well structures as free surface models, while a flag value of DRY might be used to indicate pump dry well structures as dry bottom or wet bottom models (per the Pump Station Heuristics Rules). A Null value indicates that no custom handling is required, and the feature is to be modeled as described by the Discipline and FtCode attributes alone.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag { get { var attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG); return attr.IsDBNull ? string.Empty : attr.ValueString; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG); if (!string.IsNullOrEmpty(value)) attr.Value = value; else attr.Value = string.Empty; } }


        /// <summary>
        /// The elevation corrected by the ground elevation at the bottom of the valve's travel (m)
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZERO_POSITION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZERO_POSITION)]
        public double? ZeroPosition { get { var attr = Feature.Attributes.Get(ATTRIBUTE_ZERO_POSITION); return attr.ValueNullableDouble; } set { var attr = Feature.Attributes.Get(ATTRIBUTE_ZERO_POSITION); if (value is not null) attr.Value = value.Value; else attr.Value = null; } }




        #endregion Attribute Properties


        #region Child Relationships

        /// <summary>
        /// Returns collection of HydFreeOutfall which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_HYD_FREE_OUTFALL</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID</para>
        /// </summary>
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                // The first access fixes the collection. Later reads return the cached instance,
                // so rows written elsewhere are not seen until the cache field is cleared.
                if (collectionHydFreeOutfalls == null)
                {
                    // Memory-mode features get an empty collection rather than a query, because
                    // nothing has been stored for this FID yet.
                    if (IsMemoryMode)
                    {
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    { collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID); }
                }
                // The result is never null, whichever branch ran.
                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// Returns collection of HydStorageSite which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_HYD_STORAGE_SITE</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID</para>
        /// </summary>
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            get
            {
                // The collection is cached on first read, so this getter queries at most once per
                // cache lifetime.
                if (collectionHydStorageSites == null)
                {
                    // In memory mode the collection starts empty instead of being loaded.
                    if (IsMemoryMode)
                    {
                        collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    { collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID); }
                }
                // The result is always non-null, as the NotNull attribute promises.
                return collectionHydStorageSites;
            }
        }

        /// <summary>
        /// Returns collection of HydValve which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_HYD_VALVE</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_VALVE</para>
        /// </summary>
        [ChildRelation("WW_HYD_VALVE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<HydValve> HydValves
        {
            get
            {
                // The cache works the same way as for ValveComputations. The first read decides
                // the contents, and later reads reuse that instance until the field is cleared.
                if (collectionHydValves == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydValves = new FeatureItemCollection<HydValve>(Connection);
                    }
                    else
                    { collectionHydValves = FeatureItem.Get<HydValve, FeatureItemCollection<HydValve>>(Connection, "WW_HYD_VALVE", "FID_VALVE", FID); }
                }
                return collectionHydValves;
            }
        }

        /// <summary>
        /// Returns collection of ImportedFeature which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_IMPORTED_FEATURE</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_FEATURE</para>
        /// </summary>
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                // The collection is cached after the first read and reused until the cache field
                // is cleared.
                if (collectionImportedFeatures == null)
                {
                    // In memory mode an empty collection is created and no query is sent.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    { collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID); }
                }
                // The result is always non-null.
                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Returns collection of Maintenance which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_MAINTENANCE</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_FEATURE</para>
        /// </summary>
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // The maintenance list is loaded once and then served from the cache field.
                if (collectionMaintenances == null)
                {
                    // In memory mode the list is empty instead of being read from WW_MAINTENANCE.
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    { collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID); }
                }
                // The result is always non-null.
                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Returns collection of Marker which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_MARKER</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_FEATURE</para>
        /// </summary>
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // Markers are loaded once and cached until the field is cleared.
                if (collectionMarkers == null)
                {
                    // A feature in memory mode gets an empty marker list.
                    if (IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    { collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID); }
                }
                // The result is always non-null.
                return collectionMarkers;
            }
        }

        /// <summary>
        /// Returns collection of WWSiteObservation which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_SITE_OBSERVE</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_FEATURE</para>
        /// </summary>
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            get
            {
                // Site observations are cached after the first read.
                if (collectionSiteObservations == null)
                {
                    // In memory mode an empty collection is used instead of querying
                    // WW_SITE_OBSERVE.
                    if (IsMemoryMode)
                    {
                        collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    { collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID); }
                }
                // The result is always non-null.
                return collectionSiteObservations;
            }
        }

        /// <summary>
        /// Returns collection of StorSiteComputation which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_STOR_SITE_COMPUTATION</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_FEATURE</para>
        /// </summary>
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            get
            {
                // Storage site computations are cached after the first read.
                if (collectionStorSiteComputations == null)
                {
                    // In memory mode an empty collection is created.
                    if (IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    { collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID); }
                }
                // The result is always non-null.
                return collectionStorSiteComputations;
            }
        }



        #endregion Child Relationships



        #region Parent Relationships

        /// <summary>
        /// Returns Contact which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_CONTACT</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_CONCESSIONAIRE</para>
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        [CanBeNull]
        public Contact ConcessionaireContact
        {
            get
            {
                // An unset foreign key short-circuits to null without touching the connection.
                // Unlike the child lists, the parent contact is not cached, so each read looks it
                // up again.
                if (ConcessionaireFID == null) return null;
                // The lookup goes by the key's value in WW_CONTACT. The same table also backs the
                // installer, maintenance, operator and owner contacts, each through its own key.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// Returns EnvParameters which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_ENV_PARAMETERS</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_ENV_PARAMETERS</para>
        /// </summary>
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        [CanBeNull]
        public EnvParameters EnvParameters
        {
            get
            {
                // An unset EnvParametersFID returns null without a query.
                if (EnvParametersFID == null) return null;
                // This is not cached: every access fetches from WW_ENV_PARAMETERS again.
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }

        /// <summary>
        /// Returns Contact which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_CONTACT</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_INSTALLER</para>
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        [CanBeNull]
        public Contact InstallerContact
        {
            get
            {
                // An unset InstallerFID yields null with no query.
                if (InstallerFID == null) return null;
                // A fresh lookup in WW_CONTACT runs on every read.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        /// <summary>
        /// Returns Location which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_LOCATION</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_LOCATION</para>
        /// </summary>
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        [CanBeNull]
        public Location Location
        {
            get
            {
                // An unset LocationFID yields null without querying.
                if (LocationFID == null) return null;
                // The location is fetched again on every read and is never cached.
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        /// <summary>
        /// Returns Contact which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_CONTACT</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_MAINTENANCE</para>
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        [CanBeNull]
        public Contact MaintenanceContact
        {
            get
            {
                // This reads the FID_MAINTENANCE contact key, not the Maintenances child list. A
                // null key gives a null contact.
                if (MaintenanceFID == null) return null;
                // A fresh WW_CONTACT lookup runs on each access.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// Returns Manufacturer which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_MANUFACTURER</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_MANUFACTURER</para>
        /// </summary>
        [ParentRelation("WW_MANUFACTURER", "FID", "FID_MANUFACTURER")]
        [CanBeNull]
        public Manufacturer Manufacturer
        {
            get
            {
                // An unset ManufacturerFID yields null without querying.
                if (ManufacturerFID == null) return null;
                // The manufacturer is fetched again on every access.
                return FeatureItem.Get<Manufacturer>(Connection, "WW_MANUFACTURER", ManufacturerFID.Value);
            }
        }

        /// <summary>
        /// Returns Contact which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_CONTACT</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_OPERATOR</para>
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        [CanBeNull]
        public Contact OperatorContact
        {
            get
            {
                // An unset OperatorFID yields null with no query.
                if (OperatorFID == null) return null;
                // Each access runs a new WW_CONTACT lookup.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        /// <summary>
        /// Returns Contact which are related to this Valve.
        /// <para></para>
        /// <para>TargetTable: WW_CONTACT</para>
        /// <para>TargetKey:   FID</para>
        /// <para>SourceKey:   FID_OWNER</para>
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        [CanBeNull]
        public Contact OwnerContact
        {
            get
            {
                // An unset OwnerFID yields null with no query.
                if (OwnerFID == null) return null;
                // Each access runs a new WW_CONTACT lookup.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        /// <summary>
        /// Returns collection of ValveComputation which are related to this Valve.
        /// <para></para>
        /// <para>SourceTable: WW_VALVE_COMPUTATION</para>
        /// <para>SourceFK:    FID</para>
        /// <para>TargetKey:   FID_VALVE</para>
        /// </summary>
        [ChildRelation("WW_VALVE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<ValveComputation> ValveComputations
        {
            get
            {
                // The collection is built once and cached in collectionValveComputations. Later
                // reads return the same instance until the field is cleared through its
                // ClearFeatureCacheField marking, so rows added to the table in the meantime do
                // not appear.
                if (collectionValveComputations == null)
                {
                    // In memory mode the feature has no stored rows to look up, so an empty
                    // collection bound to the connection is created instead of querying. Once
                    // cached, it is not replaced by a database load if the mode changes later.
                    if (IsMemoryMode)
                    {
                        collectionValveComputations = new FeatureItemCollection<ValveComputation>(Connection);
                    }
                    else
                    { collectionValveComputations = FeatureItem.Get<ValveComputation, FeatureItemCollection<ValveComputation>>(Connection, "WW_VALVE_COMPUTATION", "FID_VALVE", FID); }
                }
                // This never returns null, which matches the NotNull contract: either the cached
                // instance or the one just created.
                return collectionValveComputations;
            }
        }


        #endregion Parent Relationships

        #region Protected Properties
        /// <summary>
        /// Backing field for the getter <see cref="HydFreeOutfalls" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;


        /// <summary>
        /// Backing field for the getter <see cref="HydStorageSites" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;


        /// <summary>
        /// Backing field for the getter <see cref="HydValves" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydValve> collectionHydValves;


        /// <summary>
        /// Backing field for the getter <see cref="ImportedFeatures" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;


        /// <summary>
        /// Backing field for the getter <see cref="Maintenances" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;


        /// <summary>
        /// Backing field for the getter <see cref="Markers" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;


        /// <summary>
        /// Backing field for the getter <see cref="SiteObservations" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;


        /// <summary>
        /// Backing field for the getter <see cref="StorSiteComputations" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        /// <summary>
        /// Backing field for the getter <see cref="ValveComputations" />
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ValveComputation> collectionValveComputations;

        #endregion Protected Properties

        #region Public Methods




        /// <inheritdoc />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        => string.Equals(Valve.FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);

        /// <summary>
        /// Checks whether the provided feature is of type <see cref="Valve" />
        /// </summary>
        public static bool IsValidFeature(Autodesk.Map.IM.Data.Feature feature)
        {
            // A null feature is reported as not a valve rather than throwing, so callers can pass
            // lookup results straight in. The debug message is the only trace of that case.
            if (feature is null) { logger.Debug("argument is null"); return false; }
            // This logs the FID and feature class before the name check, so the debug log shows
            // every feature tested, whether it matched or not.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // The comparison is ordinal and case-sensitive: a class named "ww_valve" does not
            // match FEATURE_CLASS_NAME. It uses the same rule as IsValidFeatureClass, so both
            // checks agree on what counts as a valve.
            return string.Equals(Valve.FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion Public Methods
    }
}
