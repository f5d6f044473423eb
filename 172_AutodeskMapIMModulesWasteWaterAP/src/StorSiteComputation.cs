using System;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    ///		Class for accessing features of the feature class WW_STOR_SITE_COMPUTATION
    /// </summary>
    [FeatureItemAttribute(FEATURE_CLASS_NAME)]
    public class StorSiteComputation : FeatureItem
    {
        #region Constants

        /// <summary>
        /// This name must match the stored feature class exactly. IsValidFeatureClass and
        /// IsValidFeature compare against it ordinally, so a change in case alone makes every
        /// feature fail the check.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_STOR_SITE_COMPUTATION";
        /// <summary>
        /// Each attribute constant is used in the property attributes and in the Attributes.Get
        /// lookup. Renaming one changes both the mapping and the validation rule key.
        /// </summary>
        public const string ATTRIBUTE_CAPACITY_OVERFALL = "CAPACITY_OVERFALL";
        public const string ATTRIBUTE_DAYS_OVERFALL = "DAYS_OVERFALL";
        public const string ATTRIBUTE_DEGREE_HYD_EFFICIENCY = "DEGREE_HYD_EFFICIENCY";
        public const string ATTRIBUTE_DURATION_OVERFALL = "DURATION_OVERFALL";
        public const string ATTRIBUTE_DURATION_WATER_SPREAD = "DURATION_WATER_SPREAD";
        public const string ATTRIBUTE_FID_CALCULATION = "FID_CALCULATION";
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
        public const string ATTRIBUTE_FID_TARGET_VALUES = "FID_TARGET_VALUES";
        public const string ATTRIBUTE_FREQUENCY_OVERFALL = "FREQUENCY_OVERFALL";
        public const string ATTRIBUTE_HEIGHT_STACK = "HEIGHT_STACK";
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string ATTRIBUTE_ID_HYD_STORAGE_SITE = "ID_HYD_STORAGE_SITE";
        public const string ATTRIBUTE_MAX_OVERFALL = "MAX_OVERFALL";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NUMBER_OVERFALL = "NUMBER_OVERFALL";
        public const string ATTRIBUTE_RATE_DISCHARGE = "RATE_DISCHARGE";
        #endregion

        /// <summary>
        ///		Initialize a new instance of the <see cref="StorSiteComputation"/> class
        ///     using the specified feature.
        /// </summary>
        /// <param name="feature">The feature of the item.</param>
        public StorSiteComputation([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region public Properties

        /// <summary>
        ///		Gets or sets the value for attribute CAPACITY_OVERFALL.
        /// </summary>
        /// <value>The value of CAPACITY_OVERFALL.</value>
        [FeatureAttribute(ATTRIBUTE_CAPACITY_OVERFALL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CAPACITY_OVERFALL)]
        public double? CapacityOverfall
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_CAPACITY_OVERFALL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_CAPACITY_OVERFALL);
                // A null value writes null to the attribute instead of a default number, so the
                // getter returns null again.
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute DAYS_OVERFALL.
		/// </summary>
		/// <value>The value of DAYS_OVERFALL.</value>
        [FeatureAttribute(ATTRIBUTE_DAYS_OVERFALL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DAYS_OVERFALL)]
        public double? DaysOverfall
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DAYS_OVERFALL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DAYS_OVERFALL);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute DEGREE_HYD_EFFICIENCY.
		/// </summary>
		/// <value>The value of DEGREE_HYD_EFFICIENCY.</value>
        [FeatureAttribute(ATTRIBUTE_DEGREE_HYD_EFFICIENCY), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEGREE_HYD_EFFICIENCY)]
        public double? DegreeHydEfficiency
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DEGREE_HYD_EFFICIENCY);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DEGREE_HYD_EFFICIENCY);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute DURATION_OVERFALL.
		/// </summary>
		/// <value>The value of DURATION_OVERFALL.</value>
        [FeatureAttribute(ATTRIBUTE_DURATION_OVERFALL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DURATION_OVERFALL)]
        public double? DurationOverfall
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DURATION_OVERFALL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DURATION_OVERFALL);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute DURATION_WATER_SPREAD.
		/// </summary>
		/// <value>The value of DURATION_WATER_SPREAD.</value>
        [FeatureAttribute(ATTRIBUTE_DURATION_WATER_SPREAD), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DURATION_WATER_SPREAD)]
        public double? DurationWaterSpread
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DURATION_WATER_SPREAD);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_DURATION_WATER_SPREAD);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute FID_CALCULATION.
		/// </summary>
		/// <value>The value of FID_CALCULATION.</value>
        [FeatureAttribute(ATTRIBUTE_FID_CALCULATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CALCULATION)]
        public long? CalculationFID
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_CALCULATION);
                // Clearing this FID makes the Calculation relation return null without querying.
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute FID_FEATURE.
		/// </summary>
		/// <value>The value of FID_FEATURE.</value>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_FEATURE)]
        public long? FeatureFID
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                // This single FID is shared by every structure relation below. Each of those
                // relations looks the same number up in its own feature class, and nothing here
                // records which class the value was meant for.
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute FID_TARGET_VALUES.
		/// </summary>
		/// <value>The value of FID_TARGET_VALUES.</value>
        [FeatureAttribute(ATTRIBUTE_FID_TARGET_VALUES), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_TARGET_VALUES)]
        public long? TargetValuesFID
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FID_TARGET_VALUES);
                // Clearing this FID makes the TargetValues relation return null without querying.
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute FREQUENCY_OVERFALL.
		/// </summary>
		/// <value>The value of FREQUENCY_OVERFALL.</value>
        [FeatureAttribute(ATTRIBUTE_FREQUENCY_OVERFALL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FREQUENCY_OVERFALL)]
        public double? FrequencyOverfall
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FREQUENCY_OVERFALL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_FREQUENCY_OVERFALL);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute HEIGHT_STACK.
		/// </summary>
		/// <value>The value of HEIGHT_STACK.</value>
        [FeatureAttribute(ATTRIBUTE_HEIGHT_STACK), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HEIGHT_STACK)]
        public double? HeightStack
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_HEIGHT_STACK);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_HEIGHT_STACK);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute ID_HYD_OBJECT_TYPE.
		/// </summary>
		/// <value>The value of ID_HYD_OBJECT_TYPE.</value>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute ID_HYD_STORAGE_SITE.
		/// </summary>
		/// <value>The value of ID_HYD_STORAGE_SITE.</value>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_STORAGE_SITE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_STORAGE_SITE)]
        public long? HydStorageSiteID
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_ID_HYD_STORAGE_SITE);
                return attr.ValueNullableLong;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_ID_HYD_STORAGE_SITE);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute MAX_OVERFALL.
		/// </summary>
		/// <value>The value of MAX_OVERFALL.</value>
        [FeatureAttribute(ATTRIBUTE_MAX_OVERFALL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MAX_OVERFALL)]
        public double? MaxOverfall
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_MAX_OVERFALL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_MAX_OVERFALL);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute NAME_NUMBER.
		/// </summary>
		/// <value>The value of NAME_NUMBER.</value>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NAME_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null is reported as an empty string, not null. Callers therefore
                // cannot tell a null value from a stored empty one through this property.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input are both stored as an empty string, never as a database
                // null. A round trip of null therefore reads back as an empty string.
                if(!string.IsNullOrEmpty(value)) attr.Value = value; else  attr.Value =  string.Empty;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute NARRATIVE.
		/// </summary>
		/// <value>The value of NARRATIVE.</value>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NARRATIVE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // A database null is reported as an empty string, as for NameNumber.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null and empty input are both stored as an empty string, never as a database
                // null.
                if(!string.IsNullOrEmpty(value)) attr.Value = value; else  attr.Value =  string.Empty;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute NUMBER_OVERFALL.
		/// </summary>
		/// <value>The value of NUMBER_OVERFALL.</value>
        [FeatureAttribute(ATTRIBUTE_NUMBER_OVERFALL), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBER_OVERFALL)]
        public double? NumberOverfall
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_NUMBER_OVERFALL);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_NUMBER_OVERFALL);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        /// <summary>
		///		Gets or sets the value for attribute RATE_DISCHARGE.
		/// </summary>
		/// <value>The value of RATE_DISCHARGE.</value>
        [FeatureAttribute(ATTRIBUTE_RATE_DISCHARGE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RATE_DISCHARGE)]
        public double? RateDischarge
        {
            get
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_RATE_DISCHARGE);
                return attr.ValueNullableDouble;
            }
            set
            {
                Attribute attr = this.Feature.Attributes.Get(ATTRIBUTE_RATE_DISCHARGE);
                if(value.HasValue) attr.Value = value.Value; else  attr.Value =  null;
            }
        }

        #endregion
        #region public Relations

        /// <summary>
		///		Gets the related Calculation.
		/// </summary>
		/// <value>The related Calculation referenced by the property <see cref="CalculationFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_CALCULATION", ATTRIBUTE_FID, ATTRIBUTE_FID_CALCULATION)]
        public Calculation Calculation
        {
            get
            {
                // A missing FID returns null before any lookup. This saves a query and keeps Value
                // from being read on an empty nullable.
                if (!CalculationFID.HasValue)
                    return null;

                // This uses the inherited Get, unlike the structure relations that call
                // UtilityFeatureItem.Get. A null result means no WW_CALCULATION feature has this
                // FID.
                return Get<Calculation>(this.Connection, "WW_CALCULATION", CalculationFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related AccBasin.
        /// </summary>
        /// <value>The related AccBasin referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_ACC_BASIN", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public AccumulationBasin AccBasin
        {
            get
            {
                // The same null guard is repeated in every FeatureFID relation, because Value on
                // an empty nullable would throw.
                if(!FeatureFID.HasValue)
                    return null;

                // The FID is resolved only within WW_ACC_BASIN. A null result means no basin with
                // this FID exists there, even if the FID exists in another class.
                return UtilityFeatureItem.Get<AccumulationBasin>(this.Connection, "WW_ACC_BASIN", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Basin.
        /// </summary>
        /// <value>The related Basin referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_BASIN", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Basin Basin
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_BASIN.
                return UtilityFeatureItem.Get<Basin>(this.Connection, "WW_BASIN", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Discharge.
        /// </summary>
        /// <value>The related Discharge referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_DISCHARGE", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Discharge Discharge
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_DISCHARGE.
                return UtilityFeatureItem.Get<Discharge>(this.Connection, "WW_DISCHARGE", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related DisposalTank.
        /// </summary>
        /// <value>The related DisposalTank referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_DISPOSAL_TANK", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public DisposalTank DisposalTank
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_DISPOSAL_TANK.
                return UtilityFeatureItem.Get<DisposalTank>(this.Connection, "WW_DISPOSAL_TANK", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related EmulsionSplit.
        /// </summary>
        /// <value>The related EmulsionSplit referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_EMULSION_SPLIT", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public EmulsionSplit EmulsionSplit
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_EMULSION_SPLIT.
                return UtilityFeatureItem.Get<EmulsionSplit>(this.Connection, "WW_EMULSION_SPLIT", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related FrenchDrains.
        /// </summary>
        /// <value>The related FrenchDrains referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_FRENCH_DRAINS", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public FrenchDrains FrenchDrains
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_FRENCH_DRAINS.
                return UtilityFeatureItem.Get<FrenchDrains>(this.Connection, "WW_FRENCH_DRAINS", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related MiscPlant.
        /// </summary>
        /// <value>The related MiscPlant referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_MISC_PLANT", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public MiscPlant MiscPlant
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_MISC_PLANT.
                return UtilityFeatureItem.Get<MiscPlant>(this.Connection, "WW_MISC_PLANT", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Outfall.
        /// </summary>
        /// <value>The related Outfall referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_OUTFALL", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Outfall Outfall
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_OUTFALL.
                return UtilityFeatureItem.Get<Outfall>(this.Connection, "WW_OUTFALL", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Pump.
        /// </summary>
        /// <value>The related Pump referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_PUMP", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Pump Pump
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_PUMP.
                return UtilityFeatureItem.Get<Pump>(this.Connection, "WW_PUMP", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Restrictor.
        /// </summary>
        /// <value>The related Restrictor referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_RESTRICTOR", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Restrictor Restrictor
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_RESTRICTOR.
                return UtilityFeatureItem.Get<Restrictor>(this.Connection, "WW_RESTRICTOR", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Screen.
        /// </summary>
        /// <value>The related Screen referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_SCREEN", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Screen Screen
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_SCREEN.
                return UtilityFeatureItem.Get<Screen>(this.Connection, "WW_SCREEN", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Site.
        /// </summary>
        /// <value>The related Site referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_SITE", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public WWSite Site
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved within WW_SITE through the inherited Get
                // rather than UtilityFeatureItem.Get.
                return Get<WWSite>(this.Connection, "WW_SITE", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Starch.
        /// </summary>
        /// <value>The related Starch referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_STARCH", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Starch Starch
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_STARCH.
                return UtilityFeatureItem.Get<Starch>(this.Connection, "WW_STARCH", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Strainer.
        /// </summary>
        /// <value>The related Strainer referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_STRAINER", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Strainer Strainer
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_STRAINER.
                return UtilityFeatureItem.Get<Strainer>(this.Connection, "WW_STRAINER", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related TreatmentPlant.
        /// </summary>
        /// <value>The related TreatmentPlant referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_TREATMENT_PLANT", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public TreatmentPlant TreatmentPlant
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_TREATMENT_PLANT.
                return UtilityFeatureItem.Get<TreatmentPlant>(this.Connection, "WW_TREATMENT_PLANT", FeatureFID.Value);
            }
        }

        /// <summary>
        ///		Gets the related Valve.
        /// </summary>
        /// <value>The related Valve referenced by the property <see cref="FeatureFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_VALVE", ATTRIBUTE_FID, ATTRIBUTE_FID_FEATURE)]
        public Valve Valve
        {
            get
            {
                if(!FeatureFID.HasValue)
                    return null;

                // This is the same FeatureFID, resolved only within WW_VALVE.
                return UtilityFeatureItem.Get<Valve>(this.Connection, "WW_VALVE", FeatureFID.Value);
            }
        }


        /// <summary>
		///		Gets the related TargetValues.
		/// </summary>
		/// <value>The related TargetValues referenced by the property <see cref="TargetValuesFID"/>, or null if one of the referenced items does not exist.</value>
        [CanBeNull, ParentRelation("WW_TARGET_VALUES", ATTRIBUTE_FID, ATTRIBUTE_FID_TARGET_VALUES)]
        public TargetValues TargetValues
        {
            get
            {
                // A missing FID returns null before any lookup is made.
                if (!TargetValuesFID.HasValue)
                    return null;

                return Get<TargetValues>(this.Connection, "WW_TARGET_VALUES", TargetValuesFID.Value);
            }
        }

        #endregion


        /// <summary>
        ///     Checks if the specified feature class is valid for this item class.
        /// </summary>
        /// <param name="featureClass">The feature class to check.</param>
        /// <returns></returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so it is case sensitive and culture independent. For
            // example, "ww_stor_site_computation" is rejected.
            return string.Equals(StorSiteComputation.FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// 	Checks whether the specified feature is a valid feature for a <see cref="StorSiteComputation"/>
        /// </summary>
        /// <param name="feature">The feature to check.</param>
        /// <returns><c>true</c> if the feature is a valid feature.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid rather than throwing, so callers can use this
            // check as a filter.
            if(feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // The FID and class are logged before the check, so rejected features also appear in
            // the debug output.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // This applies the same ordinal name rule as IsValidFeatureClass, but to the class of
            // the given feature.
            return string.Equals(StorSiteComputation.FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// The logger is a static field, so the static IsValidFeature can use it without an
        /// instance.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(StorSiteComputation));
    }
}
