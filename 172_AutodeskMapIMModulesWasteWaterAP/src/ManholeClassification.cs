/*
 * Wraps one feature of the WW_MANHOLE_CLASSIFICATION feature class as a typed object whose
 * properties each read or write one named attribute of the underlying Feature through
 * Feature.Attributes.Get. The attribute is looked up again on every access, so this object caches
 * no values. Nullable number, date and flag properties store the plain value or null. The three
 * string properties that touch attributes directly return an empty string for a database null and
 * store an empty string when given null or empty. The Classification base members are routed onto
 * the manhole columns, three read-only parent relations load the linked inspection, fitting or
 * manhole by FID over the same Connection, and two checks accept a feature or feature class only
 * when its name equals FEATURE_CLASS_NAME ordinally.
 */
using JetBrains.Annotations;

using log4net;

using System;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Wastewater manhole classification container.
    /// </summary>
    /// <remarks>
    /// Generated from the feature class <see cref="FEATURE_CLASS_NAME"/>.
    /// </remarks>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class ManholeClassification : Classification
    {
        /// <summary>
        /// Name of the feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_MANHOLE_CLASSIFICATION";
        
        /// <summary>
        /// ADDITIONALPOINTS
        /// </summary>
        public const string ATTRIBUTE_ADDITIONALPOINTS = "ADDITIONALPOINTS";
            
        /// <summary>
        /// AUTHORITATIVEDAMAGE
        /// </summary>
        public const string ATTRIBUTE_AUTHORITATIVEDAMAGE = "AUTHORITATIVEDAMAGE";
            
        /// <summary>
        /// AUTHORITATIVEQUANTIFICATION
        /// </summary>
        public const string ATTRIBUTE_AUTHORITATIVEQUANTIFICATION = "AUTHORITATIVEQUANTIFICATION";
            
        /// <summary>
        /// BPB
        /// </summary>
        public const string ATTRIBUTE_BPB = "BPB";
            
        /// <summary>
        /// BPD
        /// </summary>
        public const string ATTRIBUTE_BPD = "BPD";
            
        /// <summary>
        /// BPS
        /// </summary>
        public const string ATTRIBUTE_BPS = "BPS";
            
        /// <summary>
        /// CLASS_VALUES_WRITE_PROTECTED
        /// </summary>
        public const string ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
            
        /// <summary>
        /// CLASSAUTOMATIC
        /// </summary>
        public const string ATTRIBUTE_CLASSAUTOMATIC = "CLASSAUTOMATIC";
            
        /// <summary>
        /// CLASSIFICATOR_NAME
        /// </summary>
        public const string ATTRIBUTE_CLASSIFICATOR_NAME = "CLASSIFICATOR_NAME";
            
        /// <summary>
        /// CLASSMANUAL
        /// </summary>
        public const string ATTRIBUTE_CLASSMANUAL = "CLASSMANUAL";
            
        /// <summary>
        /// DATE_CLASSIFICATION
        /// </summary>
        public const string ATTRIBUTE_DATE_CLASSIFICATION = "DATE_CLASSIFICATION";
            
        /// <summary>
        /// DATE_EVALUATION
        /// </summary>
        public const string ATTRIBUTE_DATE_EVALUATION = "DATE_EVALUATION";
            
        /// <summary>
        /// DATE_PREEVALUATION
        /// </summary>
        public const string ATTRIBUTE_DATE_PREEVALUATION = "DATE_PREEVALUATION";
            
        /// <summary>
        /// FID_INSPECTION
        /// </summary>
        public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";
            
        /// <summary>
        /// FID_MANHOLE
        /// </summary>
        public const string ATTRIBUTE_FID_MANHOLE = "FID_MANHOLE";
            
        /// <summary>
        /// ID_EVAL_PROCEDURE
        /// </summary>
        public const string ATTRIBUTE_ID_EVAL_PROCEDURE = "ID_EVAL_PROCEDURE";
            
        /// <summary>
        /// ID_PREEVALUATION
        /// </summary>
        public const string ATTRIBUTE_ID_PREEVALUATION = "ID_PREEVALUATION";
            
        /// <summary>
        /// IS_CONE_OK
        /// </summary>
        public const string ATTRIBUTE_IS_CONE_OK = "IS_CONE_OK";
            
        /// <summary>
        /// IS_SAFE_TO_OPERATE
        /// </summary>
        public const string ATTRIBUTE_IS_SAFE_TO_OPERATE = "IS_SAFE_TO_OPERATE";
            
        /// <summary>
        /// MAXHKB
        /// </summary>
        public const string ATTRIBUTE_MAXHKB = "MAXHKB";
            
        /// <summary>
        /// MAXHKD
        /// </summary>
        public const string ATTRIBUTE_MAXHKD = "MAXHKD";
            
        /// <summary>
        /// MAXHKS
        /// </summary>
        public const string ATTRIBUTE_MAXHKS = "MAXHKS";
            
        /// <summary>
        /// NUMBERFINAL
        /// </summary>
        public const string ATTRIBUTE_NUMBERFINAL = "NUMBERFINAL";
            
        /// <summary>
        /// NUMBERPRELIMINARY
        /// </summary>
        public const string ATTRIBUTE_NUMBERPRELIMINARY = "NUMBERPRELIMINARY";
            
        /// <summary>
        /// PREEVALUATOR
        /// </summary>
        public const string ATTRIBUTE_PREEVALUATOR = "PREEVALUATOR";
            
        /// <summary>
        /// PRIORITY
        /// </summary>
        public const string ATTRIBUTE_PRIORITY = "PRIORITY";
            
        /// <summary>
        /// REHABILITATION_NECESSITY
        /// </summary>
        public const string ATTRIBUTE_REHABILITATION_NECESSITY = "REHABILITATION_NECESSITY";
            
        /// <summary>
        /// ZKB
        /// </summary>
        public const string ATTRIBUTE_ZKB = "ZKB";
            
        /// <summary>
        /// ZKD
        /// </summary>
        public const string ATTRIBUTE_ZKD = "ZKD";
            
        /// <summary>
        /// ZKS
        /// </summary>
        public const string ATTRIBUTE_ZKS = "ZKS";
            
        /// <summary>
        /// ZPB
        /// </summary>
        public const string ATTRIBUTE_ZPB = "ZPB";
            
        /// <summary>
        /// ZPD
        /// </summary>
        public const string ATTRIBUTE_ZPD = "ZPD";
            
        /// <summary>
        /// ZPS
        /// </summary>
        public const string ATTRIBUTE_ZPS = "ZPS";
            
        
        /// <summary>
        /// Constructor for internal use only!
        /// </summary>
        /// <param name="feature">Feature object that defines this <see cref="ManholeClassification"/></param>
        public ManholeClassification([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <inheritdoc />
        public override long? RelatedInspectionFID
        {
            // Reads the same FID_INSPECTION attribute as InspectionFID, so code that only holds
            // the Classification base sees this classification's inspection link without knowing
            // the concrete type.
            get => this.InspectionFID; 
            // Writing here changes FID_INSPECTION itself, which also changes what the Inspection
            // relation property loads on its next read.
            set => this.InspectionFID = value;
        }

        /// <inheritdoc />
        public override long? RelatedMainFeatureFID
        {
            // For this class the base member's main feature key is FID_MANHOLE, read through
            // ManholeFID.
            get => this.ManholeFID; 
            // Assigning a value here re-points both the Fitting and the Manhole relation
            // properties, because both of them load by ManholeFID.
            set => this.ManholeFID = value;
        }

        /// <inheritdoc />
        public override long? ClassificationPreliminaryNumber
        {
            // The base contract's preliminary number is stored in the NUMBERPRELIMINARY attribute,
            // reached through NumberPreliminary.
            get => NumberPreliminary;
            // A null assigned here goes through the NumberPreliminary setter and is written as
            // null, not as zero.
            set => NumberPreliminary = value;
        }

        /// <inheritdoc />
        public override long? ClassificationFinalNumber
        {
            // The base contract's final number is stored in NUMBERFINAL, reached through
            // NumberFinal.
            get => NumberFinal;
            // The NumberFinal setter decides by HasValue between writing the number and writing
            // null.
            set => NumberFinal = value;
        }

        /// <inheritdoc />
        public override long? ClassificationFinalClass
        {
            // The base member's final class is taken from CLASSAUTOMATIC, not from CLASSMANUAL, so
            // a value held only in ClassManual is not seen through this member.
            get => ClassAutomatic;
            // Assigning through the base member overwrites CLASSAUTOMATIC and therefore replaces
            // whatever ClassAutomatic held before.
            set => ClassAutomatic = value;
        }
        /// <summary>
        /// Obsolete
        /// </summary>
        /// <remarks>Use <see cref="AdditionalPoints"/> instead</remarks>
        [Obsolete("Use AdditionalPoints instead", true)]
        [CLSCompliant(false)]
        public long? Additionalpoints
        {
            // The Obsolete attribute has its error flag set to true, so any compiled use of this
            // member is a compile error; the body only forwards to AdditionalPoints and shares its
            // ADDITIONALPOINTS storage.
            get => AdditionalPoints;
            // Forwarding keeps a single storage path: a write here lands in ADDITIONALPOINTS
            // exactly as a write through AdditionalPoints does.
            set => AdditionalPoints = value;
        }
        /// <summary>
        /// Obsolete
        /// </summary>
        /// <remarks>Use <see cref="PreEvaluationID"/> instead</remarks>
        [Obsolete("Use PreEvaluationID instead", true)]
        [CLSCompliant(false)]
        public long? PreevaluationID
        {
            // The name differs from PreEvaluationID only by letter case, which is not
            // CLS-compliant and is why the member carries CLSCompliant(false); reads go to
            // ID_PREEVALUATION through that property.
            get => PreEvaluationID;
            // Forwards to PreEvaluationID, so assigning null here clears ID_PREEVALUATION the same
            // way.
            set => PreEvaluationID = value;
        }
        /// <summary>
        /// Obsolete
        /// </summary>
        /// <remarks>Use <see cref="PreEvaluator"/> instead</remarks>
        [CanBeNull]
        [Obsolete("Use PreEvaluator instead", true)]
        [CLSCompliant(false)]
        public string Preevaluator
        {
            // Forwards to PreEvaluator, so a database null in PREEVALUATOR comes back here as an
            // empty string.
            get => PreEvaluator;
            // Goes through the PreEvaluator setter, where null and an empty string are both stored
            // as string.Empty.
            set => PreEvaluator = value;
        }
        /// <summary>
        /// Wrapper for ADDITIONALPOINTS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ADDITIONALPOINTS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDITIONALPOINTS)]
        public long? AdditionalPoints
        {
            // The getter fetches the attribute from the feature on each call, so a change made to
            // the same Feature object by other code is visible at once.
            get
            {
                // Looks the attribute up by the name in ATTRIBUTE_ADDITIONALPOINTS; every
                // attribute-backed property below repeats this lookup with its own constant.
                var attr = Feature.Attributes.Get(ATTRIBUTE_ADDITIONALPOINTS);
                // Passes the attribute's long? conversion through unchanged, so an unset value
                // reaches the caller as null rather than being replaced by a default.
                return attr.ValueNullableLong;
            }
            // The setter branches on HasValue so that a missing number is written as null and a
            // present one as a plain long.
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ADDITIONALPOINTS);
                // Example: AdditionalPoints = 4 takes this branch and stores 4, while
                // AdditionalPoints = null takes the else branch.
                if (value.HasValue)
                {
                    // Stores the unwrapped long rather than the Nullable wrapper.
                    attr.Value = value.Value;
                }
                else
                {
                    // Assigning null is the only way through this property to clear the stored
                    // number.
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for AUTHORITATIVEDAMAGE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AUTHORITATIVEDAMAGE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AUTHORITATIVEDAMAGE)]
        [CanBeNull]
        public string AuthoritativeDamage
        {
            // The getter maps a database null to string.Empty, so callers of AuthoritativeDamage
            // need no DBNull check of their own.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_AUTHORITATIVEDAMAGE);
                // IsDBNull is tested before ValueString so that a database null never reaches the
                // string conversion.
                if (attr.IsDBNull)
                {
                    // Example: a row with no AUTHORITATIVEDAMAGE value yields "" here rather than
                    // null.
                    return string.Empty;
                }
                
                return attr.ValueString;
            }
            // This setter never writes null: null and "" are both stored as string.Empty, so the
            // two assignments cannot be told apart afterwards.
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_AUTHORITATIVEDAMAGE);
                // IsNullOrEmpty sends both null and "" to the else branch; whitespace such as " "
                // is not empty and is stored as given.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    // Writes an empty string, not null, as the cleared value.
                    attr.Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// Wrapper for AUTHORITATIVEQUANTIFICATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_AUTHORITATIVEQUANTIFICATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_AUTHORITATIVEQUANTIFICATION)]
        public double? AuthoritativeQuantification
        {
            // Double-valued attributes follow the nullable pattern: the attribute's double?
            // conversion on read, the plain double or null on write.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_AUTHORITATIVEQUANTIFICATION);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_AUTHORITATIVEQUANTIFICATION);
                // Example: AuthoritativeQuantification = 2.5 stores 2.5; assigning null takes the
                // else branch and stores null.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for BPB
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BPB)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BPB)]
        public double? Bpb
        {
            // Reads BPB as a double? through the fresh per-call attribute lookup.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_BPB);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_BPB);
                // No range check happens in this setter; any double, negative values included, is
                // handed to the attribute as it is.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for BPD
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BPD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BPD)]
        public double? Bpd
        {
            // Same double pattern as Bpb, applied to the BPD attribute.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_BPD);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_BPD);
                // HasValue decides between writing the number and writing null to BPD.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for BPS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_BPS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_BPS)]
        public double? Bps
        {
            // Same double pattern, applied to the BPS attribute.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_BPS);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_BPS);
                // A null assignment clears BPS instead of storing zero, so "not set" stays
                // distinct from 0.0.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for CLASS_VALUES_WRITE_PROTECTED
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED)]
        public override bool? ClassificationValuesWriteProtected
        {
            // Overrides the base member and keeps the flag in CLASS_VALUES_WRITE_PROTECTED; the
            // nullable bool keeps "not set" apart from false.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
                return attr.ValueNullableBool;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASS_VALUES_WRITE_PROTECTED);
                // Example: assigning false stores false, while assigning null stores null, so the
                // two states are written differently.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for CLASSAUTOMATIC
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLASSAUTOMATIC)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASSAUTOMATIC)]
        public long? ClassAutomatic
        {
            // CLASSAUTOMATIC is also the storage behind ClassificationFinalClass, so a change here
            // is visible through the base member and the reverse.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASSAUTOMATIC);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASSAUTOMATIC);
                // HasValue decides between storing the class number and clearing it with null.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for CLASSIFICATOR_NAME
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLASSIFICATOR_NAME)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASSIFICATOR_NAME)]
        [CanBeNull]
        public string ClassificatorName
        {
            // Same string rules as AuthoritativeDamage, applied to CLASSIFICATOR_NAME: a database
            // null reads as "".
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASSIFICATOR_NAME);
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                
                return attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASSIFICATOR_NAME);
                // null and "" both end in the else branch and are stored as string.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// Wrapper for CLASSMANUAL
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLASSMANUAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLASSMANUAL)]
        public long? ClassManual
        {
            // CLASSMANUAL is not routed to any base member in this class; it is reachable only
            // through this property.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASSMANUAL);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_CLASSMANUAL);
                // A null assignment clears CLASSMANUAL and leaves CLASSAUTOMATIC untouched.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for DATE_CLASSIFICATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CLASSIFICATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CLASSIFICATION)]
        public DateTime? DateClassification
        {
            // DateTime attributes follow the nullable pattern; the value is stored as given, with
            // no time zone conversion in this code.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CLASSIFICATION);
                return attr.ValueNullableDateTime;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CLASSIFICATION);
                // Example: assigning a date stores that DateTime, and assigning null clears
                // DATE_CLASSIFICATION.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for DATE_EVALUATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_EVALUATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_EVALUATION)]
        public DateTime? DateEvaluation
        {
            // Same DateTime pattern, applied to DATE_EVALUATION.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_EVALUATION);
                return attr.ValueNullableDateTime;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_EVALUATION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for DATE_PREEVALUATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_PREEVALUATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_PREEVALUATION)]
        public DateTime? DatePreevaluation
        {
            // Same DateTime pattern, applied to DATE_PREEVALUATION.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
                return attr.ValueNullableDateTime;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_PREEVALUATION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for FID_INSPECTION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSPECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSPECTION)]
        public long? InspectionFID
        {
            // FID_INSPECTION is the key used by RelatedInspectionFID and by the Inspection
            // relation below.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                // Setting a new FID changes which inspection the Inspection property loads; null
                // makes that property return null.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for FID_MANHOLE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MANHOLE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE)]
        public long? ManholeFID
        {
            // FID_MANHOLE is the single key shared by RelatedMainFeatureFID and by both the
            // Fitting and the Manhole relations.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);
                // Clearing FID_MANHOLE with null makes both the Fitting and the Manhole properties
                // return null without a lookup.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ID_EVAL_PROCEDURE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_EVAL_PROCEDURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_EVAL_PROCEDURE)]
        public long? EvalProcedureID
        {
            // Reads ID_EVAL_PROCEDURE as a long? through the same per-call lookup.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_EVAL_PROCEDURE);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_EVAL_PROCEDURE);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ID_PREEVALUATION
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_PREEVALUATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PREEVALUATION)]
        public long? PreEvaluationID
        {
            // ID_PREEVALUATION is also the storage behind the obsolete PreevaluationID member.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_PREEVALUATION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for IS_CONE_OK
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_CONE_OK)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_CONE_OK)]
        public bool? IsConeOk
        {
            // Boolean attributes follow the nullable pattern, so a cone flag that was never set
            // stays null rather than false.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_CONE_OK);
                return attr.ValueNullableBool;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_CONE_OK);
                // Example: IsConeOk = true stores true; IsConeOk = null clears IS_CONE_OK.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for IS_SAFE_TO_OPERATE
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_SAFE_TO_OPERATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_SAFE_TO_OPERATE)]
        public bool? IsSafeToOperate
        {
            // Same nullable bool pattern, applied to IS_SAFE_TO_OPERATE.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_SAFE_TO_OPERATE);
                return attr.ValueNullableBool;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_SAFE_TO_OPERATE);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for MAXHKB
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAXHKB)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXHKB)]
        public double? Maxhkb
        {
            // Same double pattern, applied to MAXHKB.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXHKB);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXHKB);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for MAXHKD
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAXHKD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXHKD)]
        public double? Maxhkd
        {
            // Same double pattern, applied to MAXHKD.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXHKD);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXHKD);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for MAXHKS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MAXHKS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAXHKS)]
        public double? Maxhks
        {
            // Same double pattern, applied to MAXHKS.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXHKS);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MAXHKS);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for NUMBERFINAL
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NUMBERFINAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBERFINAL)]
        public long? NumberFinal
        {
            // NUMBERFINAL is the storage behind ClassificationFinalNumber, so both members always
            // show the same value.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NUMBERFINAL);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NUMBERFINAL);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for NUMBERPRELIMINARY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NUMBERPRELIMINARY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBERPRELIMINARY)]
        public long? NumberPreliminary
        {
            // NUMBERPRELIMINARY is the storage behind ClassificationPreliminaryNumber.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NUMBERPRELIMINARY);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NUMBERPRELIMINARY);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for PREEVALUATOR
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_PREEVALUATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PREEVALUATOR)]
        [CanBeNull]
        public string PreEvaluator
        {
            // PREEVALUATOR is also reached through the obsolete Preevaluator member; a database
            // null reads as "" on both paths.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PREEVALUATOR);
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }
                
                return attr.ValueString;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PREEVALUATOR);
                // Null and "" are folded together and stored as string.Empty.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }
        /// <summary>
        /// Wrapper for PRIORITY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_PRIORITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PRIORITY)]
        public long? Priority
        {
            // Reads PRIORITY as a long? through the same per-call lookup.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PRIORITY);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_PRIORITY);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for REHABILITATION_NECESSITY
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_REHABILITATION_NECESSITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_NECESSITY)]
        public long? RehabilitationNecessity
        {
            // Reads REHABILITATION_NECESSITY as a long? through the same per-call lookup.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_NECESSITY);
                return attr.ValueNullableLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_NECESSITY);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ZKB
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZKB)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZKB)]
        public double? Zkb
        {
            // Same double pattern, applied to ZKB.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZKB);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZKB);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ZKD
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZKD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZKD)]
        public double? Zkd
        {
            // Same double pattern, applied to ZKD.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZKD);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZKD);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ZKS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZKS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZKS)]
        public double? Zks
        {
            // Same double pattern, applied to ZKS.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZKS);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZKS);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ZPB
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZPB)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZPB)]
        public double? Zpb
        {
            // Same double pattern, applied to ZPB.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZPB);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZPB);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ZPD
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZPD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZPD)]
        public double? Zpd
        {
            // Same double pattern, applied to ZPD.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZPD);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZPD);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        /// <summary>
        /// Wrapper for ZPS
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ZPS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ZPS)]
        public double? Zps
        {
            // Same double pattern, applied to ZPS.
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZPS);
                return attr.ValueNullableDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ZPS);
                // HasValue decides between writing the number and writing null to ZPS.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }
        
        /// <summary>
        /// Wrapper for parent relation of type <see cref="API.Inspection"/>.
        /// </summary>
        [ParentRelation("WW_INSPECTION", "FID", ATTRIBUTE_FID_INSPECTION)]
        [CanBeNull]
        public Inspection Inspection
        {
            // The getter loads the parent inspection from WW_INSPECTION by the FID held in
            // FID_INSPECTION, matching the ParentRelation declaration above.
            get
            {
                // A null key returns null at once, so no lookup runs for a classification that has
                // no inspection link.
                if (InspectionFID == null)
                {
                    return null;
                }

                // No loaded object is kept, so each read of this property performs a new Get over
                // the feature's Connection.
                return FeatureItem.Get<Inspection>(Connection, "WW_INSPECTION", InspectionFID.Value);
            }
        }
        
        /// <summary>
        /// Wrapper for parent relation of type <see cref="API.Fitting"/>.
        /// </summary>
        [ParentRelation("WW_FITTING", "FID", ATTRIBUTE_FID_MANHOLE)]
        [CanBeNull]
        public Fitting Fitting
        {
            // Fitting and Manhole both read their key from FID_MANHOLE; they differ only in the
            // table and the type they ask for.
            get
            {
                // Without a manhole FID there is nothing to look up, and null is returned.
                if (ManholeFID == null)
                {
                    return null;
                }

                // Looks up the same FID in WW_FITTING through UtilityFeatureItem.Get, not
                // FeatureItem.Get as the Inspection relation does.
                return UtilityFeatureItem.Get<Fitting>(Connection, "WW_FITTING", ManholeFID.Value);
            }
        }
        
        /// <summary>
        /// Wrapper for parent relation of type <see cref="API.Manhole"/>.
        /// </summary>
        [ParentRelation("WW_MANHOLE", "FID", ATTRIBUTE_FID_MANHOLE)]
        [CanBeNull]
        public Manhole Manhole
        {
            get
            {
                // The same null guard as Fitting, since both relations depend on FID_MANHOLE.
                if (ManholeFID == null)
                {
                    return null;
                }

                // Looks up the FID in WW_MANHOLE; as with the other relations, nothing is cached
                // between reads.
                return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", ManholeFID.Value);
            }
        }

        /// <inheritdoc/>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison is case-sensitive: a class named "ww_manhole_classification"
            // returns false, and only an exact match returns true.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }


        /// <summary>
        /// Checks whether the feature belongs to the feature class <see cref="FEATURE_CLASS_NAME"/>.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is rejected with false after a debug log entry, instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and feature class before the name comparison, so debug output shows
            // which feature was checked.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same ordinal name test as IsValidFeatureClass, applied to the feature's own
            // FeatureClass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// One static logger shared by all instances; being the only static field, it is set when
        /// the type is initialized, before IsValidFeature can run, and in this class only
        /// IsValidFeature writes to it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(ManholeClassification));
    }
}
