/*
 * Wraps a utility point whose feature belongs to the WW_PUMP feature class and exposes its columns
 * as typed properties, together with navigation to related records. Each scalar property looks up
 * one named attribute on the underlying feature at every access, so no value is held in the
 * wrapper itself. Child collections are built lazily once per instance, either empty in memory
 * mode or by querying a related table on this pump's FID, and are kept in fields tagged for cache
 * clearing. Parent lookups are not cached and return null when the referencing FID attribute is
 * empty. Two checks decide by an ordinal class-name match whether a feature class or a feature
 * belongs to this wrapper.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API;

using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using RelationType = Autodesk.Map.IM.Modules.Common.API.RelationType;
using Autodesk.Map.IM.Utilities;

using JetBrains.Annotations;

/// <summary>
/// Pump object is an abstract symbolic representation of a device moving other fluids or slurry, driven by mechanical forces
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class Pump : NodeFeature
{
    #region Private Class Members

    /// <summary>
    /// Static logger shared by every Pump instance; in this class only IsValidFeature writes to it,
    /// and only at debug level.
    /// </summary>
    private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Pump));

    #endregion

    #region Public Constants
    /// <summary>
    /// Feature class name used by the FeatureItem mapping attribute, by every
    /// AttributeValidationRule below and by both type checks at the end. Those checks compare
    /// ordinally, so its case must match the stored class name exactly.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_PUMP";

    /// <summary>
    /// Attribute column names. Each constant is used by a property's getter and setter lookup and
    /// also by that property's FeatureAttribute and AttributeValidationRule metadata, so a column
    /// rename needs only the constant changed.
    /// </summary>
    public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
    public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    /// <summary>
    /// The FID_ columns hold keys of related records; the parent-relation properties near the end
    /// read them through the matching long? properties to fetch a Contact, Location, Manufacturer
    /// or EnvParameters item.
    /// </summary>
    public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
    public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
    public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
    public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
    public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
    public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
    public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
    public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
    /// <summary>
    /// The ID_ columns are exposed only as plain long? values; nothing in this class resolves them
    /// to other records.
    /// </summary>
    public const string ATTRIBUTE_ID_COOLING_METHOD = "ID_COOLING_METHOD";
    public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
    public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
    public const string ATTRIBUTE_ID_PUMP_TYPE = "ID_PUMP_TYPE";
    public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";
    /// <summary>
    /// LISA_GUID is surfaced as a string property, so this class applies no Guid format check when
    /// it is written.
    /// </summary>
    public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
    public const string ATTRIBUTE_MANOMETRIC_ELEVATION = "MANOMETRIC_ELEVATION";
    public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
    public const string ATTRIBUTE_MEASURED_OUTFLOW = "MEASURED_OUTFLOW";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    /// <summary>
    /// NAME_NUMBER_1 backs NameNumber1, a second text column handled independently of NAME_NUMBER.
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    /// <summary>
    /// NR_PUMPS is a numeric count column exposed as long?, unlike the double? columns for
    /// elevations, outflows and power.
    /// </summary>
    public const string ATTRIBUTE_NR_PUMPS = "NR_PUMPS";
    public const string ATTRIBUTE_POWER = "POWER";
    public const string ATTRIBUTE_PUMP_ELEVATION = "PUMP_ELEVATION";
    public const string ATTRIBUTE_RATED_OUTFLOW = "RATED_OUTFLOW";
    public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
    public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
    public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

    #endregion Public Constants

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Pump" /> class based on the specified <see cref="UtilityPoint" />.
    /// </summary>
    /// <param name="utilityPoint">The utility point.</param>
    public Pump([NotNull] UtilityPoint utilityPoint)
        : base(utilityPoint)
    {
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Gets or sets the sequenceid.
    /// </summary>
    /// <value>The sequenceid.</value>
    [Obsolete("Use SequenceID instead", true)]
    [CLSCompliant(false)]
    public long? Sequenceid
    {
        // The Obsolete attribute is raised as an error, so any code naming Sequenceid fails to
        // compile; the getter returns whatever SequenceID reads from the SEQUENCEID column.
        get
        {
            return this.SequenceID;
        }
        set
        {
            // Writing here behaves exactly like setting SequenceID, including writing null when
            // the value has none.
            this.SequenceID = value;
        }
    }

    /// <summary>
    /// Gets or sets the address of manufacturer.
    /// </summary>
    /// <value>The address of manufacturer.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDRESSOFMANUFACTURER)]
    public string AddressOfManufacturer
    {
        // The attribute is fetched by name on each read rather than cached, so the result always
        // reflects the feature's current attribute set.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);

            // A database null comes back as string.Empty, so readers get an empty string instead
            // of null even though the property carries CanBeNull.
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        // String setters share one rule: any non-empty text is stored unchanged, and both null and
        // empty are written as string.Empty.
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);

            // Null and empty input both reach the else branch, so null cannot be written to this
            // column through this property.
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
    /// Gets or sets the bottom elevation.
    /// </summary>
    /// <value>The bottom elevation.</value>
    [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
    public double? BottomElevation
    {
        // Nullable numeric reads hand back ValueNullableDouble directly; no empty-value
        // substitution is applied, unlike the string properties.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);

            // When the value has none the column is cleared by assigning null; otherwise the
            // unwrapped double is stored, so setting 12.5 stores 12.5 and setting null stores
            // null.
            if (value.HasValue)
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
    /// Gets or sets the date creation.
    /// </summary>
    /// <value>The date creation.</value>
    [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
    public DateTime? DateCreation
    {
        // The creation date is read as a nullable DateTime through ValueNullableDateTime, so an
        // unset column surfaces as null to callers.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

            return attribute.ValueNullableDateTime;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);

            // A DateTime with a value is stored as given; this setter performs no time-zone
            // conversion or truncation of its own.
            if (value.HasValue)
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
    /// Gets or sets the concessionaire FID.
    /// </summary>
    /// <value>The concessionaire FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
    public long? ConcessionaireFID
    {
        // Key of the concessionaire contact; ConcessionaireContact reads this property on every
        // access to find the WW_CONTACT row.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);

            // Changing or clearing this key changes what ConcessionaireContact returns on its next
            // read, because that lookup is never cached.
            if (value.HasValue)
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
    /// Gets or sets the env parameters FID.
    /// </summary>
    /// <value>The env parameters FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
    public long? EnvParametersFID
    {
        // Key of the environmental parameters record used by the EnvParameters property further
        // down.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);

            // Setting null here makes EnvParameters return null without any query on its next
            // read.
            if (value.HasValue)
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
    /// Gets or sets the installer FID.
    /// </summary>
    /// <value>The installer FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
    public long? InstallerFID
    {
        // Key of the installer contact, read by InstallerContact on every access.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);

            // A stored value is passed unchanged; the setter does not check that a WW_CONTACT row
            // with this FID exists.
            if (value.HasValue)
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
    /// Gets or sets the location FID.
    /// </summary>
    /// <value>The location FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
    public long? LocationFID
    {
        // Key of the related location record, read by the Location property on every access.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);

            // Clearing the key with null makes Location return null without a lookup; any non-null
            // value is written as given.
            if (value.HasValue)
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
    /// Gets or sets the maintenance FID.
    /// </summary>
    /// <value>The maintenance FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
    public long? MaintenanceFID
    {
        // Key of the maintenance contact, read by MaintenanceContact; it is a scalar key, distinct
        // from the Maintenances child collection that is queried by this pump's own FID.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);

            // Assigning null clears the maintenance contact link, so MaintenanceContact then
            // returns null.
            if (value.HasValue)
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
    /// Gets or sets the manufacturer FID.
    /// </summary>
    /// <value>The manufacturer FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_MANUFACTURER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
    public long? ManufacturerFID
    {
        // Key of the related manufacturer record, read by the Manufacturer property on every
        // access.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);

            // This key and the free-text AddressOfManufacturer and ManufacturerType columns are
            // written independently; none of the three setters touches the others.
            if (value.HasValue)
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
    /// Gets or sets the operator FID.
    /// </summary>
    /// <value>The operator FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
    public long? OperatorFID
    {
        // Key of the operator contact, read by OperatorContact on every access.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);

            // Null clears the operator link; any other value is stored as given, with no existence
            // check.
            if (value.HasValue)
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
    /// Gets or sets the owner FID.
    /// </summary>
    /// <value>The owner FID.</value>
    [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
    public long? OwnerFID
    {
        // Key of the owner contact, read by OwnerContact on every access.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);

            // As with the other FID setters, the long is written unchanged and null empties the
            // column.
            if (value.HasValue)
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
    /// Gets or sets the cooling method ID.
    /// </summary>
    /// <value>The cooling method ID.</value>
    [FeatureAttribute(ATTRIBUTE_ID_COOLING_METHOD)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_COOLING_METHOD)]
    public long? CoolingMethodID
    {
        // Cooling method identifier, read as long?; nothing in this class maps it to a
        // description.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_COOLING_METHOD);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_COOLING_METHOD);

            // Stores the identifier as given, or null when cleared.
            if (value.HasValue)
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
    /// Gets or sets the disposition state ID.
    /// </summary>
    /// <value>The disposition state ID.</value>
    [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
    public long? DispositionStateID
    {
        // Disposition state identifier, read as long? with null meaning the column is empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);

            // Value and null handling match the other long? setters in this class.
            if (value.HasValue)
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
    /// Gets or sets the hydraulic function ID.
    /// </summary>
    /// <value>The hydraulic function ID.</value>
    [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
    public long? HydraulicFunctionID
    {
        // Hydraulic function identifier, read as long?.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);

            // Writes the identifier, or null when the value has none.
            if (value.HasValue)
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
    /// Gets or sets the pump type ID.
    /// </summary>
    /// <value>The pump type ID.</value>
    [FeatureAttribute(ATTRIBUTE_ID_PUMP_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PUMP_TYPE)]
    public long? PumpTypeID
    {
        // Pump type identifier, read as long?; no mapping to a type record is done here.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_PUMP_TYPE);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_PUMP_TYPE);

            // Stores the identifier, or null when cleared.
            if (value.HasValue)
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
    /// Gets or sets the is handover.
    /// </summary>
    /// <value>The is handover.</value>
    [FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HANDOVER)]
    public bool? IsHandover
    {
        // Three-state flag read through ValueNullableBool: true, false, or null when the column is
        // empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);

            return attribute.ValueNullableBool;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);

            // Assigning null clears the flag rather than storing false, so callers must pass false
            // explicitly to record a negative.
            if (value.HasValue)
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
    /// Gets or sets the lisa GUID.
    /// </summary>
    /// <value>The lisa GUID.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
    public string LisaGuid
    {
        // Read on each access; a database null is reported as string.Empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);

            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);

            // Null and empty text both write string.Empty, so this setter can never store null.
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
    /// Gets or sets the manometric elevation.
    /// </summary>
    /// <value>The manometric elevation.</value>
    [FeatureAttribute(ATTRIBUTE_MANOMETRIC_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANOMETRIC_ELEVATION)]
    public double? ManometricElevation
    {
        // Manometric elevation read as double?, with null meaning the column is empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANOMETRIC_ELEVATION);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANOMETRIC_ELEVATION);

            // Stores the unwrapped double, or null when cleared.
            if (value.HasValue)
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
    /// Gets or sets the manufacturer type.
    /// </summary>
    /// <value>The manufacturer type.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANUFACTURER_TYPE)]
    public string ManufacturerType
    {
        // Manufacturer type text, looked up by name on each read, with a database null mapped to
        // string.Empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);

            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);

            // Empty and null both become string.Empty before being written.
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
    /// Gets or sets the measured outflow.
    /// </summary>
    /// <value>The measured outflow.</value>
    [FeatureAttribute(ATTRIBUTE_MEASURED_OUTFLOW)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MEASURED_OUTFLOW)]
    public double? MeasuredOutflow
    {
        // Measured outflow read as double?; it is a separate column from RatedOutflow and the two
        // are never compared here.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_OUTFLOW);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_OUTFLOW);

            // Stores the unwrapped value, or null when the value has none.
            if (value.HasValue)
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
    /// Gets or sets the name number.
    /// </summary>
    /// <value>The name number.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
        // Name or number text, with a database null returned as string.Empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

            // Only non-empty text is written as given; null or empty becomes string.Empty.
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
    /// Gets or sets the name number1.
    /// </summary>
    /// <value>The name number1.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
    public string NameNumber1
    {
        // Second name or number text column, read through the same empty-string mapping as
        // NameNumber.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);

            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);

            // Same write rule as NameNumber, but it targets the NAME_NUMBER_1 column.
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
    /// Gets or sets the narrative.
    /// </summary>
    /// <value>The narrative.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        // Free narrative text, with a database null returned as string.Empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

            // Null and empty both write string.Empty, so clearing the narrative never stores null.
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
    /// Gets or sets the nr pumps.
    /// </summary>
    /// <value>The nr pumps.</value>
    [FeatureAttribute(ATTRIBUTE_NR_PUMPS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_PUMPS)]
    public long? NrPumps
    {
        // Pump count read as long? rather than int, so callers must narrow it themselves if
        // needed.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NR_PUMPS);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NR_PUMPS);

            // No range check is made here: zero or a negative count is written to the attribute
            // unchanged.
            if (value.HasValue)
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
    /// Gets or sets the power.
    /// </summary>
    /// <value>The power.</value>
    [FeatureAttribute(ATTRIBUTE_POWER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POWER)]
    public double? Power
    {
        // Power read as double?, with null for an empty column.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POWER);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POWER);

            // Writes the unwrapped double, or null when cleared.
            if (value.HasValue)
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
    /// Gets or sets the pump elevation.
    /// </summary>
    /// <value>The pump elevation.</value>
    [FeatureAttribute(ATTRIBUTE_PUMP_ELEVATION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PUMP_ELEVATION)]
    public double? PumpElevation
    {
        // Pump elevation read as double?; it is independent of BottomElevation and
        // ManometricElevation, and no relation between them is enforced.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PUMP_ELEVATION);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_PUMP_ELEVATION);

            // Stores the unwrapped value, or null when the value has none.
            if (value.HasValue)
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
    /// Gets or sets the rated outflow.
    /// </summary>
    /// <value>The rated outflow.</value>
    [FeatureAttribute(ATTRIBUTE_RATED_OUTFLOW)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RATED_OUTFLOW)]
    public double? RatedOutflow
    {
        // Rated outflow read as double?.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RATED_OUTFLOW);

            return attribute.ValueNullableDouble;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RATED_OUTFLOW);

            // Writes the unwrapped value, or null when cleared.
            if (value.HasValue)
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
    /// Gets or sets the sequenceid.
    /// </summary>
    /// <value>The sequenceid.</value>
    [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
    public long? SequenceID
    {
        // Current sequence column accessor; the obsolete Sequenceid forwards both reads and writes
        // here.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);

            // Stores the unwrapped long, or null when cleared.
            if (value.HasValue)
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
    /// Gets or sets the ufis constructionnumber.
    /// </summary>
    /// <value>The ufis constructionnumber.</value>
    [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
    public long? UfisConstructionNumber
    {
        // Construction number read as a long? even though the column name suggests free text; the
        // getter returns ValueNullableLong unchanged.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);

            return attribute.ValueNullableLong;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);

            // Writes the unwrapped long, or null when the value has none.
            if (value.HasValue)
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
    /// Gets or sets the user flag.
    /// </summary>
    /// <value>The user flag.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
    public string UserFlag
    {
        // User flag is exposed as a string, not a bool, and a database null is returned as
        // string.Empty.
        get
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set
        {
            Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);

            // Null and empty both write string.Empty, matching the other string setters.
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
    /// Gets the related HydFreeOutfalls
    /// </summary>
    [NotNull]
    [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
    {
        // Lazy load: the collection is built on first access and the same instance is returned
        // afterwards until the backing field is cleared.
        get
        {
            if (this.collectionHydFreeOutfalls == null)
            {
                // In memory mode no query is issued; an empty collection bound to the connection
                // is created, and items added to it live only in this cached instance.
                if (this.IsMemoryMode)
                {
                    this.collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(this.Connection);
                }
                else
                {
                    // Loads WW_HYD_FREE_OUTFALL rows whose FID_FEATURE column equals this pump's
                    // FID.
                    this.collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(this.Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionHydFreeOutfalls;
        }
    }

    /// <summary>
    /// Gets the related HydPumps
    /// </summary>
    [NotNull]
    [ChildRelation("WW_HYD_PUMP", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydPump> HydPumps
    {
        get
        {
            // Same lazy pattern; the null check means a collection that loaded empty is kept and
            // not re-queried on later reads.
            if (this.collectionHydPumps == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionHydPumps = new FeatureItemCollection<HydPump>(this.Connection);
                }
                else
                {
                    // This relation filters on FID_PUMP rather than FID_FEATURE, so rows are
                    // matched by their pump key column.
                    this.collectionHydPumps = FeatureItem.Get<HydPump, FeatureItemCollection<HydPump>>(this.Connection, "WW_HYD_PUMP", "FID_PUMP", this.FID);
                }
            }
            return this.collectionHydPumps;
        }
    }

    /// <summary>
    /// Gets the related HydStorageSites
    /// </summary>
    [NotNull]
    [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<HydStorageSite> HydStorageSites
    {
        get
        {
            // Built once per instance, in the same way as the other child collections.
            if (this.collectionHydStorageSites == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(this.Connection);
                }
                else
                {
                    // Loads WW_HYD_STORAGE_SITE rows whose FID_FEATURE equals this pump's FID.
                    this.collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(this.Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionHydStorageSites;
        }
    }

    /// <summary>
    /// Gets the related ImportedFeatures
    /// </summary>
    [NotNull]
    [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ImportedFeature> ImportedFeatures
    {
        get
        {
            // Cached after the first read; memory mode yields an empty, connection-bound
            // collection.
            if (this.collectionImportedFeatures == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(this.Connection);
                }
                else
                {
                    // Loads WW_IMPORTED_FEATURE rows linked through FID_FEATURE.
                    this.collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(this.Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionImportedFeatures;
        }
    }

    /// <summary>
    /// Gets the related Maintenances
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Maintenance> Maintenances
    {
        get
        {
            // Lazy and cached like the other collections; unrelated to the MaintenanceFID scalar
            // key above.
            if (this.collectionMaintenances == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionMaintenances = new FeatureItemCollection<Maintenance>(this.Connection);
                }
                else
                {
                    // Loads WW_MAINTENANCE rows whose FID_FEATURE equals this pump's FID.
                    this.collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(this.Connection, "WW_MAINTENANCE", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionMaintenances;
        }
    }

    /// <summary>
    /// Gets the related Markers
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Marker> Markers
    {
        get
        {
            // Built once, either empty in memory mode or from the database.
            if (this.collectionMarkers == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionMarkers = new FeatureItemCollection<Marker>(this.Connection);
                }
                else
                {
                    // Loads WW_MARKER rows linked through FID_FEATURE.
                    this.collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(this.Connection, "WW_MARKER", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionMarkers;
        }
    }

    /// <summary>
    /// Gets the related concessionaire Contact (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_CONCESSIONAIRE)]
    public Contact ConcessionaireContact
    {
        // No backing field: every read re-reads ConcessionaireFID and issues a new FeatureItem.Get
        // call.
        get
        {
            // An empty key short-circuits to null without touching the connection.
            if (!this.ConcessionaireFID.HasValue)
            {
                return null;
            }

            // Reads from WW_CONTACT, the same table that InstallerContact, MaintenanceContact,
            // OperatorContact and OwnerContact use; only the key column differs.
            return FeatureItem.Get<Contact>(this.Connection, "WW_CONTACT", this.ConcessionaireFID.Value);
        }
    }

    /// <summary>
    /// Gets the related environmental parameters EnvParameters (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_ENV_PARAMETERS", "FID", ATTRIBUTE_FID_ENV_PARAMETERS)]
    public EnvParameters EnvParameters
    {
        get
        {
            // With no EnvParametersFID the result is null and no lookup is made.
            if (!this.EnvParametersFID.HasValue)
            {
                return null;
            }

            // The key is read a second time here through the property, so each access performs two
            // attribute lookups.
            return FeatureItem.Get<EnvParameters>(this.Connection, "WW_ENV_PARAMETERS", this.EnvParametersFID.Value);
        }
    }

    /// <summary>
    /// Gets the related installer Contact (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_INSTALLER)]
    public Contact InstallerContact
    {
        get
        {
            // Returns null when no installer key is set.
            if (!this.InstallerFID.HasValue)
            {
                return null;
            }

            return FeatureItem.Get<Contact>(this.Connection, "WW_CONTACT", this.InstallerFID.Value);
        }
    }

    /// <summary>
    /// Gets the related location Location (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_LOCATION", "FID", ATTRIBUTE_FID_LOCATION)]
    public Location Location
    {
        get
        {
            // Returns null when no location key is set; otherwise the WW_LOCATION row with that
            // FID is fetched fresh on every access.
            if (!this.LocationFID.HasValue)
            {
                return null;
            }

            return FeatureItem.Get<Location>(this.Connection, "WW_LOCATION", this.LocationFID.Value);
        }
    }

    /// <summary>
    /// Gets the related maintenance Contact (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_MAINTENANCE)]
    public Contact MaintenanceContact
    {
        get
        {
            // Returns null when no maintenance contact key is set.
            if (!this.MaintenanceFID.HasValue)
            {
                return null;
            }

            return FeatureItem.Get<Contact>(this.Connection, "WW_CONTACT", this.MaintenanceFID.Value);
        }
    }

    /// <summary>
    /// Gets the related manufacturer Manufacturer (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_MANUFACTURER", "FID", ATTRIBUTE_FID_MANUFACTURER)]
    public Manufacturer Manufacturer
    {
        get
        {
            // Returns null when no manufacturer key is set; otherwise the WW_MANUFACTURER row is
            // looked up on every read.
            if (!this.ManufacturerFID.HasValue)
            {
                return null;
            }

            return FeatureItem.Get<Manufacturer>(this.Connection, "WW_MANUFACTURER", this.ManufacturerFID.Value);
        }
    }

    /// <summary>
    /// Gets the related operator Contact (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OPERATOR)]
    public Contact OperatorContact
    {
        get
        {
            // Returns null when no operator key is set.
            if (!this.OperatorFID.HasValue)
            {
                return null;
            }

            return FeatureItem.Get<Contact>(this.Connection, "WW_CONTACT", this.OperatorFID.Value);
        }
    }

    /// <summary>
    /// Gets the related owner Contact (can return null)
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTACT", "FID", ATTRIBUTE_FID_OWNER)]
    public Contact OwnerContact
    {
        get
        {
            // Returns null when no owner key is set.
            if (!this.OwnerFID.HasValue)
            {
                return null;
            }

            return FeatureItem.Get<Contact>(this.Connection, "WW_CONTACT", this.OwnerFID.Value);
        }
    }

    /// <summary>
    /// Gets the related PumpComputations
    /// </summary>
    [NotNull]
    [ChildRelation("WW_PUMP_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<PumpComputation> PumpComputations
    {
        get
        {
            // Lazily built, then cached in collectionPumpComputations.
            if (this.collectionPumpComputations == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionPumpComputations = new FeatureItemCollection<PumpComputation>(this.Connection);
                }
                else
                {
                    // Like HydPumps, this relation filters on FID_PUMP rather than FID_FEATURE.
                    this.collectionPumpComputations = FeatureItem.Get<PumpComputation, FeatureItemCollection<PumpComputation>>(this.Connection, "WW_PUMP_COMPUTATION", "FID_PUMP", this.FID);
                }
            }
            return this.collectionPumpComputations;
        }
    }

    /// <summary>
    /// Gets the related SiteObservations
    /// </summary>
    [NotNull]
    [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<WWSiteObservation> SiteObservations
    {
        get
        {
            // Built once per instance, empty in memory mode.
            if (this.collectionSiteObservations == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(this.Connection);
                }
                else
                {
                    // Loads WW_SITE_OBSERVE rows linked through FID_FEATURE, typed as
                    // WWSiteObservation.
                    this.collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(this.Connection, "WW_SITE_OBSERVE", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionSiteObservations;
        }
    }

    /// <summary>
    /// Gets the related StorSiteComputations
    /// </summary>
    [NotNull]
    [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<StorSiteComputation> StorSiteComputations
    {
        get
        {
            // Same lazy, cached pattern as the other child collections.
            if (this.collectionStorSiteComputations == null)
            {
                if (this.IsMemoryMode)
                {
                    this.collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(this.Connection);
                }
                else
                {
                    // Loads WW_STOR_SITE_COMPUTATION rows whose FID_FEATURE equals this pump's
                    // FID.
                    this.collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(this.Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", this.FID);
                }
            }
            return this.collectionStorSiteComputations;
        }
    }

    #endregion

    #region Private Class Members

    /// <summary>
    /// Backing fields for the lazy child collections; null means not loaded yet, so once one is
    /// reset to null the next getter call rebuilds it.
    /// </summary>
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<HydPump> collectionHydPumps;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<Maintenance> collectionMaintenances;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<Marker> collectionMarkers;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<PumpComputation> collectionPumpComputations;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;
    [ClearFeatureCacheFieldAttribute]
    private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

    #endregion Private Class Members

    #region Protected Methods

    /// <summary>
    /// Determines whether the [is valid feature class] [the specified feature class].
    /// </summary>
    /// <param name="featureClass">The feature class.</param>
    /// <returns><c>true</c> if [is valid feature class] [the specified feature class]; otherwise, <c>false</c>.</returns>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // Ordinal, case-sensitive match, so a class named "ww_pump" is rejected.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }

    /// <summary>
    ///	Validates if the feature is of this type
    /// </summary>
    /// <param name="feature">Source feature to validate</param>
    /// <returns>True if source feature is the same type as this feature item</returns>
    public new static bool IsValidFeature(Feature feature)
    {
        // Static and declared with new, so it hides rather than overrides the base member: calls
        // made through the base type resolve to the base version.
        if (feature == null)
        {
            // A null argument is logged at debug level and reported as false rather than throwing.
            logger.Debug("argument is null");
            return false;
        }

        // Logs the feature's FID and feature class before checking them.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // Applies the same ordinal class-name rule as IsValidFeatureClass, reached through the
        // feature's FeatureClass.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
}
    #endregion Protected Methods
