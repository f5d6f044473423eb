using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    ///     Site Rehabilitation.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class WWSiteRehabilitation : Rehabilitation
    {
        #region Constants

        /// <summary>
        ///     The actual name of the Feature Class within the MisaLor Database.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SITE_REHABILITATION";

        /// <summary>
        ///     Name of the attribute which contains information for the Chemicalresistance property.
        /// </summary>
        public const string ATTRIBUTE_CHEMICALRESISTANCE = "CHEMICALRESISTANCE";

        /// <summary>
        ///     Name of the attribute which contains information for the ClearWidth1 property.
        /// </summary>
        public const string ATTRIBUTE_CLEAR_WIDTH_1 = "CLEAR_WIDTH_1";

        /// <summary>
        ///     Name of the attribute which contains information for the ClearWidth2 property.
        /// </summary>
        public const string ATTRIBUTE_CLEAR_WIDTH_2 = "CLEAR_WIDTH_2";

        /// <summary>
        ///     Name of the attribute which contains information for the DateAcceptance property.
        /// </summary>
        public const string ATTRIBUTE_DATE_ACCEPTANCE = "DATE_ACCEPTANCE";

        /// <summary>
        ///     Name of the attribute which contains information for the DateCompletion property.
        /// </summary>
        public const string ATTRIBUTE_DATE_COMPLETION = "DATE_COMPLETION";

        /// <summary>
        ///     Name of the attribute which contains information for the DateStartup property.
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

        /// <summary>
        ///     Name of the attribute which contains information for the EndStationning property.
        /// </summary>
        public const string ATTRIBUTE_END_STATIONNING = "END_STATIONNING";

        /// <summary>
        ///     Name of the attribute which contains information for the ContractFID property.
        /// </summary>
        public const string ATTRIBUTE_FID_CONTRACT = "FID_CONTRACT";

        /// <summary>
        ///     Name of the attribute which contains information for the SiteFID property.
        /// </summary>
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";

        /// <summary>
        ///     Name of the attribute which contains information for the FlexibleeModule property.
        /// </summary>
        public const string ATTRIBUTE_FLEXIBLEE_MODULE = "FLEXIBLEE_MODULE";

        /// <summary>
        ///     Name of the attribute which contains information for the FlexuralStrength property.
        /// </summary>
        public const string ATTRIBUTE_FLEXURAL_STRENGTH = "FLEXURAL_STRENGTH";

        /// <summary>
        ///     Name of the attribute which contains information for the DocDirectionID property.
        /// </summary>
        public const string ATTRIBUTE_ID_DOC_DIRECTION = "ID_DOC_DIRECTION";

        /// <summary>
        ///     Name of the attribute which contains information for the LoadID property.
        /// </summary>
        public const string ATTRIBUTE_ID_LOAD = "ID_LOAD";

        /// <summary>
        ///     Name of the attribute which contains information for the MaterialID property.
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        /// <summary>
        ///     Name of the attribute which contains information for the MaterialBond1ID property.
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL_BOND_1 = "ID_MATERIAL_BOND_1";

        /// <summary>
        ///     Name of the attribute which contains information for the MaterialBond2ID property.
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL_BOND_2 = "ID_MATERIAL_BOND_2";

        /// <summary>
        ///     Name of the attribute which contains information for the ProfileID property.
        /// </summary>
        public const string ATTRIBUTE_ID_PROFILE = "ID_PROFILE";

        /// <summary>
        ///     Name of the attribute which contains information for the RehabilitationScopeID property.
        /// </summary>
        public const string ATTRIBUTE_ID_REHABILITATION_SCOPE = "ID_REHABILITATION_SCOPE";

        /// <summary>
        ///     Name of the attribute which contains information for the RehabilitationTypeID property.
        /// </summary>
        public const string ATTRIBUTE_ID_REHABILITATION_TYPE = "ID_REHABILITATION_TYPE";

        /// <summary>
        ///     Name of the attribute which contains information for the SitePartID property.
        /// </summary>
        public const string ATTRIBUTE_ID_SITE_PART = "ID_SITE_PART";

        /// <summary>
        ///     Name of the attribute which contains information for the WaterPermeabilityID property.
        /// </summary>
        public const string ATTRIBUTE_ID_WATER_PERMEABILITY = "ID_WATER_PERMEABILITY";

        /// <summary>
        ///     Name of the attribute which contains information for the IsLeakageTest property.
        /// </summary>
        public const string ATTRIBUTE_IS_LEAKAGE_TEST = "IS_LEAKAGE_TEST";

        /// <summary>
        ///     Name of the attribute which contains information for the MaterialStrength property.
        /// </summary>
        public const string ATTRIBUTE_MATERIAL_STRENGTH = "MATERIAL_STRENGTH";

        /// <summary>
        ///     Name of the attribute which contains information for the NameNumber property.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        ///     Name of the attribute which contains information for the Narrative property.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        ///     Name of the attribute which contains information for the NarrativePosition property.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE_POSITION = "NARRATIVE_POSITION";

        /// <summary>
        ///     Name of the attribute which contains information for the PositionFrom property.
        /// </summary>
        public const string ATTRIBUTE_POSITIONFROM = "POSITIONFROM";

        /// <summary>
        ///     Name of the attribute which contains information for the PositionTo property.
        /// </summary>
        public const string ATTRIBUTE_POSITIONTO = "POSITIONTO";

        /// <summary>
        ///     Name of the attribute which contains information for the RehabilitationPeriod property.
        /// </summary>
        public const string ATTRIBUTE_REHABILITATION_PERIOD = "REHABILITATION_PERIOD";

        /// <summary>
        ///     Name of the attribute which contains information for the RingRigidity property.
        /// </summary>
        public const string ATTRIBUTE_RING_RIGIDITY = "RING_RIGIDITY";

        /// <summary>
        ///     Name of the attribute which contains information for the StartStationing property.
        /// </summary>
        public const string ATTRIBUTE_START_STATIONING = "START_STATIONING";

        /// <summary>
        ///     Name of the attribute which contains information for the WallThickness property.
        /// </summary>
        public const string ATTRIBUTE_WALL_THICKNESS = "WALL_THICKNESS";

        /// <summary>
        ///     Name of the attribute which contains information for the WarrantyEnd property.
        /// </summary>
        public const string ATTRIBUTE_WARRANTY_END = "WARRANTY_END";

        #endregion

        #region Members

        /// <summary>
        ///     Internal use.
        /// </summary>
        private static readonly log4net.ILog logger = LogManager.GetLogger(typeof (WWSiteRehabilitation));

        /// <summary>
        ///     The collection site observations.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="WWSiteRehabilitation" /> class.
        /// </summary>
        /// <param name="feature"> The feature that represents this Site Rehabilitation.</param>
        public WWSiteRehabilitation([NotNull] Feature feature) : base(feature) { }

        #endregion

        #region Public members

        /// <summary>
        ///     Obsolete. The position from. Use PositionFrom instead.
        /// </summary>
        [Obsolete("Use PositionFrom instead", true)]
        [CLSCompliant(false)]
        public long? Positionfrom
        {
            // This forwards to PositionFrom, so both names read the same POSITIONFROM column. The
            // Obsolete mark with error set stops new code from compiling against this name.
            get { return PositionFrom; }

            // Writing here has exactly the same effect as writing PositionFrom.
            set { PositionFrom = value; }
        }

        /// <summary>
        ///     Obsolete. The position to. Use PositionTo instead.
        /// </summary>
        [Obsolete("Use PositionTo instead", true)]
        [CLSCompliant(false)]
        public long? Positionto
        {
            // This forwards to PositionTo, so both names share the POSITIONTO column.
            get { return PositionTo; }

            // Writing here has exactly the same effect as writing PositionTo.
            set { PositionTo = value; }
        }

        /// <summary>
        ///     Gets or sets the Chemicalresistance property from database.
        ///     Name: CHEMICALRESISTANCE ,
        ///     Alias: CHEMICALRESISTANCE ,
        ///     Data Type: System.String ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_CHEMICALRESISTANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CHEMICALRESISTANCE)]
        public string Chemicalresistance
        {
            get
            {
                // A stored null is read back as an empty string, so this getter never returns null
                // despite the CanBeNull mark. Callers cannot tell a null column from an empty one.
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CHEMICALRESISTANCE);
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }

                return attr.ValueString;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CHEMICALRESISTANCE);
                // Null and empty input are both written as an empty string, never as a database
                // null. Reading back after setting null therefore yields an empty string.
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
        ///     Gets or sets the ClearWidth1 property from database.
        ///     Name: CLEAR_WIDTH_1 ,
        ///     Alias: DIMENSION ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLEAR_WIDTH_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLEAR_WIDTH_1)]
        public long? ClearWidth1
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_1);
                // A database null comes back as null rather than zero, so zero stays a real stored
                // width.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_1);
                // Only a value that is present is unwrapped. Null clears the column so that it
                // reads back as null.
                if (value != null)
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
        ///     Gets or sets the ClearWidth2 property from database.
        ///     Name: CLEAR_WIDTH_2 ,
        ///     Alias: DIMENSION ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_CLEAR_WIDTH_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CLEAR_WIDTH_2)]
        public long? ClearWidth2
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_2);
                // A database null comes back as null rather than zero.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_CLEAR_WIDTH_2);
                // Null clears the column. Any other value, zero included, is stored as given.
                if (value != null)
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
        ///     Gets or sets the DateAcceptance property from database.
        ///     Name: DATE_ACCEPTANCE ,
        ///     Alias: DATE_ACCEPTANCE ,
        ///     Data Type: System.DateTime ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_ACCEPTANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_ACCEPTANCE)]
        public DateTime? DateAcceptance
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_ACCEPTANCE);
                // A database null comes back as null rather than a default date.
                return attr.ValueNullableDateTime;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_ACCEPTANCE);
                // Null clears the stored date. Any other value is written as given, with no check
                // against the other dates of this record.
                if (value != null)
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
        ///     Gets or sets the DateCompletion property from database.
        ///     Name: DATE_COMPLETION ,
        ///     Alias: DATE_COMPLETION ,
        ///     Data Type: System.DateTime ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_COMPLETION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_COMPLETION)]
        public DateTime? DateCompletion
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_COMPLETION);
                // A database null comes back as null.
                return attr.ValueNullableDateTime;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_COMPLETION);
                // Null clears the stored date. No order against the startup or acceptance date is
                // enforced here.
                if (value != null)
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
        ///     Gets or sets the DateStartup property from database.
        ///     Name: DATE_STARTUP ,
        ///     Alias: DATE_STARTUP ,
        ///     Data Type: System.DateTime ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_STARTUP)]
        public DateTime? DateStartup
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                // A database null comes back as null.
                return attr.ValueNullableDateTime;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                // Null clears the stored date. Any other value is written unchanged.
                if (value != null)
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
        ///     Gets or sets the EndStationning property from database.
        ///     Name: END_STATIONNING ,
        ///     Alias: END_STATIONNING ,
        ///     Data Type: System.Double ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_END_STATIONNING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_END_STATIONNING)]
        public double? EndStationning
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_END_STATIONNING);
                // A database null comes back as null rather than zero.
                return attr.ValueNullableDouble;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_END_STATIONNING);
                // Null clears the column. No order against StartStationing is checked here.
                if (value != null)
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
        ///     Gets or sets the ContractFID property from database.
        ///     Name: FID_CONTRACT ,
        ///     Alias: FID_CONTRACT ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_CONTRACT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTRACT)]
        public long? ContractFID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTRACT);
                // A null key makes the Contract property return null without a query.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_CONTRACT);
                // Null clears the link. Any other value is stored without checking that such a
                // contract exists.
                if (value != null)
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
        ///     Gets or sets the SiteFID property from database.
        ///     Name: FID_SITE ,
        ///     Alias: FID_SITE ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
        public long? SiteFID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                // A null key makes the Site property return null without a query.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
                // Null clears the link. Any other value is stored without checking that the site
                // exists.
                if (value != null)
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
        ///     Gets or sets the FlexibleeModule property from database.
        ///     Name: FLEXIBLEE_MODULE ,
        ///     Alias: FLEXIBLEE_MODULE ,
        ///     Data Type: System.Double ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLEXIBLEE_MODULE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLEXIBLEE_MODULE)]
        public double? FlexibleeModule
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLEXIBLEE_MODULE);
                // A database null comes back as null rather than zero.
                return attr.ValueNullableDouble;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLEXIBLEE_MODULE);
                // Null clears the column. Any other value is stored as given.
                if (value != null)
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
        ///     Gets or sets the FlexuralStrength property from database.
        ///     Name: FLEXURAL_STRENGTH ,
        ///     Alias: FLEXURAL_STRENGTH ,
        ///     Data Type: System.Double ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLEXURAL_STRENGTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLEXURAL_STRENGTH)]
        public double? FlexuralStrength
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLEXURAL_STRENGTH);
                // A database null comes back as null.
                return attr.ValueNullableDouble;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FLEXURAL_STRENGTH);
                // Null clears the column. No range check is applied here.
                if (value != null)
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
        ///     Gets or sets the DocDirectionID property from database.
        ///     Name: ID_DOC_DIRECTION ,
        ///     Alias: ID_DOC_DIRECTION ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_DOC_DIRECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DOC_DIRECTION)]
        public long? DocDirectionID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DOC_DIRECTION);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_DOC_DIRECTION);
                // Null clears the column. The key is not checked against any lookup table here.
                if (value != null)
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
        ///     Gets or sets the LoadID property from database.
        ///     Name: ID_LOAD ,
        ///     Alias: ID_LOAD ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_LOAD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_LOAD)]
        public long? LoadID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_LOAD);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the MaterialID property from database.
        ///     Name: ID_MATERIAL ,
        ///     Alias: ID_MATERIAL ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the MaterialBond1ID property from database.
        ///     Name: ID_MATERIAL_BOND_1 ,
        ///     Alias: ID_MATERIAL_BOND_1 ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_BOND_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_BOND_1)]
        public long? MaterialBond1ID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_1);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_1);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the MaterialBond2ID property from database.
        ///     Name: ID_MATERIAL_BOND_2 ,
        ///     Alias: ID_MATERIAL_BOND_2 ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL_BOND_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL_BOND_2)]
        public long? MaterialBond2ID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_2);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_BOND_2);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the ProfileID property from database.
        ///     Name: ID_PROFILE ,
        ///     Alias: ID_PROFILE ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_PROFILE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PROFILE)]
        public long? ProfileID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_PROFILE);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_PROFILE);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the RehabilitationScopeID property from database.
        ///     Name: ID_REHABILITATION_SCOPE ,
        ///     Alias: ID_REHABILITATION_SCOPE ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_REHABILITATION_SCOPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_REHABILITATION_SCOPE)]
        public long? RehabilitationScopeID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_SCOPE);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_SCOPE);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the RehabilitationTypeID property from database.
        ///     Name: ID_REHABILITATION_TYPE ,
        ///     Alias: ID_REHABILITATION_TYPE ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_REHABILITATION_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_REHABILITATION_TYPE)]
        public long? RehabilitationTypeID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_TYPE);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_REHABILITATION_TYPE);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the SitePartID property from database.
        ///     Name: ID_SITE_PART ,
        ///     Alias: ID_SITE_PART ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SITE_PART)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SITE_PART)]
        public long? SitePartID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SITE_PART);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_SITE_PART);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the WaterPermeabilityID property from database.
        ///     Name: ID_WATER_PERMEABILITY ,
        ///     Alias: ID_WATER_PERMEABILITY ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_WATER_PERMEABILITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WATER_PERMEABILITY)]
        public long? WaterPermeabilityID
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PERMEABILITY);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PERMEABILITY);
                // Null clears the column. Any other value is stored unchecked.
                if (value != null)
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
        ///     Gets or sets the IsLeakageTest property from database.
        ///     Name: IS_LEAKAGE_TEST ,
        ///     Alias: IS_LEAKAGE_TEST ,
        ///     Data Type: System.Boolean ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_LEAKAGE_TEST)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_LEAKAGE_TEST)]
        public bool? IsLeakageTest
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_LEAKAGE_TEST);
                // The value has three states: true, false, or null when no answer was recorded.
                // Null must not be treated as false.
                return attr.ValueNullableBool;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_LEAKAGE_TEST);
                // Null clears the stored flag rather than writing false.
                if (value != null)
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
        ///     Gets or sets the MaterialStrength property from database.
        ///     Name: MATERIAL_STRENGTH ,
        ///     Alias: MATERIAL_STRENGTH ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: False.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MATERIAL_STRENGTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MATERIAL_STRENGTH)]
        public long? MaterialStrength
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MATERIAL_STRENGTH);
                // The schema marks this column as not nullable, yet the getter still returns null
                // for a missing value.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_MATERIAL_STRENGTH);
                // Setting null writes a database null into a column the schema marks as not
                // nullable. Whether that is accepted is left to the store and the validation rule.
                if (value != null)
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
        ///     Gets or sets the NameNumber property from database.
        ///     Name: NAME_NUMBER ,
        ///     Alias: NAME_NUMBER ,
        ///     Data Type: System.String ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A stored null reads as an empty string, so a null column and an empty one look
                // the same to callers.
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }

                return attr.ValueString;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty are both stored as an empty string rather than a database null.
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
        ///     Gets or sets the Narrative property from database.
        ///     Name: NARRATIVE ,
        ///     Alias: NARRATIVE ,
        ///     Data Type: System.String ,
        ///     Max Length: 128 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // A stored null reads as an empty string. The column holds at most 128 characters
                // per its schema, and longer text is left for the validation rule to reject.
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }

                return attr.ValueString;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null and empty are both stored as an empty string. This setter applies no length
                // limit of its own.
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
        ///     Gets or sets the NarrativePosition property from database.
        ///     Name: NARRATIVE_POSITION ,
        ///     Alias: NARRATIVE_POSITION ,
        ///     Data Type: System.String ,
        ///     Max Length: 64 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE_POSITION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE_POSITION)]
        public string NarrativePosition
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE_POSITION);
                // A stored null reads as an empty string. The column holds at most 64 characters
                // per its schema.
                if (attr.IsDBNull)
                {
                    return string.Empty;
                }

                return attr.ValueString;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE_POSITION);
                // Null and empty are both stored as an empty string. This setter does not trim
                // text to the 64-character column size.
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
        ///     Gets or sets the PositionFrom property from database.
        ///     Name: POSITIONFROM ,
        ///     Alias: POSITIONFROM ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POSITIONFROM)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONFROM)]
        public long? PositionFrom
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                // A database null comes back as null. The obsolete Positionfrom property reads
                // through this getter too.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONFROM);
                // Null clears the column. No order against PositionTo is enforced here.
                if (value != null)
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
        ///     Gets or sets the PositionTo property from database.
        ///     Name: POSITIONTO ,
        ///     Alias: POSITIONTO ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POSITIONTO)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITIONTO)]
        public long? PositionTo
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                // A database null comes back as null. The obsolete Positionto property reads
                // through this getter too.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_POSITIONTO);
                // Null clears the column. Any other value is stored as given.
                if (value != null)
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
        ///     Gets or sets the RehabilitationPeriod property from database.
        ///     Name: REHABILITATION_PERIOD ,
        ///     Alias: REHABILITATION_PERIOD ,
        ///     Data Type: System.Int64 ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_REHABILITATION_PERIOD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_REHABILITATION_PERIOD)]
        public long? RehabilitationPeriod
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_PERIOD);
                // A database null comes back as null.
                return attr.ValueNullableLong;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_REHABILITATION_PERIOD);
                // Null clears the column. Any other value is stored as given.
                if (value != null)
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
        ///     Gets or sets the RingRigidity property from database.
        ///     Name: RING_RIGIDITY ,
        ///     Alias: RING_RIGIDITY ,
        ///     Data Type: System.Double ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RING_RIGIDITY)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RING_RIGIDITY)]
        public double? RingRigidity
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_RING_RIGIDITY);
                // A database null comes back as null.
                return attr.ValueNullableDouble;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_RING_RIGIDITY);
                // Null clears the column. Any other value is stored as given.
                if (value != null)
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
        ///     Gets or sets the StartStationing property from database.
        ///     Name: START_STATIONING ,
        ///     Alias: START_STATIONING ,
        ///     Data Type: System.Double ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_START_STATIONING)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_START_STATIONING)]
        public double? StartStationing
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_START_STATIONING);
                // A database null comes back as null.
                return attr.ValueNullableDouble;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_START_STATIONING);
                // Null clears the column. Any other value is stored as given.
                if (value != null)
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
        ///     Gets or sets the WallThickness property from database.
        ///     Name: WALL_THICKNESS ,
        ///     Alias: WALL_THICKNESS ,
        ///     Data Type: System.Double ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_WALL_THICKNESS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WALL_THICKNESS)]
        public double? WallThickness
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_WALL_THICKNESS);
                // A database null comes back as null.
                return attr.ValueNullableDouble;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_WALL_THICKNESS);
                // Null clears the column. Any other value is stored as given.
                if (value != null)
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
        ///     Gets or sets the WarrantyEnd property from database.
        ///     Name: WARRANTY_END ,
        ///     Alias: WARRANTY_END ,
        ///     Data Type: System.DateTime ,
        ///     Max Length: 0 ,
        ///     Nullable: True.
        ///     Allow Multiple Values: False.
        ///     Description: .
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_WARRANTY_END)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WARRANTY_END)]
        public DateTime? WarrantyEnd
        {
            get
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_WARRANTY_END);
                // A database null comes back as null.
                return attr.ValueNullableDateTime;
            }

            set
            {
                Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_WARRANTY_END);
                // Null clears the stored date. It is not compared with the completion date.
                if (value != null)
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
        /// Gets the site observations that belong to this Site Rehabilitation.
        /// </summary>
        /// <value>
        /// The collection of site observations.
        /// </value>
        [NotNull]
        [ChildRelation("WW_SITE_OBSERVE", "FID_SITE_REHABILITATION", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            get
            {
                // The collection is built once on first read and then cached in this field. The
                // field is marked to be cleared with the feature cache, so a later read after a
                // cache clear queries the store again instead of returning stale children.
                if (collectionSiteObservations == null)
                {
                    // In memory mode there is no stored record to query, so an empty collection
                    // bound to the same connection is returned. Observations added to it stay in
                    // memory until the caller persists them.
                    if (IsMemoryMode)
                    {
                        collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    {
                        // Children are found by matching their FID_SITE_REHABILITATION attribute
                        // against this record's FID. A record with no observations yields an empty
                        // collection rather than null, which keeps the NotNull contract on this
                        // property.
                        collectionSiteObservations =
                            FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection,
                                            "WW_SITE_OBSERVE",
                                            "FID_SITE_REHABILITATION",
                                            FID);
                    }
                }
                // Every later read returns this same cached instance, so callers that add to or
                // remove from it see each other's changes.
                return collectionSiteObservations;
            }
        }

        /// <summary>
        ///     Gets the Contract for this Site Rehabilitation.
        /// </summary>
        /// <value>
        ///     The Contract or null if the ContractFID was not set.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_CONTRACT", "FID", "FID_CONTRACT")]
        public Contract Contract
        {
            get
            {
                // With no contract key stored there is nothing to look up, so null is returned
                // without querying the store. Callers must handle null as stated by the CanBeNull
                // mark.
                if (!ContractFID.HasValue)
                {
                    return null;
                }

                // The contract is fetched anew on each read and is not cached. Reading this
                // property twice queries the store twice, and a changed ContractFID is picked up
                // at once.
                return FeatureItem.Get<Contract>(Connection, "WW_CONTRACT", ContractFID.Value);
            }
        }

        /// <summary>
        ///     Gets the Site for this Site Rehabilitation.
        /// </summary>
        /// <value>
        ///     The Site or null if the SiteFID was not set.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", "FID_SITE")]
        public WWSite Site
        {
            get
            {
                // A missing site key gives null without any query, matching the CanBeNull mark on
                // this property.
                if (!SiteFID.HasValue)
                {
                    return null;
                }

                // The site is looked up by key on every read and is not cached. A key that names
                // no stored site yields whatever FeatureItem.Get returns for a missing record.
                return FeatureItem.Get<WWSite>(Connection, "WW_SITE", SiteFID.Value);
            }
        }

        #endregion

        #region Protected members

        /// <summary>
        ///     Method to check if the feature is valid.
        /// </summary>
        /// <param name="featureClass"> .</param>
        /// <returns> true if this instance can be used with the specified feature class</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The match is ordinal and case sensitive, so a feature class named in a different
            // case is rejected. This keeps the wrapper bound to exactly one stored class.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        #endregion

        /// <summary>
        /// Check if this is a valid feature of this type.
        /// </summary>
        /// <param name="feature">
        /// The feature.
        /// </param>
        /// <returns>
        /// True if the feature is a valid feature of this type
        /// </returns>
        public static new bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as not valid and is not thrown on, so callers can test
            // untrusted input with this method alone.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // The debug line is written before the name check, so every feature that passes the
            // null test is logged whether it matches or not.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // This uses the same ordinal, case sensitive test as IsValidFeatureClass, so the
            // static check and the instance check agree on which features fit.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
