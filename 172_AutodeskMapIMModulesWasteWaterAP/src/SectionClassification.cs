/*
 * Wraps one feature of the WW_SECTION_CLASSIFICATION class and exposes its columns as typed
 * properties that read and write through Feature.Attributes on every access, keeping no copy on
 * the instance. Two parent properties turn the stored FID_INSPECTION and FID_SECTION keys into
 * Inspection and Section objects through the shared Connection. Base-member overrides route the
 * generic classification fields onto specific columns, so either name touches the same attribute.
 * Obsolete aliases with other casing forward to the proper properties. Text columns read back as
 * an empty string instead of null; numeric, date and flag columns stay nullable.
 */
using System;
using Autodesk.Map.IM.Data.DataValidation;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// FeatureItem binds this wrapper to the WW_SECTION_CLASSIFICATION feature class, the same name
    /// held in FEATURE_CLASS_NAME and checked by IsValidFeatureClass and IsValidFeature.
    /// </summary>
    [FeatureItem("WW_SECTION_CLASSIFICATION")]
    public class SectionClassification : Classification {
        /// <summary>
        /// Evaluated on each use, so every getter and setter below goes to the live attribute
        /// collection of the wrapped feature rather than to a cached snapshot.
        /// </summary>
        private Attributes Attributes => Feature.Attributes;

        /// <summary>
        /// Compared ordinally and case-sensitively in both validity checks, and also passed to
        /// every AttributeValidationRule below, so it must match the feature class name exactly.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SECTION_CLASSIFICATION";
	    /// <summary>
	    /// Each constant below is the attribute name that one property passes to Attributes.Get and
	    /// to its FeatureAttribute and AttributeValidationRule markers; changing a value changes
	    /// which column that property reads and writes.
	    /// </summary>
	    public const string ATTRIBUTE_ADDITIONALPOINTS = "ADDITIONALPOINTS";
        public const string ATTRIBUTE_AUTHORITATIVEDAMAGE = "AUTHORITATIVEDAMAGE";
        public const string ATTRIBUTE_AUTHORITATIVEQUANTIFICATION = "AUTHORITATIVEQUANTIFICATION";
        public const string ATTRIBUTE_BPB = "BPB";
        public const string ATTRIBUTE_BPD = "BPD";
        public const string ATTRIBUTE_BPS = "BPS";
        public const string ATTRIBUTE_CAMERA_TYPE = "CAMERA_TYPE";
	    public const string ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
        public const string ATTRIBUTE_CLASSAUTOMATIC = "CLASSAUTOMATIC";
        public const string ATTRIBUTE_CLASSIFICATOR_NAME = "CLASSIFICATOR_NAME";
        public const string ATTRIBUTE_CLASSMANUAL = "CLASSMANUAL";
        public const string ATTRIBUTE_DATE_CLASSIFICATION = "DATE_CLASSIFICATION";
        public const string ATTRIBUTE_DATE_EVALUATION = "DATE_EVALUATION";		
	    public const string ATTRIBUTE_DATE_PREEVALUATION = "DATE_PREEVALUATION";
	    public const string ATTRIBUTE_EVALUATORNAME = "EVALUATORNAME";
        public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";
        public const string ATTRIBUTE_ID_EVAL_PROCEDURE = "ID_EVAL_PROCEDURE";
	    public const string ATTRIBUTE_ID_PREEVALUATION = "ID_PREEVALUATION";
        public const string ATTRIBUTE_MAXHKB = "MAXHKB";
        public const string ATTRIBUTE_MAXHKD = "MAXHKD";
        public const string ATTRIBUTE_MAXHKS = "MAXHKS";
        public const string ATTRIBUTE_NUMBERFINAL = "NUMBERFINAL";
        public const string ATTRIBUTE_NUMBERPRELIMINARY = "NUMBERPRELIMINARY";
        public const string ATTRIBUTE_PREEVALUATOR = "PREEVALUATOR";
        public const string ATTRIBUTE_PRIORITY = "PRIORITY";
	    public const string ATTRIBUTE_REHABILITATION_NECESSITY = "REHABILITATION_NECESSITY";
        public const string ATTRIBUTE_ZKB = "ZKB";
        public const string ATTRIBUTE_ZKD = "ZKD";
        public const string ATTRIBUTE_ZKS = "ZKS";
        public const string ATTRIBUTE_ZPB = "ZPB";
	    public const string ATTRIBUTE_ZPD = "ZPD";
        public const string ATTRIBUTE_ZPS = "ZPS";

		/// <summary>
		/// One static logger for all instances; in this class only IsValidFeature writes to it, at
		/// debug level.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof(SectionClassification));

	    /// <summary>
	    /// NotNull is only an annotation, so no null check happens here; the feature goes straight
	    /// to the base constructor.
	    /// </summary>
	    public SectionClassification([NotNull] Feature feature) : base(feature) {}
		
		/// <summary>
		/// The ParentRelation marker links FID_INSPECTION on this feature to FID on WW_INSPECTION,
		/// and the getter follows the same link by hand.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_INSPECTION", "FID", "FID_INSPECTION")]
		public Inspection Inspection
        {
            get
            {
                // With no inspection key stored there is nothing to look up, so the property
                // yields null instead of querying.
                if (!InspectionFID.HasValue)
                    return null;

                // Calls FeatureItem.Get on every read, using the current InspectionFID, so
                // changing InspectionFID changes the result of the next read.
                return FeatureItem.Get<Inspection>(Connection, "WW_INSPECTION", InspectionFID.Value);
            }
        }

		/// <inheritdoc />
	    public override long? RelatedInspectionFID {
		    // Pass-through to InspectionFID, so writing either property writes the same
		    // FID_INSPECTION attribute.
		    get => InspectionFID;
		    set => InspectionFID = value;
	    }

		/// <inheritdoc />
	    public override long? RelatedMainFeatureFID {
		    // For this class the main feature is the section, so the generic related-feature key
		    // is the FID_SECTION attribute via SectionFID.
		    get => SectionFID;
		    set => SectionFID = value;
	    }

		/// <inheritdoc />
	    public override long? ClassificationPreliminaryNumber {
		    // Same column as NumberPreliminary and the obsolete Numberpreliminary; all three names
		    // share one attribute.
		    get => NumberPreliminary;
		    set => NumberPreliminary = value;
	    }

		/// <inheritdoc />
	    public override long? ClassificationFinalNumber {
		    // Same column as NumberFinal and the obsolete Numberfinal.
		    get => NumberFinal;
		    set => NumberFinal = value;
	    }

		/// <inheritdoc />
	    public override long? ClassificationFinalClass {
		    // The final class maps to ClassAutomatic, not ClassManual, so setting
		    // ClassificationFinalClass overwrites CLASSAUTOMATIC and leaves CLASSMANUAL as it was.
		    get => ClassAutomatic;
		    set => ClassAutomatic = value;
	    }

		/// <summary>
		/// The ParentRelation marker links FID_SECTION to FID on WW_SECTION; the lookup goes
		/// through SoftSplitUtilityLineFeatureItem.Get rather than FeatureItem.Get.
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_SECTION", "FID", "FID_SECTION")]
		public Section Section
        {
            get
            {
                // No section key means no lookup; the property yields null.
                if (!SectionFID.HasValue)
                    return null;

                // Runs a lookup on every read with the current SectionFID, so the result follows
                // any later change to that key.
                return SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", SectionFID.Value);
            }
        }

		/// <inheritdoc />
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{	
			// Ordinal comparison is exact, so a class named in other letter case, for example
			// ww_section_classification, does not count as valid; featureClass is dereferenced
			// without a null check.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Compare the class name
		/// </summary>
		public static bool IsValidFeature(Feature feature)
		{
			// A null feature is reported as invalid with a debug log entry instead of throwing, so
			// callers can test arbitrary values.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}
			
			// Logs the FID and feature class before comparing; the comparison reads
			// FeatureClass.Name directly, so the feature must carry a feature class.
			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
		
		#region Obsolete/Deprecated

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="ClassAutomatic"/>
		/// </summary>
		[Obsolete("Use ClassAutomatic instead", true)]
		[CLSCompliant(false)]
		public long? Classautomatic
		{
			// Marked Obsolete with error set to true, so any use fails to compile; the body
			// forwards to ClassAutomatic. CLSCompliant(false) is needed because the name differs
			// from ClassAutomatic only by letter case.
			get => ClassAutomatic;
			set => ClassAutomatic = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="ClassManual"/>
		/// </summary>
		[Obsolete("Use ClassManual instead", true)]
		[CLSCompliant(false)]
		public long? Classmanual
		{
			// Compile-time error alias of ClassManual; it reads and writes the same CLASSMANUAL
			// attribute.
			get => ClassManual;
			set => ClassManual = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="AdditionalPoints"/>
		/// </summary>
		[Obsolete("Use AdditionalPoints instead", false)]
		[CLSCompliant(false)]
		public long? Additionalpoints
		{
			// Unlike the other aliases here, this one is Obsolete with error set to false, so
			// existing callers still compile with only a warning while writing the
			// ADDITIONALPOINTS attribute.
			get => AdditionalPoints;
			set => AdditionalPoints = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="AuthoritativeDamage"/>
		/// </summary>
		[CanBeNull]
		[Obsolete("Use AuthoritativeDamage instead", true)]
		[CLSCompliant(false)]
		public string Authoritativedamage
		{
			// Forwards to AuthoritativeDamage and so inherits its rules: reads never return null,
			// and null or empty writes store an empty string.
			get => AuthoritativeDamage;
			set => AuthoritativeDamage = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="AuthoritativeQuantification"/>
		/// </summary>
		[Obsolete("Use AuthoritativeQuantification instead", true)]
		[CLSCompliant(false)]
		public double? Authoritativequantification
		{
			// Compile-time error alias of AuthoritativeQuantification, sharing its nullable double
			// column.
			get => AuthoritativeQuantification;
			set => AuthoritativeQuantification = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="NumberPreliminary"/>
		/// </summary>
		[Obsolete("Use NumberPreliminary instead", true)]
		[CLSCompliant(false)]
		public long? Numberpreliminary
		{
			// Compile-time error alias; the same column is also reached through
			// ClassificationPreliminaryNumber.
			get => NumberPreliminary;
			set => NumberPreliminary = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="NumberFinal"/>
		/// </summary>
		[Obsolete("Use NumberFinal  instead", true)]
		[CLSCompliant(false)]
		public long? Numberfinal
		{
			// Compile-time error alias; the same column is also reached through
			// ClassificationFinalNumber.
			get => NumberFinal;
			set => NumberFinal = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="DatePreEvaluation"/>
		/// </summary>
		[Obsolete("Use DatePreEvaluation  instead", true)]
		[CLSCompliant(false)]
		public DateTime? DatePreevaluation
		{
			// Compile-time error alias of DatePreEvaluation; the pair differs only by the case of
			// one letter.
			get => DatePreEvaluation;
			set => DatePreEvaluation = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="PreEvaluationID"/>
		/// </summary>
		[Obsolete("Use PreEvaluationID instead", true)]
		[CLSCompliant(false)]
		public long? PreevaluationID
		{
			// Compile-time error alias of PreEvaluationID.
			get => PreEvaluationID;
			set => PreEvaluationID = value;
		}

		/// <summary>
		/// Wildgrower name not correct
		/// <seealso cref="PreEvaluator"/>
		/// </summary>
		[CanBeNull]
		[Obsolete("Use PreEvaluator instead", true)]
		[CLSCompliant(false)]
		public string Preevaluator
		{
			// Compile-time error alias of PreEvaluator, with the same empty-string handling for
			// null.
			get => PreEvaluator;
			set => PreEvaluator = value;
		}
		#endregion
		#region Fields

		/// <summary>
		/// Reads through ValueNullableLong, so a database null comes back as null rather than zero.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ADDITIONALPOINTS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDITIONALPOINTS)]
		public long? AdditionalPoints
		{
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_ADDITIONALPOINTS);
				return a.ValueNullableLong;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_ADDITIONALPOINTS);
				// A value is unwrapped before it is stored, and null clears the attribute, so the
				// getter returns null again afterwards.
				if (value != null)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Despite CanBeNull, the getter never returns null: a database null becomes string.Empty,
		/// and the setter turns null into string.Empty, so setting null and reading back gives "".
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_AUTHORITATIVEDAMAGE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AUTHORITATIVEDAMAGE)]
		public string AuthoritativeDamage
		{
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_AUTHORITATIVEDAMAGE);
                // IsDBNull is tested first so that ValueString is only read when the column holds
                // a value.
                if (a.IsDBNull)
                    return string.Empty;

				return a.ValueString;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_AUTHORITATIVEDAMAGE);
				// Null and empty are both written as string.Empty; only a non-empty string is
				// stored as given.
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Nullable double column; a database null reads as null and writing null clears it.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_AUTHORITATIVEQUANTIFICATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AUTHORITATIVEQUANTIFICATION)]
		public double? AuthoritativeQuantification
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_AUTHORITATIVEQUANTIFICATION);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_AUTHORITATIVEQUANTIFICATION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
        }

		/// <summary>
		/// Bpb, Bpd and Bps share one pattern: the getter reads ValueNullableDouble and the setter
		/// stores the unwrapped double, or null to clear the column.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BPB)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BPB)]
		public double? Bpb
		{
            get
			{
				var a = Attributes.Get(ATTRIBUTE_BPB);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_BPB);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable double pattern as Bpb, on the BPD attribute.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BPD)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BPD)]
		public double? Bpd
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_BPD);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_BPD);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable double pattern, on the BPS attribute.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_BPS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BPS)]
		public double? Bps
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_BPS);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_BPS);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same text rules as AuthoritativeDamage: a database null reads as "", and null or empty
		/// writes store "".
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_CAMERA_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAMERA_TYPE)]
		public string CameraType
		{
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_CAMERA_TYPE);
                if (a.IsDBNull)
                    return string.Empty;

				return a.ValueString;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_CAMERA_TYPE);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the write protection status of the classification values.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
		public override bool? ClassificationValuesWriteProtected
		{
		    // Reads a nullable bool, so an unset flag is null, neither true nor false. None of the
		    // setters in this class consult this flag, so writing class values through this
		    // wrapper is not blocked by it.
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
				return a.ValueNullableBool;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
				if (value != null)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Three names reach this one column: ClassAutomatic, ClassificationFinalClass and the
		/// obsolete Classautomatic.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_CLASSAUTOMATIC)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASSAUTOMATIC)]
		public long? ClassAutomatic
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_CLASSAUTOMATIC);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_CLASSAUTOMATIC);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Text column with the same empty-string handling as the other string properties; a
		/// cleared name reads back as "".
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_CLASSIFICATOR_NAME)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASSIFICATOR_NAME)]
        public string ClassificatorName
        {
            get
            {
                var a = Attributes.Get(ATTRIBUTE_CLASSIFICATOR_NAME);
                if (a.IsDBNull)
                    return string.Empty;

                return a.ValueString;
            }
            set
            {
                var a = Attributes.Get(ATTRIBUTE_CLASSIFICATOR_NAME);
                if (!string.IsNullOrEmpty(value))
                {
                    a.Value = value;
                }
                else
                {
                    a.Value = string.Empty;
                }
            }
        }

		/// <summary>
		/// Not tied to ClassificationFinalClass, so changing ClassManual alone does not change the
		/// final class seen through the base members.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_CLASSMANUAL)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASSMANUAL)]
	    public long? ClassManual
            {
				get
                {
					var a = Attributes.Get(ATTRIBUTE_CLASSMANUAL);
					return a.ValueNullableLong;
                }
				set
                {
					var a = Attributes.Get(ATTRIBUTE_CLASSMANUAL);
					if (value != null)
                    {
						a.Value = value.Value;
                    }
                    else
                    {
						a.Value = null;
                    }
                }
            }

		/// <summary>
		/// Dates go through ValueNullableDateTime; the setter stores the DateTime it is given
		/// without any conversion here.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_CLASSIFICATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CLASSIFICATION)]
		public DateTime? DateClassification
		{
            get
			{
				var a = Attributes.Get(ATTRIBUTE_DATE_CLASSIFICATION);
				return a.ValueNullableDateTime;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_DATE_CLASSIFICATION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable date pattern as DateClassification, on DATE_EVALUATION.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_EVALUATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_EVALUATION)]
	    public DateTime? DateEvaluation
            {
				get
                {
					var a = Attributes.Get(ATTRIBUTE_DATE_EVALUATION);
					return a.ValueNullableDateTime;
                }
				set
                {
					var a = Attributes.Get(ATTRIBUTE_DATE_EVALUATION);
					if (value != null)
                    {
						a.Value = value.Value;
                    }
                    else
                    {
						a.Value = null;
                    }
                }
            }

		/// <summary>
		/// Same nullable date pattern, on DATE_PREEVALUATION; the obsolete DatePreevaluation also
		/// reaches it.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_PREEVALUATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_PREEVALUATION)]
	    public DateTime? DatePreEvaluation
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
				return a.ValueNullableDateTime;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Text column; null or empty writes store "", and a database null reads as "".
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_EVALUATORNAME)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_EVALUATORNAME)]
	    public string EvaluatorName
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_EVALUATORNAME);
                if (a.IsDBNull)
                    return string.Empty;

				return a.ValueString;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_EVALUATORNAME);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Inspection FID
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_INSPECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION)]
		public long? InspectionFID
		{
            get
			{
				var a = Attributes.Get(ATTRIBUTE_FID_INSPECTION);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Section object id
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_SECTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SECTION)]
		public long? SectionFID
		{
            // Key used by the Section lookup and exposed again as RelatedMainFeatureFID; clearing
            // it makes Section return null without a query.
            get
			{
				var a = Attributes.Get(ATTRIBUTE_FID_SECTION);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_FID_SECTION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Plain nullable long; no related object is looked up from this key in this class.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_EVAL_PROCEDURE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_EVAL_PROCEDURE)]
		public long? EvalProcedureID
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_ID_EVAL_PROCEDURE);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_ID_EVAL_PROCEDURE);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Nullable long column, also written through the obsolete PreevaluationID.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_PREEVALUATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PREEVALUATION)]
	    public long? PreEvaluationID
            {
				get
                {
					var a = Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
					return a.ValueNullableLong;
                }
				set
                {
					var a = Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
					if (value != null)
                    {
						a.Value = value.Value;
                    }
                    else
                    {
						a.Value = null;
                    }
                }
            }

		/// <summary>
		/// Maxhkb, Maxhkd and Maxhks follow the nullable double pattern; the setters do no range
		/// checks.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MAXHKB)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXHKB)]
		public double? Maxhkb
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_MAXHKB);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_MAXHKB);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable double pattern, on MAXHKD.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MAXHKD)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXHKD)]
		public double? Maxhkd
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_MAXHKD);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_MAXHKD);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable double pattern, on MAXHKS.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_MAXHKS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXHKS)]
		public double? Maxhks
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_MAXHKS);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_MAXHKS);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Shared with ClassificationFinalNumber and the obsolete Numberfinal.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_NUMBERFINAL)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBERFINAL)]
		public long? NumberFinal
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_NUMBERFINAL);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_NUMBERFINAL);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Shared with ClassificationPreliminaryNumber and the obsolete Numberpreliminary.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_NUMBERPRELIMINARY)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBERPRELIMINARY)]
		public long? NumberPreliminary
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_NUMBERPRELIMINARY);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_NUMBERPRELIMINARY);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Text column with the empty-string rules; the obsolete Preevaluator forwards here.
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_PREEVALUATOR)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PREEVALUATOR)]
	    public string PreEvaluator
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_PREEVALUATOR);
                if (a.IsDBNull)
                    return string.Empty;

				return a.ValueString;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_PREEVALUATOR);
				if (!string.IsNullOrEmpty(value))
				{
					a.Value = value;
				}
				else
				{
					a.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Nullable long; the setter stores any value without bounds checks.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_PRIORITY)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PRIORITY)]
		public long? Priority
		{
            get
			{
				var a = Attributes.Get(ATTRIBUTE_PRIORITY);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_PRIORITY);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Nullable long with the same store-or-clear setter and no range checks.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_REHABILITATION_NECESSITY)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_NECESSITY)]
		public long? RehabilitationNecessity
	    {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_REHABILITATION_NECESSITY);
				return a.ValueNullableLong;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_REHABILITATION_NECESSITY);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Zkb, Zkd and Zks follow the nullable double pattern; null clears the column.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ZKB)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZKB)]
		public double? Zkb
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_ZKB);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_ZKB);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable double pattern, on ZKD.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ZKD)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZKD)]
		public double? Zkd
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_ZKD);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_ZKD);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

		/// <summary>
		/// Same nullable double pattern, on ZKS.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ZKS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZKS)]
		public double? Zks
        {
            get
			{
				var a = Attributes.Get(ATTRIBUTE_ZKS);
				return a.ValueNullableDouble;
			}
            set
			{
				var a = Attributes.Get(ATTRIBUTE_ZKS);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
			}
		}

	    /// <summary>
	    /// Zpb, Zpd and Zps also use the nullable double pattern.
	    /// </summary>
	    [FeatureAttribute(ATTRIBUTE_ZPB)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZPB)]
	    public double? Zpb
	    {
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_ZPB);
				return a.ValueNullableDouble;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_ZPB);
				if (value != null)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
	    }

		/// <summary>
		/// Same nullable double pattern, on ZPD.
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ZPD)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZPD)]
	    public double? Zpd
	    {
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_ZPD);
				return a.ValueNullableDouble;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_ZPD);
				if (value != null)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
	    }

	    /// <summary>
	    /// Same nullable double pattern, on ZPS; like every property here, it reads and writes the
	    /// live attribute on each access.
	    /// </summary>
	    [FeatureAttribute(ATTRIBUTE_ZPS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZPS)]
	    public double? Zps
	    {
		    get
			{
				var a = Attributes.Get(ATTRIBUTE_ZPS);
				return a.ValueNullableDouble;
			}
		    set
			{
				var a = Attributes.Get(ATTRIBUTE_ZPS);
				if (value != null)
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
	    }
	    #endregion
	    
    }
}
