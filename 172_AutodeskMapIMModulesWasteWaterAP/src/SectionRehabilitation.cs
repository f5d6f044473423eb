/*
 * Wraps one feature row of the section rehabilitation feature class and exposes each column as a
 * typed property that looks up its attribute on Feature.Attributes on every access. String columns
 * turn a database null into an empty string when read, and store an empty string when given null
 * or "". Nullable long, double, DateTime and bool columns pass null through in both directions.
 * The Contract and Section parents are looked up through the stored foreign-key IDs each time they
 * are read. The child observation collection is built on first read and kept in a field. Two
 * obsolete aliases forward to PositionFrom and PositionTo, and both the instance override and the
 * static check accept a feature class only when its name matches the constant ordinally.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// This represents the ww_section_rehabilitation feature item.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SectionRehabilitation : Rehabilitation
    {
        #region Private Static Variables

        /// <summary>
        /// One logger shared by all instances; only IsValidFeature writes to it, at debug level, so
        /// ordinary property reads and writes log nothing.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SectionRehabilitation));

        #endregion

        #region Field Names.

        /// <summary>
        /// Table name this wrapper binds to. The FeatureItem attribute, IsValidFeatureClass and
        /// IsValidFeature all use it, and both checks compare it ordinally, so a class named in a
        /// different letter case, such as all lowercase, is rejected.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SECTION_REHABILITATION";
        /// <summary>
        /// Column name constants follow. Each one is passed unchanged to Feature.Attributes.Get by
        /// the matching property, so its value must equal the schema column exactly as spelled
        /// here; changing one without the column breaks that property on first access.
        /// </summary>
        public const string ATTRIBUTE_CHEMICALRESISTANCE = "CHEMICALRESISTANCE";
        public const string ATTRIBUTE_CLEAR_WIDTH_1 = "CLEAR_WIDTH_1";
        public const string ATTRIBUTE_CLEAR_WIDTH_2 = "CLEAR_WIDTH_2";
        public const string ATTRIBUTE_DATE_ACCEPTANCE = "DATE_ACCEPTANCE";
        public const string ATTRIBUTE_DATE_COMPLETION = "DATE_COMPLETION";
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        public const string ATTRIBUTE_END_STATIONNING = "END_STATIONNING";
        /// <summary>
        /// Foreign key read by ContractFID; the Contract property resolves its parent through this
        /// column.
        /// </summary>
        public const string ATTRIBUTE_FID_CONTRACT = "FID_CONTRACT";
        /// <summary>
        /// Foreign key read by SectionFID; the Section property resolves its parent through this
        /// column.
        /// </summary>
        public const string ATTRIBUTE_FID_SECTION = "FID_SECTION";
        public const string ATTRIBUTE_FLEXIBLEE_MODULE = "FLEXIBLEE_MODULE";
        public const string ATTRIBUTE_FLEXURAL_STRENGTH = "FLEXURAL_STRENGTH";
        public const string ATTRIBUTE_ID_DOC_DIRECTION = "ID_DOC_DIRECTION";
        public const string ATTRIBUTE_ID_LOAD = "ID_LOAD";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_ID_MATERIAL_BOND_1 = "ID_MATERIAL_BOND_1";
        public const string ATTRIBUTE_ID_MATERIAL_BOND_2 = "ID_MATERIAL_BOND_2";
        public const string ATTRIBUTE_ID_PROFILE = "ID_PROFILE";
        public const string ATTRIBUTE_ID_REHABILITATION_SCOPE = "ID_REHABILITATION_SCOPE";
        public const string ATTRIBUTE_ID_REHABILITATION_TYPE = "ID_REHABILITATION_TYPE";
        public const string ATTRIBUTE_ID_SITE_PART = "ID_SITE_PART";
        public const string ATTRIBUTE_ID_WATER_PERMEABILITY = "ID_WATER_PERMEABILITY";
        public const string ATTRIBUTE_IS_LEAKAGE_TEST = "IS_LEAKAGE_TEST";
        public const string ATTRIBUTE_MATERIAL_STRENGTH = "MATERIAL_STRENGTH";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NARRATIVE_POSITION = "NARRATIVE_POSITION";
        /// <summary>
        /// Backs PositionFrom and, through forwarding, the obsolete Positionfrom alias.
        /// </summary>
        public const string ATTRIBUTE_POSITIONFROM = "POSITIONFROM";
        /// <summary>
        /// Backs PositionTo and, through forwarding, the obsolete Positionto alias.
        /// </summary>
        public const string ATTRIBUTE_POSITIONTO = "POSITIONTO";
        public const string ATTRIBUTE_REHABILITATION_PERIOD = "REHABILITATION_PERIOD";
        public const string ATTRIBUTE_RING_RIGIDITY = "RING_RIGIDITY";
        public const string ATTRIBUTE_START_STATIONING = "START_STATIONING";
        public const string ATTRIBUTE_WALL_THICKNESS = "WALL_THICKNESS";
        public const string ATTRIBUTE_WARRANTY_END = "WARRANTY_END";

        #endregion

        #region Collection Variables

        /// <summary>
        /// Holds the SectionObservations result so the load runs at most once while the field is
        /// non-null; it stays null until that property is first read and is then returned unchanged
        /// on later reads.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionObservation> collectionSectionObservations;

        #endregion Child collection variables

        #region Constructors

        /// <summary>
        /// Sets no state of its own: the feature goes to the base, and every property below reads
        /// through the Feature the base keeps. The child collection therefore starts null and
        /// attributes are fetched on demand. The parameter is marked NotNull, so callers are
        /// expected to pass a feature.
        /// </summary>
        public SectionRehabilitation([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion Constructors

        #region Attribute Properties

        /// <summary>
        /// Obsolete with error set to true, so any code that references this alias fails to
        /// compile. Both accessors forward to PositionFrom, so reading or writing it behaves
        /// exactly like that property. CLSCompliant(false) is needed because the name differs from
        /// PositionFrom only by letter case, which the CLS does not allow for public members.
        /// </summary>
        [System.Obsolete("Use PositionFrom instead", true)]
        [CLSCompliant(false)]
        public long? Positionfrom
        {
            get => PositionFrom;
            set => PositionFrom = value;
        }

        /// <summary>
        /// The same forwarding alias for PositionTo. Any use is a compile-time error, and the same
        /// case-only name clash makes it non-CLS-compliant.
        /// </summary>
        [System.Obsolete("Use PositionTo instead", true)]
        [CLSCompliant(false)]
        public long? Positionto
        {
            get => PositionTo;
            set => PositionTo = value;
        }

        /// <summary>
        /// The string columns in this class share one mapping. A read turns a database null into
        /// string.Empty, and a write stores string.Empty for both null and empty input. As a
        /// result, a null column reads as "" despite the CanBeNull mark, and writing null and then
        /// reading back gives "".
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_CHEMICALRESISTANCE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "CHEMICALRESISTANCE")]
        public string Chemicalresistance
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CHEMICALRESISTANCE);
                // IsDBNull is checked before ValueString, so a null column yields "" without
                // reading ValueString.
                return attributeValue.IsDBNull ? string.Empty : attributeValue.ValueString;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CHEMICALRESISTANCE);
                // Null and "" both take the else branch; any other text, including whitespace such
                // as " ", is stored unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    attributeValue.Value = value;
                }
                else
                {
                    // An empty string, not null, is assigned here, so clearing this property
                    // through the setter never assigns null to the attribute.
                    attributeValue.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Nullable pattern used by every long?, double?, DateTime? and bool? property below. The
        /// getter returns the attribute's nullable view, and the setter assigns either the
        /// unwrapped value or null. Null therefore passes through in both directions instead of
        /// becoming zero or empty.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLEAR_WIDTH_1)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "CLEAR_WIDTH_1")]
        public long? ClearWidth1
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_1);
                // ValueNullableLong supplies the null-or-long view; no range or sign check is made
                // here, so a stored -5 reads as -5.
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_1);
                if (value != null)
                {
                    // value.Value unwraps the nullable so that a plain long is assigned; this
                    // setter checks no bounds.
                    attributeValue.Value = value.Value;
                }
                else
                {
                    // Null clears the column. Unlike the string properties, null here is assigned
                    // as null rather than replaced by a placeholder.
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Same mapping as ClearWidth1. The two widths are read and written independently, and
        /// nothing in this class relates one to the other.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLEAR_WIDTH_2)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "CLEAR_WIDTH_2")]
        public long? ClearWidth2
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_2);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_2);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Date columns use ValueNullableDateTime and assign the DateTime as given; this class
        /// applies no time-zone conversion and does not truncate the time part.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_ACCEPTANCE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "DATE_ACCEPTANCE")]
        public DateTime? DateAcceptance
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_DATE_ACCEPTANCE);
                return attributeValue.ValueNullableDateTime;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_DATE_ACCEPTANCE);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Nothing here orders DateStartup, DateCompletion and DateAcceptance relative to each
        /// other; any of them can be set alone or left null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_COMPLETION)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "DATE_COMPLETION")]
        public DateTime? DateCompletion
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_DATE_COMPLETION);
                return attributeValue.ValueNullableDateTime;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_DATE_COMPLETION);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Same date mapping as DateAcceptance, independent of the other dates.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "DATE_STARTUP")]
        public DateTime? DateStartup
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                return attributeValue.ValueNullableDateTime;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Double columns use ValueNullableDouble and assign the value unrounded; for example,
        /// 12.345 is assigned as 12.345.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_END_STATIONNING)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "END_STATIONNING")]
        public double? EndStationning
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_END_STATIONNING);
                return attributeValue.ValueNullableDouble;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_END_STATIONNING);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Key that the Contract property uses. Null here makes Contract return null without any
        /// lookup, and because Contract does not cache, changing this value changes what the next
        /// Contract read returns.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONTRACT)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "FID_CONTRACT")]
        public long? ContractFID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_CONTRACT);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_CONTRACT);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Key that the Section property uses. Null here makes Section return null, and a new value
        /// takes effect on the next Section read.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SECTION)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "FID_SECTION")]
        public long? SectionFID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FID_SECTION);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Double mapping like EndStationning; no unit conversion happens in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLEXIBLEE_MODULE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "FLEXIBLEE_MODULE")]
        public double? FlexibleeModule
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FLEXIBLEE_MODULE);
                return attributeValue.ValueNullableDouble;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FLEXIBLEE_MODULE);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Double column with the same mapping as FlexibleeModule.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLEXURAL_STRENGTH)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "FLEXURAL_STRENGTH")]
        public double? FlexuralStrength
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FLEXURAL_STRENGTH);
                return attributeValue.ValueNullableDouble;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_FLEXURAL_STRENGTH);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// ID-named long columns such as this one hold a raw long. The property neither resolves
        /// the ID to a related item nor checks that such an item exists.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DOC_DIRECTION)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_DOC_DIRECTION")]
        public long? DocDirectionID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_DOC_DIRECTION);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_DOC_DIRECTION);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID, the same as DocDirectionID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_LOAD)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_LOAD")]
        public long? LoadID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID; it is independent of the two material bond IDs below.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_MATERIAL")]
        public long? MaterialID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// First bond ID. It is stored separately from MaterialBond2ID, and setting one leaves the
        /// other untouched.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_BOND_1)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_MATERIAL_BOND_1")]
        public long? MaterialBond1ID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_1);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_1);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Second bond ID, independent of MaterialBond1ID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_BOND_2)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_MATERIAL_BOND_2")]
        public long? MaterialBond2ID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_2);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_2);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID with the same mapping as the other ID properties.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_PROFILE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_PROFILE")]
        public long? ProfileID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_PROFILE);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_PROFILE);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID, not checked against RehabilitationTypeID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_REHABILITATION_SCOPE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_REHABILITATION_SCOPE")]
        public long? RehabilitationScopeID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_SCOPE);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_SCOPE);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID with the same mapping as RehabilitationScopeID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_REHABILITATION_TYPE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_REHABILITATION_TYPE")]
        public long? RehabilitationTypeID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_TYPE);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_TYPE);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID with the same mapping as the other ID properties.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SITE_PART)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_SITE_PART")]
        public long? SitePartID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_SITE_PART);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_SITE_PART);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Raw long ID with the same mapping as the other ID properties.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_WATER_PERMEABILITY)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "ID_WATER_PERMEABILITY")]
        public long? WaterPermeabilityID
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PERMEABILITY);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PERMEABILITY);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Tri-state flag: a column with no value reads as null, which is distinct from false. Code
        /// that needs a plain bool has to decide how to treat the null case.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_LEAKAGE_TEST)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "IS_LEAKAGE_TEST")]
        public bool? IsLeakageTest
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_IS_LEAKAGE_TEST);
                return attributeValue.ValueNullableBool;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_IS_LEAKAGE_TEST);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// A long column, unlike FlexuralStrength, which is a double; a fractional strength cannot
        /// be written through this property.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MATERIAL_STRENGTH)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "MATERIAL_STRENGTH")]
        public long? MaterialStrength
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_MATERIAL_STRENGTH);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_MATERIAL_STRENGTH);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Same string mapping as Chemicalresistance: null reads as "", and null or "" is written
        /// as "".
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "NAME_NUMBER")]
        public string NameNumber
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attributeValue.IsDBNull ? string.Empty : attributeValue.ValueString;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (!string.IsNullOrEmpty(value))
                {
                    attributeValue.Value = value;
                }
                else
                {
                    attributeValue.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same string mapping as Chemicalresistance; the text is stored without trimming or a
        /// length check here.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "NARRATIVE")]
        public string Narrative
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attributeValue.IsDBNull ? string.Empty : attributeValue.ValueString;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (!string.IsNullOrEmpty(value))
                {
                    attributeValue.Value = value;
                }
                else
                {
                    attributeValue.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Same string mapping as Chemicalresistance. This text is separate from PositionFrom and
        /// PositionTo, and nothing here keeps them consistent.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE_POSITION)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "NARRATIVE_POSITION")]
        public string NarrativePosition
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE_POSITION);
                return attributeValue.IsDBNull ? string.Empty : attributeValue.ValueString;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE_POSITION);
                if (!string.IsNullOrEmpty(value))
                {
                    attributeValue.Value = value;
                }
                else
                {
                    attributeValue.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Target of the obsolete Positionfrom alias. Nothing ties it to PositionTo, so a from
        /// value larger than the to value is accepted.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POSITIONFROM)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "POSITIONFROM")]
        public long? PositionFrom
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Target of the obsolete Positionto alias; like PositionFrom, it is written without
        /// comparison to the other end.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POSITIONTO)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "POSITIONTO")]
        public long? PositionTo
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Stored as a long, with no unit applied in this class.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_REHABILITATION_PERIOD)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "REHABILITATION_PERIOD")]
        public long? RehabilitationPeriod
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_PERIOD);
                return attributeValue.ValueNullableLong;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_PERIOD);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Double column with the same mapping as EndStationning.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RING_RIGIDITY)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "RING_RIGIDITY")]
        public double? RingRigidity
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_RING_RIGIDITY);
                return attributeValue.ValueNullableDouble;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_RING_RIGIDITY);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// No check here keeps StartStationing at or below EndStationning; for example, a start of
        /// 50.0 with an end of 10.0 is written as given.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_START_STATIONING)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "START_STATIONING")]
        public double? StartStationing
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_START_STATIONING);
                return attributeValue.ValueNullableDouble;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_START_STATIONING);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Double column; the thickness is not compared with the clear widths.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_WALL_THICKNESS)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "WALL_THICKNESS")]
        public double? WallThickness
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_WALL_THICKNESS);
                return attributeValue.ValueNullableDouble;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_WALL_THICKNESS);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        /// <summary>
        /// Not derived from DateAcceptance or any other date in this class; it is stored exactly as
        /// set, or cleared with null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_WARRANTY_END)]
        [AttributeValidationRule("WW_SECTION_REHABILITATION", "WARRANTY_END")]
        public DateTime? WarrantyEnd
        {
            get
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_WARRANTY_END);
                return attributeValue.ValueNullableDateTime;
            }
            set
            {
                Attribute attributeValue = Feature.Attributes.Get(ATTRIBUTE_WARRANTY_END);
                if (value != null)
                {
                    attributeValue.Value = value.Value;
                }
                else
                {
                    attributeValue.Value = null;
                }
            }
        }

        #endregion Attribute properties

        #region Child Properties

        /// <summary>
        /// Child observations, built once and then cached. In memory mode an empty collection bound
        /// to Connection is created without any lookup. Otherwise Get receives the child table
        /// name, the column FID_SECTION_REHABILITATION and this item's FID, so for FID 42 the
        /// lookup is keyed on that column with the value 42.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION_OBSERVE", "FID", "FID")]
        public FeatureItemCollection<SectionObservation> SectionObservations
        {
            get
            {
                // Only a null field triggers a build, so the first result is kept even if it is an
                // empty collection. Later changes to FID or to memory mode do not rebuild it.
                if (collectionSectionObservations is null)
                {
                    if (IsMemoryMode)
                    {
                        // No lookup happens in memory mode; the collection starts empty and holds
                        // only what is added to it afterwards.
                        collectionSectionObservations = new FeatureItemCollection<SectionObservation>(Connection);
                    }
                    else
                    {
                        // Uses the generic Get with both the item type and the collection type
                        // supplied, so the result is stored directly as the typed collection.
                        collectionSectionObservations = Get<SectionObservation, FeatureItemCollection<SectionObservation>>(Connection, "WW_SECTION_OBSERVE", "FID_SECTION_REHABILITATION", FID);
                    }
                }
                // Returns the cached instance; in memory mode this is always a newly constructed
                // collection, never null.
                return collectionSectionObservations;
            }
        }

        #endregion Child properties.

        #region Parent Properties

        /// <summary>
        /// Contract parent. It returns null when ContractFID has no value; otherwise it calls Get
        /// on WW_CONTRACT with that key. Nothing is stored, so each read repeats the lookup.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_CONTRACT", "FID", "FID_CONTRACT")]
        public Contract Contract
        {
            get
            {
                // A missing key returns null before Connection is touched.
                if (!ContractFID.HasValue)
                {
                    return null;
                }

                // A fresh Get call on every read. The result is not kept in a field, so two reads
                // may return different instances.
                return Get<Contract>(Connection, "WW_CONTRACT", ContractFID.Value);
            }
        }

        /// <summary>
        /// Section parent. It returns null when SectionFID has no value and otherwise looks the key
        /// up in WW_SECTION on every read, without caching.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SECTION", "FID", "FID_SECTION")]
        public Section Section
        {
            get
            {
                // A missing key returns null without a lookup.
                if (!SectionFID.HasValue)
                {
                    return null;
                }

                // Resolves through the static SoftSplitUtilityLineFeatureItem.Get rather than the
                // inherited Get that Contract uses, passing the same connection, table name and
                // key.
                return SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", SectionFID.Value);
            }
        }

        #endregion Parent properties

        #region Public Methods

        /// <summary>
        /// Accepts only a class whose Name matches the constant ordinally and case-sensitively, so
        /// "ww_section_rehabilitation" in lowercase returns false. featureClass is expected to be
        /// non-null, because its Name is read directly.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        #endregion Public methods

        #region Public Static Methods

        /// <summary>
        /// Validates if the feature is of type ww_section_rehabilitation.
        /// </summary>
        /// <param name="feature">Feature to validate.</param>
        /// <returns>True if feature is of type ww_section_rehabilitation.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is answered with false after a debug log line, so callers do not need
            // their own null guard.
            if (feature is null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and class before comparing; this runs only after the null check, so
            // feature is known to be non-null here.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Same ordinal, case-sensitive name test as IsValidFeatureClass; it reads
            // feature.FeatureClass.Name directly, so that class is expected to be present.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion Public Static methods
    }
}
