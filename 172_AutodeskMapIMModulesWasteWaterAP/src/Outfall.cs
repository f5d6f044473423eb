/*
 * Wraps one wastewater outfall node, built from a utility point, as a typed object whose
 * properties read and write the feature's named attributes through Feature.Attributes.Get on each
 * access. String properties turn a database null into an empty string, while the nullable number,
 * date and flag properties pass null straight through. Related child records load lazily: the
 * first read of each collection either creates an empty collection on the connection in memory
 * mode or queries the child table for rows whose foreign-key column equals this FID, and a private
 * field caches the result for later reads. Parent records such as contacts, location and
 * environment parameters are not cached; each read looks up the record by a foreign-key attribute
 * stored on this outfall and yields null when that attribute has no value. Two checks, one per
 * instance and one static, accept a feature class or feature only when its name equals WW_OUTFALL
 * by exact ordinal comparison.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Outfalls are endpoints where water flows into a body of water such as a creek or a river.
    /// There are various types of outfalls. For example, closed, open channel, free, or storage site.
    /// </summary>
    /// <remarks>
    /// Note: Outfall is a node feature class.
    /// </remarks>
    [FeatureItem(Outfall.FEATURE_CLASS_NAME)]
    public class Outfall : NodeFeature
    {
        #region fields

        /// <summary>
        /// Name of the waste water feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_OUTFALL";

        /// <summary>
        /// Name of the AddressOfManufacturer attribute.
        /// </summary>
        public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

        /// <summary>
        /// Name of the BottomElevation attribute.
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

        /// <summary>
        /// Name of the DateCreation attribute.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// Name of the Depth attribute.
        /// </summary>
        public const string ATTRIBUTE_DEPTH = "DEPTH";

        /// <summary>
        /// Name of the Dimension1 attribute.
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        /// <summary>
        /// Name of the Dimension2 attribute.
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        /// <summary>
        /// Name of the ConcessionaireFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        /// <summary>
        /// Name of the EnvParametersFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

        /// <summary>
        /// Name of the InstallerFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        /// <summary>
        /// Name of the LocationFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        /// <summary>
        /// Name of the MaintenanceFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        /// <summary>
        /// Name of the OperatorFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        /// <summary>
        /// Name of the OwnerFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// Name of the FlowActual attribute.
        /// </summary>
        public const string ATTRIBUTE_FLOW_ACTUAL = "FLOW_ACTUAL";

        /// <summary>
        /// Name of the BankProtectionID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_BANK_PROTECTION = "ID_BANK_PROTECTION";

        /// <summary>
        /// Name of the DispositionStateID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        /// <summary>
        /// Name of the GratingProtectionID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_GRATING_PROTECTION = "ID_GRATING_PROTECTION";

        /// <summary>
        /// Name of the HydraulicFunctionID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

        /// <summary>
        /// Name of the MaterialID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        /// <summary>
        /// Name of the OutfallTypeID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_OUTFALL_TYPE = "ID_OUTFALL_TYPE";

        /// <summary>
        /// Name of the OutletTypeID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_OUTLET_TYPE = "ID_OUTLET_TYPE";

        /// <summary>
        /// Name of the SoilProtectionID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_SOIL_PROTECTION = "ID_SOIL_PROTECTION";

        /// <summary>
        /// Name of the Inclination attribute.
        /// </summary>
        public const string ATTRIBUTE_INCLINATION = "INCLINATION";

        /// <summary>
        /// Name of the IsHandover attribute.
        /// </summary>
        public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";

        /// <summary>
        /// Name of the LisaGuid attribute.
        /// </summary>
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";

        /// <summary>
        /// Name of the ManufacturerType attribute.
        /// </summary>
        public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

        /// <summary>
        /// Name of the NameNumber attribute.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Name of the NameNumber1 attribute.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

        /// <summary>
        /// Name of the Narrative attribute.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Name of the OutfallCoefficient attribute.
        /// </summary>
        public const string ATTRIBUTE_OUTFALL_COEFFICIENT = "OUTFALL_COEFFICIENT";

        /// <summary>
        /// Name of the SequenceID attribute.
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";

        /// <summary>
        /// Name of the UfisConstructionNumber attribute.
        /// </summary>
        public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

        /// <summary>
        /// Name of the UserFlag attribute.
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Static logger shared by all Outfall instances; within this class only IsValidFeature
        /// writes to it, and only at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Outfall));

        #endregion

        #region collection_fields

        /// <summary>
        /// Cache for Covers1, null until that getter first runs; the getter assigns it only while
        /// it is null, so later reads return the same collection object and in-memory changes to it
        /// carry over between reads.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers1;

        /// <summary>
        /// Cache for Covers2, filled from the same WW_COVER table as Covers1 but filtered on
        /// FID_FEATURE_2 rather than FID_FEATURE_1, so the two caches load independently and
        /// reading one never fills the other.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers2;

        /// <summary>
        /// Cache for FreeOutfallComputations; like the other fields in this region it starts null
        /// and is filled on the first read of its property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FreeOutfallComputation> collectionFreeOutfallComputations;

        /// <summary>
        /// Cache for HydFreeOutfalls, loaded by matching FID_FEATURE in WW_HYD_FREE_OUTFALL against
        /// this outfall's FID.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        /// <summary>
        /// Cache for HydOutfalls, loaded by matching FID_OUTFALL rather than FID_FEATURE, unlike
        /// the hydraulic free-outfall and storage-site caches.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydOutfall> collectionHydOutfalls;

        /// <summary>
        /// Cache for HydStorageSites, loaded from WW_HYD_STORAGE_SITE by FID_FEATURE.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        /// <summary>
        /// Cache for ImportedFeatures, loaded from WW_IMPORTED_FEATURE by FID_FEATURE.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Cache for Maintenances; this collection is separate from the MaintenanceFID attribute
        /// and the MaintenanceContact lookup, which go through WW_CONTACT instead.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        /// Cache for Markers, loaded from WW_MARKER by FID_FEATURE.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        /// Cache for OutfallComputations, loaded from WW_OUTFALL_COMPUTATION by FID_OUTFALL.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OutfallComputation> collectionOutfallComputations;

        /// <summary>
        /// Cache for SiteObservations; its element type is WWSiteObservation and the rows come from
        /// WW_SITE_OBSERVE.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

        /// <summary>
        /// Cache for StorSiteComputations, loaded from WW_STOR_SITE_COMPUTATION by FID_FEATURE.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        /// <summary>
        /// Cache for SubDrainAreas, the only collection here keyed on FID_END_POINT_ATTR.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        #endregion

        #region .ctors

        /// <summary>
        /// Constructor of item based on utility point.
        /// </summary>
        /// <param name="utilityPoint">Source utility point</param>
        public Outfall([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        #endregion

        #region obsoleted_properties

        /// <summary>
        /// Sequenceid.
        /// </summary>
        [Obsolete("Use SequenceID instead", true)]
        [CLSCompliant(false)]
        public long? Sequenceid
        {
            // Forwards to SequenceID, so both names read the same SEQUENCEID attribute; because
            // the Obsolete attribute passes true, any source that still names this property fails
            // to compile.
            get { return SequenceID; }
            // Passes the value, null included, to the SequenceID setter, which stores either the
            // unwrapped long or null.
            set { SequenceID = value; }
        }

        #endregion

        #region properties

        /// <summary>
        /// AddressOfManufacturer.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        [AttributeValidationRule("WW_OUTFALL", "ADDRESSOFMANUFACTURER")]
        public string AddressOfManufacturer
        {
            // Looks up the attribute by name on every read rather than holding a reference, so
            // each read sees the attribute's current state.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);

                // A database null reads back as string.Empty, so a caller cannot detect a missing
                // address by comparing with null; string.IsNullOrEmpty covers both the null column
                // and a stored empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                // Reached only for a non-null column; the text comes from ValueString with no
                // trimming or other change.
                return attribute.ValueString;
            }
            // Fetches the attribute afresh instead of reusing the getter's lookup, so a write
            // followed by a read performs two separate lookups.
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);

                // Null and empty input both take the else branch and store string.Empty, so this
                // setter never assigns null to the attribute; clearing the address writes an empty
                // string value.
                if (!string.IsNullOrEmpty(value))
                {
                    // Non-empty text is stored exactly as given, including whitespace-only text
                    // such as a single space, which IsNullOrEmpty does not treat as empty.
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// BottomElevation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule("WW_OUTFALL", "BOTTOM_ELEVATION")]
        public double? BottomElevation
        {
            // Returns ValueNullableDouble directly; unlike the string properties, the getter adds
            // no default of its own.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);

                // A value such as 12.75 is unwrapped and stored as a plain double; null takes the
                // else branch and is assigned as null, so this setter, unlike the string ones, can
                // clear the attribute to null.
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
        /// Date when the feature has been created.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule("WW_OUTFALL", "DATE_CREATION")]
        public DateTime? DateCreation
        {
            // Reads the value through ValueNullableDateTime and hands it back unchanged; no
            // time-zone or date-only conversion happens here.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

                // A set date, time part included, is unwrapped to DateTime before assignment;
                // assigning null writes null.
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
        /// Depth.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule("WW_OUTFALL", "DEPTH")]
        public double? Depth
        {
            // Same read pattern as BottomElevation, but bound to the DEPTH column; the two values
            // are stored separately and nothing here keeps them consistent with each other.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);

                // No range or sign check is made, so a value such as -1.0 is stored as given; null
                // clears the attribute.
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
        /// Dimension1.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule("WW_OUTFALL", "DIMENSION_1")]
        public double? Dimension1
        {
            // Reads DIMENSION_1 as a nullable double; the property does not relate it to
            // Dimension2 or to any unit.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);

                // Dimension1 = 0.8 stores 0.8; Dimension1 = null stores null; the setter does not
                // compare it with Dimension2.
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
        /// Dimension2.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule("WW_OUTFALL", "DIMENSION_2")]
        public double? Dimension2
        {
            // Mirrors Dimension1 for the DIMENSION_2 column.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);

                // Each dimension is set on its own, so setting only Dimension2 leaves Dimension1
                // unchanged.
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
        /// ConcessionaireFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule("WW_OUTFALL", "FID_CONCESSIONAIRE")]
        public long? ConcessionaireFID
        {
            // Holds the FID that ConcessionaireContact resolves against WW_CONTACT; reading this
            // property performs no lookup.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

                // Setting, for example, 42 makes the next ConcessionaireContact read fetch contact
                // 42, because that getter does not cache; null makes it return null. The setter
                // does not check that the FID exists.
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
        /// EnvParametersFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule("WW_OUTFALL", "FID_ENV_PARAMETERS")]
        public long? EnvParametersFID
        {
            // Holds the FID that the EnvParameters property uses to find a row in
            // WW_ENV_PARAMETERS.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);

                // Changing this value redirects the next EnvParameters read; storing null makes
                // that property return null without querying.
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
        /// InstallerFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule("WW_OUTFALL", "FID_INSTALLER")]
        public long? InstallerFID
        {
            // Holds the FID that InstallerContact looks up in WW_CONTACT, the same table the
            // concessionaire, maintenance, operator and owner contacts use.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

                // Nothing stops this FID from equalling another contact FID such as OwnerFID; both
                // relation properties would then return the same contact record.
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
        /// LocationFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule("WW_OUTFALL", "FID_LOCATION")]
        public long? LocationFID
        {
            // Holds the FID that the Location property resolves in WW_LOCATION.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

                // Storing null makes Location return null on its next read; a number is passed on
                // as the lookup key without validation.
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
        /// MaintenanceFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule("WW_OUTFALL", "FID_MAINTENANCE")]
        public long? MaintenanceFID
        {
            // Holds the FID that MaintenanceContact resolves in WW_CONTACT; it is unrelated to the
            // Maintenances child collection, which is keyed by this outfall's own FID.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

                // The value set here affects only MaintenanceContact and leaves the cached
                // Maintenances collection untouched.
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
        /// OperatorFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule("WW_OUTFALL", "FID_OPERATOR")]
        public long? OperatorFID
        {
            // Holds the FID that OperatorContact resolves in WW_CONTACT.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

                // After a write, the next OperatorContact read queries with the new FID, since
                // that getter keeps no copy.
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
        /// OwnerFID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule("WW_OUTFALL", "FID_OWNER")]
        public long? OwnerFID
        {
            // Holds the FID that OwnerContact resolves in WW_CONTACT.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

                // A long such as 7 is unwrapped before assignment; null clears the owner reference
                // and makes OwnerContact return null.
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
        /// FlowActual.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLOW_ACTUAL)]
        [AttributeValidationRule("WW_OUTFALL", "FLOW_ACTUAL")]
        public double? FlowActual
        {
            // Reads FLOW_ACTUAL as a nullable double; the value is stored data, and nothing in
            // this class computes it from the computation collections.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FLOW_ACTUAL);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FLOW_ACTUAL);

                // Any double, zero or negative included, is stored as given; null clears the
                // attribute.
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
        /// BankProtectionID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_BANK_PROTECTION)]
        [AttributeValidationRule("WW_OUTFALL", "ID_BANK_PROTECTION")]
        public long? BankProtectionID
        {
            // Returned as a bare number; no property in this class resolves this ID to an object.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_BANK_PROTECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_BANK_PROTECTION);

                // The setter stores the long without checking it against any list of allowed
                // values.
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
        /// DispositionStateID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule("WW_OUTFALL", "ID_DISPOSITION_STATE")]
        public long? DispositionStateID
        {
            // Returned as a bare number through ValueNullableLong; this class does not resolve it
            // to an object.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

                // Any long is accepted and stored; null clears the attribute.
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
        /// GratingProtectionID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_GRATING_PROTECTION)]
        [AttributeValidationRule("WW_OUTFALL", "ID_GRATING_PROTECTION")]
        public long? GratingProtectionID
        {
            // Read as a nullable long ID, like the other ID_ attributes, with no lookup attached.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_GRATING_PROTECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_GRATING_PROTECTION);

                // The ID is stored unchecked; null clears it.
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
        /// HydraulicFunctionID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        [AttributeValidationRule("WW_OUTFALL", "ID_HYDRAULIC_FUNCTION")]
        public long? HydraulicFunctionID
        {
            // Read as a nullable long ID; nothing in this class interprets the number.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);

                // Stored unchanged on a value, cleared on null, with no link to the hydraulic
                // collections.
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
        /// MaterialID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule("WW_OUTFALL", "ID_MATERIAL")]
        public long? MaterialID
        {
            // Read as a nullable long ID with no related object property.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);

                // Any long is stored as given; null clears the attribute.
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
        /// OutfallTypeID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_OUTFALL_TYPE)]
        [AttributeValidationRule("WW_OUTFALL", "ID_OUTFALL_TYPE")]
        public long? OutfallTypeID
        {
            // Read as a nullable long; the class does not use it to choose which of the
            // free-outfall, outfall or storage-site collections apply.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OUTFALL_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OUTFALL_TYPE);

                // Changing the type ID does not clear or reload any cached collection; those stay
                // as they were first loaded.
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
        /// OutletTypeID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_OUTLET_TYPE)]
        [AttributeValidationRule("WW_OUTFALL", "ID_OUTLET_TYPE")]
        public long? OutletTypeID
        {
            // Stored separately from OutfallTypeID, read as a nullable long with no lookup.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OUTLET_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OUTLET_TYPE);

                // Stored without validation on a value, cleared on null.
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
        /// SoilProtectionID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_PROTECTION)]
        [AttributeValidationRule("WW_OUTFALL", "ID_SOIL_PROTECTION")]
        public long? SoilProtectionID
        {
            // Read as a nullable long ID with no related object property.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_PROTECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_PROTECTION);

                // Any long is stored; null clears the attribute.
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
        /// Inclination.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INCLINATION)]
        [AttributeValidationRule("WW_OUTFALL", "INCLINATION")]
        public double? Inclination
        {
            // Read as a nullable double; no unit or range is applied here.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INCLINATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INCLINATION);

                // An inclination such as 2.5 is stored as given, negative values included; null
                // clears it.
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
        /// IsHandover.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
        [AttributeValidationRule("WW_OUTFALL", "IS_HANDOVER")]
        public bool? IsHandover
        {
            // A nullable bool with three states: true, false and null for not recorded.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                return attribute.ValueNullableBool;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);

                // True and false are both stored as values; only null clears the attribute, so
                // false and unknown stay distinct.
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
        /// Unique identifier of the lisa structure used to identify the unique LISA features connected with the DCU.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
        [AttributeValidationRule("WW_OUTFALL", "LISA_GUID")]
        public string LisaGuid
        {
            // The value is handled as free text; no GUID parsing takes place on read.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);

                // A database null returns string.Empty, so callers see an empty string instead of
                // null.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                // Non-null values are returned as stored, with no format check.
                return attribute.ValueString;
            }
            // Looks up the attribute again for the write, independent of any earlier read.
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);

                // Any non-empty string is stored as given with no GUID format check; null or empty
                // stores string.Empty.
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
        /// ManufacturerType.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
        [AttributeValidationRule("WW_OUTFALL", "MANUFACTURER_TYPE")]
        public string ManufacturerType
        {
            // Same null-to-empty pattern as the other string properties, bound to
            // MANUFACTURER_TYPE.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);

                // A database null yields string.Empty here.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                // Text is returned as stored.
                return attribute.ValueString;
            }
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);

                // Null and empty both store string.Empty; other text, whitespace included, is
                // stored as given.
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
        /// NameNumber.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule("WW_OUTFALL", "NAME_NUMBER")]
        public string NameNumber
        {
            // Read as free text with the null-to-empty rule; this class applies no uniqueness
            // check to the name or number.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // A null column gives string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // Setting null clears the text to string.Empty rather than null; duplicate names
                // are not checked here.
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
        /// NameNumber1.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule("WW_OUTFALL", "NAME_NUMBER_1")]
        public string NameNumber1
        {
            // A separate column from NameNumber; the two are stored independently with no syncing
            // between them.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);

                // A null column gives string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);

                // Null or empty stores string.Empty; other text is stored as given.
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
        /// Narrative.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule("WW_OUTFALL", "NARRATIVE")]
        public string Narrative
        {
            // Free-text note; the getter applies the same null-to-empty rule and no length limit.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // A null column yields string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // No length check is made here, so long text is passed through to the attribute as
                // given.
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
        /// OutfallCoefficient.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTFALL_COEFFICIENT)]
        [AttributeValidationRule("WW_OUTFALL", "OUTFALL_COEFFICIENT")]
        public double? OutfallCoefficient
        {
            // Read as a nullable double; nothing in this class uses the coefficient in a
            // calculation.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFALL_COEFFICIENT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFALL_COEFFICIENT);

                // Any double, zero included, is stored as given; null clears the attribute.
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
        /// SequenceID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
        [AttributeValidationRule("WW_OUTFALL", "SEQUENCEID")]
        public long? SequenceID
        {
            // The obsolete Sequenceid property forwards here, so both reach this single attribute.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);

                // A value is unwrapped and stored; null clears it, and no ordering or uniqueness
                // is enforced.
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
        /// UfisConstructionNumber.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        [AttributeValidationRule("WW_OUTFALL", "UFIS_CONSTRUCTIONNUMBER")]
        public long? UfisConstructionNumber
        {
            // Held as a nullable long, so a construction number with leading zeros or letters
            // cannot be represented through this property.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);

                // Any long is stored unchanged; null clears the attribute.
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
        /// UserFlag.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule("WW_OUTFALL", "USER_FLAG")]
        public string UserFlag
        {
            // Free-text flag using the null-to-empty rule of the other string properties.
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                // A null column yields string.Empty.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            set
            {            
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

                // Null or empty stores string.Empty; any other text is stored as given.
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

        #endregion

        #region collections

        /// <summary>
        /// Collection of all related features, using Covers1 relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers1
        {
            // First read fills the cache; later reads return it without a query, so rows added to
            // WW_COVER afterwards do not appear here until the field is reset.
            get
            {
                if (collectionCovers1 == null)
                {
                    // In memory mode the collection starts empty on Connection with no query, and
                    // since it is cached, later reads keep returning it even if memory mode ends.
                    if (IsMemoryMode)
                    {
                        collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        // Loads WW_COVER rows whose FID_FEATURE_1 holds this outfall's FID; for
                        // FID 1001, covers with FID_FEATURE_1 = 1001 are returned.
                        collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
                    }
                }

                return collectionCovers1;
            }
        }

        /// <summary>
        /// Collection of all related features, using Covers2 relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers2
        {
            // Independent of Covers1; a cover whose FID_FEATURE_1 and FID_FEATURE_2 both hold this
            // FID would show up in both collections.
            get
            {
                if (collectionCovers2 == null)
                {
                    // Memory mode gives an empty collection bound to Connection, cached like the
                    // database result.
                    if (IsMemoryMode)
                    {
                        collectionCovers2 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        // Same table as Covers1, filtered on FID_FEATURE_2 instead.
                        collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
                    }
                }

                return collectionCovers2;
            }
        }

        /// <summary>
        /// Collection of all related features, using FreeOutfallComputations relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_F_OUTFALL_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FreeOutfallComputation> FreeOutfallComputations
        {
            // Lazy, cached load; the first read decides between the empty in-memory collection and
            // the database query.
            get
            {
                if (collectionFreeOutfallComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFreeOutfallComputations = new FeatureItemCollection<FreeOutfallComputation>(Connection);
                    }
                    else
                    {
                        // Filters WW_F_OUTFALL_COMPUTATION on FID_OUTFALL equal to this FID.
                        collectionFreeOutfallComputations = FeatureItem.Get<FreeOutfallComputation, FeatureItemCollection<FreeOutfallComputation>>(Connection, "WW_F_OUTFALL_COMPUTATION", "FID_OUTFALL", FID);
                    }
                }

                return collectionFreeOutfallComputations;
            }
        }

        /// <summary>
        /// Collection of all related features, using HydFreeOutfalls relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            // Lazy, cached load on first read.
            get
            {
                if (collectionHydFreeOutfalls == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        // Filters WW_HYD_FREE_OUTFALL on FID_FEATURE, not FID_OUTFALL as
                        // HydOutfalls does.
                        collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                    }
                }

                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// Collection of all related features, using HydOutfalls relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydOutfall> HydOutfalls
        {
            // Lazy, cached load on first read.
            get
            {
                if (collectionHydOutfalls == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydOutfalls = new FeatureItemCollection<HydOutfall>(Connection);
                    }
                    else
                    {
                        // Filters WW_HYD_OUTFALL on FID_OUTFALL equal to this FID.
                        collectionHydOutfalls = FeatureItem.Get<HydOutfall, FeatureItemCollection<HydOutfall>>(Connection, "WW_HYD_OUTFALL", "FID_OUTFALL", FID);
                    }
                }

                return collectionHydOutfalls;
            }
        }

        /// <summary>
        /// Collection of all related features, using HydStorageSites relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            // Lazy, cached load on first read.
            get
            {
                if (collectionHydStorageSites == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    {
                        // Filters WW_HYD_STORAGE_SITE on FID_FEATURE.
                        collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                    }
                }

                return collectionHydStorageSites;
            }
        }

        /// <summary>
        /// Collection of all related features, using ImportedFeatures relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // Lazy, cached load on first read.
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
                        // Filters WW_IMPORTED_FEATURE on FID_FEATURE equal to this FID.
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }

                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Collection of all related features, using Maintenances relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            // Lazy, cached load; unrelated to the MaintenanceFID attribute.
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
                        // Filters WW_MAINTENANCE on FID_FEATURE, so it lists records pointing at
                        // this outfall, not the contact that MaintenanceFID names.
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                    }
                }

                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Collection of all related features, using Markers relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            // Lazy, cached load on first read.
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
                        // Filters WW_MARKER on FID_FEATURE equal to this FID.
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }

                return collectionMarkers;
            }
        }

        /// <summary>
        /// Related Contact.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            // Unlike the collections, this is looked up again on every read, so a changed
            // ConcessionaireFID takes effect at once.
            get
            {
                // ConcessionaireFID is read twice, once for HasValue and once for Value, and each
                // read performs its own attribute lookup; with no FID, null is returned without a
                // query.
                if(!ConcessionaireFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// Related EnvParameters.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            // Looked up again on every read with no caching.
            get
            {
                // Null EnvParametersFID returns null; otherwise WW_ENV_PARAMETERS is queried by
                // that FID.
                if(!EnvParametersFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }

        /// <summary>
        /// Related Contact.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            // Looked up again on every read.
            get
            {
                // Returns null when InstallerFID is empty; otherwise fetches that contact from
                // WW_CONTACT.
                if(!InstallerFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        /// <summary>
        /// Related Location.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            // Looked up again on every read.
            get
            {
                // Returns null when LocationFID is empty; otherwise fetches from WW_LOCATION by
                // that FID.
                if(!LocationFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        /// <summary>
        /// Related Contact.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            // Looked up again on every read; this is the single contact named by MaintenanceFID,
            // not the Maintenances collection.
            get
            {
                // Null MaintenanceFID gives null; otherwise WW_CONTACT is queried.
                if(!MaintenanceFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// Related Contact.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            // Looked up again on every read.
            get
            {
                // Null OperatorFID gives null; otherwise WW_CONTACT is queried by that FID.
                if(!OperatorFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        /// <summary>
        /// Related Contact.
        /// </summary>        
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            // Looked up again on every read.
            get
            {
                // Null OwnerFID gives null; with OwnerFID = 7, contact 7 is fetched from
                // WW_CONTACT.
                if(!OwnerFID.HasValue)
                    return null;
                else
                    return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }

        /// <summary>
        /// Collection of all related features, using OutfallComputations relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<OutfallComputation> OutfallComputations
        {
            // Lazy, cached load on first read.
            get
            {
                if (collectionOutfallComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionOutfallComputations = new FeatureItemCollection<OutfallComputation>(Connection);
                    }
                    else
                    {
                        // Filters WW_OUTFALL_COMPUTATION on FID_OUTFALL equal to this FID.
                        collectionOutfallComputations = FeatureItem.Get<OutfallComputation, FeatureItemCollection<OutfallComputation>>(Connection, "WW_OUTFALL_COMPUTATION", "FID_OUTFALL", FID);
                    }
                }

                return collectionOutfallComputations;
            }
        }

        /// <summary>
        /// Collection of all related features, using SiteObservations relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            // Lazy, cached load on first read.
            get
            {
                if (collectionSiteObservations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    {
                        // Filters WW_SITE_OBSERVE on FID_FEATURE and wraps the rows as
                        // WWSiteObservation items.
                        collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
                    }
                }

                return collectionSiteObservations;
            }
        }

        /// <summary>
        /// Collection of all related features, using StorSiteComputations relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            // Lazy, cached load on first read.
            get
            {
                if (collectionStorSiteComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    {
                        // Filters WW_STOR_SITE_COMPUTATION on FID_FEATURE equal to this FID.
                        collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
                    }
                }

                return collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Collection of all related features, using SubDrainAreas relation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            // Lazy, cached load on first read.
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
                        // Filters WW_SUB_DRAIN_AREA on FID_END_POINT_ATTR, so it lists drain areas
                        // that name this outfall in that column.
                        collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
                    }
                }

                return collectionSubDrainAreas;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Verifies if the given feature class is valid for this type of feature.
        /// </summary>
        /// <param name="featureClass">FeatureClass object</param>
        /// <returns>True if is valid, false otherwise</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive, so a class named "ww_outfall" is rejected;
            // featureClass is dereferenced without a null check, so callers must pass a non-null
            // class.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Verifies if the afeature is valid.
        /// </summary>
        /// <param name="feature">Feature</param>
        /// <returns>True if is valid, false otherwise</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported at debug level and rejected instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }
            else
            {
                // Logged before the class check, so every non-null call leaves a debug entry with
                // the FID and feature class whether or not it passes.
                logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            // Same exact ordinal name test as IsValidFeatureClass; feature.FeatureClass is not
            // null-checked, so a feature without a class cannot be tested here.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion
    }
}
