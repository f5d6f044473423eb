using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Common.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Point = Autodesk.Map.IM.Graphic.Point;
using Autodesk.Map.IM.Modules.Common;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Wrapper class for the feature class EL_DUCT.
    /// </summary>
    [FeatureItem("EL_DUCT")]
    public class Duct : LineStringFeatureItem, IDuct
    {
        #region Members

        private Template template;
        private DuctTemplateHelper templateHelper;
        private static readonly ILog Log = LogManager.GetLogger(typeof(Duct));
        private CommonFeatureRules featureRules;
        private IFeatureItemFetcher featureItemFetcher;
        private LineString virtualGeometry;

        #endregion

        #region Constants

        public const string FEATURE_CLASS_NAME = "EL_DUCT";
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
        public const string ATTRIBUTE_CHARACTERISTIC = "CHARACTERISTIC";
        public const string ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
        public const string ATTRIBUTE_FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
        public const string ATTRIBUTE_FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
        public const string ATTRIBUTE_FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        public const string ATTRIBUTE_FID_CONTACT_RENTER = "FID_CONTACT_RENTER";
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DATE_INSTALLATION = "DATE_INSTALLATION";
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        public const string ATTRIBUTE_DISPLAY_COLOR = "DISPLAY_COLOR";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_ID_DUCT_CONSTRUCTION = "ID_DUCT_CONSTRUCTION";
        public const string ATTRIBUTE_ID_DUCT_FUNCTION = "ID_DUCT_FUNCTION";
        public const string ATTRIBUTE_ID_DUCT_TYPE = "ID_DUCT_TYPE";
        public const string ATTRIBUTE_LOCATION = "LOCATION";
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ATTRIBUTE_FID_MARKER1 = "FID_MARKER1";
        public const string ATTRIBUTE_FID_MARKER2 = "FID_MARKER2";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_MEASURED_LENGTH = "MEASURED_LENGTH";
        public const string ATTRIBUTE_MODEL_GROUP = "MODEL_GROUP";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_ID_OWNER_TYPE = "ID_OWNER_TYPE";
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";
        public const string ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED = "ID_SNAPPOINT_TYPE_LOCATED";
        public const string ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED = "ID_SNAPPOINT_TYPE_NOT_LOCATED";
        public const string ATTRIBUTE_FID_TEMPLATE = "FID_TEMPLATE";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Duct"/> class.
        /// </summary>
        /// <param name="feature"> The feature. </param>
        public Duct([NotNull] Feature feature)
            :
                base(feature)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the ID accuracy.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The accuracy ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_ACCURACY)]
        public long? AccuracyID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the cadastral info.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The cadastral info.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CADASTRAL_INFO)]
        public string CadastralInfo
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the characteristic.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The characteristic.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHARACTERISTIC)]
        public string Characteristic
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CHARACTERISTIC);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CHARACTERISTIC);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the contact concessionaire FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The contact concessionaire FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE)]
        public long? ContactConcessionaireFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_CONCESSIONAIRE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the contact installer FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The contact installer FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_INSTALLER)]
        public long? ContactInstallerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_INSTALLER);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_INSTALLER);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the contact maintenance FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The contact maintenance FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_MAINTENANCE)]
        public long? ContactMaintenanceFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_MAINTENANCE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_MAINTENANCE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the contact operator FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The contact operator FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_OPERATOR)]
        public long? ContactOperatorFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OPERATOR);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OPERATOR);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the contact owner FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The contact owner FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_OWNER)]
        public long? ContactOwnerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the contact renter FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The contact renter FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_RENTER)]
        public long? ContactRenterFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_RENTER);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_RENTER);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }


        /// <summary>
        /// Gets or sets the dimension 1.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The dimension 1.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the dimension 2.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The dimension 2.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the display color.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The display color.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DISPLAY_COLOR)]
        public string DisplayColor
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DISPLAY_COLOR);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DISPLAY_COLOR);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the disposition state ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The disposition state ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the duct construction ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The duct construction ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DUCT_CONSTRUCTION)]
        public long? DuctConstructionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DUCT_CONSTRUCTION);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DUCT_CONSTRUCTION);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the duct function ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The duct function ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DUCT_FUNCTION)]
        public long? DuctFunctionID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DUCT_FUNCTION);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DUCT_FUNCTION);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the duct type ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The duct type ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DUCT_TYPE)]
        public long? DuctTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DUCT_TYPE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DUCT_TYPE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the location.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LOCATION)]
        public string Location
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the manufacturer FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The manufacturer FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANUFACTURER)]
        public long? ManufacturerFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the marker 1 FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The marker 1 FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MARKER1)]
        public long? Marker1FID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MARKER1);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MARKER1);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the marker 2 FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The marker 2 FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MARKER2)]
        public long? Marker2FID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MARKER2);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MARKER2);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the material ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The material ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the length of the measured.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The length of the measured.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MEASURED_LENGTH)]
        public double? MeasuredLength
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_LENGTH);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MEASURED_LENGTH);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the model group.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The model group.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MODEL_GROUP)]
        public string ModelGroup
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODEL_GROUP);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MODEL_GROUP);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the name number.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The name number.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the narrative.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The narrative.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the owner type ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The owner type ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_OWNER_TYPE)]
        public long? OwnerTypeID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OWNER_TYPE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OWNER_TYPE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the serial number.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SERIAL_NUMBER)]
        public string SerialNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the snappoint type located ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The snappoint type located ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED)]
        public long? SnappointTypeLocatedID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_LOCATED);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the snappoint type not located ID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The snappoint type not located ID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED)]
        public long? SnappointTypeNotLocatedID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SNAPPOINT_TYPE_NOT_LOCATED);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the template FID.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The template FID.
        /// </value>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TEMPLATE)]
        public long? TemplateFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_TEMPLATE);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the user flag.
        /// The attribute validation rule is mandatory.
        /// </summary>
        /// <value>
        /// The user flag.
        /// </value>
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attribute.IsDBNull)
                    return null;
                else
                    return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                attribute.Value = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Searches for <see cref="DuctConductor"/> features related to this feature.
        /// </summary>
        /// <returns>
        /// The related <see cref="DuctConductor"/> features.
        /// </returns>
        [NotNull]
        public FeatureItemCollection<DuctConductor> GetDuctConductors()
        {
            FeatureItemCollection<DuctConductor> yourRelatedFeatures =
                Get<DuctConductor, DuctConductor, FeatureItemCollection<DuctConductor>>(
                    Connection,
                    DuctConductor.FEATURE_CLASS_NAME,
                    DuctConductor.ATTRIBUTE_FID_DUCT,
                    FID);
            return yourRelatedFeatures;
        }

        /// <summary>
        /// Get the <see cref="DuctConductor.FEATURE_CLASS_NAME"/> count related to this feature.
        /// </summary>
        /// <returns> The count. </returns>
        public long GetDuctConductorsCount()
        {
            FeatureClass yourRelatedFeatureClass = Connection.FeatureClasses.Get(DuctConductor.FEATURE_CLASS_NAME);

            return
                yourRelatedFeatureClass.GetFeatureCount(string.Format(
                    "\"{0}\" = {1}",
                    DuctDuct.ATTRIBUTE_FID_DUCT,
                    FID));
        }

        /// <summary>
        /// Searches for <see cref="DuctDuct"/> features related to this feature.
        /// </summary>
        /// <returns>
        /// The related <see cref="DuctDuct"/> features.
        /// </returns>
        [NotNull]
        public FeatureItemCollection<DuctDuct> GetDuctDucts()
        {
            FeatureItemCollection<DuctDuct> yourRelatedFeatures =
                Get<DuctDuct, DuctDuct, FeatureItemCollection<DuctDuct>>(
                    Connection,
                    DuctDuct.FEATURE_CLASS_NAME,
                    DuctDuct.ATTRIBUTE_FID_OUTER_DUCT,
                    FID);
            return yourRelatedFeatures;
        }

        /// <summary>
        /// Get the <see cref="DuctDuct.FEATURE_CLASS_NAME"/> count related to this feature.
        /// </summary>
        /// <returns> The count. </returns>
        public long GetDuctDuctsCount()
        {
            FeatureClass yourRelatedFeatureClass = Connection.FeatureClasses.Get(DuctDuct.FEATURE_CLASS_NAME);

            return
                yourRelatedFeatureClass.GetFeatureCount(string.Format(
                    "\"{0}\" = {1}",
                    DuctDuct.ATTRIBUTE_FID_OUTER_DUCT,
                    FID));
        }

        /// <summary>
        /// Searches for <see cref="DuctDuct"/> features related to this feature.
        /// </summary>
        /// <returns>
        /// The related <see cref="DuctDuct"/> features.
        /// </returns>
        [NotNull]
        public FeatureItemCollection<DuctDuct> GetOuterDuctDucts()
        {
            FeatureItemCollection<DuctDuct> yourRelatedFeatures =
                Get<DuctDuct, DuctDuct, FeatureItemCollection<DuctDuct>>(
                    Connection,
                    DuctDuct.FEATURE_CLASS_NAME,
                    DuctDuct.ATTRIBUTE_FID_DUCT,
                    FID);
            return yourRelatedFeatures;
        }

        /// <summary>
        /// Get the <see cref="DuctDuct.FEATURE_CLASS_NAME"/> count related to this feature.
        /// </summary>
        /// <returns> The count. </returns>
        public long GetOuterDuctDuctsCount()
        {
            FeatureClass yourRelatedFeatureClass = Connection.FeatureClasses.Get(DuctDuct.FEATURE_CLASS_NAME);

            return
                yourRelatedFeatureClass.GetFeatureCount(string.Format(
                    "\"{0}\" = {1}",
                    DuctDuct.ATTRIBUTE_FID_DUCT,
                    FID));
        }

        /// <summary>
        /// Searches for <see cref="SegmentDuct"/> features related to this feature.
        /// </summary>
        /// <returns>
        /// The related <see cref="SegmentDuct"/> features.
        /// </returns>
        [NotNull]
        public FeatureItemCollection<SegmentDuct> GetSegmentDucts()
        {
            FeatureItemCollection<SegmentDuct> yourRelatedFeatures =
                Get<SegmentDuct, SegmentDuct, FeatureItemCollection<SegmentDuct>>(
                    Connection,
                    SegmentDuct.FEATURE_CLASS_NAME,
                    SegmentDuct.ATTRIBUTE_FID_DUCT,
                    FID);
            return yourRelatedFeatures;
        }

        /// <summary>
        /// Get the <see cref="SegmentDuct.FEATURE_CLASS_NAME"/> count related to this feature.
        /// </summary>
        /// <returns> The count. </returns>
        public long GetSegmentDuctsCount()
        {
            FeatureClass yourRelatedFeatureClass = Connection.FeatureClasses.Get(SegmentDuct.FEATURE_CLASS_NAME);

            return
                yourRelatedFeatureClass.GetFeatureCount(string.Format(
                    "\"{0}\" = {1}",
                    SegmentDuct.ATTRIBUTE_FID_DUCT,
                    FID));
        }

        /// <inheritdoc />
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

            // The class name is compared ignoring case.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Determines whether the specified <see cref="Feature"/> is a valid instance.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Feature"/> is a valid instance.; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            return string.Equals(
                FEATURE_CLASS_NAME,
                feature.FeatureClass.Name,
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates a new instance of <see cref="Duct"/>
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// The new instance.
        /// </returns>
        [NotNull]
        public static IDuct CreateNew([CanBeNull] TBConnection connection)
        {
            // A null connection throws even though the parameter is marked as nullable.
            if (connection == null)
                throw new ArgumentNullException("connection");
            FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = fc.CreateFeature();
            return new Duct(feature);
        }

        /// <summary>
        /// Gets the the specified <see cref="Duct"/>.
        /// </summary>
        /// <param name="feature">
        /// The feature.
        /// </param>
        /// <returns>
        /// The requested <see cref="Duct"/> instance, or <code>null</code> if not found.
        /// </returns>
        [CanBeNull]
        public static IDuct Get([CanBeNull] Feature feature)
        {
            if (feature == null)
                return null;

            // Features of other classes give null instead of throwing.
            if (!IsValidFeature(feature))
                return null;

            return new Duct(feature);
        }

        /// <summary>
        /// Gets the <see cref="Duct"/> with the specified FID.
        /// </summary>
        /// <param name="connection">
        /// The connection.
        /// </param>
        /// <param name="fid">
        /// The feature FID.
        /// </param>
        /// <returns>
        /// The requested <see cref="Duct"/> instance, or <code>null</code> if not found.
        /// </returns>
        [CanBeNull]
        public static IDuct Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = fc.GetFeature(fid);
            if (feature == null)
                return null;

            return new Duct(feature);
        }

        /// <summary>
        /// Gets the specified <see cref="Duct"/>.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fids">The fids.</param>
        /// <returns>
        /// A collection of <see cref="Duct"/>.
        /// </returns>
        [NotNull]
        public static FeatureItemCollection<IDuct> Get(
            [NotNull] TBConnection connection,
            [NotNull] IEnumerable<long> fids)
        {
            return Get<IDuct, Duct, FeatureItemCollection<IDuct>>(connection, FEATURE_CLASS_NAME, fids);
        }

        #endregion

        /// <summary>
        /// Gets the template of the duct.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        [CanBeNull]
        public Template Template
        {
            get
            {
                // The template is loaded once and cached. A null TemplateFID gives null without
                // caching, while an FID with no matching template throws.
                if (template == null)
                {
                    if (TemplateFID == null)
                        return null;

                    template = Connection.Templates[TemplateFID.Value];
                    if (template == null)
                        throw new TemplateNotFoundException(TemplateFID.Value, Feature);
                }
                return template;
            }
        }

        [CanBeNull]
        protected DuctTemplateHelper TemplateHelper
        {
            get
            {
                // No template means no helper. Once created, the helper is reused and is not
                // rebuilt if TemplateFID changes.
                if (Template == null)
                    return null;

                if (templateHelper == null)
                    templateHelper = new DuctTemplateHelper(Template, Connection);

                return templateHelper;
            }
        }

        [CanBeNull]
        protected CommonFeatureRules FeatureRules
        {
            get
            {
                if (featureRules == null)
                {
                    // The rules are looked up once. A connection without rules throws instead of
                    // returning null.
                    featureRules = CommonFeatureRules.GetFeatureRules(Connection);
                    if (featureRules == null)
                        throw new FeatureRulesNotFoundException();
                }
                return featureRules;
            }
        }

        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                // The fetcher is created on first use for this connection and then cached.
                if (featureItemFetcher == null)
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                return featureItemFetcher;
            }
        }

        [CanBeNull]
        public override Feature GeomFeature
        {
            get
            {
                // A duct has its own geometry feature only when its feature carries a GEOM
                // attribute. Otherwise Geometry, Dimensions and Tolerance fall back to the virtual
                // geometry and the feature class.
                if (Feature.Attributes.Contains("GEOM"))
                    return Feature;
                return null;
            }
        }

        [CanBeNull]
        LineString ILineStringFeatureItem.Geometry
        {
            get
            {
                return Geometry;
            }
            set
            {
                Geometry = value;
            }
        }

        public override bool HasGeometry
        {
            get
            {
                return Geometry != null;
            }
        }

        [CanBeNull]
        public override LineString Geometry
        {
            get
            {
                // Without a geometry feature, Geometry returns the value built by LoadGeometry. It
                // is null until LoadGeometry has run.
                if (GeomFeature == null)
                    return virtualGeometry;

                return (LineString)(GeomFeature.Geometry);
            }
            set
            {
                // Setting Geometry on a duct without GEOM is silently ignored.
                if (GeomFeature != null)
                    base.Geometry = value;
            }
        }

        public override void LoadGeometry()
        {
            if (GeomFeature != null)
            {
                base.LoadGeometry();
                return;
            }

            // A duct without its own GEOM attribute gets a virtual geometry. The virtual geometry
            // is built from its sorted segments, and only when they are consecutive.
            LineStringFeatureItemCollection<ISegment> exterior = GetSegments(true);
            if (exterior.Count > 0 && exterior.Consecutive)
            {
                try
                {
                    // The first segment's dimension count decides whether a 2D or a 3D line is
                    // built.
                    if (exterior[0].Dimensions == 2)
                        virtualGeometry = GeomFactory.Default.BuildGeometry(exterior.ToLine2D());
                    else
                        virtualGeometry = GeomFactory.Default.BuildGeometry(exterior.ToLine3D());
                }
                catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidLineStringGeometryException)
                {
                    // A segment chain that cannot form a valid line leaves the duct with no
                    // geometry instead of throwing.
                    virtualGeometry = null;
                }
                catch (Autodesk.Map.IM.PlaneGeometry.LinesNotConsecutiveException)
                {
                    virtualGeometry = null;
                }
            }
            else
            {
                virtualGeometry = null;
            }
        }

        public override bool IsDatabaseOperationAllowed(params Autodesk.Map.IM.Data.Provider.PrivilegeType[] operations)
        {
            bool allowed = FeatureClass.IsDatabaseOperationAllowed(operations);

            // The geometry feature class is checked as well only when the duct has geometry. Both
            // checks must allow the operation.
            if (allowed && HasGeometry)
                allowed &= GeomFeatureClass.IsDatabaseOperationAllowed(operations);

            return allowed;
        }

        /// <summary>
        /// Add the conductor to the duct, with the conductor standalone parameter matching to the duct parameter
        /// </summary>
        /// <param name="conductor"></param>
        public void AddConductor([NotNull] IConductor conductor)
        {
            // The standalone flag follows the conductor's own state; it is then combined with the
            // duct's state.
            AddConductor(conductor, conductor.IsStandaloneConductor());
        }

        /// <summary>
        /// Add the conductor to the duct, with the possibility to choose if the conductor is in the duct
        /// or it should have its proper geometry
        /// </summary>
        /// <param name="conductor">The conductor.</param>
        /// <param name="isStandAloneConductor">If true, the conductor will have its proper geometry.</param>
        public void AddConductor([NotNull] IConductor conductor, bool isStandAloneConductor)
        {
            AddConductor(conductor, isStandAloneConductor, true);
        }

        /// <summary>
        /// Add the conductor to the duct, with the conductor not having any geometry
        /// </summary>
        /// <param name="conductor">The conductor.</param>
        public void AddConductorWithoutGeometry(IConductor conductor)
        {
            // Links the conductor and updates the cross sections but leaves the conductor geometry
            // untouched.
            AddConductor(conductor, conductor.IsStandaloneConductor(), false);
        }

        /// <summary>
        /// Add the conductor to the duct.
        /// If the conductor geometry is standalone. The created DuctConductor will have a positionNumber attribute equal to null.
        /// </summary>
        /// <param name="conductor"></param>
        /// <param name="isStandAloneConductor">If true, the conductor will have its own geometry.</param>
        /// <param name="useGeomFromDuct">if true geometry from duct will be added in, if false geometry will not be added in</param>
        /// <exception cref="NoUnassignedSnappointsAvailableException">Thrown if there isn't any unassigned space on the duct</exception>
        private void AddConductor([NotNull] IConductor conductor, bool isStandAloneConductor, bool useGeomFromDuct)
        {
            if (conductor == null)
                throw new ArgumentNullException("conductor");

            // The conductor becomes standalone only if the caller asks for it and the duct has no
            // segment links and no containing-duct links.
            bool isStandalone = isStandAloneConductor && IsStandaloneDuct();

            // A standalone link gets a null position number. Otherwise it takes the lowest free
            // snappoint.
            long? positionNumber;
            if (isStandalone)
            {
                positionNumber = null;
            }
            else
            {
                // GetUnassignedSnappoint(true) returns free positions sorted ascending. Index 0 is
                // therefore the lowest free one.
                long[] unassignedDuctsPosition = GetUnassignedSnappoint(true);
                if (unassignedDuctsPosition.Length == 0)
                    throw new NoUnassignedSnappointsAvailableException(FeatureClass.Caption, FID);
                positionNumber = unassignedDuctsPosition[0];
            }
            var ductLine = DuctConductor.CreateNew(Connection);
            ductLine.PositionNumber = positionNumber;
            ductLine.DuctFID = FID;
            ductLine.ConductorFID = conductor.FID;
            // The link is inserted before the cross sections are updated. The cross sections below
            // refer to this inserted link.
            ductLine.Insert();

            // Standalone conductors skip the segment pass entirely: no cross-section entry and no
            // geometry.
            if (!isStandalone)
                foreach (ISegment segment in GetSegments(true))
                {
                    // Every segment needs a template and a valid geometry. The link is already
                    // inserted when either check throws.
                    if (segment.Template == null)
                        throw new NoTemplateAssociatedException(
                            String.Format(
                                Resources.ErrorMessage_NoTemplateAssigned,
                                segment.Feature.FID));

                    if (segment.Geometry == null ||
                        !segment.Geometry.ValidateGeometry(segment.FeatureClass.Tolerance))
                        throw new InvalidFeatureGeometryException(segment.Feature);

                    segment.GetLogicalCrossSection().AddConductor(ductLine);
                    if (useGeomFromDuct)
                        conductor.AppendGeometry(new ISegment[1] { segment });
                }
        }

        /// <summary>
        /// Adds a duct to the duct.
        /// </summary>
        /// <param name="duct">The duct.</param>
        /// <exception cref="NoUnassignedSnappointsAvailableException">Thrown if there isn't unassigned snappoints on the duct.</exception>
        public void AddDuct([NotNull] IDuct duct)
        {
            if (duct == null)
                throw new ArgumentNullException("duct");

            // The inner duct takes the lowest free snappoint of this duct. With none free, nothing
            // is inserted and the method throws.
            long[] unassignedDuctsPosition = GetUnassignedSnappoint(true);
            if (unassignedDuctsPosition.Length == 0)
                throw new NoUnassignedSnappointsAvailableException(FeatureClass.Caption, FID);

            var newDuctDuct = FeatureItem.CreateNew<DuctDuct>(Connection, DuctDuct.FEATURE_CLASS_NAME);

            newDuctDuct.PositionNumber = unassignedDuctsPosition[0];
            newDuctDuct.OuterDuctFID = FID;
            newDuctDuct.DuctFID = duct.FID;
            newDuctDuct.Insert();

            FeatureItemCollection<ISegment> segments = GetSegments(true);
            foreach (ISegment segment in segments)
            {
                if (segment.Template == null)
                    throw new NoTemplateAssociatedException(
                        String.Format(
                            Resources.ErrorMessage_NoTemplateAssigned,
                            segment.Feature.FID));

                if (segment.Geometry == null ||
                    !segment.Geometry.ValidateGeometry(segment.FeatureClass.Tolerance))
                    throw new InvalidFeatureGeometryException(segment.Feature);

                segment.GetLogicalCrossSection().AddDuct(newDuctDuct);
                // The inner duct's geometry is extended segment by segment and saved after each
                // one.
                duct.AppendLineString(segment.Geometry);
                duct.Update();
            }
        }

        /// <summary>
        /// Get the duct's segments.
        /// </summary>
        /// <returns>The <see cref="FeatureItemCollection{ISegment}" /> of <see cref="Segment"/>.</returns>
        [NotNull]
        public FeatureItemCollection<ISegment> GetSegments()
        {
            return GetSegments(false);
        }

        /// <summary>
        /// Get the duct's segments. Sorting the segments uses the VertexList table so it can have an
        /// extreme high cost O(n!) depending on the number of vertex.
        /// </summary>
        /// <param name="sort">if set to <c>true</c> [sort].</param>
        /// <returns>
        /// The <see cref="FeatureItemCollection{ISegment}" /> of <see cref="Segment" />.
        /// </returns>
        [NotNull]
        public LineStringFeatureItemCollection<ISegment> GetSegments(bool sort)
        {
            return GetSegments(sort, false);
        }

        /// <summary>
        /// Get the duct's segments. Sorting the segments uses the VertexList table so it can have an
        /// extreme high cost O(n!) depending on the number of vertex.
        /// </summary>
        /// <param name="sort">whether or not to sort the resultant collection</param>
        /// <param name="onlyImmediateSegments">whether or not to include the segments of the ducts containing this duct</param>
        /// <returns>
        /// The <see cref="FeatureItemCollection{ISegment}" /> of <see cref="Segment" />.
        /// </returns>
        [NotNull]
        public LineStringFeatureItemCollection<ISegment> GetSegments(bool sort, bool onlyImmediateSegments)
        {
            // Builds the segment list from EL_SEGMENT_DUCT rows. When onlyImmediateSegments is
            // false, it also adds the segments linked to the ducts found by GetOuterDuctsFID.
            LineStringFeatureItemCollection<ISegment> segments = new LineStringFeatureItemCollection<ISegment>(Connection);
            DBTable segmentDucts = new DBTable(Connection, "EL_SEGMENT_DUCT");

            //get the immediate segments
            var immediateSegments = from r in segmentDucts.GetRecords(SegmentDuct.ATTRIBUTE_FID_DUCT, new[] { FID }, SegmentDuct.ATTRIBUTE_FID_SEGMENT)
                                    select r.GetInt64(0, 0);

            //concat the segments of all ducts containing this duct if we don't want only the immediate ones
            if (!onlyImmediateSegments)
            {
                // Despite the variable name, these FIDs are the ducts above this duct, all levels.
                var innerDucts = GetOuterDuctsFID(false);
                immediateSegments = immediateSegments.Concat(from r in segmentDucts.GetRecords(SegmentDuct.ATTRIBUTE_FID_DUCT, innerDucts, SegmentDuct.ATTRIBUTE_FID_SEGMENT)
                                                             select r.GetInt64(0, 0));
            }

            // Sorting is optional because it can be expensive; see the summary above.
            foreach (ISegment segment in Segment.Get(Connection, immediateSegments))
                segments.Add(segment);

            if (sort)
                segments.Sort();

            return segments;
        }

        /// <summary>
        /// Gets the inner ducts of the duct.
        /// </summary>
        /// <param name="onlyImmediateDucts">if set to <c>true</c> [only immediate ducts].</param>
        /// <returns>
        /// The <see cref="FeatureItemCollection{IDuct}" /> of <see cref="Duct" />.
        /// </returns>
        [NotNull]
        public FeatureItemCollection<IDuct> GetInnerDucts(bool onlyImmediateDucts)
        {
            var innerDucts = GetInnerDuctsFID(onlyImmediateDucts);
            var retVal = Get(Connection, innerDucts);
            // The returned collection is not watched for expiration.
            retVal.WatchExpiration = false;
            return retVal;
        }

        /// <summary>
        /// Collects inner-duct FIDs. The immediate ones come first; when onlyImmediateDucts is
        /// false, the deeper levels follow in breadth order.
        /// </summary>
        private ICollection<long> GetInnerDuctsFID(bool onlyImmediateDucts)
        {
            DBTable ductDucts = new DBTable(Connection, "EL_DUCT_DUCT");

            List<long> innerDucts = ((from record in ductDucts.GetRecords(
                DuctDuct.ATTRIBUTE_FID_OUTER_DUCT, new[] { FID }, DuctDuct.ATTRIBUTE_FID_DUCT)
                                      select record.GetInt64(0, 0)).ToList());

            if (!onlyImmediateDucts)
            {
                Autodesk.Map.IM.Collections.Generic.HashSet<long> ductsSearched = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                // The list grows while it is being iterated, so each newly found inner duct is
                // expanded later in the same loop.
                for (int i = 0; i < innerDucts.Count; ++i)
                {
                    long ductFid = innerDucts[i];
                    // Put returns false for an FID already seen, so a duct reachable by two paths
                    // is expanded only once.
                    if (ductsSearched.Put(ductFid))
                    {
                        var current = from record in ductDucts.GetRecords(
                            DuctDuct.ATTRIBUTE_FID_OUTER_DUCT, new[] { ductFid }, DuctDuct.ATTRIBUTE_FID_DUCT)
                                      select record.GetInt64(0, 0);

                        foreach (var d in current)
                            if (!ductsSearched.Contains(d))
                                innerDucts.Add(d);
                    }
                }
            }
            return innerDucts;
        }

        public bool HasDuctArea()
        {
            FeatureClass fcDuctArea = Connection.FeatureClasses[DuctArea.FEATURE_CLASS_NAME];
            if (fcDuctArea == null)
                return false;
            
            // Returns false when the duct-area feature class does not exist, instead of failing.
            return fcDuctArea.GetFeatureCount(String.Format("{0}={1}", DuctArea.ATTRIBUTE_FID_DUCT, FID)) > 0;
        }

        [NotNull]
        public IList<IDuctArea> GetDuctAreas() {
            FeatureClass fcDuctArea = Connection.FeatureClasses[DuctArea.FEATURE_CLASS_NAME];
            // A missing duct-area class yields an empty list.
            if (fcDuctArea == null)
                return new List<IDuctArea>(0);

            FeatureList ductAreaFeatures = fcDuctArea.GetFeatures(String.Format("{0}={1}", DuctArea.ATTRIBUTE_FID_DUCT, FID));
            var retList = new List<IDuctArea>(ductAreaFeatures.Count);
            foreach (Feature ductAreaFeature in ductAreaFeatures) {
                IDuctArea ductArea = FeatureItemFetcher.GetFeatureItem<IDuctArea>(ductAreaFeature);
                // Features the fetcher cannot wrap are skipped.
                if (ductArea != null)
                    retList.Add(ductArea);
            }

            return retList;
        }

        /// <summary>
        /// Gets the ducts containing this duct.
        /// </summary>
        /// <param name="onlyImmediateDucts">if set to <c>true</c> [only immediate ducts].</param>
        /// <returns>
        /// The <see cref="FeatureItemCollection{IDuct}" /> of <see cref="Duct" />.
        /// </returns>
        [NotNull]
        public ICollection<IDuct> GetOuterDucts(bool onlyImmediateDucts)
        {
            var outerDucts = GetOuterDuctsFID(onlyImmediateDucts);
            var retVal = Get(Connection, outerDucts);
            retVal.WatchExpiration = false;
            return retVal;
        }

        /// <summary>
        /// Walks upward through the duct-duct links. It starts from the ducts that directly contain
        /// this duct and repeats until a level returns nothing. The sequence is lazy, so each
        /// enumeration runs the queries again.
        /// </summary>
        private IEnumerable<long> GetOuterDuctsFID(bool onlyImmediateDucts)
        {
            DBTable ductDucts = new DBTable(Connection, "EL_DUCT_DUCT");

            var outerDucts = from record in ductDucts.GetRecords(
                DuctDuct.ATTRIBUTE_FID_DUCT, new[] { FID }, DuctDuct.ATTRIBUTE_FID_OUTER_DUCT)
                          select record.GetInt64(0, 0);

            if (!onlyImmediateDucts)
            {
                IEnumerable<long> current = outerDucts;
                // Each pass queries the containers of the previous level. The walk ends only when
                // a level comes back empty.
                while (current.Any())
                {
                    current = from record in ductDucts.GetRecords(
                        DuctDuct.ATTRIBUTE_FID_DUCT, current, DuctDuct.ATTRIBUTE_FID_OUTER_DUCT)
                              select record.GetInt64(0, 0);
                    // Levels are concatenated, so one FID can appear more than once if the ducts
                    // share containers.
                    outerDucts = outerDucts.Concat(current);
                }
            }
            return outerDucts;
        }

        [CanBeNull]
        public SegmentDuct GetSegmentDuct([NotNull] ISegment segment, bool onlyImmediate)
        {
            if (segment == null)
                throw new ArgumentNullException("segment");

            FeatureItemCollection<SegmentDuct> segmentDucts = Get<SegmentDuct, SegmentDuct, FeatureItemCollection<SegmentDuct>>(Connection, SegmentDuct.FEATURE_CLASS_NAME, SegmentDuct.ATTRIBUTE_FID_DUCT, FID);
            // Looks for a direct segment link first. Links with a null segment FID are ignored.
            foreach (SegmentDuct segmentDuct in segmentDucts)
                if (segmentDuct.SegmentFID.HasValue)
                    if (segmentDuct.SegmentFID.Value == segment.FID)
                        return segmentDuct;

            // If no direct link is found, the search recurses through the immediate containing
            // ducts and returns the first match.
            if (!onlyImmediate)
                foreach (IDuct innerDuct in GetOuterDucts(true))
                {
                    var ninnerDuct = innerDuct.GetSegmentDuct(segment, false);
                    if (ninnerDuct != null)
                        return ninnerDuct;
                }

            return null;
        }

        /// <summary>
        /// Splits the duct at a structural node. If needed, it first splits the segment below the
        /// node. The node must lie on the duct geometry within tolerance. On failure, all out
        /// values are null and the method returns false.
        /// </summary>
        public bool Split(
            [NotNull]TBConnection connection,
            [NotNull]IStructuralNode structuralNode,
            [CanBeNull] out IDuct duct1,
            [CanBeNull] out IDuct duct2,
            [CanBeNull] out ISegment segment1,
            [CanBeNull] out ISegment segment2)
        {
            // The parameter name passed to the exception is "device", not the parameter's own
            // name.
            if (structuralNode == null)
                throw new ArgumentNullException("device");
            //Check if the device is point on the duct

            this.LoadGeometry();

            Point structuralPoint = structuralNode.Geometry;
            if (structuralPoint == null)
                throw new FeatureItemHasNoGeometryException(structuralNode);

            if (Geometry == null)
                throw new FeatureItemHasNoGeometryException(this);

            if (!Geometry.ValidateGeometry(this.Tolerance))
                throw new Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException(string.Format(Resources.ExceptionText_Duct0HasAnInvalidGeometryDuplicateVertexesOrLinearArcs, this.FID));

            //has to be on the duct
            if (!ElectricHelper.IsPointOnLine(structuralPoint, Geometry, Tolerance, false))
                throw new NoInteractionException(string.Format(Resources.Structure0DoesNotLieOnTheDuct1, structuralNode.FID, FID));

            //has to split a duct segment in two
            //check if the device coordinates match any segment
            //start/end
            var innerSegments = GetSegments();
            // Counts the segments that start or end at the node, using each segment's tolerance.
            // Exactly two means the node already sits on a segment joint, so no segment needs
            // splitting.
            int count = innerSegments.Count<ISegment>(x =>
                x.Start.Tolerance3DEquals(structuralPoint, x.Tolerance) ||
                x.End.Tolerance3DEquals(structuralPoint, x.Tolerance));

            //two segments match the splitting structure
            //split the current segment in two
            if (2 != count)
            {
                
                //besides the start/end option
                //search the segment where the device coordinates are
                ISegment foundSegment = innerSegments.FirstOrDefault<ISegment>(x => 
                    x.IsPointOnLine(structuralNode, false));
                
                
                if (foundSegment == null)
                    throw new InvalidOperationElectricException(
                        String.Format(Resources.ExceptionText_NoSegmentFoundBelowTheStructuralNode0, structuralNode.FID));
                
                
                //split feature class sets to null if not successful
                if (!foundSegment.Split(connection, structuralNode, out segment1, out segment2))
                {
                    segment1 = null;
                    segment2 = null;
                    duct1 = null;
                    duct2 = null;

                    return false;
                }
            }
            else
            {
                // At a joint, no segment is split, so both segment outputs are null.
                segment1 = null;
                segment2 = null;
            }

            //split feature class sets duct2 to null if not successful
            if (Feature.FeatureClass.IsAttributeTable)
                return NASplit(connection, structuralNode, out duct1, out duct2);
            // Geometry ducts are split by the feature class at the node point. The resulting
            // features are wrapped as ducts.
            if (FeatureClass.SplitFeature(Feature, structuralPoint, out Feature ductFeature1, out Feature ductFeature2))
            {
                duct1 = Get(ductFeature1);
                duct2 = Get(ductFeature2);
                return true;
            }

            duct1 = null;
            duct2 = null;
            return false;
        }

        /// <summary>
        /// Splits a duct whose feature class is an attribute table, so it has no geometry of its
        /// own. Every relation that points at this duct is sorted onto one of two new duct records.
        /// The relations are relinked first; the feature class split runs only at the end, with the
        /// two prepared features passed in by reference.
        /// </summary>
        private bool NASplit(
            [NotNull] TBConnection connection,
            [NotNull] IStructuralNode structuralNode,
            [CanBeNull] out IDuct duct1,
            [CanBeNull] out IDuct duct2)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (structuralNode == null)
                throw new ArgumentNullException("structuralNode");

            LoadGeometry();

            LineString geometry = this.Geometry;
            Point structuralPoint = structuralNode.Geometry;

            if (geometry == null || !geometry.ValidateGeometry(this.Tolerance) || structuralPoint == null)
            {
                duct1 = null;
                duct2 = null;
                return false;
            }
            if (!ElectricHelper.IsPointOnLine(structuralPoint, geometry, Tolerance, false))
            {
                duct1 = null;
                duct2 = null;
                return false;
            }

            // Holds the pieces that stay with the first new duct, keyed by FID. Segments are
            // walked in sorted order and collected until the split point is reached. Anything not
            // in this map goes to the second duct.
            Dictionary<long, IGeometryFeatureItem> ductPieces = new Dictionary<long, IGeometryFeatureItem>();
            // Sorted immediate segments only (sort = true, onlyImmediateSegments = true). The
            // order matters because the loop stops at the first segment that touches the split
            // point. Example: with segments A, B and C and the node at the end of B, A and B land
            // in the map and the loop stops before C.
            foreach (ISegment segment in GetSegments(true, true))
            {
                if (segment.Geometry == null || !segment.Geometry.ValidateGeometry(segment.Tolerance))
                    throw new InvalidFeatureGeometryException(segment.Feature);

                if (segment.Start.Tolerance2DEquals(structuralPoint, structuralNode.Tolerance))
                {
                    // At the segment's start point, a segment that is not reversed ends the first
                    // piece here, so the loop stops without adding it. A reversed segment reaches
                    // the node with its own start, so it still belongs to the first piece.
                    if (!segment.UseReverse) break;
                    ductPieces.Add(segment.FID, segment);
                }
                else if (segment.End.Tolerance2DEquals(structuralPoint, structuralNode.Tolerance))
                {
                    // Mirror of the start case: a segment that meets the node at its end belongs
                    // to the first piece unless it is reversed.
                    if (segment.UseReverse) break;
                    ductPieces.Add(segment.FID, segment);
                }
                else
                {
                    ductPieces.Add(segment.FID, segment);
                }
            }

            // if the split point is not on the segments
            // check the ducts below
            bool isPointOnTheDuct = ductPieces.Count == 0;
            if (isPointOnTheDuct)
            {
                foreach (IDuct innerDuct in GetOuterDucts(true))
                {
                    innerDuct.LoadGeometry();

                    if (innerDuct.Geometry == null || !innerDuct.Geometry.ValidateGeometry(innerDuct.Tolerance))
                        throw new InvalidFeatureGeometryException(innerDuct.Feature);

                    if (innerDuct.Start.Tolerance2DEquals(structuralPoint, structuralNode.Tolerance))
                    {
                        if (!innerDuct.UseReverse) break;
                        ductPieces.Add(innerDuct.FID, innerDuct);
                    }
                    else if (innerDuct.End.Tolerance2DEquals(structuralPoint, structuralNode.Tolerance))
                    {
                        if (innerDuct.UseReverse) break;
                        ductPieces.Add(innerDuct.FID, innerDuct);
                    }
                    else
                    {
                        ductPieces.Add(innerDuct.FID, innerDuct);
                    }
                }
            }

            // Both new features are cloned from this feature's attributes. Their FIDs are needed
            // below, before the split itself commits them, so that relations can be pointed at the
            // new ducts.
            Feature d1 = FeatureClass.CreateFeature(Feature);
            Feature d2 = FeatureClass.CreateFeature(Feature);
            List<IFeatureItem> anotherFeatures = new List<IFeatureItem>();

            duct1 = new Duct(d1);
            duct2 = new Duct(d2);

            // Attribute writes are queued as (attribute, target item) pairs and applied later. The
            // target's FID is read only when the pair is applied.
            List<KeyValuePair<Attribute, IFeatureItem>> changes = new List<KeyValuePair<Attribute, IFeatureItem>>();
            List<IFeatureItem> changed = new List<IFeatureItem>();

            //inners
            if (!isPointOnTheDuct)
            {
                foreach (SegmentDuct segmentDuct in GetSegmentDucts())
                {
                    if (segmentDuct.SegmentFID.HasValue)
                    {
                        IFeatureItem dd;
                        if (ductPieces.ContainsKey(segmentDuct.SegmentFID.Value))
                        {
                            dd = duct1;
                            // The duct link is cleared and saved right away, in both branches. The
                            // queued change later points the link at the first or second new duct.
                            segmentDuct.DuctFID = null;
                            segmentDuct.Update();
                        }
                        else
                        {
                            dd = duct2;
                            segmentDuct.DuctFID = null;
                            segmentDuct.Update();
                        }

                        changes.Add(new KeyValuePair<Attribute, IFeatureItem>(segmentDuct.Feature.Attributes.Get(
                            SegmentDuct.ATTRIBUTE_FID_DUCT), dd));
                        changed.Add(segmentDuct);
                    }
                }
            }

            //conductors
            FeatureItemCollection<DuctConductor> ductConductors = GetDuctConductors();
            foreach (DuctConductor ductConductor in ductConductors)
            {
                // Each conductor link is duplicated. The copy is queued to point at the second
                // duct, and the original is queued to point at the first duct.
                DuctConductor duct2Conductor =
                    new DuctConductor(ductConductor.FeatureClass.CreateFeature(ductConductor.Feature));
                duct2Conductor.DuctFID = null; // DetachFromDuct is not updating the DBased model
                changes.Add(new KeyValuePair<Attribute, IFeatureItem>(
                    duct2Conductor.Feature.Attributes.Get(DuctConductor.ATTRIBUTE_FID_DUCT),
                    duct2));

                anotherFeatures.Add(duct2Conductor);

                foreach (CrossSectionConductor csConductor in ductConductor.GetCsConductors())
                {
                    CrossSection csSegment = csConductor.GetCrossSection();
                    if (csSegment != null)
                    {
                        // A cross-section conductor whose segment is not in the first piece is
                        // moved onto the duplicated link. It therefore follows the second duct.
                        // SegmentFID is read with .Value, so a cross section without a segment FID
                        // throws here.
                        if (!ductPieces.ContainsKey(csSegment.SegmentFID.Value))
                        {
                            changes.Add(new KeyValuePair<Attribute, IFeatureItem>(
                                csConductor.Feature.Attributes.Get(CrossSectionConductor.ATTRIBUTE_FID_DUCT_CONDUCTOR),
                                duct2Conductor));
                            changed.Add(csConductor);
                        }
                    }
                }

                ductConductor.DuctFID = null; // DetachFromDuct is not updating the DBased model
                ductConductor.Update();

                changes.Add(new KeyValuePair<Attribute, IFeatureItem>(
                    ductConductor.Feature.Attributes.Get(DuctConductor.ATTRIBUTE_FID_DUCT),
                    duct1));
                changed.Add(ductConductor);
            }

            FeatureItemCollection<DuctDuct> ductDucts = GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                // Inner-duct links get the same treatment as conductor links: the copy goes to the
                // second duct and the original stays with the first.
                DuctDuct duct2Duct = new DuctDuct(ductDuct.FeatureClass.CreateFeature(ductDuct.Feature));
                duct2Duct.OuterDuctFID = null; // DetachFromDuct is not updating the DBased model
                changes.Add(new KeyValuePair<Attribute, IFeatureItem>(
                    duct2Duct.Feature.Attributes.Get(DuctDuct.ATTRIBUTE_FID_OUTER_DUCT),
                    duct2));

                anotherFeatures.Add(duct2Duct);

                foreach (CrossSectionDuct csDuct in ductDuct.GetCrossSectionDucts())
                {
                    CrossSection csSegment = csDuct.GetCrossSection();
                    if (csSegment != null)
                    {
                        if (!ductPieces.ContainsKey(csSegment.SegmentFID.Value))
                        {
                            changes.Add(new KeyValuePair<Attribute, IFeatureItem>(
                                csDuct.Feature.Attributes.Get(CrossSectionDuct.ATTRIBUTE_FID_DUCT_DUCT),
                                duct2Duct));
                            changed.Add(csDuct);
                        }
                    }
                }
                ductDuct.OuterDuctFID = null; // DetachFromDuct is not updating the DBased model
                ductDuct.Update();

                changes.Add(new KeyValuePair<Attribute, IFeatureItem>(
                    ductDuct.Feature.Attributes.Get(DuctDuct.ATTRIBUTE_FID_OUTER_DUCT),
                    duct1));
                changed.Add(ductDuct);
            }

            // FIDs are assigned only after every pair has been collected. Each pair copies the
            // current FID of its target item.
            foreach (KeyValuePair<Attribute, IFeatureItem> pair in changes)
                pair.Key.Value = pair.Value.FID;

            foreach (IFeatureItem item in changed)
                item.Update();

            // The duplicated links are inserted last, after their FID attributes were set by the
            // loop above.
            foreach (IFeatureItem feature in anotherFeatures)
                feature.Insert();

            // The split is handed the two pre-created features by reference. Its result is the
            // return value of this method.
            return FeatureClass.SplitFeature(Feature, ref d1, ref d2);
        }

        /// <summary>
        /// Joins this duct with the given ducts into one new duct. This duct is added if the caller
        /// left it out. The ducts are sorted and must form a consecutive chain; otherwise
        /// DuctNotConsecutiveException is thrown.
        /// </summary>
        public bool Join([NotNull]IEnumerable<IDuct> otherDucts, out IDuct newDuct)
        {
            LineStringFeatureItemCollection<IDuct> ducts = new LineStringFeatureItemCollection<IDuct>(Connection);
            foreach (IDuct duct in otherDucts)
            {
                // Geometry is loaded first so that ducts without GEOM take part in sorting and in
                // the consecutiveness check.
                duct.LoadGeometry();
                ducts.Add(duct);
            }

            if (!ducts.Contains(this))
                ducts.Add(this);
            ducts.Sort();
            if (!ducts.Consecutive)
                throw new DuctNotConsecutiveException();

            var elHelper = ElectricHelper.GetInstance(Connection);

            bool keepVertextOnLine = elHelper.GeneralAdminSettings.KeepVertexOnLine;
            // With KeepVertexOnLine off, the merged line may drop vertices; with it on, the
            // vertices are kept.
            LineString newGeometry = ducts.ToLineString(!keepVertextOnLine);

            var onlyFeatures = ducts.GetFeatures();
            Feature feature = FeatureClass.CreateFeature(Feature);

            // Only ducts with their own GEOM get the merged line. For the others the new feature
            // carries no geometry.
            if (GeomFeature != null)
                feature.Geometry = newGeometry;

            bool success = FeatureClass.JoinFeatures(onlyFeatures, ref feature, false, true);
            if (success)
                newDuct = Duct.Get(feature);
            else
                newDuct = null;
            return success;
        }

        /// <summary>
        /// Whether the duct has at least one conductor
        /// </summary>
        /// <returns>Returns true if the duct has one or more conductors inside it; otherwise, false</returns>
        public bool HasConductors()
        {
            return (this.GetDuctConductorsCount()) > 0;
        }

        /// <summary>
        /// Appends a line to the duct geometry. This does nothing for ducts without GEOM.
        /// </summary>
        public void AppendLineString([NotNull] LineString otherLineString)
        {
            if (otherLineString == null)
                throw new ArgumentNullException("otherLineString");

            if (GeomFeature == null)
                return;
            
            LineString original = this.Geometry;

            // The plane-geometry tolerance is derived from the feature's SDO-style tolerance and
            // drives both the join and the clean-up.
            Tolerance tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(Tolerance);
            var eh = ElectricHelper.GetInstance(Connection);
            
            var keepVertices = eh.GeneralAdminSettings.KeepVertexOnLine;
            Autodesk.Map.IM.PlaneGeometry.Settings settings = new Autodesk.Map.IM.PlaneGeometry.Settings(tolerance, !keepVertices);

            if (FeatureClass.Dimensions == 2)
            {
                Line2D newGeomLine = null;
                // In 2D an invalid or missing current geometry is replaced by the appended line.
                // An invalid appended line leaves nothing and throws.
                if (original == null || !original.ValidateGeometry(Tolerance))
                {
                    if (otherLineString.ValidateGeometry(Tolerance))
                        newGeomLine = otherLineString.ToLine2D();
                }
                else
                {
                    if (otherLineString.ValidateGeometry(Tolerance))
                        newGeomLine = original.ToLine2D().GetJoined(otherLineString.ToLine2D(), settings);
                }

                if (newGeomLine == null)
                    throw new InvalidFeatureGeometryException(Feature);
                else
                {
                    // A null clean-up result keeps the joined line unchanged.
                    Line2D cleanedUp = newGeomLine.GetCleanedUp(tolerance);
                    if (cleanedUp != null)
                        newGeomLine = cleanedUp;
                    this.Geometry = GeomFactory.Default.BuildGeometry(newGeomLine);
                }
            }
            else
            {
                Line3D newGeomLine;
                // The 3D path does not validate either line before joining.
                if (original == null)
                    newGeomLine = otherLineString.ToLine3D();
                else
                    newGeomLine = original.ToLine3D().GetJoined(otherLineString.ToLine3D(), settings);

                Line3D cleanedUp = newGeomLine.GetCleanedUp(tolerance);
                if (cleanedUp != null)
                    newGeomLine = cleanedUp;
                // The 3D path writes the feature geometry directly instead of going through the
                // Geometry setter.
                this.Feature.Geometry = GeomFactory.Default.BuildGeometry(newGeomLine);
            }
        }

        /// <summary>
        /// Gets the conductors in the cross-section of the first of the duct's segments.
        /// For the duct inside of the duct, this only applies to the conductors on this
        /// duct and not to the ones inside an inner duct.
        /// </summary>
        /// <returns>The collection of conductors.</returns>
        [NotNull]
        [Obsolete("Use GetConductors(bool onlyImmediate) instead", true)]
        public FeatureItemCollection<IConductor> GetConductors()
        {
            return GetConductors(true);
        }

        [NotNull]
        public FeatureItemCollection<IConductor> GetConductors(bool onlyImmediateConductors)
        {
            var conductorsFid = GetConductorsFID(onlyImmediateConductors);
            var retVal = Conductor.Get(Connection, conductorsFid);
            retVal.WatchExpiration = false;
            return retVal;
        }

        /// <summary>
        /// Lazily yields conductor FIDs from this duct's links and, if requested, from all inner
        /// ducts at every depth.
        /// </summary>
        private IEnumerable<long> GetConductorsFID(bool onlyImmediateConductors)
        {
            DBTable ductConductorList = new DBTable(Connection, DuctConductor.FEATURE_CLASS_NAME);

            var immediateConductors = (from r in ductConductorList.GetRecords(
                DuctConductor.ATTRIBUTE_FID_DUCT, new[] { FID }, DuctConductor.ATTRIBUTE_FID_CONDUCTOR)
                                            select r.GetInt64(0, 0));

            if (!onlyImmediateConductors)
            {
                var innerDucts = GetInnerDuctsFID(false);
                immediateConductors = immediateConductors.Concat(from r in ductConductorList.GetRecords(
                    DuctConductor.ATTRIBUTE_FID_DUCT, innerDucts, DuctConductor.ATTRIBUTE_FID_CONDUCTOR)
                                                                 select r.GetInt64(0, 0));
            }

            return immediateConductors;
        }

        public long GetConductorsCount(bool onlyImmediateConductors)
        {
            if (onlyImmediateConductors)
            {
                return ExtensionMethods.GetRelatedTableCount(
                    Connection,
                    FeatureClass.Name,
                    DuctConductor.ATTRIBUTE_FID_DUCT,
                    DuctConductor.FEATURE_CLASS_NAME,
                    DuctConductor.ATTRIBUTE_FID_CONDUCTOR,
                    Conductor.FEATURE_CLASS_NAME,
                    FID);
            }
            else
            {
                // This duct's own FID is appended so that the count covers its direct conductors
                // too.
                IEnumerable<long> innerDucts = GetInnerDuctsFID(false).Concat(new[] { FID });
                return ExtensionMethods.GetRelatedTableCount(
                    Connection,
                    FeatureClass.Name,
                    DuctConductor.ATTRIBUTE_FID_DUCT,
                    DuctConductor.FEATURE_CLASS_NAME,
                    DuctConductor.ATTRIBUTE_FID_CONDUCTOR,
                    Conductor.FEATURE_CLASS_NAME,
                    innerDucts);
            }
        }

        /// <summary>
        /// A position counts as taken when an inner-duct link or a conductor link uses it. Links
        /// with a null position are ignored.
        /// </summary>
        private bool IsPositionNumberOccupied(long positionNumber)
        {
            FeatureItemCollection<DuctDuct> ductDucts = GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
                if (ductDuct.PositionNumber.HasValue)
                    if (ductDuct.PositionNumber.Value == positionNumber)
                        return true;

            FeatureItemCollection<DuctConductor> ductConductors = this.GetDuctConductors();
            foreach (DuctConductor ductConductor in ductConductors)
                if (ductConductor.PositionNumber.HasValue)
                    if (ductConductor.PositionNumber.Value == positionNumber)
                        return true;

            return false;
        }

        /// <summary>
        /// Get wether or not the duct is standalone. The duct if standalone if it doesn't
        /// contain any segment or any inner duct inside it.
        /// </summary>
        /// <returns>
        /// Whether or not the duct is standalone
        /// </returns>
        public bool IsStandaloneDuct()
        {
            // Standalone means no segment links and no links to containing ducts. Inner ducts and
            // conductors do not count.
            return GetSegmentDuctsCount() == 0 && GetOuterDuctDuctsCount() == 0;
        }

        /// <summary>
        /// Validates if a duct can be moved to the segments identified by the given Feature ids.
        /// </summary>
        /// <param name="segments"> The segments. </param>
        /// <param name="throwException"> if set to <c>true</c> [throw exception]. </param>
        /// <returns>
        /// whether the move can be done or not
        /// </returns>
        public bool ValidateMove([NotNull] IEnumerable<ISegment> segments, bool throwException)
        {
            return ValidateMove(new LineStringFeatureItemCollection<ISegment>(Connection, segments), throwException);
        }

        /// <summary>
        /// Validates if a duct can be moved to the segments identified by the given Feature ids.
        /// </summary>
        /// <param name="segments"> The segments. </param>
        /// <param name="throwException"> if set to <c>true</c> [throw exception]. </param>
        /// <returns>
        /// whether the move can be done or not
        /// </returns>
        public bool ValidateMove([NotNull] LineStringFeatureItemCollection<ISegment> segments, bool throwException)
        {
            //exceptions:
            //- has conductors for diffrent Cross-Sections
            //- duct already in the segment
            //- if segments must be consecutive
            if (segments == null)
                throw new ArgumentNullException("segments");

            if (segments.Count == 0)
            {
                Log.Warn("Segment count = 0");
                return false;
            }

            // exception description: "Duct has conductors in other ducts than the
            // ducts you want to move it to therefore given segments if part of
            // the conductor is laying on segment of other duct"
            // this is to validate case when there is conductor on 1st. duct, and duct with another conductor on the top
            FeatureItemCollection<IConductor> conductors = GetConductors(false);
            // A conductor inside this duct or its inner ducts that has more than one duct or
            // segment link is reported. Here it stops the move only when throwException is true;
            // otherwise the loop carries on.
            foreach (IConductor conductor in conductors)
            {
                FeatureItemCollection<DuctConductor> ductConductors = conductor.GetDuctConductors();
                FeatureItemCollection<SegmentConductor> segmentConductors = conductor.GetSegmentConductors();

                if (ductConductors.Count + segmentConductors.Count > 1)
                {
                    string errorMessage = string.Format(
                        Resources.exception_CantMoveDuct0InnersGoingOtherElements,
                        FID);

                    if (throwException)
                    {
                        throw new DuctMoveException(errorMessage);
                    }
                }
            }

            // Same rule for inner ducts: more than one segment or containing-duct link stops the
            // move only in throwing mode.
            FeatureItemCollection<IDuct> innerDucts = GetInnerDucts(false);
            foreach (IDuct innerDuct in innerDucts)
            {
                FeatureItemCollection<SegmentDuct> segmentDucts = innerDuct.GetSegmentDucts();
                FeatureItemCollection<DuctDuct> ductDucts = innerDuct.GetOuterDuctDucts();

                if (ductDucts.Count + segmentDucts.Count > 1)
                {
                    string errorMessage = string.Format(
                        Resources.exception_CantMoveDuct0InnersGoingOtherElements,
                        FID);

                    if (throwException)
                    {
                        throw new DuctMoveException(errorMessage);
                    }
                }
            }


            // check for ducarea, ductsand conductor must not have ducarea
            //
            if (HasDuctArea())
            {
                string errorMessage = String.Format(Resources.exception_DuctHasRelatedDuctArea, FID);

                if (throwException)
                    throw new DuctMoveException(errorMessage);
                return false;
            }

            // validate that duct dont have one assigned - this is mainly for 
            // validation of auto generaed ducts from normal and telecom,
            // if normal duct is moved, telecom must always follow normal duct
            if (LogicalCrossSection.DoesDuctComeFromTemplate(this))
            {
                string errorMessage = string.Format(Resources.exception_CantMoveDuct0FromCsTemplate, FID);

                if (throwException)
                {
                    throw new DuctMoveException(errorMessage);
                }

                return false;
            }

            // validate that we can excatly place the duct, if we are moving it
            // in the segment, where is already some duct, there can be just 1 new
            // duct, if more it wont be excatly placed, because afterwards there is
            // no more place
            foreach (ISegment segment in segments)
            {
                if (segment.Template == null)
                    throw new NoTemplateAssociatedException(
                        String.Format(
                            Resources.ErrorMessage_NoTemplateAssigned,
                            segment.Feature.FID));

                // A full target segment is still accepted when this duct is already linked to it
                // at a position that counts as unassigned with onlyEmpty false.
                if (segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(true).Length == 0)
                {
                    // if there is one segmentduct left free on the position of this tuct, it is ok
                    bool hasMatchingSegmentDuct = false;
                    FeatureItemCollection<SegmentDuct> sds = this.GetSegmentDucts();
                    foreach (SegmentDuct sd in sds)
                    {
                        if (sd.SegmentFID == segment.FID && sd.DuctFID == this.FID)
                        {
                            List<long> unassignedPositions =
                                new List<long>(
                                    segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(false));
                            // PositionNumber is read with .Value, so a matching link with a null
                            // position throws here.
                            if (unassignedPositions.Contains(sd.PositionNumber.Value))
                            {
                                hasMatchingSegmentDuct = true;
                                break;
                            }
                        }
                    }

                    if (!hasMatchingSegmentDuct)
                    {
                        Log.ErrorFormat("Segment {0} has not enough unassigned snappoints", segment.FID);

                        if (throwException)
                        {
                            throw new NoUnassignedSnappointsAvailableException(
                                string.Format(
                                    Resources.exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23, 
                                    segment.FeatureClass.Caption,
                                    segment.FID,
                                    this.FeatureClass.Caption,
                                    this.FID));
                        }

                        return false;
                    }
                }
            }

            // The check sorts the caller's collection in place. Order checks run after all
            // capacity checks.
            segments.Sort();
            if (!segments.Consecutive)
            {
                if (throwException)
                {
                    throw new SegmentNotConsecutiveException();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the duct to the defined segments.
        /// </summary>
        /// <param name="segments"> The segments. </param>
        public void MoveTo([NotNull] IEnumerable<ISegment> segments)
        {
            if (Log.IsDebugEnabled)
                Log.DebugFormat("Move the duct {0} to the segments ({1})", FID, StringUtils.Join(",", segments));
            // A LineStringFeatureItemCollection argument is used directly and may be sorted in
            // place. Other sequences are copied first.
            LineStringFeatureItemCollection<ISegment> lineSegments = segments as LineStringFeatureItemCollection<ISegment>;
            if (lineSegments == null)
                lineSegments = new LineStringFeatureItemCollection<ISegment>(Connection, segments);
            else
                lineSegments = (LineStringFeatureItemCollection<ISegment>)segments;

            // Sorting happens only when the given order is not already consecutive.
            if (!lineSegments.Consecutive)
            {
                lineSegments.Sort();
            }
            ValidateMove(lineSegments, true);

            // The old segments are captured before any link is removed, so their cross sections
            // can be refreshed afterwards.
            FeatureItemCollection<ISegment> originalSegments = GetSegments(false);

            // delete cross section ducts
            FeatureItemCollection<CrossSectionDuct> csDucts = this.GetCrossSectionDucts();
            
            // Cascading deletes of ducts and conductors are suspended while cross-section ducts
            // are removed. They are resumed in reverse order even if a delete throws.
            bool suspendDuctDeletion = FeatureRules.SuspendDeleteDuct();
            bool suspendConductorDeletion = FeatureRules.SuspendDeleteConductor();
            try
            {
                foreach (CrossSectionDuct csDuct in csDucts)
                {
                    csDuct.Delete(true, true);
                }
            }
            finally
            {
                FeatureRules.ResumeDeleteConductor(suspendConductorDeletion);
                FeatureRules.ResumeDeleteDuct(suspendDuctDeletion);
            }

            // delete segment ducts
            FeatureItemCollection<SegmentDuct> segmentDucts = GetSegmentDucts();
            if (segmentDucts.Count > 0)
            {
                segmentDucts[0].FeatureClass.DeleteFeatures(segmentDucts.GetFIDs());
            }

            // delete duct ducts
            FeatureItemCollection<DuctDuct> outerDuctDucts = GetOuterDuctDucts();
            if (outerDuctDucts.Count > 0)
            {
                outerDuctDucts[0].FeatureClass.DeleteFeatures(outerDuctDucts.GetFIDs());
            }

            // set geometry to empty to prevent trying to 'correct' the geometry
            Geometry = null;

            // add the duct to its new segments
            foreach (ISegment segment in lineSegments)
            {
                // -1 is passed as the position for every new segment.
                segment.AddDuct(this, -1);
            }

            // refresh cs ducts and csconductors on the old segments
            foreach (ISegment originalSegment in originalSegments)
            {
                var lcs = originalSegment.GetLogicalCrossSection();
                // Old segments are refreshed after the new links exist, so their cross sections
                // drop this duct.
                lcs.RefreshCrossSections(true);
            }

            // update geometry
            LoadGeometry();

            // update the geometry of the conductor to be the same as the ducts
            FeatureClass conductorFeatureClass = Conductor.GetGeometryFeatureClass(Connection);
            // The projection is lazy. Geometry is assigned while UpdateFeatures enumerates it,
            // after LoadGeometry has rebuilt the duct's geometry.
            IEnumerable<Feature> features = GetConductors(false).OfType<IConductor>().Select(conductor =>
            {
                conductor.Geometry = Geometry;
                return ((IGeometryFeatureItem)conductor).GeomFeature;
            });

            conductorFeatureClass.UpdateFeatures(features, true);

            // Inner ducts copy the geometry only when this duct has its own GEOM.
            if (GeomFeature != null)
            {
                FeatureClass ductFeatureClass = Connection.FeatureClasses.Get(Duct.FEATURE_CLASS_NAME);
                IEnumerable<Feature> featuresDuct = GetInnerDucts(false).OfType<IDuct>().Select(duct =>
                {
                    ((ILineStringFeatureItem)duct).Geometry = Geometry;
                    return ((IGeometryFeatureItem)duct).GeomFeature;
                });

                ductFeatureClass.UpdateFeatures(featuresDuct, true);
            }
        }

        /// <summary>
        /// Validates if a duct can be moved to the defined ducts.
        /// </summary>
        /// <param name="ducts">The ducts.</param>
        /// <param name="throwException">if set to <c>true</c> [throw exception].</param>
        /// <returns>whether the move can be done or not</returns>
        public bool ValidateMove([NotNull] IEnumerable<IDuct> ducts,
            bool throwException)
        {
            return ValidateMove(new LineStringFeatureItemCollection<IDuct>(Connection, ducts), throwException);
        }

        /// <summary>
        /// Validates if a duct can be moved to the defined ducts.
        /// </summary>
        /// <param name="ducts">The ducts.</param>
        /// <param name="throwException">if set to <c>true</c> [throw exception].</param>
        /// <returns>
        /// whether the move can be done or not
        /// </returns>
        public bool ValidateMove([NotNull] LineStringFeatureItemCollection<IDuct> ducts,
            bool throwException)
        {
            //exceptions:
            // - Duct has conductors
            // - Duct already in the destination duct
            // - Duct has itself
            // - Inners of the duct are different
            // - Number of ducts

            //Move can be done if:
            // - the destination Duct has free places

            if (ducts == null)
                throw new ArgumentNullException("ducts");

            if (ducts.Count == 0)
            {
                Log.Warn("Ducts count = 0");
                return false;
            }

            // exception description: "Duct has conductors in other ducts than the
            // ducts you want to move it to therefore given segments if part of
            // the conductor is laying on segment of other duct"
            // this is to validate case when there is conductor on 1st. duct, and duct with another conductor on the top
            FeatureItemCollection<IConductor> conductors = GetConductors(false);
            foreach (IConductor conductor in conductors)
            {
                FeatureItemCollection<DuctConductor> ductConductors = conductor.GetDuctConductors();
                FeatureItemCollection<SegmentConductor> segmentConductors = conductor.GetSegmentConductors();

                if (ductConductors.Count + segmentConductors.Count > 1)
                {
                    string errorMessage = string.Format(
                        Resources.exception_CantMoveDuct0InnersGoingOtherElements,
                        FID);

                    if (throwException)
                    {
                        throw new DuctMoveException(errorMessage);
                    }
                }
            }

            FeatureItemCollection<IDuct> innerDucts = GetInnerDucts(false);
            foreach (IDuct innerDuct in innerDucts)
            {
                FeatureItemCollection<SegmentDuct> segmentDucts = innerDuct.GetSegmentDucts();
                // In the duct-target check, an inner duct's own inner-duct links are counted
                // together with its segment links.
                FeatureItemCollection<DuctDuct> ductDucts = innerDuct.GetDuctDucts();

                if (ductDucts.Count + segmentDucts.Count > 1)
                {
                    string errorMessage = string.Format(
                        Resources.exception_CantMoveDuct0InnersGoingOtherElements,
                        FID);

                    if (throwException)
                    {
                        throw new DuctMoveException(errorMessage);
                    }
                }
            }

            // check for ducarea, ductsand conductor must not have ducarea
            //
            if (HasDuctArea())
            {
                string errorMessage = String.Format(Resources.exception_DuctHasRelatedDuctArea, FID);

                if (throwException)
                {
                    throw new DuctMoveException(errorMessage);
                }

                return false;
            }

            foreach (IDuct duct in ducts)
            {
                // A duct cannot be moved into itself.
                if (duct.FID == FID)
                {
                    if (throwException)
                    {
                        throw new DuctMoveException(Resources.exception_DuctCanNotBeMovedToHimSelf);
                    }
                    return false;
                }

                // A duct cannot be moved into one of its inner ducts at any depth.
                if (innerDucts.Contains(duct))
                {
                    if (throwException)
                    {
                        throw new DuctMoveException(String.Format(
                            Resources.exception_CantMoveDuct0ToItsInnerDuct1, FID, duct.FID));
                    }

                    return false;
                }
            }

            // validate that we can excatly place the duct, if we are moving it
            // in the duct, where is already some duct, there can be just 1 new
            // duct, if more it wont be excatly placed, because afterwards there is
            // no more place
            foreach (IDuct duct in ducts)
            {
                if (duct.Template == null)
                    throw new NoTemplateAssociatedException(
                        String.Format(
                            Resources.exception_TemplateNotDefinedFor01,
                            duct.FeatureClass.Caption,
                            duct.FID));

                // A full target duct is still accepted when this duct is already one of its
                // immediate inner ducts, which is the replace case.
                if (duct.GetUnassignedSnappoint(true).Length == 0 &&
                    !duct.GetInnerDucts(true).Contains(FID)) // special case: Replace.
                {
                    Log.ErrorFormat("Duct {0} has not enough unassigned snappoints", duct.FID);

                    if (throwException)
                    {
                        throw new NoUnassignedSnappointsAvailableException(
                            string.Format(
                                Resources.exception_NotEnoughUnassignedSnapPointsAvailableOnThe01ToMoveThe23,
                                duct.FeatureClass.Caption,
                                duct.FID,
                                this.FeatureClass.Caption,
                                this.FID));
                    }

                    return false;
                }
            }

            // Sorts the caller's collection in place before testing the order.
            ducts.Sort();
            if (!ducts.Consecutive)
            {
                if (throwException)
                {
                    throw new DuctNotConsecutiveException();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the duct to the defined ducts.
        /// </summary>
        /// <param name="ducts">The ducts.</param>
        public void MoveTo([NotNull] IEnumerable<IDuct> ducts)
        {
            LineStringFeatureItemCollection<IDuct> lsDucts = new LineStringFeatureItemCollection<IDuct>(Connection, ducts);
            MoveTo(lsDucts);
        }

        /// <summary>
        /// Moves the duct to the defined ducts.
        /// </summary>
        /// <param name="ducts">The ducts.</param>
        public void MoveTo([NotNull] LineStringFeatureItemCollection<IDuct> ducts)
        {
            if (Log.IsDebugEnabled)
                Log.DebugFormat("Move the duct {0} to the duct ({1})", FID, StringUtils.Join(",", ducts));

            // Validation throws on any failure, so nothing is changed unless the move passes.
            ValidateMove(ducts, true);

            // delete the already existing link between the duct being replaced and its current container(s)
            // this auto-updates the cs ducts and conductors of the containers with the deleted relation
            FeatureItemCollection<ISegment> originalContainingSegments = GetSegments();
            FeatureItemCollection<CrossSectionDuct> csDucts = GetCrossSectionDucts();
            
            bool suspendDuctDeletion = FeatureRules.SuspendDeleteDuct();
            bool suspendConductorDeletion = FeatureRules.SuspendDeleteConductor();
            try
            {
                foreach (CrossSectionDuct csDuct in csDucts)
                {
                    csDuct.Delete(true, true);
                }
            }
            finally
            {
                FeatureRules.ResumeDeleteConductor(suspendConductorDeletion);
                FeatureRules.ResumeDeleteDuct(suspendDuctDeletion);
            }

            FeatureItemCollection<SegmentDuct> segmentDucts = GetSegmentDucts();
            if (segmentDucts.Count > 0)
            {
                segmentDucts[0].FeatureClass.DeleteFeatures(
                    segmentDucts.GetFIDs());
            }

            FeatureItemCollection<DuctDuct> outerDuctDucts = GetOuterDuctDucts();
            if (outerDuctDucts.Count > 0)
            {
                outerDuctDucts[0].FeatureClass.DeleteFeatures(
                    outerDuctDucts.GetFIDs());
            }

            // add the duct to its new destination duct(s)
            foreach (IDuct destinationDuct in ducts)
            {
                // Each target gives this duct its lowest free snappoint and extends this duct's
                // geometry with the target's segments.
                destinationDuct.AddDuct(this);
            }

            // refresh cs ducts and conductors on the old containing segments
            foreach (ISegment originalSegment in originalContainingSegments)
            {
                LogicalCrossSection originalLogCs = originalSegment.GetLogicalCrossSection();
                originalLogCs.RefreshCrossSections(true);
            }

            // update geometry
            LoadGeometry();

            // update the geometry of the conductor to be the same as the ducts
            FeatureClass conductorFeatureClass = Conductor.GetGeometryFeatureClass(Connection);

            // Lazy projection: each conductor takes the reloaded duct geometry while
            // UpdateFeatures enumerates it.
            IEnumerable<Feature> features = GetConductors(false).OfType<IConductor>().Select(conductor =>
            {
                conductor.Geometry = Geometry;
                return ((IGeometryFeatureItem)conductor).GeomFeature;
            });

            conductorFeatureClass.UpdateFeatures(features, true);

            if (GeomFeature != null)
            {
                FeatureClass ductFeatureClass = Connection.FeatureClasses.Get(Duct.FEATURE_CLASS_NAME);
                IEnumerable<Feature> featureDucts = GetInnerDucts(false).OfType<IDuct>().Select(duct =>
                {
                    ((ILineStringFeatureItem)duct).Geometry = Geometry;
                    return ((IGeometryFeatureItem)duct).GeomFeature;
                });

                ductFeatureClass.UpdateFeatures(featureDucts, true);
            }
        }

        /// <summary>
        /// Gets the parent segments.
        /// </summary>
        /// <value>
        /// The parent segments.
        /// </value>
        [NotNull]
        public ICollection<ISegment> ParentSegments
        {
            get
            {
                // Copies the unsorted segments, including those of containing ducts, into a plain
                // list.
                var parentSegments = GetSegments();
                List<ISegment> segments =
                    new List<ISegment>(parentSegments.Count);

                foreach (ISegment segment in parentSegments)
                    segments.Add(segment);

                return segments;
            }
        }

        /// <summary>
        /// Gets the cross section ducts.
        /// </summary>
        /// <returns>
        /// The cross section ducts.
        /// </returns>
        [NotNull]
        public GeometryFeatureItemCollection<CrossSectionDuct> GetCrossSectionDucts()
        {
            GeometryFeatureItemCollection<CrossSectionDuct> csDucts = new GeometryFeatureItemCollection<CrossSectionDuct>(Connection);

            //get the immediate segments fid
            DBTable segmentDucts = new DBTable(Connection, "EL_SEGMENT_DUCT");

            // Collects cross-section ducts through both paths: the segment links of this duct and
            // its links inside containing ducts.
            var immediateSegments = (from r in segmentDucts.GetRecords(SegmentDuct.ATTRIBUTE_FID_DUCT, new[] { FID }, "FID")
                                     select r.GetInt64(0, 0L));

            //get the immediate csducts
            DBTable csDuctList = new DBTable(Connection, "EL_CS_DUCT");

            IEnumerable<long> queried = (from r in csDuctList.GetRecords(CrossSectionDuct.ATTRIBUTE_FID_SEGMENT_DUCT, immediateSegments, "FID")
                                           select r.GetInt64(0, 0L));

            //get the csducts of the inners
            DBTable ductDuctList = new DBTable(Connection, "EL_DUCT_DUCT");

            var ductDucts = from r in ductDuctList.GetRecords(DuctDuct.ATTRIBUTE_FID_DUCT, new[] { FID }, "FID")
                            select r.GetInt64(0, 0L);

            //get the csducts
            queried = queried.Concat(from r in csDuctList.GetRecords(CrossSectionDuct.ATTRIBUTE_FID_DUCT_DUCT, ductDucts, "FID")
                                     select r.GetInt64(0, 0L));

            var cccs = CrossSectionDuct.Get(Connection, queried);
            foreach (CrossSectionDuct csduct in cccs)
                csDucts.Add(csduct);
            csDucts.WatchExpiration = false;
            return csDucts;
        }

        /// <summary>
        /// Gets the unassigned snappoint position numbers of the duct.
        /// </summary>
        /// <returns>The unassigned places.</returns>
        [NotNull]
        public long[] GetUnassignedSnappoint(bool onlyEmptyOnes)
        {
            // Without a template, no position exists and the result is always empty.
            List<long> retVal = new List<long>();

            if (TemplateHelper == null)
                return retVal.ToArray();

            List<long> positionNumbers = TemplateHelper.GetUnassignedPositionNumber();

            // With onlyEmptyOnes, template positions used by links are removed and the rest is
            // sorted ascending. Otherwise the template list is returned as is, unsorted and
            // unfiltered.
            if (onlyEmptyOnes)
            {
                foreach (long l in positionNumbers)
                {
                    if (!IsPositionNumberOccupied(l))
                    {
                        retVal.Add(l);
                    }
                }

                retVal.Sort();

                return retVal.ToArray();
            }

            return positionNumbers.ToArray();
        }

        /// <summary>
        /// Valid the duct item
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns>true if is valid</returns>
        public bool IsValid(out string errorMsg)
        {
            // Stops at the first invalid link or missing related feature, and the message explains
            // it. Inner ducts are checked recursively.
            errorMsg = string.Empty;

            FeatureItemCollection<DuctDuct> ductDucts = GetDuctDucts();
            foreach (DuctDuct ductDuct in ductDucts)
            {
                // verify each ductduct
                if (!ductDuct.IsValid(out errorMsg))
                    return false;

                // verify the related inner duct
                IDuct innerDuct = ductDuct.GetDuct();
                if (innerDuct == null)
                {
                    errorMsg = string.Format(
                        Resources.errorMsg_InvalidFeature01CantFindRelatedDuct,
                        DuctDuct.FEATURE_CLASS_NAME,
                        ductDuct.FID);
                    return false;
                }

                if (!innerDuct.IsValid(out errorMsg))
                    return false;
            }

            FeatureItemCollection<DuctConductor> ductConductors = this.GetDuctConductors();
            foreach (DuctConductor ductConductor in ductConductors)
            {
                if (!ductConductor.IsValid(out errorMsg))
                    return false;

                IConductor conductor = ductConductor.GetConductor();
                if (conductor == null)
                {
                    // The message names the segment-duct class even though the failing item is a
                    // conductor link.
                    errorMsg = string.Format(
                        Resources.errorMsg_InvalidFeature01CantFindRelatedConductor,
                        SegmentDuct.FEATURE_CLASS_NAME,
                        ductConductor.FID);
                    return false;
                }
            }

            return true;
        }

        public bool IsCompatibleWithTemplate(Template ductTemplate, out string errorMsg)
        {
            // The check is delegated to the template helper; errorMsg is filled only when the
            // template does not fit.
            return DuctTemplateHelper.CheckCompatibleTemplate(this, ductTemplate, out errorMsg);
        }

        /// <summary>
        /// Without GEOM, the dimension count comes from the duct's own feature class.
        /// </summary>
        public override int Dimensions
        {
            get
            {
                if (GeomFeature == null)
                    return FeatureClass.Dimensions;
                else
                    return base.Dimensions;
            }
        }

        /// <summary>
        /// Without GEOM, the tolerance comes from the duct's own feature class; otherwise from the
        /// geometry feature's class.
        /// </summary>
        public override double Tolerance
        {
            get
            {
                if (GeomFeature == null)
                    return FeatureClass.Tolerance;
                else
                    return GeomFeature.FeatureClass.Tolerance;
            }
        }

    }
}
