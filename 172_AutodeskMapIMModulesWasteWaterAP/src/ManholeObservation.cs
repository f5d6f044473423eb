using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The API class for WW_MANHOLE_OBSERVE features.
    /// </summary>
    [FeatureItem("WW_MANHOLE_OBSERVE")]
    public class ManholeObservation : Observation, IClassifiable
    {
        /// <summary>
        /// This logger is shared by all instances and is used only by the static IsValidFeature
        /// check.
        /// </summary>
        static readonly ILog logger = LogManager.GetLogger(typeof(ManholeObservation));

        /// <summary>
        /// The name of this feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MANHOLE_OBSERVE";

        /// <summary>
        /// The name of the Characterization1 attribute.
        /// </summary>
        public const string ATTRIBUTE_CHARACTERIZATION1 = "CHARACTERIZATION1";

        /// <summary>
        /// The name of the Characterization2 attribute.
        /// </summary>
        public const string ATTRIBUTE_CHARACTERIZATION2 = "CHARACTERIZATION2";

        /// <summary>
        /// The name of the ClassificationValuesWriteProtected attribute.
        /// </summary>
        public const string ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";

        /// <summary>
        /// The name of the DamageNumber attribute.
        /// </summary>
        public const string ATTRIBUTE_DAMAGE_NUMBER = "DAMAGE_NUMBER";

        /// <summary>
        /// The name of the DatePreevaluation attribute.
        /// </summary>
        public const string ATTRIBUTE_DATE_PREEVALUATION = "DATE_PREEVALUATION";

        /// <summary>
        /// The name of the InspectionFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";

        /// <summary>
        /// The name of the ManholeFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_MANHOLE = "FID_MANHOLE";

        /// <summary>
        /// The name of the ManholeRehabilitationFID attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_MANHOLE_REHABILITATION = "FID_MANHOLE_REHABILITATION";

        /// <summary>
        /// The name of the Frame attribute.
        /// </summary>
        public const string ATTRIBUTE_FRAME = "FRAME";

        /// <summary>
        /// The name of the DakCleanUpID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_DAK_CLEAN_UP = "ID_DAK_CLEAN_UP";

        /// <summary>
        /// The name of the DalCleanUpID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_DAL_CLEAN_UP = "ID_DAL_CLEAN_UP";

        /// <summary>
        /// The name of the ManholeAreaID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_MANHOLE_AREA = "ID_MANHOLE_AREA";

        /// <summary>
        /// The name of the PhotoMediumID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_PHOTO_MEDIUM = "ID_PHOTO_MEDIUM";

        /// <summary>
        /// The name of the PreevaluationID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_PREEVALUATION = "ID_PREEVALUATION";

        /// <summary>
        /// The name of the ProcRestructuringNID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_PROC_RESTRUCTURING_N = "ID_PROC_RESTRUCTURING_N";

        /// <summary>
        /// The name of the SectionDamageID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_SECTION_DAMAGE = "ID_SECTION_DAMAGE";

        /// <summary>
        /// The name of the StructuralPartID attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_STRUCTURAL_PART = "ID_STRUCTURAL_PART";

        /// <summary>
        /// The name of the IgnoredErrors attribute.
        /// </summary>
        public const string ATTRIBUTE_IGNORED_ERRORS = "IGNORED_ERRORS";

        /// <summary>
        /// The name of the IsConnection attribute.
        /// </summary>
        public const string ATTRIBUTE_IS_CONNECTION = "IS_CONNECTION";

        /// <summary>
        /// The name of the IsLatest attribute.
        /// </summary>
        public const string ATTRIBUTE_IS_LATEST = "IS_LATEST";

        /// <summary>
        /// The name of the LongText attribute.
        /// </summary>
        public const string ATTRIBUTE_LONG_TEXT = "LONG_TEXT";

        /// <summary>
        /// The name of the MaxSKeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_MAXSKEAUTO = "MAXSKEAUTO";

        /// <summary>
        /// The name of the MaxSZeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_MAXSZEAUTO = "MAXSZEAUTO";

        /// <summary>
        /// The name of the Narrative attribute.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// The name of the ObservationCode attribute.
        /// </summary>
        public const string ATTRIBUTE_OBSERVATION_CODE = "OBSERVATION_CODE";

        /// <summary>
        /// The name of the Picture1 attribute.
        /// </summary>
        public const string ATTRIBUTE_PICTURE_1 = "PICTURE_1";

        /// <summary>
        /// The name of the Picture2 attribute.
        /// </summary>
        public const string ATTRIBUTE_PICTURE_2 = "PICTURE_2";

        /// <summary>
        /// The name of the Picture3 attribute.
        /// </summary>
        public const string ATTRIBUTE_PICTURE_3 = "PICTURE_3";

        /// <summary>
        /// The name of the Picture4 attribute.
        /// </summary>
        public const string ATTRIBUTE_PICTURE_4 = "PICTURE_4";

        /// <summary>
        /// The name of the Picture5 attribute.
        /// </summary>
        public const string ATTRIBUTE_PICTURE_5 = "PICTURE_5";

        /// <summary>
        /// The name of the PictureName attribute.
        /// </summary>
        public const string ATTRIBUTE_PICTURE_NAME = "PICTURE_NAME";

        /// <summary>
        /// The name of the PositionFrom attribute.
        /// </summary>
        public const string ATTRIBUTE_POSITIONFROM = "POSITIONFROM";

        /// <summary>
        /// The name of the PositionTo attribute.
        /// </summary>
        public const string ATTRIBUTE_POSITIONTO = "POSITIONTO";

        /// <summary>
        /// The name of the Preevaluator attribute.
        /// </summary>
        public const string ATTRIBUTE_PREEVALUATOR = "PREEVALUATOR";

        /// <summary>
        /// The name of the QuantificationNumeric1 attribute.
        /// </summary>
        public const string ATTRIBUTE_QUANTIFICATION_1_NUMERIC = "QUANTIFICATION_1_NUMERIC";

        /// <summary>
        /// The name of the QuantificationText1 attribute.
        /// </summary>
        public const string ATTRIBUTE_QUANTIFICATION_1_TEXT = "QUANTIFICATION_1_TEXT";

        /// <summary>
        /// The name of the QuantificationNumeric2 attribute.
        /// </summary>
        public const string ATTRIBUTE_QUANTIFICATION_2_NUMERIC = "QUANTIFICATION_2_NUMERIC";

        /// <summary>
        /// The name of the QuantificationText2 attribute.
        /// </summary>
        public const string ATTRIBUTE_QUANTIFICATION_2_TEXT = "QUANTIFICATION_2_TEXT";

        /// <summary>
        /// The name of the RehabilitationDesignation attribute.
        /// </summary>
        public const string ATTRIBUTE_REHABILITATION_DESIGNATION = "REHABILITATION_DESIGNATION";

        /// <summary>
        /// The name of the SKBeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SKBEAUTO = "SKBEAUTO";

        /// <summary>
        /// The name of the SKBvAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SKBVAUTO = "SKBVAUTO";

        /// <summary>
        /// The name of the SKBvManu attribute.
        /// </summary>
        public const string ATTRIBUTE_SKBVMANU = "SKBVMANU";

        /// <summary>
        /// The name of the SKDeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SKDEAUTO = "SKDEAUTO";

        /// <summary>
        /// The name of the SKDvAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SKDVAUTO = "SKDVAUTO";

        /// <summary>
        /// The name of the SKDvManu attribute.
        /// </summary>
        public const string ATTRIBUTE_SKDVMANU = "SKDVMANU";

        /// <summary>
        /// The name of the SKSeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SKSEAUTO = "SKSEAUTO";

        /// <summary>
        /// The name of the SKSvAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SKSVAUTO = "SKSVAUTO";

        /// <summary>
        /// The name of the SKSvManu attribute.
        /// </summary>
        public const string ATTRIBUTE_SKSVMANU = "SKSVMANU";

        /// <summary>
        /// The name of the StandardAnnotationDwa attribute.
        /// </summary>
        public const string ATTRIBUTE_STANDARD_ANNOTATION_DWA = "STANDARD_ANNOTATION_DWA";

        /// <summary>
        /// The name of the StatusRestructuring attribute.
        /// </summary>
        public const string ATTRIBUTE_STATUS_RESTRUCTURING = "STATUS_RESTRUCTURING";

        /// <summary>
        /// The name of the SZBeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SZBEAUTO = "SZBEAUTO";

        /// <summary>
        /// The name of the SZBvAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SZBVAUTO = "SZBVAUTO";

        /// <summary>
        /// The name of the SZDeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SZDEAUTO = "SZDEAUTO";

        /// <summary>
        /// The name of the SZDvAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SZDVAUTO = "SZDVAUTO";

        /// <summary>
        /// The name of the SZSeAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SZSEAUTO = "SZSEAUTO";

        /// <summary>
        /// The name of the SZSvAuto attribute.
        /// </summary>
        public const string ATTRIBUTE_SZSVAUTO = "SZSVAUTO";

        /// <summary>
        /// The name of the TimeCode attribute.
        /// </summary>
        public const string ATTRIBUTE_TIMECODE = "TIMECODE";

        /// <summary>
        /// The name of the VerticalPosition attribute.
        /// </summary>
        public const string ATTRIBUTE_VERTICALPOSITION = "VERTICALPOSITION";

        /// <summary>
        /// The name of the VideoCounter attribute.
        /// </summary>
        public const string ATTRIBUTE_VIDEO_COUNTER = "VIDEO_COUNTER";
 
        /// <summary>
        /// Creates a new instance of the <see cref="ManholeObservation"/> class. You must call RegisterAPIType for your database before working with a new instance of ManholeObservation.
        /// </summary>
        /// <param name="feature">The feature to wrap.</param>
        public ManholeObservation([NotNull]Feature feature)
            : base(feature)
        {
        }

        /// <inheritdoc />
        public override long? MainFeatureFid { get { return ManholeFID; } }
        /// <inheritdoc />
        public override FeatureItem MainFeatureItem { get { return Manhole; } }
        /// <inheritdoc />
        public override Rehabilitation Rehabilitation { get { return ManholeRehabilitation; } }

        /// <summary>
        /// Gets or sets the value of the feature's Characterization1 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("CHARACTERIZATION1")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHARACTERIZATION1)]
        public override string Characterization1
        {
            get
            {
                // For every text attribute in this class, a database null reads back as an empty
                // string. Callers therefore get "" rather than null, despite the CanBeNull
                // marking.
                var attr = Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION1);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                // For every text attribute in this class, null and "" are both stored as an empty
                // string, never as a database null. Writing null and reading it back returns "",
                // so the two cannot be told apart afterwards.
                var attr = Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION1);
                // string.IsNullOrEmpty folds null into the empty case. A whitespace-only value is
                // not empty, so it is stored as given.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Characterization2 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("CHARACTERIZATION2")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHARACTERIZATION2)]
        public override string Characterization2
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION2);
                // A database null reads as "", the same as Characterization1.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION2);
                // Both null and "" are stored as an empty string.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's ClassificationValuesWriteProtected attribute.
        /// </summary>
        [FeatureAttribute("CLASS_VALUES_WRITE_PROTECTED")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
        public bool? ClassificationValuesWriteProtected
        {
            get
            {
                // For every nullable value attribute in this class, a database null comes back as
                // a null value of the property's type. Nothing is replaced with a default.
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
                return attr.ValueNullableBool;
            }
            set
            {
                // For every nullable value attribute in this class, writing null clears the column
                // to a database null, and any other value is stored unwrapped. Unlike the text
                // attributes, null here survives a read.
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's DamageNumber attribute.
        /// </summary>
        [FeatureAttribute("DAMAGE_NUMBER")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DAMAGE_NUMBER)]
        public long? DamageNumber
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DAMAGE_NUMBER);
                // A missing damage number reads as null, not 0.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DAMAGE_NUMBER);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's DatePreevaluation attribute.
        /// </summary>
        [FeatureAttribute("DATE_PREEVALUATION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_PREEVALUATION)]
        public DateTime? DatePreevaluation
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
                // A database null date reads as null, not DateTime.MinValue.
                return attr.ValueNullableDateTime;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
                // The DateTime is passed as given, and its Kind is not converted here.
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's InspectionFID attribute.
        /// </summary>
        [FeatureAttribute("FID_INSPECTION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION)]
        public override long? InspectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                // This key drives the Inspection relationship; clearing it makes Inspection return
                // null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                // Writing null here unlinks the inspection and does not touch the inspection row
                // itself.
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's ManholeFID attribute.
        /// </summary>
        [FeatureAttribute("FID_MANHOLE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE)]
        public long? ManholeFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);
                // This single key feeds Manhole, Fitting, MainFeatureFid and MainFeatureItem, so
                // changing it redirects all four.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);
                // Setting this moves the observation to another manhole or fitting. No check here
                // confirms that the FID exists in either table.
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's ManholeRehabilitationFID attribute.
        /// </summary>
        [FeatureAttribute("FID_MANHOLE_REHABILITATION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE_REHABILITATION)]
        public long? ManholeRehabilitationFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE_REHABILITATION);
                // This key drives ManholeRehabilitation and the Rehabilitation override.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE_REHABILITATION);
                // Clearing this key makes Rehabilitation read as null.
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Frame attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("FRAME")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FRAME)]
        public override string Frame
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FRAME);
                // A database null frame reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FRAME);
                // An empty or null frame is written as an empty string.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's DakCleanUpID attribute.
        /// </summary>
        [FeatureAttribute("ID_DAK_CLEAN_UP")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DAK_CLEAN_UP)]
        public long? DakCleanUpID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DAK_CLEAN_UP);
                // A missing lookup id reads as null; 0 is returned only when 0 is stored.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DAK_CLEAN_UP);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's DalCleanUpID attribute.
        /// </summary>
        [FeatureAttribute("ID_DAL_CLEAN_UP")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DAL_CLEAN_UP)]
        public long? DalCleanUpID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DAL_CLEAN_UP);
                // This works the same way as DakCleanUpID: null stays null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DAL_CLEAN_UP);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's ManholeAreaID attribute.
        /// </summary>
        [FeatureAttribute("ID_MANHOLE_AREA")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MANHOLE_AREA)]
        public long? ManholeAreaID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_MANHOLE_AREA);
                // An unset area id reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_MANHOLE_AREA);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's PhotoMediumID attribute.
        /// </summary>
        [FeatureAttribute("ID_PHOTO_MEDIUM")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PHOTO_MEDIUM)]
        public long? PhotoMediumID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PHOTO_MEDIUM);
                // An unset medium id reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PHOTO_MEDIUM);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's PreevaluationID attribute.
        /// </summary>
        [FeatureAttribute("ID_PREEVALUATION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PREEVALUATION)]
        public long? PreevaluationID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
                // An unset preevaluation id reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's ProcRestructuringNID attribute.
        /// </summary>
        [FeatureAttribute("ID_PROC_RESTRUCTURING_N")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PROC_RESTRUCTURING_N)]
        public long? ProcRestructuringNID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PROC_RESTRUCTURING_N);
                // An unset id reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PROC_RESTRUCTURING_N);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SectionDamageID attribute.
        /// </summary>
        [FeatureAttribute("ID_SECTION_DAMAGE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SECTION_DAMAGE)]
        public long? SectionDamageID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_SECTION_DAMAGE);
                // An unset section damage id reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_SECTION_DAMAGE);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's StructuralPartID attribute.
        /// </summary>
        [FeatureAttribute("ID_STRUCTURAL_PART")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_STRUCTURAL_PART)]
        public long? StructuralPartID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCTURAL_PART);
                // An unset structural part id reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_STRUCTURAL_PART);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's IgnoredErrors attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("IGNORED_ERRORS")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IGNORED_ERRORS)]
        public override string IgnoredErrors
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IGNORED_ERRORS);
                // A database null reads as "", so callers can parse the value without a null
                // check.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IGNORED_ERRORS);
                // Clearing the ignored errors writes an empty string, not a database null.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's IsConnection attribute.
        /// </summary>
        [FeatureAttribute("IS_CONNECTION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CONNECTION)]
        public bool? IsConnection
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_CONNECTION);
                // Here a database null stays null, so "unknown" stays separate from false, unlike
                // IsLatest.
                return attr.ValueNullableBool;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_CONNECTION);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's IsLatest attribute.
        /// </summary>
        [FeatureAttribute("IS_LATEST")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LATEST)]
        public override bool IsLatest
        {
            get
            {
                // IsLatest is read as a plain bool through ValueBool, with no null branch like the
                // other flags. What a database null yields depends on ValueBool.
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_LATEST);
                return attr.ValueBool;
            }
            set
            {
                // The value is assigned directly because a non-nullable bool has no null case to
                // map.
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_LATEST);
                attr.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's LongText attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("LONG_TEXT")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LONG_TEXT)]
        public string LongText
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_LONG_TEXT);
                // A database null long text reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_LONG_TEXT);
                // Null or empty long text is stored as an empty string.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's MaxSKeAuto attribute.
        /// </summary>
        [FeatureAttribute("MAXSKEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXSKEAUTO)]
        public long? MaxSKeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXSKEAUTO);
                // This automatic maximum reads null when it is unset, rather than 0.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXSKEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's MaxSZeAuto attribute.
        /// </summary>
        [FeatureAttribute("MAXSZEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXSZEAUTO)]
        public long? MaxSZeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXSZEAUTO);
                // This works the same way as MaxSKeAuto: a database null reads as null.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXSZEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Narrative attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("NARRATIVE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // A database null narrative reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's ObservationCode attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("OBSERVATION_CODE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OBSERVATION_CODE)]
        public override string ObservationCode
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_OBSERVATION_CODE);
                // A missing observation code reads as "", so code comparisons need no null guard.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_OBSERVATION_CODE);
                // A null code is stored as an empty string, not a database null.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Picture1 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PICTURE_1")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_1)]
        public string Picture1
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_1);
                // Each of the five picture slots follows the same rule: a database null reads as
                // "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_1);
                // An empty picture slot is stored as an empty string, which leaves no gap marker
                // other than "".
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Picture2 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PICTURE_2")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_2)]
        public string Picture2
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_2);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_2);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Picture3 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PICTURE_3")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_3)]
        public string Picture3
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_3);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_3);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Picture4 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PICTURE_4")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_4)]
        public string Picture4
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_4);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_4);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Picture5 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PICTURE_5")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_5)]
        public string Picture5
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_5);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_5);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's PictureName attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PICTURE_NAME")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_NAME)]
        public string PictureName
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_NAME);
                // A database null picture name reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PICTURE_NAME);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's PositionFrom attribute.
        /// </summary>
        [FeatureAttribute("POSITIONFROM")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONFROM)]
        public override long? PositionFrom
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                // PositionFrom and PositionTo are separate columns, and neither setter checks
                // their order against the other.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's PositionTo attribute.
        /// </summary>
        [FeatureAttribute("POSITIONTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONTO)]
        public override long? PositionTo
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                // A null end position stays null on read. It is not filled in from PositionFrom.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's Preevaluator attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("PREEVALUATOR")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PREEVALUATOR)]
        public string Preevaluator
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PREEVALUATOR);
                // A missing preevaluator reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PREEVALUATOR);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's QuantificationNumeric1 attribute.
        /// </summary>
        [FeatureAttribute("QUANTIFICATION_1_NUMERIC")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_1_NUMERIC)]
        public override double? QuantificationNumeric1
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_NUMERIC);
                // A database null comes back as null, not 0.0, so a missing quantity stays
                // separate from a measured zero.
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_NUMERIC);
                // The stored type is double, so fractional quantities keep their precision; only
                // null clears the column.
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's QuantificationText1 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("QUANTIFICATION_1_TEXT")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_1_TEXT)]
        public override string QuantificationText1
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_TEXT);
                // A database null text quantity reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_TEXT);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's QuantificationNumeric2 attribute.
        /// </summary>
        [FeatureAttribute("QUANTIFICATION_2_NUMERIC")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_2_NUMERIC)]
        public override double? QuantificationNumeric2
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_NUMERIC);
                // This reads the second numeric quantity with the same null handling as the first.
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_NUMERIC);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's QuantificationText2 attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("QUANTIFICATION_2_TEXT")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_2_TEXT)]
        public override string QuantificationText2
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_TEXT);
                // The second text quantity has the same empty-string mapping as the first.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_TEXT);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's RehabilitationDesignation attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("REHABILITATION_DESIGNATION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_DESIGNATION)]
        public string RehabilitationDesignation
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_DESIGNATION);
                // A database null designation reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_DESIGNATION);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKBeAuto attribute.
        /// </summary>
        [FeatureAttribute("SKBEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKBEAUTO)]
        public long? SKBeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKBEAUTO);
                // Each SK and SZ value below maps a database null to null and stores a non-null
                // value as a long.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKBEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKBvAuto attribute.
        /// </summary>
        [FeatureAttribute("SKBVAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKBVAUTO)]
        public long? SKBvAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKBVAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKBVAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKBvManu attribute.
        /// </summary>
        [FeatureAttribute("SKBVMANU")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKBVMANU)]
        public long? SKBvManu
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKBVMANU);
                // The manual value is kept in its own column, separate from the automatic ones,
                // and neither setter changes the other.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKBVMANU);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKDeAuto attribute.
        /// </summary>
        [FeatureAttribute("SKDEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKDEAUTO)]
        public long? SKDeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKDEAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKDEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKDvAuto attribute.
        /// </summary>
        [FeatureAttribute("SKDVAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKDVAUTO)]
        public long? SKDvAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKDVAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKDVAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKDvManu attribute.
        /// </summary>
        [FeatureAttribute("SKDVMANU")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKDVMANU)]
        public long? SKDvManu
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKDVMANU);
                // This manual value is stored independently of SKDvAuto.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKDVMANU);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKSeAuto attribute.
        /// </summary>
        [FeatureAttribute("SKSEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKSEAUTO)]
        public long? SKSeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKSEAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKSEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKSvAuto attribute.
        /// </summary>
        [FeatureAttribute("SKSVAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKSVAUTO)]
        public long? SKSvAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKSVAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKSVAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SKSvManu attribute.
        /// </summary>
        [FeatureAttribute("SKSVMANU")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKSVMANU)]
        public long? SKSvManu
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKSVMANU);
                // This manual value is stored independently of SKSvAuto.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SKSVMANU);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's StandardAnnotationDwa attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("STANDARD_ANNOTATION_DWA")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STANDARD_ANNOTATION_DWA)]
        public override string StandardAnnotationDwa
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_STANDARD_ANNOTATION_DWA);
                // A database null annotation reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_STANDARD_ANNOTATION_DWA);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's StatusRestructuring attribute.
        /// </summary>
        [FeatureAttribute("STATUS_RESTRUCTURING")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STATUS_RESTRUCTURING)]
        public long? StatusRestructuring
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_STATUS_RESTRUCTURING);
                // A missing restructuring status reads as null, not 0.
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_STATUS_RESTRUCTURING);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SZBeAuto attribute.
        /// </summary>
        [FeatureAttribute("SZBEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZBEAUTO)]
        public long? SZBeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZBEAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZBEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SZBvAuto attribute.
        /// </summary>
        [FeatureAttribute("SZBVAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZBVAUTO)]
        public long? SZBvAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZBVAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZBVAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SZDeAuto attribute.
        /// </summary>
        [FeatureAttribute("SZDEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZDEAUTO)]
        public long? SZDeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZDEAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZDEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SZDvAuto attribute.
        /// </summary>
        [FeatureAttribute("SZDVAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZDVAUTO)]
        public long? SZDvAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZDVAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZDVAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SZSeAuto attribute.
        /// </summary>
        [FeatureAttribute("SZSEAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZSEAUTO)]
        public long? SZSeAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZSEAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZSEAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's SZSvAuto attribute.
        /// </summary>
        [FeatureAttribute("SZSVAUTO")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZSVAUTO)]
        public long? SZSvAuto
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZSVAUTO);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_SZSVAUTO);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's TimeCode attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("TIMECODE")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_TIMECODE)]
        public override string TimeCode
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_TIMECODE);
                // A missing time code reads as "", not null.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_TIMECODE);
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's VerticalPosition attribute.
        /// </summary>
        [FeatureAttribute("VERTICALPOSITION")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VERTICALPOSITION)]
        public double? VerticalPosition
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_VERTICALPOSITION);
                // A database null reads as null, not 0.0, so an unknown vertical position differs
                // from a position of zero.
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_VERTICALPOSITION);
                if (value != null)
                    attr.Value = value.Value;
                else
                    attr.Value = null;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature's VideoCounter attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute("VIDEO_COUNTER")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VIDEO_COUNTER)]
        public override string VideoCounter
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_VIDEO_COUNTER);
                // The video counter is held as text. A database null reads as "".
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_VIDEO_COUNTER);
                // A counter of null or "" is stored as an empty string.
                if (!string.IsNullOrEmpty(value))
                    attr.Value = value;
                else
                    attr.Value = string.Empty;
            }
        }

       
        /// <summary>
        /// Gets the value of the feature's inspection relationship.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_INSPECTION", "FID", "FID_INSPECTION")]
        public override Inspection Inspection
        {
            // A null InspectionFID short-circuits to null. Otherwise the row is fetched from
            // WW_INSPECTION on every read, and nothing is cached in this class.
            get { return InspectionFID == null ? null : Get<Inspection>(Connection, "WW_INSPECTION", InspectionFID.Value); }
        }

        /// <summary>
        /// Gets the value of the feature's fitting relationship.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_FITTING", "FID", "FID_MANHOLE")]
        public Fitting Fitting
        {
            // Fitting and Manhole both resolve the same ManholeFID against different tables. The
            // same number is looked up in WW_FITTING here and in WW_MANHOLE in the Manhole
            // property.
            get
            {
                // No lookup is made without a key, so an observation with no manhole link yields
                // null rather than a query for a missing FID.
                if (ManholeFID == null)
                    return null;
                else
                    return UtilityFeatureItem.Get<Fitting>(Connection, "WW_FITTING", ManholeFID.Value);
            }
        }

        /// <summary>
        /// Gets the value of the feature's manhole relationship.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", "FID_MANHOLE")]
        public Manhole Manhole
        {
            // This is the same key as Fitting, resolved in WW_MANHOLE. MainFeatureItem returns
            // this value, so the base class sees the manhole, not the fitting.
            get
            {
                // A null ManholeFID gives null here, and also gives null for MainFeatureItem and
                // MainFeatureFid.
                if (ManholeFID == null)
                    return null;
                else
                    return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", ManholeFID.Value);
            }
        }

        /// <summary>
        /// Gets the value of the feature's manhole_rehabilitation relationship.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE_REHABILITATION", "FID", "FID_MANHOLE_REHABILITATION")]
        public ManholeRehabilitation ManholeRehabilitation
        {
            // This is the record exposed through the Rehabilitation override, so a null
            // ManholeRehabilitationFID makes Rehabilitation null as well. It is fetched fresh on
            // every read.
            get { return ManholeRehabilitationFID == null ? null : Get<ManholeRehabilitation>(Connection, "WW_MANHOLE_REHABILITATION", ManholeRehabilitationFID.Value); }
        }

        /// <summary>
        /// Determines if a feature class is valid for this feature wrapper
        /// </summary>
        /// <param name="featureClass">The feature class to test</param>
        /// <returns>True if the feature class is valid, otherwise false</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The name match is ordinal, so it is case-sensitive: a class named in any other
            // casing is rejected, not treated as the same table.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines if a feature is a valid feature for this feature wrapper
        /// </summary>
        /// <param name="feature">The feature to test</param>
        /// <returns>True if the feature is a valid type, otherwise false</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature returns false instead of throwing, so callers can pass an unchecked
            // lookup result directly.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // This logs before the class check, so rejected features also leave a trace. It reads
            // feature.FeatureClass, which the comparison below reads too.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // This uses the same ordinal, case-sensitive comparison as IsValidFeatureClass, so the
            // static check and the instance check agree on which features belong to this table.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
