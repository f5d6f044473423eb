using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Casing Polygon Feature Class
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class Casing : PolygonFeatureItem
    {
        #region Constant Members

        /// <summary>
        /// Feature Class Name
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_CASING";

        /// <summary>
        /// Cadastral Info attribute field name
        /// </summary>
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";

        /// <summary>
        /// Casing Length attribute field name
        /// </summary>
        public const string ATTRIBUTE_CASING_LENGTH = "CASING_LENGTH";

        /// <summary>
        /// Certificate attribute field name
        /// </summary>
        public const string ATTRIBUTE_CERTIFICATE = "CERTIFICATE";

        /// <summary>
        /// Crossed Object attribute field name
        /// </summary>
        public const string ATTRIBUTE_CROSSED_OBJECT = "CROSSED_OBJECT";

        /// <summary>
        /// Date Acquired attribute field name
        /// </summary>
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";

        /// <summary>
        /// Date Creation attribute field name
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// Date Startup attribute field name
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

        /// <summary>
        /// Diameter Inside attribute field name
        /// </summary>
        public const string ATTRIBUTE_DIAMETER_INSIDE = "DIAMETER_INSIDE";

        /// <summary>
        /// Diameter Nominal attribute field name
        /// </summary>
        public const string ATTRIBUTE_DIAMETER_NOMINAL = "DIAMETER_NOMINAL";

        /// <summary>
        /// Diameter Outside attribute field name
        /// </summary>
        public const string ATTRIBUTE_DIAMETER_OUTSIDE = "DIAMETER_OUTSIDE";

        /// <summary>
        /// Concessionaire FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        /// <summary>
        /// Installer FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        /// <summary>
        /// Maintenance FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        /// <summary>
        /// Manufacturer FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";

        /// <summary>
        /// Operator FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        /// <summary>
        /// Owner FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// Section FID attribute field name
        /// </summary>
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";

        /// <summary>
        /// Ground Elevation attribute field name
        /// </summary>
        public const string ATTRIBUTE_GROUND_ELEVATION = "GROUND_ELEVATION";

        /// <summary>
        /// House attribute field name
        /// </summary>
        public const string ATTRIBUTE_HOUSE = "HOUSE";

        /// <summary>
        /// House Supplement attribute field name
        /// </summary>
        public const string ATTRIBUTE_HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";

        /// <summary>
        /// Hydraulic Friction attribute field name
        /// </summary>
        public const string ATTRIBUTE_HYDRAULIC_FRICTION = "HYDRAULIC_FRICTION";

        /// <summary>
        /// Accuracy ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";

        /// <summary>
        /// Coating, Inside ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_COATING_INSIDE = "ID_COATING_INSIDE";

        /// <summary>
        /// Coating, Outside ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";

        /// <summary>
        /// Condition ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_CONDITION = "ID_CONDITION";

        /// <summary>
        /// Disposition State ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        /// <summary>
        /// Foundation Type ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_FOUNDATION_TYPE = "ID_FOUNDATION_TYPE";

        /// <summary>
        /// Laying Type ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_LAYING_TYPE = "ID_LAYING_TYPE";

        /// <summary>
        /// Location ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_LOCATION = "ID_LOCATION";

        /// <summary>
        /// Material ID attribute field name
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        /// <summary>
        /// Location attribute field name
        /// </summary>
        public const string ATTRIBUTE_LOCATION = "LOCATION";

        /// <summary>
        /// Model Number attribute field name
        /// </summary>
        public const string ATTRIBUTE_MODEL_NUMBER = "MODEL_NUMBER";

        /// <summary>
        /// Name+Number attribute field name
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Narrative attribute field name
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Pressure, Maximum attribute field name
        /// </summary>
        public const string ATTRIBUTE_PRESSURE_MAX = "PRESSURE_MAX";

        /// <summary>
        /// Serial Number attribute field name
        /// </summary>
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";

        /// <summary>
        /// Thickness attribute field name
        /// </summary>
        public const string ATTRIBUTE_THICKNESS = "THICKNESS";

        /// <summary>
        /// User Flag attribute field name
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Value attribute field name
        /// </summary>
        public const string ATTRIBUTE_VALUE = "VALUE";
        #endregion

        #region Members

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Casing));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Casing"/> class.
        /// </summary>
        /// <param name="feature">The Underlying feature</param>
        public Casing(Data.Feature feature) : base(feature)
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the value of the CadastralInfo attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "CADASTRAL_INFO")]
        [FeatureAttribute("CADASTRAL_INFO")]
        public string CadastralInfo
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // A database null is returned as an empty string, so callers never receive null
                // from this property.
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // Null and empty input both end up stored as an empty string, never as a database
                // null. Because the getter also maps a database null to an empty string, a caller
                // cannot tell the two apart.
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the CasingLength attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "CASING_LENGTH")]
        [FeatureAttribute("CASING_LENGTH")]
        public double? CasingLength
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CASING_LENGTH);
                // An empty field comes back as null, not 0, so a length of 0 stays distinct from
                // an unknown length.
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CASING_LENGTH);
                // Clearing the value with null writes a database null. Zero is stored as a real
                // value, not treated as empty.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Certificate attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "CERTIFICATE")]
        [FeatureAttribute("CERTIFICATE")]
        public string Certificate
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CERTIFICATE);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CERTIFICATE);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the CrossedObject attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "CROSSED_OBJECT")]
        [FeatureAttribute("CROSSED_OBJECT")]
        public string CrossedObject
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CROSSED_OBJECT);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_CROSSED_OBJECT);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DateAcquired attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "DATE_ACQUIRED")]
        [FeatureAttribute("DATE_ACQUIRED")]
        public DateTime? DateAcquired
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
                // An empty date field comes back as null rather than a default DateTime.
                return attrib.ValueNullableDateTime ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
                // Assigning null clears the stored date to a database null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DateCreation attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "DATE_CREATION")]
        [FeatureAttribute("DATE_CREATION")]
        public DateTime? DateCreation
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attrib.ValueNullableDateTime ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DateStartup attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "DATE_STARTUP")]
        [FeatureAttribute("DATE_STARTUP")]
        public DateTime? DateStartup
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                return attrib.ValueNullableDateTime ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DiameterInside attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "DIAMETER_INSIDE")]
        [FeatureAttribute("DIAMETER_INSIDE")]
        public double? DiameterInside
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DIAMETER_INSIDE);
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DIAMETER_INSIDE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DiameterNominal attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "DIAMETER_NOMINAL")]
        [FeatureAttribute("DIAMETER_NOMINAL")]
        public string DiameterNominal
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DIAMETER_NOMINAL);
                // The nominal diameter is kept as text, unlike the inside and outside diameters,
                // which are numbers. An empty field reads as an empty string.
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DIAMETER_NOMINAL);
                // As with the other text fields, null and empty input are both written as an empty
                // string.
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DiameterOutside attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "DIAMETER_OUTSIDE")]
        [FeatureAttribute("DIAMETER_OUTSIDE")]
        public double? DiameterOutside
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DIAMETER_OUTSIDE);
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_DIAMETER_OUTSIDE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ConcessionaireFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_CONCESSIONAIRE")]
        [FeatureAttribute("FID_CONCESSIONAIRE")]
        public long? ConcessionaireFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // An empty link reads as null. The related-contact properties depend on this to
                // skip their lookup.
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // Assigning null clears the link, and ConcessionaireContact then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the InstallerFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_INSTALLER")]
        [FeatureAttribute("FID_INSTALLER")]
        public long? InstallerFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                // Assigning null clears the link, and InstallerContact then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the MaintenanceFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_MAINTENANCE")]
        [FeatureAttribute("FID_MAINTENANCE")]
        public long? MaintenanceFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                // Assigning null clears the link, and MaintenanceContact then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ManufacturerFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_MANUFACTURER")]
        [FeatureAttribute("FID_MANUFACTURER")]
        public long? ManufacturerFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                // Assigning null clears the link, and Manufacturer then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the OperatorFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_OPERATOR")]
        [FeatureAttribute("FID_OPERATOR")]
        public long? OperatorFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                // Assigning null clears the link, and OperatorContact then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the OwnerFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_OWNER")]
        [FeatureAttribute("FID_OWNER")]
        public long? OwnerFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                // Assigning null clears the link, and OwnerContact then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the SectionFID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "FID_SECTION")]
        [FeatureAttribute("FID_SECTION")]
        public long? SectionFID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                // Assigning null clears the link, and Section then returns null.
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the GroundElevation attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "GROUND_ELEVATION")]
        [FeatureAttribute("GROUND_ELEVATION")]
        public double? GroundElevation
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_GROUND_ELEVATION);
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_GROUND_ELEVATION);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the House attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "HOUSE")]
        [FeatureAttribute("HOUSE")]
        public string House
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_HOUSE);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_HOUSE);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the HouseSupplement attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "HOUSE_SUPPLEMENT")]
        [FeatureAttribute("HOUSE_SUPPLEMENT")]
        public string HouseSupplement
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the HydraulicFriction attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "HYDRAULIC_FRICTION")]
        [FeatureAttribute("HYDRAULIC_FRICTION")]
        public double? HydraulicFriction
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_HYDRAULIC_FRICTION);
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_HYDRAULIC_FRICTION);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the AccuracyID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_ACCURACY")]
        [FeatureAttribute("ID_ACCURACY")]
        public long? AccuracyID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the CoatingInsideID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_COATING_INSIDE")]
        [FeatureAttribute("ID_COATING_INSIDE")]
        public long? CoatingInsideID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_COATING_INSIDE);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_COATING_INSIDE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the CoatingOutsideID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_COATING_OUTSIDE")]
        [FeatureAttribute("ID_COATING_OUTSIDE")]
        public long? CoatingOutsideID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_COATING_OUTSIDE);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_COATING_OUTSIDE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ConditionID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_CONDITION")]
        [FeatureAttribute("ID_CONDITION")]
        public long? ConditionID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the DispositionStateID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_DISPOSITION_STATE")]
        [FeatureAttribute("ID_DISPOSITION_STATE")]
        public long? DispositionStateID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the FoundationTypeID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_FOUNDATION_TYPE")]
        [FeatureAttribute("ID_FOUNDATION_TYPE")]
        public long? FoundationTypeID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION_TYPE);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION_TYPE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the LayingTypeID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_LAYING_TYPE")]
        [FeatureAttribute("ID_LAYING_TYPE")]
        public long? LayingTypeID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the LocationID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_LOCATION")]
        [FeatureAttribute("ID_LOCATION")]
        public long? LocationID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_LOCATION);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_LOCATION);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the MaterialID attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "ID_MATERIAL")]
        [FeatureAttribute("ID_MATERIAL")]
        public long? MaterialID
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attrib.ValueNullableLong ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the LocationString attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "LOCATION")]
        [FeatureAttribute("LOCATION")]
        public string LocationString
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                // This property maps to the LOCATION text field. It is separate from LocationID,
                // which holds the ID_LOCATION number.
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ModelNumber attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "MODEL_NUMBER")]
        [FeatureAttribute("MODEL_NUMBER")]
        public string ModelNumber
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_MODEL_NUMBER);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_MODEL_NUMBER);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the NameNumber attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "NAME_NUMBER")]
        [FeatureAttribute("NAME_NUMBER")]
        public string NameNumber
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Narrative attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "NARRATIVE")]
        [FeatureAttribute("NARRATIVE")]
        public string Narrative
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the PressureMax attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "PRESSURE_MAX")]
        [FeatureAttribute("PRESSURE_MAX")]
        public double? PressureMax
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_PRESSURE_MAX);
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_PRESSURE_MAX);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the SerialNumber attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "SERIAL_NUMBER")]
        [FeatureAttribute("SERIAL_NUMBER")]
        public string SerialNumber
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Thickness attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "THICKNESS")]
        [FeatureAttribute("THICKNESS")]
        public double? Thickness
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_THICKNESS);
                return attrib.ValueNullableDouble ;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_THICKNESS);
                if (value.HasValue)
                {
                    attrib.Value = value.Value;
                }
                else
                {
                    attrib.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the UserFlag attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "USER_FLAG")]
        [FeatureAttribute("USER_FLAG")]
        public string UserFlag
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the Value attribute field.
        /// </summary>
        [AttributeValidationRule("WW_CASING", "VALUE")]
        [FeatureAttribute("VALUE")]
        public string Value
        {
            get
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                return attrib.IsDBNull ? string.Empty : attrib.ValueString;
            }
            set
            {
                Data.Attribute attrib = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                // Null and empty input are both stored as an empty string, so this field is never
                // written as a database null.
                if (!string.IsNullOrEmpty(value))
                {
                    attrib.Value = value;
                }
                else
                {
                    attrib.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Contacts feature, using the ConcessionaireFID field.
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // There is no lookup without a stored FID, so a casing with no concessionaire
                // returns null and never queries. The contact is fetched again on every read and
                // is not cached here.
                return this.ConcessionaireFID.HasValue ? Contact.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.ConcessionaireFID.Value) : null;
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Contacts feature, using the InstallerFID field.
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                // Returns null when InstallerFID is empty. Otherwise the contact is looked up
                // again on each read.
                return this.InstallerFID.HasValue ? Contact.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.InstallerFID.Value) : null;
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Contacts feature, using the MaintenanceFID field.
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                // Returns null when MaintenanceFID is empty. This is a contact lookup, separate
                // from the Maintenances child collection.
                return this.MaintenanceFID.HasValue ? Contact.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.MaintenanceFID.Value) : null;
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Manufacturers feature, using the ManufacturerFID field.
        /// </summary>
        [ParentRelation("WW_MANUFACTURER", "FID", "FID_MANUFACTURER")]
        public Manufacturer Manufacturer
        {
            get
            {
                // Returns null when ManufacturerFID is empty. Otherwise the manufacturer is looked
                // up again on each read.
                return this.ManufacturerFID.HasValue ? Manufacturer.Get<Manufacturer>(Connection, Manufacturer.FEATURE_CLASS_NAME, this.ManufacturerFID.Value) : null;
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Contacts feature, using the OperatorFID field.
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                // Returns null when OperatorFID is empty. Otherwise the contact is looked up again
                // on each read.
                return this.OperatorFID.HasValue ? Contact.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.OperatorFID.Value) : null;
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Contacts feature, using the OwnerFID field.
        /// </summary>
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                // Returns null when OwnerFID is empty. Otherwise the contact is looked up again on
                // each read.
                return this.OwnerFID.HasValue ? Contact.Get<Contact>(Connection, Contact.FEATURE_CLASS_NAME, this.OwnerFID.Value) : null;
            }
        }

        /// <summary>
        /// Gets the related WasteWater.Sections feature, using the SectionFID field.
        /// </summary>
        [ParentRelation("WW_SECTION", "FID", "FID_SECTION")]
        public Section Section
        {
            get
            {
                // A section is a line feature. It is fetched through the soft-split line item type
                // rather than the plain feature item type. The result is null when SectionFID is
                // empty.
                return this.SectionFID.HasValue ? SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, Section.FEATURE_CLASS_NAME, this.SectionFID.Value) : null;
            }
        }
        #endregion

        #region ChildRelations
        /// <summary>
        /// Feature storage for Maintenance
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        /// Gets a collection of the related WasteWater.Maintenances features, using the FID_FEATURE field.
        /// </summary>
        [ChildRelation("WW_MAINTENANCE", "FID_FEATURE", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // The collection is created on first access only. Each later access returns the
                // same instance, so changes made to it stay visible through this property.
                if (collectionMaintenances == null)
                {
                    // In memory mode there is nothing in the database to query, so the casing
                    // starts with an empty collection bound to the same connection. Maintenances
                    // added later go into that collection.
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        // Outside memory mode, this loads the maintenance records whose
                        // FID_FEATURE equals this casing's FID. The result is cached in
                        // collectionMaintenances, so later reads do not query again until the
                        // feature cache is cleared.
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, Maintenance.FEATURE_CLASS_NAME, "FID_FEATURE", FID);
                    }
                }
                return collectionMaintenances;
            }
        }

        #endregion

        #region FeatureClass validation

        /// <summary>
        /// Returns true if the provided feature's feature class is a valid feature class for the item.
        /// </summary>
        /// <param name="featureClass">Feature Class to check</param>
        /// <returns>True if the provided feature's feature class is a valid feature class for the item</returns>
        protected override bool IsValidFeatureClass(Data.FeatureClass featureClass)
        {
            // The comparison is ordinal, so it is case-sensitive: a class named "ww_casing" would
            // not match "WW_CASING".
            return string.Equals(Casing.FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns true if the provided feature matches the Wastewater casing feature class
        /// </summary>
        /// <param name="feature">Feature to check</param>
        /// <returns>True if the provided feature's matches the Wastewater casing feature class</returns>
        public static bool IsValidFeature(Data.Feature feature)
        {
            // A null feature is reported as not a casing instead of throwing, so callers can pass
            // unchecked input.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Like IsValidFeatureClass, this is an exact, case-sensitive match on the class name.
            return string.Equals(Casing.FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion
    }
}
