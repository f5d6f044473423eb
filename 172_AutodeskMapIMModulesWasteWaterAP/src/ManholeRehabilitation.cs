/*
 * Wraps one feature of the WW_MANHOLE_REHABILITATION feature class as a typed object whose
 * properties read and write that feature's attributes directly. Each property looks up its
 * Attribute by name on the underlying Row on every get and set, and the class keeps no field for
 * attribute values, so changes are written straight to the feature. Nullable value properties
 * carry a missing value as null in both directions. Text properties turn a database null into an
 * empty string on read, and they store an empty string when given null or empty input. The
 * contract and manhole relations are resolved from their foreign-key attributes on every access,
 * while the observation collection is built once and cached in a field; a static check and an
 * override both confirm feature-class membership by exact, case-sensitive name.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Model class that represents a manhole rehabilitation.
/// </summary>
[FeatureItem(FEATURE_CLASS_NAME)]
public class ManholeRehabilitation : Rehabilitation {

    /// <summary>
    /// The logger for this class.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof (ManholeRehabilitation));

    /// <summary>
    /// The feature class name.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_MANHOLE_REHABILITATION";

    /// <summary>
    /// The name of the attribute Chemicalresistance.
    /// </summary>
    public const string ATTRIBUTE_CHEMICALRESISTANCE = "CHEMICALRESISTANCE";

    /// <summary>
    /// The name of the attribute Clear_width_1.
    /// </summary>
    public const string ATTRIBUTE_CLEAR_WIDTH_1 = "CLEAR_WIDTH_1";

    /// <summary>
    /// The name of the attribute Clear_width_2.
    /// </summary>
    public const string ATTRIBUTE_CLEAR_WIDTH_2 = "CLEAR_WIDTH_2";

    /// <summary>
    /// The name of the attribute Date_acceptance.
    /// </summary>
    public const string ATTRIBUTE_DATE_ACCEPTANCE = "DATE_ACCEPTANCE";

    /// <summary>
    /// The name of the attribute Date_completion.
    /// </summary>
    public const string ATTRIBUTE_DATE_COMPLETION = "DATE_COMPLETION";

    /// <summary>
    /// The name of the attribute Date_startup.
    /// </summary>
    public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

    /// <summary>
    /// The name of the attribute End_stationning.
    /// </summary>
    public const string ATTRIBUTE_END_STATIONNING = "END_STATIONNING";

    /// <summary>
    /// The name of the attribute Fid_contract.
    /// </summary>
    public const string ATTRIBUTE_FID_CONTRACT = "FID_CONTRACT";

    /// <summary>
    /// The name of the attribute Fid_manhole.
    /// </summary>
    public const string ATTRIBUTE_FID_MANHOLE = "FID_MANHOLE";

    /// <summary>
    /// The name of the attribute Flexiblee_module.
    /// </summary>
    public const string ATTRIBUTE_FLEXIBLEE_MODULE = "FLEXIBLEE_MODULE";

    /// <summary>
    /// The name of the attribute Flexural_strength.
    /// </summary>
    public const string ATTRIBUTE_FLEXURAL_STRENGTH = "FLEXURAL_STRENGTH";

    /// <summary>
    /// The name of the attribute Id_doc_direction.
    /// </summary>
    public const string ATTRIBUTE_ID_DOC_DIRECTION = "ID_DOC_DIRECTION";

    /// <summary>
    /// The name of the attribute Id_load.
    /// </summary>
    public const string ATTRIBUTE_ID_LOAD = "ID_LOAD";

    /// <summary>
    /// The name of the attribute Id_material.
    /// </summary>
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

    /// <summary>
    /// The name of the attribute Id_material_bond_1.
    /// </summary>
    public const string ATTRIBUTE_ID_MATERIAL_BOND_1 = "ID_MATERIAL_BOND_1";

    /// <summary>
    /// The name of the attribute Id_material_bond_2.
    /// </summary>
    public const string ATTRIBUTE_ID_MATERIAL_BOND_2 = "ID_MATERIAL_BOND_2";

    /// <summary>
    /// The name of the attribute Id_profile.
    /// </summary>
    public const string ATTRIBUTE_ID_PROFILE = "ID_PROFILE";

    /// <summary>
    /// The name of the attribute Id_rehabilitation_scope.
    /// </summary>
    public const string ATTRIBUTE_ID_REHABILITATION_SCOPE = "ID_REHABILITATION_SCOPE";

    /// <summary>
    /// The name of the attribute Id_rehabilitation_type.
    /// </summary>
    public const string ATTRIBUTE_ID_REHABILITATION_TYPE = "ID_REHABILITATION_TYPE";

    /// <summary>
    /// The name of the attribute Id_site_part.
    /// </summary>
    public const string ATTRIBUTE_ID_SITE_PART = "ID_SITE_PART";

    /// <summary>
    /// The name of the attribute Id_water_permeability.
    /// </summary>
    public const string ATTRIBUTE_ID_WATER_PERMEABILITY = "ID_WATER_PERMEABILITY";

    /// <summary>
    /// The name of the attribute Is_leakage_test.
    /// </summary>
    public const string ATTRIBUTE_IS_LEAKAGE_TEST = "IS_LEAKAGE_TEST";

    /// <summary>
    /// The name of the attribute Material_strength.
    /// </summary>
    public const string ATTRIBUTE_MATERIAL_STRENGTH = "MATERIAL_STRENGTH";

    /// <summary>
    /// The name of the attribute Name_number.
    /// </summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

    /// <summary>
    /// The name of the attribute Narrative.
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

    /// <summary>
    /// The name of the attribute Narrative_position.
    /// </summary>
    public const string ATTRIBUTE_NARRATIVE_POSITION = "NARRATIVE_POSITION";

    /// <summary>
    /// The name of the attribute Positionfrom.
    /// </summary>
    public const string ATTRIBUTE_POSITIONFROM = "POSITIONFROM";

    /// <summary>
    /// The name of the attribute Positionto.
    /// </summary>
    public const string ATTRIBUTE_POSITIONTO = "POSITIONTO";

    /// <summary>
    /// The name of the attribute Rehabilitation_period.
    /// </summary>
    public const string ATTRIBUTE_REHABILITATION_PERIOD = "REHABILITATION_PERIOD";

    /// <summary>
    /// The name of the attribute Ring_rigidity.
    /// </summary>
    public const string ATTRIBUTE_RING_RIGIDITY = "RING_RIGIDITY";

    /// <summary>
    /// The name of the attribute Start_stationing.
    /// </summary>
    public const string ATTRIBUTE_START_STATIONING = "START_STATIONING";

    /// <summary>
    /// The name of the attribute Wall_thickness.
    /// </summary>
    public const string ATTRIBUTE_WALL_THICKNESS = "WALL_THICKNESS";

    /// <summary>
    /// The name of the attribute Warranty_end.
    /// </summary>
    public const string ATTRIBUTE_WARRANTY_END = "WARRANTY_END";

    /// <inheritdoc cref="ManholeRehabilitation"/>
    public ManholeRehabilitation([NotNull] Feature feature) : base(feature) {
    }

    /// <inheritdoc cref="PositionFrom"/>
    [Obsolete("Use PositionFrom instead", true)]
    [CLSCompliant(false)]
    public long? Positionfrom {
        // Delegates to PositionFrom, so both names read and write the same POSITIONFROM attribute.
        // Obsolete with error set to true turns any compiled use of this name into a build error.
        // CLSCompliant(false) is needed because the CLS forbids public members whose names differ
        // only by letter case, as Positionfrom and PositionFrom do.
        get => PositionFrom;
        set => PositionFrom = value;
    }

    /// <inheritdoc cref="PositionTo"/>
    [Obsolete("Use PositionTo instead", true)]
    [CLSCompliant(false)]
    public long? Positionto {
        // Delegates to PositionTo in the same way, so Positionto and PositionTo always agree. The
        // same compile-time error and CLS exemption apply as for Positionfrom.
        get => PositionTo;
        set => PositionTo = value;
    }

    /// <summary>
    /// Description from database: CHEMICALRESISTANCE
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_CHEMICALRESISTANCE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHEMICALRESISTANCE)]
    public string Chemicalresistance {
        // The base Feature is cast to Row to reach its Attributes collection. The attribute is
        // found by name on each call rather than held in a field, so a read always sees the row's
        // current value.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_CHEMICALRESISTANCE);

            // A stored database null is returned as an empty string, so code using this getter
            // cannot tell a null column from an empty one.
            if (attribute.IsDBNull) {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set {
            // The setter fetches the attribute again by name instead of reusing anything from the
            // getter; the two accessors share no state.
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_CHEMICALRESISTANCE);

            // Both null and "" take the else branch, so clearing this property stores an empty
            // string rather than a database null.
            if (!string.IsNullOrEmpty(value)) {
                attribute.Value = value;
            } else {
                attribute.Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Description from database: CLEAR_WIDTH_1
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_CLEAR_WIDTH_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLEAR_WIDTH_1)]
    public long? ClearWidth1 {
        // Reads CLEAR_WIDTH_1 through ValueNullableLong and hands the result back unchanged, with
        // no default substituted.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_1);

            return attribute.ValueNullableLong;
        }
        set {
            // Looked up by name like every other accessor here, so the setter works even if the
            // getter was never called.
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_1);

            // value.Value unwraps the nullable, so a plain long is assigned. For example, 800
            // stores 800, while null takes the else branch and assigns null to the attribute.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: CLEAR_WIDTH_2
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_CLEAR_WIDTH_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLEAR_WIDTH_2)]
    public long? ClearWidth2 {
        // Same read pattern as ClearWidth1 but bound to the CLEAR_WIDTH_2 attribute; the two
        // widths are independent and nothing here relates one to the other.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_2);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_2);

            // A present value is stored unwrapped as a long, and null is written as null, so
            // clearing the width is possible from this setter.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: DATE_ACCEPTANCE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_ACCEPTANCE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_ACCEPTANCE)]
    public DateTime? DateAcceptance {
        // Reads DATE_ACCEPTANCE as a nullable DateTime; the value is returned exactly as
        // ValueNullableDateTime gives it, with no time-zone or date-only conversion in this code.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_DATE_ACCEPTANCE);

            return attribute.ValueNullableDateTime;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_DATE_ACCEPTANCE);

            // The DateTime inside the nullable is assigned as-is, so any time-of-day part a caller
            // passes is written along with the date.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: DATE_COMPLETION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_COMPLETION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_COMPLETION)]
    public DateTime? DateCompletion {
        // DATE_COMPLETION uses the same nullable DateTime mapping as DateAcceptance. No ordering
        // between the acceptance, completion and startup dates is checked in this class.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_DATE_COMPLETION);

            return attribute.ValueNullableDateTime;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_DATE_COMPLETION);

            // A null argument stores null; any non-null DateTime is stored unwrapped.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: DATE_STARTUP
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_STARTUP)]
    public DateTime? DateStartup {
        // DATE_STARTUP is read the same way as the other date attributes, as a nullable DateTime
        // taken straight from the attribute.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_DATE_STARTUP);

            return attribute.ValueNullableDateTime;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_DATE_STARTUP);

            // Writes the unwrapped DateTime, or null when no value is given.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: END_STATIONNING
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_END_STATIONNING)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_END_STATIONNING)]
    public double? EndStationning {
        // END_STATIONNING is exposed as a nullable double. The spelling with a double "n" matches
        // the attribute constant and must stay as is for the lookup to find the column.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_END_STATIONNING);

            return attribute.ValueNullableDouble;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_END_STATIONNING);

            // The double is stored unwrapped. A value such as 12.5 is written as 12.5, and null
            // clears the attribute.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: FID_CONTRACT
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_CONTRACT)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTRACT)]
    public long? ContractFID {
        // FID_CONTRACT holds the key that the Contract property uses to load the parent contract,
        // so changing it changes what Contract returns.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_CONTRACT);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_CONTRACT);

            // Assigning a key here does not check that a contract with that FID exists; Contract
            // only resolves it when read.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: FID_MANHOLE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FID_MANHOLE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE)]
    public long? ManholeFID {
        // FID_MANHOLE holds the key that the Manhole property resolves against WW_MANHOLE.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_MANHOLE);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FID_MANHOLE);

            // Setting null detaches the manhole link, after which the Manhole property returns
            // null.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: FLEXIBLEE_MODULE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FLEXIBLEE_MODULE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLEXIBLEE_MODULE)]
    public double? FlexibleeModule {
        // FLEXIBLEE_MODULE is read as a nullable double, and its spelling follows the attribute
        // constant exactly.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FLEXIBLEE_MODULE);

            return attribute.ValueNullableDouble;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FLEXIBLEE_MODULE);

            // Writes the unwrapped double, or null when no value is given.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: FLEXURAL_STRENGTH
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_FLEXURAL_STRENGTH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLEXURAL_STRENGTH)]
    public double? FlexuralStrength {
        // FLEXURAL_STRENGTH is a nullable double with the same null pass-through as the other
        // numeric attributes.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FLEXURAL_STRENGTH);

            return attribute.ValueNullableDouble;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_FLEXURAL_STRENGTH);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_DOC_DIRECTION
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_DOC_DIRECTION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DOC_DIRECTION)]
    public long? DocDirectionID {
        // ID_DOC_DIRECTION is exposed as a raw nullable long key; no lookup of what the key refers
        // to happens in this class.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_DOC_DIRECTION);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_DOC_DIRECTION);

            // The key is stored as given, and this setter does not check that the value exists in
            // any lookup table.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_LOAD
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_LOAD)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LOAD)]
    public long? LoadID {
        // ID_LOAD is another raw nullable long key, read without translation.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_LOAD);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_LOAD);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_MATERIAL
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
    public long? MaterialID {
        // ID_MATERIAL is returned as the stored key, not as a material object.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MATERIAL);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MATERIAL);

            // Writes the unwrapped key, or null to clear it.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_MATERIAL_BOND_1
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_BOND_1)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_BOND_1)]
    public long? MaterialBond1ID {
        // ID_MATERIAL_BOND_1 and ID_MATERIAL_BOND_2 are separate attributes, and setting one never
        // touches the other.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_1);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_1);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_MATERIAL_BOND_2
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_BOND_2)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_BOND_2)]
    public long? MaterialBond2ID {
        // Reads the second bond material key exactly as the first one is read, through
        // ValueNullableLong.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_2);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_2);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_PROFILE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_PROFILE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PROFILE)]
    public long? ProfileID {
        // ID_PROFILE is a nullable long key read straight from the attribute.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_PROFILE);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_PROFILE);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_REHABILITATION_SCOPE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_REHABILITATION_SCOPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_REHABILITATION_SCOPE)]
    public long? RehabilitationScopeID {
        // ID_REHABILITATION_SCOPE is returned as a raw key; interpreting it is left to callers.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_REHABILITATION_SCOPE);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_REHABILITATION_SCOPE);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_REHABILITATION_TYPE
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_REHABILITATION_TYPE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_REHABILITATION_TYPE)]
    public long? RehabilitationTypeID {
        // ID_REHABILITATION_TYPE is read the same way as the scope key, as a nullable long.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_REHABILITATION_TYPE);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_REHABILITATION_TYPE);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_SITE_PART
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_SITE_PART)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SITE_PART)]
    public long? SitePartID {
        // ID_SITE_PART is a nullable long key without any conversion.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_SITE_PART);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_SITE_PART);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: ID_WATER_PERMEABILITY
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_WATER_PERMEABILITY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WATER_PERMEABILITY)]
    public long? WaterPermeabilityID {
        // ID_WATER_PERMEABILITY is exposed as a raw nullable long key.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_WATER_PERMEABILITY);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_ID_WATER_PERMEABILITY);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: IS_LEAKAGE_TEST
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_LEAKAGE_TEST)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LEAKAGE_TEST)]
    public bool? IsLeakageTest {
        // IS_LEAKAGE_TEST has three states (true, false and null), and the property keeps them
        // apart rather than folding null into false.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_IS_LEAKAGE_TEST);

            return attribute.ValueNullableBool;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_IS_LEAKAGE_TEST);

            // Passing false stores false, while passing null stores a database null, so the two
            // stay distinguishable on later reads.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: MATERIAL_STRENGTH
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_MATERIAL_STRENGTH)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MATERIAL_STRENGTH)]
    public long? MaterialStrength {
        // MATERIAL_STRENGTH is typed as long, unlike FlexuralStrength which is a double, so the
        // two strength values follow different numeric types.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_MATERIAL_STRENGTH);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_MATERIAL_STRENGTH);

            // Only whole numbers can reach this attribute through the property, since the
            // parameter is a long.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: NAME_NUMBER
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber {
        // NAME_NUMBER follows the text pattern: a database null reads as an empty string.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_NAME_NUMBER);

            // This check makes the getter return "" instead of anything derived from a null value.
            if (attribute.IsDBNull) {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_NAME_NUMBER);

            // An empty or null name is stored as an empty string; a non-empty one is stored
            // unchanged, with no trimming or length check here.
            if (!string.IsNullOrEmpty(value)) {
                attribute.Value = value;
            } else {
                attribute.Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Description from database: NARRATIVE
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
    public string Narrative {
        // NARRATIVE uses the same text mapping as NameNumber and Chemicalresistance.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_NARRATIVE);

            // A null narrative reads back as an empty string.
            if (attribute.IsDBNull) {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_NARRATIVE);

            // Whitespace-only text is not empty for string.IsNullOrEmpty, so " " is stored as
            // given, while null and "" store an empty string.
            if (!string.IsNullOrEmpty(value)) {
                attribute.Value = value;
            } else {
                attribute.Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Description from database: NARRATIVE_POSITION
    /// </summary>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE_POSITION)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE_POSITION)]
    public string NarrativePosition {
        // NARRATIVE_POSITION is free text handled with the same null-to-empty mapping.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_NARRATIVE_POSITION);

            if (attribute.IsDBNull) {
                return string.Empty;
            }

            return attribute.ValueString;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_NARRATIVE_POSITION);

            // A non-empty value is written as is; anything else writes an empty string, never a
            // database null.
            if (!string.IsNullOrEmpty(value)) {
                attribute.Value = value;
            } else {
                attribute.Value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Description from database: POSITIONFROM
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_POSITIONFROM)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONFROM)]
    public long? PositionFrom {
        // PositionFrom is the property that the obsolete Positionfrom forwards to, and it reads
        // POSITIONFROM as a nullable long.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_POSITIONFROM);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_POSITIONFROM);

            // Writes the unwrapped long, or null to clear it. Nothing here checks it against
            // PositionTo, so from can be greater than to.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: POSITIONTO
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_POSITIONTO)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONTO)]
    public long? PositionTo {
        // PositionTo backs the obsolete Positionto alias and reads POSITIONTO as a nullable long.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_POSITIONTO);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_POSITIONTO);

            // Stores the unwrapped long, or null, with no range check.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: REHABILITATION_PERIOD
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_REHABILITATION_PERIOD)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_PERIOD)]
    public long? RehabilitationPeriod {
        // REHABILITATION_PERIOD is stored as a whole number (long?); no unit or conversion is
        // applied here.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_REHABILITATION_PERIOD);

            return attribute.ValueNullableLong;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_REHABILITATION_PERIOD);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: RING_RIGIDITY
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_RING_RIGIDITY)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RING_RIGIDITY)]
    public double? RingRigidity {
        // RING_RIGIDITY is a nullable double passed through unchanged.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_RING_RIGIDITY);

            return attribute.ValueNullableDouble;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_RING_RIGIDITY);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: START_STATIONING
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_START_STATIONING)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_START_STATIONING)]
    public double? StartStationing {
        // START_STATIONING is spelled with a single "n", unlike END_STATIONNING, and each property
        // must use its own constant for the lookup to succeed.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_START_STATIONING);

            return attribute.ValueNullableDouble;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_START_STATIONING);

            // No check keeps StartStationing below EndStationning; each is written on its own.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: WALL_THICKNESS
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_WALL_THICKNESS)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WALL_THICKNESS)]
    public double? WallThickness {
        // WALL_THICKNESS is a nullable double read straight from the attribute.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_WALL_THICKNESS);

            return attribute.ValueNullableDouble;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_WALL_THICKNESS);

            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Description from database: WARRANTY_END
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_WARRANTY_END)]
    [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WARRANTY_END)]
    public DateTime? WarrantyEnd {
        // WARRANTY_END is read as a nullable DateTime, and no comparison with the other dates
        // happens here.
        get {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_WARRANTY_END);

            return attribute.ValueNullableDateTime;
        }
        set {
            Attribute attribute = ((Row)Feature).Attributes.Get(ATTRIBUTE_WARRANTY_END);

            // Writes the unwrapped DateTime, or null to clear the warranty end.
            if (value != null) {
                attribute.Value = value.Value;
            } else {
                attribute.Value = null;
            }
        }
    }

    /// <summary>
    /// Gets the observations based on the database relation WW_MANHOLE_OBSERVE.
    /// </summary>
    [NotNull]
    [ChildRelation("WW_MANHOLE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<ManholeObservation> ManholeObservations {
        // The observation collection is built on first access and then reused for later reads of
        // this instance.
        get {
            // A null field means the collection has not been built yet, so only the first read (or
            // the first after the field is reset to null) runs the branch below.
            if (collectionManholeObservations == null) {
                // IsMemoryMode is checked only when the collection is built. If the mode changes
                // later, the cached collection from the earlier mode is still returned.
                if (IsMemoryMode) {
                    // In memory mode no query runs; a new collection bound to Connection is
                    // created, so stored observations are not loaded.
                    collectionManholeObservations = new FeatureItemCollection<ManholeObservation>(Connection);
                } else {
                    // Otherwise the collection is loaded through FeatureItem.Get from
                    // WW_MANHOLE_OBSERVE, matching FID_MANHOLE_REHABILITATION to this item's FID.
                    // For example, FID 42 selects observations whose FID_MANHOLE_REHABILITATION is
                    // 42.
                    collectionManholeObservations = FeatureItem.Get<ManholeObservation, FeatureItemCollection<ManholeObservation>>(Connection, "WW_MANHOLE_OBSERVE", "FID_MANHOLE_REHABILITATION", FID);
                }
            }

            // The same instance is returned on every later call, so items added to it are visible
            // to all holders of the reference.
            return collectionManholeObservations;
        }
    }

    /// <summary>
    /// Holds the lazily built ManholeObservations collection. Setting it back to null makes the
    /// next get build the collection again.
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<ManholeObservation> collectionManholeObservations;

    /// <summary>
    /// Gets the parent based on the database relation WW_CONTRACT.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_CONTRACT", "FID", "FID_CONTRACT")]
    public Contract Contract {
        // The contract is not cached; each read resolves it again from the current ContractFID.
        get {
            // With no FID_CONTRACT value there is no parent, so null is returned without calling
            // FeatureItem.Get.
            if (!ContractFID.HasValue) {
                return null;
            }

            // Loads the WW_CONTRACT feature whose FID equals the stored key. If ContractFID is
            // changed, the next read returns the newly referenced contract.
            return FeatureItem.Get<Contract>(Connection, "WW_CONTRACT", ContractFID.Value);
        }
    }

    /// <summary>
    /// Gets the parent based on the database relation WW_MANHOLE.
    /// </summary>
    [CanBeNull]
    [ParentRelation("WW_MANHOLE", "FID", "FID_MANHOLE")]
    public Manhole Manhole {
        // Like Contract, the manhole is resolved from its key on every access and never stored in
        // a field.
        get {
            // A missing FID_MANHOLE short-circuits to null, matching the CanBeNull annotation on
            // this property.
            if (!ManholeFID.HasValue) {
                return null;
            }

            // Uses UtilityFeatureItem.Get rather than FeatureItem.Get, unlike Contract, to load
            // the WW_MANHOLE feature with the stored FID.
            return UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", ManholeFID.Value);
        }
    }

    /// <inheritdoc cref="FeatureItem{T}.IsValidFeatureClass(FeatureClass)" />
    protected override bool IsValidFeatureClass(FeatureClass featureClass) =>
        string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);

    /// <summary>
    /// Checks if the passed <paramref name="feature"/> is a valid feature of type <see cref="ManholeRehabilitation"/> 
    /// </summary>
    /// <param name="feature">The feature to check.</param>
    /// <returns><c>True</c> when the <paramref name="feature"/> is of type <see cref="ManholeRehabilitation"/>.</returns>
    public static bool IsValidFeature(Feature feature) {
        // A null feature is rejected with a debug log entry instead of an exception, so callers
        // can pass unchecked values.
        if (feature == null) {
            logger.Debug("argument is null");
            return false;
        }

        // Logged before the comparison, so every non-null feature checked here leaves a debug
        // entry with its FID and feature class, whether or not it matches.
        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

        // Ordinal comparison is exact and case-sensitive, the same rule IsValidFeatureClass
        // applies. A class named "ww_manhole_rehabilitation" therefore fails, and only
        // "WW_MANHOLE_REHABILITATION" passes.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
}
