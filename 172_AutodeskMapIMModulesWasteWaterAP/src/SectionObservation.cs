using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>Represents a section observe descriptor.</summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SectionObservation : Observation, IClassifiable
    {
        #region Static fields

        /// <summary>The section observation feature class name.</summary>
        public const string FEATURE_CLASS_NAME = "WW_SECTION_OBSERVE";
        /// <summary>Attribute name for 'CHARACTERIZATION1' (database fieldname is CBP1) attribute.</summary>
        public const string ATTRIBUTE_CHARACTERIZATION1 = "CHARACTERIZATION1";
        /// <summary>Attribute name for 'CHARACTERIZATION2' (database fieldname is CBP2) attribute.</summary>
        public const string ATTRIBUTE_CHARACTERIZATION2 = "CHARACTERIZATION2";
        /// <summary>Attribute name for 'CLASS_VALUES_WRITE_PROTECTED' (database fieldname is CLASSS_VALUES_WRITE_PROTECTED) attribute.</summary>
        public const string ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
        /// <summary>Attribute name for 'DAMAGE_NUMBER' (database fieldname is NUMR_SCHDN) attribute.</summary>
        public const string ATTRIBUTE_DAMAGE_NUMBER = "DAMAGE_NUMBER";
        /// <summary>Attribute name for 'DATE_PREEVALUATION' (database fieldname is DATE_SUMMT) attribute.</summary>
        public const string ATTRIBUTE_DATE_PREEVALUATION = "DATE_PREEVALUATION";
        /// <summary>Attribute name for 'FID_END_OBSERVE' (database fieldname is NUMR_FSCHDN) attribute.</summary>
        public const string ATTRIBUTE_FID_END_OBSERVE = "FID_END_OBSERVE";
        /// <summary>Attribute name for 'FID_FITTING' (database fieldname is NUMR_FARME) attribute.</summary>
        public const string ATTRIBUTE_FID_FITTING = "FID_FITTING";
        /// <summary>Attribute name for 'FID_INSPECTION' (database fieldname is NUMR_FINSPGTN) attribute.</summary>
        public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";
        /// <summary>Attribute name for 'FID_SECTION' (database fieldname is NUMR_FSCTN) attribute.</summary>
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";
        /// <summary>Attribute name for 'FID_SECTION_REHABILITATION' (database fieldname is NUMR_FSCTN_RHBLTTN) attribute.</summary>
        public const string ATTRIBUTE_FID_SECTION_REHABILITATION = "FID_SECTION_REHABILITATION";
        /// <summary>Attribute name for 'FRAME' (database fieldname is ETIQ_VIDEO) attribute.</summary>
        public const string ATTRIBUTE_FRAME = "FRAME";
        /// <summary>Attribute name for 'ID_BAK_CLEAN_UP' (database fieldname is CODE_BASE_TRT_SCHDN) attribute.</summary>
        public const string ATTRIBUTE_ID_BAK_CLEAN_UP = "ID_BAK_CLEAN_UP";
        /// <summary>Attribute name for 'ID_BAL_CLEAN_UP' (database fieldname is CODE_BASE_TRT_INSPEC) attribute.</summary>
        public const string ATTRIBUTE_ID_BAL_CLEAN_UP = "ID_BAL_CLEAN_UP";
        /// <summary>Attribute name for 'ID_CANCELLATION_REASON' (database fieldname is CODE_MOTIF_RJCTN) attribute.</summary>
        public const string ATTRIBUTE_ID_CANCELLATION_REASON = "ID_CANCELLATION_REASON";
        /// <summary>Attribute name for 'ID_PHOTO_MEDIUM' (database fieldname is CODE_TYP_PHTTH) attribute.</summary>
        public const string ATTRIBUTE_ID_PHOTO_MEDIUM = "ID_PHOTO_MEDIUM";
        /// <summary>Attribute name for 'ID_PREEVALUATION' (database fieldname is MODE_SUMMT) attribute.</summary>
        public const string ATTRIBUTE_ID_PREEVALUATION = "ID_PREEVALUATION";
        /// <summary>Attribute name for 'ID_PROC_RESTRUCTURING' (database fieldname is CODE_PROC_RNVTN) attribute.</summary>
        public const string ATTRIBUTE_ID_PROC_RESTRUCTURING = "ID_PROC_RESTRUCTURING";
        /// <summary>Attribute name for 'ID_SECTION_DAMAGE' (database fieldname is CODE_DEGT_CNDTN_GNRLE) attribute.</summary>
        public const string ATTRIBUTE_ID_SECTION_DAMAGE = "ID_SECTION_DAMAGE";
        /// <summary>Attribute name for 'IGNORED_ERRORS' (database fieldname is ERREURS_IGNOREES) attribute.</summary>
        public const string ATTRIBUTE_IGNORED_ERRORS = "IGNORED_ERRORS";
        /// <summary>Attribute name for 'IS_COATING' (database fieldname is ZINC_INT) attribute.</summary>
        public const string ATTRIBUTE_IS_COATING = "IS_COATING";
        /// <summary>Attribute name for 'IS_CONNECTION' (database fieldname is RACCRD_SECTION) attribute.</summary>
        public const string ATTRIBUTE_IS_CONNECTION = "IS_CONNECTION";
        /// <summary>Attribute name for 'IS_LATEST' (database fieldname is DERNIER) attribute.</summary>
        public const string ATTRIBUTE_IS_LATEST = "IS_LATEST";
        /// <summary>Attribute name for 'LONG_TEXT' (database fieldname is LIBELLE) attribute.</summary>
        public const string ATTRIBUTE_LONG_TEXT = "LONG_TEXT";
        /// <summary>Attribute name for 'MAXSKEAUTO' (database fieldname is MAX_SKE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_MAXSKEAUTO = "MAXSKEAUTO";
        /// <summary>Attribute name for 'MAXSZEAUTO' (database fieldname is MAX_SZE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_MAXSZEAUTO = "MAXSZEAUTO";
        /// <summary>Attribute name for 'NARRATIVE' (database fieldname is DESCRIPTION) attribute.</summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>Attribute name for 'OBSERVATION_CODE' (database fieldname is CBARRE) attribute.</summary>
        public const string ATTRIBUTE_OBSERVATION_CODE = "OBSERVATION_CODE";
        /// <summary>Attribute name for 'PICTURE_1' (database fieldname is PHTO_1) attribute.</summary>
        public const string ATTRIBUTE_PICTURE_1 = "PICTURE_1";
        /// <summary>Attribute name for 'PICTURE_2' (database fieldname is PHTO_2) attribute.</summary>
        public const string ATTRIBUTE_PICTURE_2 = "PICTURE_2";
        /// <summary>Attribute name for 'PICTURE_3' (database fieldname is PHTO_3) attribute.</summary>
        public const string ATTRIBUTE_PICTURE_3 = "PICTURE_3";
        /// <summary>Attribute name for 'PICTURE_4' (database fieldname is PHTO_4) attribute.</summary>
        public const string ATTRIBUTE_PICTURE_4 = "PICTURE_4";
        /// <summary>Attribute name for 'PICTURE_5' (database fieldname is PHTO_5) attribute.</summary>
        public const string ATTRIBUTE_PICTURE_5 = "PICTURE_5";
        /// <summary>Attribute name for 'PICTURE_NAME' (database fieldname is NOM_PHTO) attribute.</summary>
        public const string ATTRIBUTE_PICTURE_NAME = "PICTURE_NAME";
        /// <summary>Attribute name for 'POSITION' (database fieldname is POSTN) attribute.</summary>
        public const string ATTRIBUTE_POSITION = "POSITION";
        /// <summary>Attribute name for 'POSITIONFROM' (database fieldname is POSTNFROM) attribute.</summary>
        public const string ATTRIBUTE_POSITIONFROM = "POSITIONFROM";
        /// <summary>Attribute name for 'POSITIONTO' (database fieldname is POSTNTO) attribute.</summary>
        public const string ATTRIBUTE_POSITIONTO = "POSITIONTO";
        /// <summary>Attribute name for 'PREEVALUATOR' (database fieldname is NOM_SUMMT) attribute.</summary>
        public const string ATTRIBUTE_PREEVALUATOR = "PREEVALUATOR";
        /// <summary>Attribute name for 'QUANTIFICATION_1_NUMERIC' (database fieldname is VLUR_QUNTF_1) attribute.</summary>
        public const string ATTRIBUTE_QUANTIFICATION_1_NUMERIC = "QUANTIFICATION_1_NUMERIC";
        /// <summary>Attribute name for 'QUANTIFICATION_1_TEXT' (database fieldname is COMT1) attribute.</summary>
        public const string ATTRIBUTE_QUANTIFICATION_1_TEXT = "QUANTIFICATION_1_TEXT";
        /// <summary>Attribute name for 'QUANTIFICATION_2_NUMERIC' (database fieldname is VLUR_QUNTF_2) attribute.</summary>
        public const string ATTRIBUTE_QUANTIFICATION_2_NUMERIC = "QUANTIFICATION_2_NUMERIC";
        /// <summary>Attribute name for 'QUANTIFICATION_2_TEXT' (database fieldname is COMT2) attribute.</summary>
        public const string ATTRIBUTE_QUANTIFICATION_2_TEXT = "QUANTIFICATION_2_TEXT";
        /// <summary>Attribute name for 'QUANTIFICATION_3_TEXT' (database fieldname is COMT3) attribute.</summary>
        public const string ATTRIBUTE_QUANTIFICATION_3_TEXT = "QUANTIFICATION_3_TEXT";
        /// <summary>Attribute name for 'REHABILITATION_DESIGNATION' (database fieldname is DESGTN_RHBLTTN) attribute.</summary>
        public const string ATTRIBUTE_REHABILITATION_DESIGNATION = "REHABILITATION_DESIGNATION";
        /// <summary>Attribute name for 'RELATIVE_SYMBOL_ORIENTATION' (database fieldname is ORIN_REL_SYMBL) attribute.</summary>
        public const string ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION = "RELATIVE_SYMBOL_ORIENTATION";
        /// <summary>Attribute name for 'SKBEAUTO' (database fieldname is SKBE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SKBEAUTO = "SKBEAUTO";
        /// <summary>Attribute name for 'SKBVAUTO' (database fieldname is SKBV_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SKBVAUTO = "SKBVAUTO";
        /// <summary>Attribute name for 'SKBVMANU' (database fieldname is SKBV_MANU) attribute.</summary>
        public const string ATTRIBUTE_SKBVMANU = "SKBVMANU";
        /// <summary>Attribute name for 'SKDEAUTO' (database fieldname is SKDE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SKDEAUTO = "SKDEAUTO";
        /// <summary>Attribute name for 'SKDVAUTO' (database fieldname is SKDV_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SKDVAUTO = "SKDVAUTO";
        /// <summary>Attribute name for 'SKDVMANU' (database fieldname is SKDV_MANU) attribute.</summary>
        public const string ATTRIBUTE_SKDVMANU = "SKDVMANU";
        /// <summary>Attribute name for 'SKSEAUTO' (database fieldname is SKSE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SKSEAUTO = "SKSEAUTO";
        /// <summary>Attribute name for 'SKSVAUTO' (database fieldname is SKSV_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SKSVAUTO = "SKSVAUTO";
        /// <summary>Attribute name for 'SKSVMANU' (database fieldname is SKSV_MANU) attribute.</summary>
        public const string ATTRIBUTE_SKSVMANU = "SKSVMANU";
        /// <summary>Attribute name for 'STANDARD_ANNOTATION_DWA' (database fieldname is NORME_ANNTTN) attribute.</summary>
        public const string ATTRIBUTE_STANDARD_ANNOTATION_DWA = "STANDARD_ANNOTATION_DWA";
        /// <summary>Attribute name for 'STATUS_RESTRUCTURING' (database fieldname is STTS_RNVTN) attribute.</summary>
        public const string ATTRIBUTE_STATUS_RESTRUCTURING = "STATUS_RESTRUCTURING";
        /// <summary>Attribute name for 'SZBEAUTO' (database fieldname is SZBE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SZBEAUTO = "SZBEAUTO";
        /// <summary>Attribute name for 'SZBVAUTO' (database fieldname is SZBV_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SZBVAUTO = "SZBVAUTO";
        /// <summary>Attribute name for 'SZDEAUTO' (database fieldname is SZDE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SZDEAUTO = "SZDEAUTO";
        /// <summary>Attribute name for 'SZDVAUTO' (database fieldname is SZDV_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SZDVAUTO = "SZDVAUTO";
        /// <summary>Attribute name for 'SZSEAUTO' (database fieldname is SZSE_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SZSEAUTO = "SZSEAUTO";
        /// <summary>Attribute name for 'SZSVAUTO' (database fieldname is SZSV_AUTO) attribute.</summary>
        public const string ATTRIBUTE_SZSVAUTO = "SZSVAUTO";
        /// <summary>Attribute name for 'TIMECODE' (database fieldname is CODE_TMPS) attribute.</summary>
        public const string ATTRIBUTE_TIMECODE = "TIMECODE";
        /// <summary>Attribute name for 'VIDEO_COUNTER' (database fieldname is CMPTR_VIDEO) attribute.</summary>
        public const string ATTRIBUTE_VIDEO_COUNTER = "VIDEO_COUNTER";

        #endregion Static fields

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SectionObservation));

        #region Members

        /// <summary>
        /// Longitudinal end observation
        /// </summary>
        [ClearFeatureCacheField]
        private SectionObservation longitudinalEndObservation;
        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionObservation"/> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public SectionObservation([NotNull]Feature feature)
            : base(feature)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the main feature FID.
        /// </summary>
        /// <value>
        /// The main feature FID.
        /// </value>
        public override long? MainFeatureFid
        {
            get { return this.SectionFID; }
        }

        /// <summary>
        /// Gets the main feature item.
        /// </summary>
        /// <value>
        /// The main feature item.
        /// </value>
        public override FeatureItem MainFeatureItem
        {
            get { return this.Section; }
        }

        /// <summary>
        /// Gets the rehabilitation.
        /// </summary>
        /// <returns></returns>
        public override Rehabilitation Rehabilitation
        {
            get { return this.SectionRehabilitation; }
        }

        /// <summary>Gets or sets the cancel reason (database fieldname is CODE_MOTIF_RJCTN).</summary>
        public CancelReason? CancelReason
        {
            get
            {
                // The indexer may return null when the attribute is not present, and that is
                // treated the same as a database null.
                var attribute = this.Feature.Attributes[ATTRIBUTE_ID_CANCELLATION_REASON];
                if (attribute == null || attribute.IsDBNull)
                {
                    return null;
                }
                // The stored number is cast without checking, so a code with no enum member comes
                // back as an undefined CancelReason value.
                return (CancelReason)attribute.ValueLong;
            }
            set
            {
                if (value == null)
                {
                    this.Feature.Attributes.Get(ATTRIBUTE_ID_CANCELLATION_REASON).Value = System.DBNull.Value;
                }
                else
                {
                    // Only defined enum members may be written; anything else throws before the
                    // attribute is changed. This setter and CancellationReasonID write the same
                    // column.
                    if (!Enum.IsDefined(typeof(CancelReason), value.Value))
                    {
                        throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value.Value, typeof(CancelReason));
                    }
                    this.Feature.Attributes.Get(ATTRIBUTE_ID_CANCELLATION_REASON).Value = (int)value.Value;
                }
            }
        }

        /// <summary>Gets or sets the section damage (database fieldname is CODE_DEGT_CNDTN_GNRLE).</summary>
        public SectionDamage? SectionDamage
        {
            get
            {
                var attribute = this.Feature.Attributes[ATTRIBUTE_ID_SECTION_DAMAGE];
                if (attribute == null || attribute.IsDBNull)
                {
                    return null;
                }
                // The stored number is cast without checking, so a code with no enum member comes
                // back as an undefined SectionDamage value.
                return (SectionDamage)attribute.ValueLong;
            }
            set
            {
                if (value == null)
                {
                    this.Feature.Attributes.Get(ATTRIBUTE_ID_SECTION_DAMAGE).Value = System.DBNull.Value;
                }
                else
                {
                    // Only defined enum members may be written. This setter and SectionDamageID
                    // write the same column.
                    if (!Enum.IsDefined(typeof(SectionDamage), value.Value))
                    {
                        throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value.Value, typeof(SectionDamage));
                    }
                    this.Feature.Attributes.Get(ATTRIBUTE_ID_SECTION_DAMAGE).Value = (int)value.Value;
                }
            }
        }

        /// <summary>
        /// Gets the longitudinal section observation if this section observation is the start of a longitudinal observation.
        /// </summary>
        [CanBeNull]
        public SectionObservation LongitudinalEndObservation
        {
            get
            {
                // The end observation is loaded once and cached in a field marked for clearing
                // with the feature cache; a null result is not cached, so a missing end
                // observation is looked up again on each access.
                if (this.longitudinalEndObservation == null)
                {
                    if (this.EndObservationFID.HasValue)
                    {
                        this.longitudinalEndObservation = FeatureItem.Get<SectionObservation>(this.Connection, FEATURE_CLASS_NAME, this.EndObservationFID.Value);
                    }
                }
                return this.longitudinalEndObservation;
            }
        }


        /// <summary>
        /// Returns all existing fittings with the same geometry as this SectionObservation within the tolerance distance.
        /// </summary>
        /// <param name="existingFittings">The existing fittings.</param>
        /// <param name="tolerance">The tolerance to use for matching.</param>
        /// <param name="conflictFittings">The conflict fittings.</param>
        /// <returns></returns>
        public bool GetConflictFittingsWithinTolerance([NotNull] IEnumerable<UtilityFeature> existingFittings, double tolerance, out IList<UtilityFeature> conflictFittings)
        {
            conflictFittings = new List<UtilityFeature>();
            // Only point-geometry observations can be matched against fittings; any other geometry
            // returns false with an empty, non-null conflict list, so callers can always read the
            // out parameter.
            if (!(this.Geometry is Point) || this.Geometry == null)
            {
                return false;
            }

            foreach (var fitting in existingFittings)
            {
                // Every element of existingFittings must be a UtilityPoint; the cast throws
                // InvalidCastException for any other UtilityFeature instead of skipping it.
                var fittingPoint = ((UtilityPoint)fitting).Point;
                // Fittings without a point are skipped, not reported as conflicts.
                if (fittingPoint != null)
                {
                    // The comparison follows the dimension count of this observation's feature
                    // class: three dimensions also compare Z within the tolerance, otherwise only
                    // X and Y count, so a fitting at another elevation still conflicts in 2D.
                    var hasConflictingfitting = this.FeatureClass.Dimensions == 3 ? fittingPoint.Tolerance3DEquals(this.Geometry, tolerance) : fittingPoint.Tolerance2DEquals(this.Geometry, tolerance);
                    if (hasConflictingfitting)
                    {
                        conflictFittings.Add(fitting);
                    }
                }
            }

            // The result is true exactly when at least one fitting fell inside the tolerance; the
            // list keeps the input order and may hold more than one fitting.
            return conflictFittings.Count > 0;
        }

        /// <summary>
        /// Gets the observation features of fittings.
        /// </summary>
        /// <param name="fittings">The fittings.</param>
        /// <returns></returns>
        public static IEnumerable<SectionObservation> GetObservationFeaturesOfFittings(IEnumerable<UtilityFeature> fittings)
        {
            var observations = new List<SectionObservation>();
            // An empty input returns an empty list without touching the database, which also keeps
            // First() below from throwing.
            if (fittings.Count() == 0)
            {
                return observations;
            }

            // The connection is taken from the first fitting only, so all fittings are assumed to
            // come from the same connection.
            var connection = fittings.First().UtilityFeatureClass.Connection;
            var featureClass = connection.FeatureClasses[FEATURE_CLASS_NAME];
            var fittingField = new QField(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FITTING);

            // A single query with an IN condition on the fitting FIDs loads the observations of
            // all fittings at once; a fitting with several observations yields several entries,
            // and the result is not grouped or ordered by fitting.
            var featuresResult = featureClass.GetFeatures(false,
                                                          Condition.In(fittingField, fittings.Select(utilityFeature => utilityFeature.AttrFeature.FID)));

            // A feature that does not map to a SectionObservation becomes a null entry through the
            // "as" cast rather than raising an error.
            observations.AddRange(featuresResult.Select(feature => FeatureItem.GetFeatureItemFromFeature(feature) as SectionObservation));

            return observations;
        }

        /// <summary>
        /// Updates the FIDs and Value references for the whole list of section observation features.
        /// </summary>
        /// <param name="observationsToUpdate">The observations to update.</param>
        public static void UpdateFeatures(IList<SectionObservation> observationsToUpdate)
        {
            // An empty list is a no-op, and it keeps the index access below from throwing.
            if (observationsToUpdate.Count == 0)
            {
                return;
            }

            // The feature class of the first observation is used for the whole batch, so every
            // observation is expected to belong to the same feature class.
            var featureClass = observationsToUpdate[0].FeatureClass;

            // All features go to the feature class in one bulk update call.
            featureClass.UpdateFeatures(observationsToUpdate.Select(observation => observation.Feature).ToList(), false);
        }

        #endregion Properties

        #region IClassifiable

        /// <summary>Gets or sets the class code1 (database fieldname is CBP1).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_CHARACTERIZATION1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHARACTERIZATION1)]
        public override string Characterization1
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION1);
                // A database null is returned as an empty string, so callers never get null even
                // though the property is marked CanBeNull.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION1);
                // A null or empty value is stored as an empty string, never as a database null;
                // the other string properties of this class follow the same rule.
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
        /// <summary>Gets or sets the class code2 (database fieldname is CBP2).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_CHARACTERIZATION2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHARACTERIZATION2)]
        public override string Characterization2
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION2);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_CHARACTERIZATION2);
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

        /// <summary>Gets or sets writing protection flag of classification values (database fieldname is CLASSS_VALUES_WRITE_PROTECTED).</summary>
        [FeatureAttribute(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
        public bool? ClassificationValuesWriteProtected
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
                // The flag has three states: true, false, and null when no value is stored.
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    // A missing value is stored as null so the column is cleared; the other
                    // nullable properties of this class follow the same rule.
                    attribute.Value = null;
                }
            }
        }

        #endregion

        /// <summary>Gets or sets the damage number (database fieldname is NUMR_SCHDN).</summary>
        [FeatureAttribute(ATTRIBUTE_DAMAGE_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DAMAGE_NUMBER)]
        public long? DamageNumber
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_DAMAGE_NUMBER);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_DAMAGE_NUMBER);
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

        /// <summary>Gets or sets the date preevaluation (database fieldname is DATE_SUMMT).</summary>
        [FeatureAttribute(ATTRIBUTE_DATE_PREEVALUATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_PREEVALUATION)]
        public DateTime? DatePreevaluation
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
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

        /// <summary>Gets or sets the end observation fid (database fieldname is NUMR_FSCHDN).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_END_OBSERVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_END_OBSERVE)]
        public long? EndObservationFID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_END_OBSERVE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_END_OBSERVE);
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

        /// <summary>Gets or sets the fitting fid (database fieldname is NUMR_FARME).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_FITTING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FITTING)]
        public long? FittingFID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_FITTING);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_FITTING);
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

        /// <summary>Gets or sets the inspection fid (database fieldname is NUMR_FINSPGTN).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSPECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION)]
        public override long? InspectionFID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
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

        /// <summary>Gets or sets the section fid (database fieldname is NUMR_FSCTN).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION)]
        public long? SectionFID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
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

        /// <summary>Gets or sets the section rehabilitation fid (database fieldname is NUMR_FSCTN_RHBLTTN).</summary>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION_REHABILITATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION_REHABILITATION)]
        public long? SectionRehabilitationFID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_SECTION_REHABILITATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_SECTION_REHABILITATION);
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

        /// <summary>Gets or sets the frame (database fieldname is ETIQ_VIDEO).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_FRAME)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FRAME)]
        public override string Frame
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FRAME);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_FRAME);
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

        /// <summary>Gets or sets the result of cleanup treatment (database fieldname is CODE_BASE_TRT_SCHDN).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_BAK_CLEAN_UP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_BAK_CLEAN_UP)]
        public long? BakCleanUpID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_BAK_CLEAN_UP);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_BAK_CLEAN_UP);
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

        /// <summary>Gets or sets the result of cleanup treatment (database fieldname is CODE_BASE_TRT_INSPEC).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_BAL_CLEAN_UP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_BAL_CLEAN_UP)]
        public long? BalCleanUpID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_BAL_CLEAN_UP);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_BAL_CLEAN_UP);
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

        /// <summary>Gets or sets the cancellation reason (database fieldname is CODE_MOTIF_RJCTN).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_CANCELLATION_REASON)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CANCELLATION_REASON)]
        public long? CancellationReasonID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_CANCELLATION_REASON);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_CANCELLATION_REASON);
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

        /// <summary>Gets or sets the medium of photo optical substrate (database fieldname is CODE_TYP_PHTTH).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_PHOTO_MEDIUM)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PHOTO_MEDIUM)]
        public long? PhotoMediumID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_PHOTO_MEDIUM);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_PHOTO_MEDIUM);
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

        /// <summary>Gets or sets the preevaluation mode (database fieldname is MODE_SUMMT).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_PREEVALUATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PREEVALUATION)]
        public long? PreevaluationID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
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

        /// <summary>Gets or sets the restructuring process (database fieldname is CODE_PROC_RNVTN).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_PROC_RESTRUCTURING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PROC_RESTRUCTURING)]
        public long? ProcRestructuringID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_PROC_RESTRUCTURING);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_PROC_RESTRUCTURING);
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

        /// <summary>Gets or sets the section general condition degradation (database fieldname is CODE_DEGT_CNDTN_GNRLE).</summary>
        [FeatureAttribute(ATTRIBUTE_ID_SECTION_DAMAGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SECTION_DAMAGE)]
        public long? SectionDamageID
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_SECTION_DAMAGE);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_SECTION_DAMAGE);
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

        /// <summary>Gets or sets the errors ignored by the user (database fieldname is ERREURS_IGNOREES).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_IGNORED_ERRORS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IGNORED_ERRORS)]
        public override string IgnoredErrors
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IGNORED_ERRORS);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IGNORED_ERRORS);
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

        /// <summary>Gets or sets the wall coating (database fieldname is ZINC_INT).</summary>
        [FeatureAttribute(ATTRIBUTE_IS_COATING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_COATING)]
        public bool? IsCoating
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IS_COATING);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IS_COATING);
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

        /// <summary>Gets or sets the sectional connection (database fieldname is RACCRD_SECTION).</summary>
        [FeatureAttribute(ATTRIBUTE_IS_CONNECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CONNECTION)]
        public bool? IsConnection
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IS_CONNECTION);
                return attribute.ValueNullableBool;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IS_CONNECTION);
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

        /// <summary>Gets or sets the latest (database fieldname is DERNIER).</summary>
        [FeatureAttribute(ATTRIBUTE_IS_LATEST)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LATEST)]
        public override bool IsLatest
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IS_LATEST);
                // IsLatest is not nullable, so the value of a stored database null depends on how
                // ValueBool reads it.
                return attribute.ValueBool;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_IS_LATEST);
                attribute.Value = value;
            }
        }

        /// <summary>Gets or sets the long text (database fieldname is LIBELLE).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_LONG_TEXT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LONG_TEXT)]
        public string LongText
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_LONG_TEXT);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_LONG_TEXT);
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

        /// <summary>Gets or sets the maximum skeleton elevation (database fieldname is MAX_SKE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_MAXSKEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXSKEAUTO)]
        public long? MaxSKeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_MAXSKEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_MAXSKEAUTO);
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

        /// <summary>Gets or sets the maximum skeleton height (database fieldname is MAX_SZE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_MAXSZEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXSZEAUTO)]
        public long? MaxSZeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_MAXSZEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_MAXSZEAUTO);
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

        /// <summary>Gets or sets the description (database fieldname is DESCRIPTION).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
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

        /// <summary>Gets or sets the barrel code (database fieldname is CBARRE).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_OBSERVATION_CODE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OBSERVATION_CODE)]
        public override string ObservationCode
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_OBSERVATION_CODE);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_OBSERVATION_CODE);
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

        /// <summary>Gets or sets the photo file name 1 (database fieldname is PHTO_1).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PICTURE_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_1)]
        public string Picture1
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_1);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_1);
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

        /// <summary>Gets or sets the photo file name 2 (database fieldname is PHTO_2).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PICTURE_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_2)]
        public string Picture2
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_2);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_2);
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

        /// <summary>Gets or sets the photo file name 3 (database fieldname is PHTO_3).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PICTURE_3)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_3)]
        public string Picture3
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_3);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_3);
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

        /// <summary>Gets or sets the photo file name 4 (database fieldname is PHTO_4).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PICTURE_4)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_4)]
        public string Picture4
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_4);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_4);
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

        /// <summary>Gets or sets the photo file name 5 (database fieldname is PHTO_5).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PICTURE_5)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_5)]
        public string Picture5
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_5);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_5);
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

        /// <summary>Gets or sets the external reference number assigned by the video equipment maker (database fieldname is NOM_PHTO).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PICTURE_NAME)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PICTURE_NAME)]
        public string PictureName
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_NAME);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PICTURE_NAME);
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

        /// <summary>Gets or sets the position (database fieldname is POSTN).</summary>
        [FeatureAttribute(ATTRIBUTE_POSITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITION)]
        public double? Position
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITION);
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

        /// <summary>Gets or sets the position from (database fieldname is POSTNFROM).</summary>
        [FeatureAttribute(ATTRIBUTE_POSITIONFROM)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONFROM)]
        public override long? PositionFrom
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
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

        /// <summary>Gets or sets the position to (database fieldname is POSTNTO).</summary>
        [FeatureAttribute(ATTRIBUTE_POSITIONTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONTO)]
        public override long? PositionTo
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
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

        /// <summary>Gets or sets the name of user who performs the preevaluation (database fieldname is NOM_SUMMT).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_PREEVALUATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PREEVALUATOR)]
        public string Preevaluator
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PREEVALUATOR);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_PREEVALUATOR);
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

        /// <summary>Gets or sets the quantification numeric 1 (database fieldname is VLUR_QUNTF_1).</summary>
        [FeatureAttribute(ATTRIBUTE_QUANTIFICATION_1_NUMERIC)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_1_NUMERIC)]
        public override double? QuantificationNumeric1
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_NUMERIC);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_NUMERIC);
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

        /// <summary>Gets or sets the quantification text 1 (database fieldname is COMT1).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_QUANTIFICATION_1_TEXT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_1_TEXT)]
        public override string QuantificationText1
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_TEXT);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_1_TEXT);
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

        /// <summary>Gets or sets the quantification numeric 2 (database fieldname is VLUR_QUNTF_2).</summary>
        [FeatureAttribute(ATTRIBUTE_QUANTIFICATION_2_NUMERIC)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_2_NUMERIC)]
        public override double? QuantificationNumeric2
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_NUMERIC);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_NUMERIC);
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

        /// <summary>Gets or sets the quantification text 2 (database fieldname is COMT2).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_QUANTIFICATION_2_TEXT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_2_TEXT)]
        public override string QuantificationText2
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_TEXT);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_2_TEXT);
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

        /// <summary>Gets or sets the quantification free text 3 (database fieldname is COMT3).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_QUANTIFICATION_3_TEXT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QUANTIFICATION_3_TEXT)]
        public string QuantificationText3
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_3_TEXT);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_QUANTIFICATION_3_TEXT);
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

        /// <summary>Gets or sets the rehabilitation designation (database fieldname is DESGTN_RHBLTTN).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_REHABILITATION_DESIGNATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_DESIGNATION)]
        public string RehabilitationDesignation
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_DESIGNATION);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_DESIGNATION);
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

        /// <summary>Gets or sets the relative symbol orientation (database fieldname is ORIN_REL_SYMBL).</summary>
        [FeatureAttribute(ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION)]
        public double? RelativeSymbolOrientation
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION);
                return attribute.ValueNullableDouble;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_RELATIVE_SYMBOL_ORIENTATION);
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

        /// <summary>Gets or sets the bottom station skeleton elevation (database fieldname is SKBE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SKBEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKBEAUTO)]
        public long? SKBeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKBEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKBEAUTO);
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

        /// <summary>Gets or sets the bottom manhole skeleton elevation (database fieldname is SKBV_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SKBVAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKBVAUTO)]
        public long? SKBvAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKBVAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKBVAUTO);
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

        /// <summary>Gets or sets the bottom manhole skeleton elevation manual (database fieldname is SKBV_MANU).</summary>
        [FeatureAttribute(ATTRIBUTE_SKBVMANU)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKBVMANU)]
        public long? SKBvManu
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKBVMANU);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKBVMANU);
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

        /// <summary>Gets or sets the top station skeleton elevation (database fieldname is SKDE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SKDEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKDEAUTO)]
        public long? SKDeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKDEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKDEAUTO);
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

        /// <summary>Gets or sets the top manhole skeleton elevation (database fieldname is SKDV_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SKDVAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKDVAUTO)]
        public long? SKDvAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKDVAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKDVAUTO);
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

        /// <summary>Gets or sets the top manhole skeleton elevation manual (database fieldname is SKDV_MANU).</summary>
        [FeatureAttribute(ATTRIBUTE_SKDVMANU)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKDVMANU)]
        public long? SKDvManu
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKDVMANU);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKDVMANU);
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

        /// <summary>Gets or sets the invert elevation (s) depth (database fieldname is SKSE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SKSEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKSEAUTO)]
        public long? SKSeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKSEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKSEAUTO);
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

        /// <summary>Gets or sets the skeleton elevation (v) depth (database fieldname is SKSV_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SKSVAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKSVAUTO)]
        public long? SKSvAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKSVAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKSVAUTO);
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

        /// <summary>Gets or sets the skid elevation (v) manual (database fieldname is SKSV_MANU).</summary>
        [FeatureAttribute(ATTRIBUTE_SKSVMANU)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SKSVMANU)]
        public long? SKSvManu
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKSVMANU);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SKSVMANU);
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

        /// <summary>Gets or sets the standard inspection and annotation (database fieldname is NORME_ANNTTN).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_STANDARD_ANNOTATION_DWA)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STANDARD_ANNOTATION_DWA)]
        public override string StandardAnnotationDwa
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_STANDARD_ANNOTATION_DWA);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_STANDARD_ANNOTATION_DWA);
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

        /// <summary>Gets or sets the status of restructure (database fieldname is STTS_RNVTN).</summary>
        [FeatureAttribute(ATTRIBUTE_STATUS_RESTRUCTURING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STATUS_RESTRUCTURING)]
        public long? StatusRestructuring
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_STATUS_RESTRUCTURING);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_STATUS_RESTRUCTURING);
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

        /// <summary>Gets or sets the inlet depth I (database fieldname is SZBE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SZBEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZBEAUTO)]
        public long? SZBeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZBEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZBEAUTO);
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

        /// <summary>Gets or sets the bottom manhole altitude (database fieldname is SZBV_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SZBVAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZBVAUTO)]
        public long? SZBvAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZBVAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZBVAUTO);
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

        /// <summary>Gets or sets the top station altitude (database fieldname is SZDE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SZDEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZDEAUTO)]
        public long? SZDeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZDEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZDEAUTO);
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

        /// <summary>Gets or sets the high manhole altitude (database fieldname is SZDV_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SZDVAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZDVAUTO)]
        public long? SZDvAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZDVAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZDVAUTO);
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

        /// <summary>Gets or sets the outlet altitude (S) (database fieldname is SZSE_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SZSEAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZSEAUTO)]
        public long? SZSeAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZSEAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZSEAUTO);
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

        /// <summary>Gets or sets the top manhole altitude (S) (database fieldname is SZSV_AUTO).</summary>
        [FeatureAttribute(ATTRIBUTE_SZSVAUTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SZSVAUTO)]
        public long? SZSvAuto
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZSVAUTO);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_SZSVAUTO);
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

        /// <summary>Gets or sets time code (database fieldname is CODE_TMPS).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_TIMECODE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_TIMECODE)]
        public override string TimeCode
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_TIMECODE);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_TIMECODE);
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

        /// <summary>Gets or sets the video counter (database fieldname is CMPTR_VIDEO).</summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_VIDEO_COUNTER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VIDEO_COUNTER)]
        public override string VideoCounter
        {
            get
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_VIDEO_COUNTER);
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = this.Feature.Attributes.Get(ATTRIBUTE_VIDEO_COUNTER);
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

        /// <summary>Gets the end observation (database fieldname is FID_END_OBSERVE).</summary>
        [CanBeNull]
        [ParentRelation(FEATURE_CLASS_NAME, "FID", ATTRIBUTE_FID_END_OBSERVE)]
        public SectionObservation EndObservation
        {
            get
            {
                // Unlike LongitudinalEndObservation, this property reads the end observation from
                // the database on every call.
                if (this.EndObservationFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<SectionObservation>(this.Connection, FEATURE_CLASS_NAME, this.EndObservationFID.Value);
            }
        }

        /// <summary>Gets the fitting (database fieldname is FID_FITTING).</summary>
        [CanBeNull]
        [ParentRelation("WW_FITTING", "FID", ATTRIBUTE_FID_FITTING)]
        public Fitting Fitting
        {
            get
            {
                if (this.FittingFID == null)
                {
                    return null;
                }
                return UtilityFeatureItem.Get<Fitting>(this.Connection, "WW_FITTING", this.FittingFID.Value);
            }
        }

        /// <summary>Gets the inspection (database fieldname is FID_INSPECTION).</summary>
        [CanBeNull]
        [ParentRelation("WW_INSPECTION", "FID", ATTRIBUTE_FID_INSPECTION)]
        public override Inspection Inspection
        {
            get
            {
                if (this.InspectionFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Inspection>(this.Connection, "WW_INSPECTION", this.InspectionFID.Value);
            }
        }

        /// <summary>Gets the section (database fieldname is FID_SECTION).</summary>
        [CanBeNull]
        [ParentRelation("WW_SECTION", "FID", ATTRIBUTE_FID_SECTION)]
        public Section Section
        {
            get
            {
                if (this.SectionFID == null)
                {
                    return null;
                }
                // The pipe section is read through the soft-split line accessor, unlike the other
                // linked records.
                return SoftSplitUtilityLineFeatureItem.Get<Section>(this.Connection, "WW_SECTION", this.SectionFID.Value);
            }
        }

        /// <summary>Gets the section rehabilitation (database fieldname is FID_SECTION_REHABILITATION).</summary>
        [CanBeNull]
        [ParentRelation("WW_SECTION_REHABILITATION", "FID", ATTRIBUTE_FID_SECTION_REHABILITATION)]
        public SectionRehabilitation SectionRehabilitation
        {
            get
            {
                if (this.SectionRehabilitationFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<SectionRehabilitation>(this.Connection, "WW_SECTION_REHABILITATION", this.SectionRehabilitationFID.Value);
            }
        }

        #region Database methods

        #region Check feature

        /// <summary>Verifies that a feature class is a valid section observation feature class.</summary>
        /// <param name="featureClass">
        /// The feature class.
        /// </param>
        /// <returns>A Boolean indicating if the feature class is valid.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The class name must match exactly, with case significant.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Verifies the feature if a valid section observation feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns></returns>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // A null feature is logged and rejected rather than throwing.
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Only the feature class name is checked, with an exact, case-sensitive comparison.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        #endregion Check feature

        #endregion Database methods
    }
}
