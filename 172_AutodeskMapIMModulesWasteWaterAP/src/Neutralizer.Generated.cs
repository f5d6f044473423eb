using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Modules.Common.API;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The class name in this attribute must stay identical to FEATURE_CLASS_NAME. The validation
    /// methods compare against the constant, not against this attribute.
    /// </summary>
    [FeatureItem("WW_NEUTRALIZER")]
    public class Neutralizer : NodeFeature
    {
#region Public Constants

        /// <summary>
        /// Matching is ordinal, so this value must keep its exact casing.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_NEUTRALIZER";

        #region Attributes

        /// <summary>
        /// The attribute name for the "Bottom Elevation" property.
        /// </summary>
        public const string ATTRIBUTE_BOTTOM_ELEVATION = "BOTTOM_ELEVATION";

        /// <summary>
        /// The attribute name for the "Capacity" property.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY = "CAPACITY";

        /// <summary>
        /// The attribute name for the "Date Creation" property.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// The attribute name for the "Depth" property.
        /// </summary>
        public const string ATTRIBUTE_DEPTH = "DEPTH";

        /// <summary>
        /// The attribute name for the "Height" property.
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        /// <summary>
        /// The attribute name for the "Width" property.
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        /// <summary>
        /// The attribute name for the "Responsible" property: Select the contact person for information concerning the operation policy as established by the owner.
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        /// <summary>
        /// The attribute name for the "Env. Parameters" property.
        /// </summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

        /// <summary>
        /// The attribute name for the "Installer" property: Select the contact person for information related to the installation and maintenance of the facility.
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        /// <summary>
        /// The attribute name for the "Location" property.
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        /// <summary>
        /// The attribute name for the "Maintenance" property: Select the contact person for information related to the maintenance of the facility.
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        /// <summary>
        /// The attribute name for the "Operator" property: Select the contact person for information as the operator of the facility.
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        /// <summary>
        /// The attribute name for the "Owner" property: Select the contact person for information concerning the ownership of the facility.
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// The attribute name for the "Site" property.
        /// </summary>
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";

        /// <summary>
        /// The attribute name for the "Disposition State" property.
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        /// <summary>
        /// The attribute name for the "Installation Type" property: Facility installation methodology (e.g. repair).
        /// </summary>
        public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";

        /// <summary>
        /// The attribute name for the "Material" property.
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        /// <summary>
        /// The attribute name for the "Neutralization Agent" property: Indicates the Neutralization agent used in the neutralization system.
        /// </summary>
        public const string ATTRIBUTE_ID_NEUTRALIZATION_AGENT = "ID_NEUTRALIZATION_AGENT";

        /// <summary>
        /// The attribute name for the "Type Neutralizer" property.
        /// </summary>
        public const string ATTRIBUTE_ID_TYPE_NEUTRALIZER = "ID_TYPE_NEUTRALIZER";

        /// <summary>
        /// The attribute name for the "Input Elevation" property.
        /// </summary>
        public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";

        /// <summary>
        /// The attribute name for the "Name Number" property: Internal name and/or number so that the client may identify the feature.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// The attribute name for the "Other ID" property: A possible alternative name and/or number that can define an external ID or code.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

        /// <summary>
        /// The attribute name for the "Description" property.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// The attribute name for the "Neutralizer Agent" property: Reactant (e.g. limestone) or other agent used in the System.
        /// </summary>
        public const string ATTRIBUTE_NEUTRALIZER_AGENT = "NEUTRALIZER_AGENT";

        /// <summary>
        /// The attribute name for the "Pipes Quantity" property.
        /// </summary>
        public const string ATTRIBUTE_NR_PIPES = "NR_PIPES";

        /// <summary>
        /// The attribute name for the "Outflow" property.
        /// </summary>
        public const string ATTRIBUTE_OUTFLOW = "OUTFLOW";

        /// <summary>
        /// The attribute name for the "Output Elevation" property.
        /// </summary>
        public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";

        /// <summary>
        /// The attribute name for the "PH Value" property.
        /// </summary>
        public const string ATTRIBUTE_PHVALUE = "PHVALUE";

        /// <summary>
        /// The attribute name for the "Reactant Quantity" property.
        /// </summary>
        public const string ATTRIBUTE_REACTANT_QUANTITY = "REACTANT_QUANTITY";

        /// <summary>
        /// The attribute name for the "User Attribute" property: An optional additional user attribute for an item.
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        #endregion // Attributes
#endregion // Public Constants
#region Private Fields

        /// <summary>
        ///  Cached collection of items of type <see cref="Cover" /> the feature is related to, when the relation <see cref="Covers1" /> was accessed once.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers1;

        /// <summary>
        ///  Cached collection of items of type <see cref="Cover" /> the feature is related to, when the relation <see cref="Covers2" /> was accessed once.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Cover> collectionCovers2;

        /// <summary>
        ///  Cached collection of items of type <see cref="ImportedFeature" /> the feature is related to, when the relation <see cref="ImportedFeatures" /> was accessed once.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        ///  Cached collection of items of type <see cref="Maintenance" /> the feature is related to, when the relation <see cref="Maintenances" /> was accessed once.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        /// <summary>
        ///  Cached collection of items of type <see cref="Marker" /> the feature is related to, when the relation <see cref="Markers" /> was accessed once.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        ///  Cached collection of items of type <see cref="SubDrainArea" /> the feature is related to, when the relation <see cref="SubDrainAreas" /> was accessed once.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

#endregion // Private Fields
#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Neutralizer"/> class.
        /// </summary>
        /// <param name="utilityPoint"> The utility point.</param>
        public Neutralizer([NotNull] UtilityPoint utilityPoint) : base(utilityPoint)
        {
        }

#endregion // Constructors
#region Public Properties

        #region Attributes
        /// <summary>
        /// Gets or sets the value of the <see cref="BottomElevation" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BOTTOM_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BOTTOM_ELEVATION)]
        public Double? BottomElevation
        {
            get
            {
                // This getter reads through to the feature's attribute each time and keeps no
                // local copy.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_BOTTOM_ELEVATION);
                // A value is written as a double, while null writes a database null, clearing the
                // column. The same pattern applies to every nullable numeric and date property
                // below.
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
        /// Gets or sets the value of the <see cref="Capacity" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CAPACITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY)]
        public Double? Capacity
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CAPACITY);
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
        /// Gets or sets the value of the <see cref="DateCreation" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Null clears the creation date in the database. Any other value is stored as
                // given.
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
        /// Gets or sets the value of the <see cref="Depth" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
        public Double? Depth
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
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
        /// Gets or sets the value of the <see cref="Dimension1" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public Double? Dimension1
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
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
        /// Gets or sets the value of the <see cref="Dimension2" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public Double? Dimension2
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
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
        /// Gets or sets the value of the <see cref="ConcessionaireFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public Int64? ConcessionaireFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // The FID is returned as a long and may be null when no contact is linked. The
                // related Contact is resolved separately by ConcessionaireContact.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                // Setting null unlinks the concessionaire. ConcessionaireContact then returns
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
        /// Gets or sets the value of the <see cref="EnvParametersFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public Int64? EnvParametersFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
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
        /// Gets or sets the value of the <see cref="InstallerFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public Int64? InstallerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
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
        /// Gets or sets the value of the <see cref="LocationFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public Int64? LocationFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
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
        /// Gets or sets the value of the <see cref="MaintenanceFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public Int64? MaintenanceFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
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
        /// Gets or sets the value of the <see cref="OperatorFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public Int64? OperatorFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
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
        /// Gets or sets the value of the <see cref="OwnerFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public Int64? OwnerFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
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
        /// Gets or sets the value of the <see cref="SiteFID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
        public Int64? SiteFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                // Changing SiteFID immediately changes the result of Site, because Site is not
                // cached.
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
        /// Gets or sets the value of the <see cref="DispositionStateID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public Int64? DispositionStateID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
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
        /// Gets or sets the value of the <see cref="InstallationTypeID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
        public Int64? InstallationTypeID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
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
        /// Gets or sets the value of the <see cref="MaterialID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public Int64? MaterialID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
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
        /// Gets or sets the value of the <see cref="NeutralizationAgentID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_NEUTRALIZATION_AGENT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_NEUTRALIZATION_AGENT)]
        public Int64? NeutralizationAgentID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_NEUTRALIZATION_AGENT);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_NEUTRALIZATION_AGENT);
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
        /// Gets or sets the value of the <see cref="TypeNeutralizerID" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_TYPE_NEUTRALIZER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TYPE_NEUTRALIZER)]
        public Int64? TypeNeutralizerID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE_NEUTRALIZER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE_NEUTRALIZER);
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
        /// Gets or sets the value of the <see cref="InputElevation" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION)]
        public Double? InputElevation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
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
        /// Gets or sets the value of the <see cref="NameNumber" /> property.
        /// Internal name and/or number so that the client may identify the feature.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                // A database null is read back as an empty string, so null and "" are
                // indistinguishable to callers.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" are stored as an empty string, never as a database null.
                // Clearing this field therefore does not restore DB null.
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
        /// Gets or sets the value of the <see cref="NameNumber1" /> property.
        /// A possible alternative name and/or number that can define an external ID or code.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        public string NameNumber1
        {
            get
            {
                // DB null becomes an empty string here, the same as in NameNumber.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // Null or empty input is written as "", not as a database null.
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
        /// Gets or sets the value of the <see cref="Narrative" /> property.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // An unset description reads as an empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Clearing the description stores "" rather than null.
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
        /// Gets or sets the value of the <see cref="NeutralizerAgent" /> property.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NEUTRALIZER_AGENT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NEUTRALIZER_AGENT)]
        public string NeutralizerAgent
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NEUTRALIZER_AGENT);
                // A DB null agent text reads as an empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NEUTRALIZER_AGENT);
                // A null or empty agent is saved as "".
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
        /// Gets or sets the value of the <see cref="NrPipes" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NR_PIPES)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NR_PIPES)]
        public Int64? NrPipes
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NR_PIPES);
                // The pipe count is held as a nullable long, and null means the value is unset,
                // not zero.
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NR_PIPES);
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
        /// Gets or sets the value of the <see cref="Outflow" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTFLOW)]
        public Double? Outflow
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTFLOW);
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
        /// Gets or sets the value of the <see cref="OutpoutElevation" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPOUT_ELEVATION)]
        public Double? OutpoutElevation
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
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
        /// Gets or sets the value of the <see cref="Phvalue" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_PHVALUE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PHVALUE)]
        public Double? Phvalue
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_PHVALUE);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_PHVALUE);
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
        /// Gets or sets the value of the <see cref="ReactantQuantity" /> property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_REACTANT_QUANTITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REACTANT_QUANTITY)]
        public Double? ReactantQuantity
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_REACTANT_QUANTITY);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_REACTANT_QUANTITY);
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
        /// Gets or sets the value of the <see cref="UserFlag" /> property.
        /// An optional additional user attribute for an item.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // An unset user attribute reads back as an empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null or empty input is stored as "", so the column never receives a database
                // null from this setter.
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
        #endregion // Attributes
        #region Child Relations

        /// <summary>
        /// Gets the value of the <see cref="Covers1" /> property.
        /// This is the backlink to <see cref="Cover" /> property <see cref="Cover.Neutralizer1" />
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers1
        {
            get
            {
                // The collection is built on first access and then reused. Later reads return the
                // same instance, even if the database changes after that first read.
                if (collectionCovers1 == null)
                {
                    // In memory mode no query runs, so the first access yields an empty collection
                    // that is bound to the connection.
                    if (IsMemoryMode)
                    {
                        collectionCovers1 = new FeatureItemCollection<Cover>(Connection);
                    }
                    else
                    {
                        // Covers1 and Covers2 both read WW_COVER. Covers1 selects rows whose
                        // FID_FEATURE_1 equals this FID, and Covers2 uses FID_FEATURE_2. A cover
                        // linked through both columns appears in both collections.
                        collectionCovers1 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_1", FID);
                    }
                }

                return collectionCovers1;
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="Covers2" /> property.
        /// This is the backlink to <see cref="Cover" /> property <see cref="Cover.Neutralizer2" />
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COVER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Cover> Covers2
        {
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
                        // This uses the second link column of WW_COVER. Swapping it with
                        // FID_FEATURE_1 would exchange the contents of Covers1 and Covers2.
                        collectionCovers2 = FeatureItem.Get<Cover, FeatureItemCollection<Cover>>(Connection, "WW_COVER", "FID_FEATURE_2", FID);
                    }
                }

                return collectionCovers2;
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="ImportedFeatures" /> property.
        /// This is the backlink to <see cref="ImportedFeature" /> property <see cref="ImportedFeature.Neutralizer" />
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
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
                        // Imported features are matched by their FID_FEATURE column against this
                        // feature's FID.
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }

                return collectionImportedFeatures;
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="Maintenances" /> property.
        /// This is the backlink to <see cref="Maintenance" /> property <see cref="Maintenance.Neutraliz" />
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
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
                        // Maintenance records link back through FID_FEATURE, the same column name
                        // the imported features use.
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                    }
                }

                return collectionMaintenances;
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="Markers" /> property.
        /// This is the backlink to <see cref="Marker" /> property <see cref="Marker.Neutralizer" />
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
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
                        // Markers are found through their FID_FEATURE column, loaded once and then
                        // cached.
                        collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }

                return collectionMarkers;
            }
        }

        #endregion // Child Relations
        #region Parent Relations

        /// <summary>
        /// Gets the value of the <see cref="ConcessionaireContact" /> property.
        /// This is the forward link to the parent <see cref="Contact" /> through property <see cref="ConcessionaireFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // An unset contact FID yields null without a lookup. Parent links are not cached,
                // so every read issues a fresh Get.
                if (!ConcessionaireFID.HasValue)
                {
                    return null;
                }

                // The concessionaire, installer, maintenance, operator and owner links all resolve
                // against WW_CONTACT. Only the FID column they read differs.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="EnvParameters" /> property.
        /// This is the forward link to the parent <see cref="EnvParameters" /> through property <see cref="EnvParametersFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            get
            {
                if (!EnvParametersFID.HasValue)
                {
                    return null;
                }

                // The result is fetched anew on each access. Hold the returned object if it is
                // needed repeatedly.
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="InstallerContact" /> property.
        /// This is the forward link to the parent <see cref="Contact" /> through property <see cref="InstallerFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                if (!InstallerFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="Location" /> property.
        /// This is the forward link to the parent <see cref="Location" /> through property <see cref="LocationFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                if (!LocationFID.HasValue)
                {
                    return null;
                }

                // Location resolves through LocationFID. Changing that property changes what the
                // next read returns.
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="MaintenanceContact" /> property.
        /// This is the forward link to the parent <see cref="Contact" /> through property <see cref="MaintenanceFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                if (!MaintenanceFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="OperatorContact" /> property.
        /// This is the forward link to the parent <see cref="Contact" /> through property <see cref="OperatorFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                if (!OperatorFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="OwnerContact" /> property.
        /// This is the forward link to the parent <see cref="Contact" /> through property <see cref="OwnerFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                if (!OwnerFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }
        /// <summary>
        /// Gets the value of the <see cref="Site" /> property.
        /// This is the forward link to the parent <see cref="WWSite" /> through property <see cref="SiteFID" />
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_SITE")]
        public override WWSite Site
        {
            get
            {
                // This overrides the base Site. With no SiteFID the result is null rather than the
                // base class's value.
                if (!SiteFID.HasValue)
                {
                    return null;
                }

                // The site is looked up in WW_SITE by SiteFID on every read, with no cached copy.
                return FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
            }
        }

        #endregion // Parent Relations
        #region Nested Tables

        /// <summary>
        /// Gets the value of the <see cref="SubDrainAreas" /> property.
        /// This is the backlink to <see cref="SubDrainArea" /> property <see cref="SubDrainArea.EndPointAttr" />
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    // As with the child relations, memory mode starts from an empty collection
                    // instead of querying.
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        // Sub drain areas link through FID_END_POINT_ATTR, not FID_FEATURE. Only
                        // rows naming this neutralizer as their end point are returned.
                        collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_END_POINT_ATTR", FID);
                    }
                }

                return collectionSubDrainAreas;
            }
        }
        #endregion // Nested Tables
#endregion
#region Protected Methods

        /// <summary>
        /// Class membership is decided by the feature class name alone, compared ordinally and so
        /// case-sensitively. A class named "ww_neutralizer" is rejected, and no other metadata is
        /// consulted.
        /// </summary>
        protected override bool IsValidFeatureClass(Autodesk.Map.IM.Data.FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

#endregion // Protected Methods
#region Public Methods

        /// <summary>
        /// This is the static counterpart of IsValidFeatureClass for callers that hold a raw
        /// Feature but no Neutralizer yet. It applies the same ordinal, case-sensitive name test.
        /// </summary>
        public static bool IsValidFeature(Autodesk.Map.IM.Data.Feature feature)
        {
            // A null feature is reported as invalid rather than throwing, so callers can pass
            // lookup results straight in.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // The FID and class are logged before the comparison, so the debug log shows every
            // feature that was checked, whether or not it matched.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion // Public Methods
        #region Private Fields
        /// <summary>
        /// The logger is static and shared by all instances. IsValidFeature is static, so it cannot
        /// use per-instance state.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Neutralizer));
#endregion // Private Fields
    }
}
