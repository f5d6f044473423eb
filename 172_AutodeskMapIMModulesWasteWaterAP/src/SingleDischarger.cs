using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Provides an interface to a single discharger in the waste water module.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SingleDischarger : FeatureItem
    {
        /// <summary>
        /// The name of the waste water feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SINGLE_DISCHARGER";

        /// <summary>
        /// The name of the <see cref="CommercialInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_COMMERCIAL_INFLOW = "COMMERCIAL_INFLOW";

        /// <summary>
        /// The name of the <see cref="CommercialInhabitant"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_COMMERCIAL_INHABITANT = "COMMERCIAL_INHABITANT";

        /// <summary>
        /// The name of the <see cref="DryweatherInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_DRYWEATHER_INFLOW = "DRYWEATHER_INFLOW";

        /// <summary>
        /// The name of the <see cref="DryweatherInhabitant"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_DRYWEATHER_INHABITANT = "DRYWEATHER_INHABITANT";

        /// <summary>
        /// The name of the <see cref="DischargerCollectiveFID"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_DISCHARGER_COLLECTIVE = "FID_DISCHARGER_COLLECTIVE";

        /// <summary>
        /// The name of the <see cref="HydFeatureFID"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_HYD_FEATURE = "FID_HYD_FEATURE";

        /// <summary>
        /// The name of the <see cref="FoulwaterInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_FOULWATER_INFLOW = "FOULWATER_INFLOW";

        /// <summary>
        /// The name of the <see cref="FoulwaterInhabitant"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_FOULWATER_INHABITANT = "FOULWATER_INHABITANT";

        /// <summary>
        /// The name of the <see cref="HouseInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_HOUSE_INFLOW = "HOUSE_INFLOW";

        /// <summary>
        /// The name of the <see cref="HouseInhabitant"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_HOUSE_INHABITANT = "HOUSE_INHABITANT";

        /// <summary>
        /// The name of the <see cref="IndustrialInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_INDUSTRIAL_INFLOW = "INDUSTRIAL_INFLOW";

        /// <summary>
        /// The name of the <see cref="IndustrialInhabitant"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_INDUSTRIAL_INHABITANT = "INDUSTRIAL_INHABITANT";

        /// <summary>
        /// The name of the <see cref="InfiltrationInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_INFILTRATION_INFLOW = "INFILTRATION_INFLOW";

        /// <summary>
        /// The name of the <see cref="Narrative"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// The name of the <see cref="Qrt24InfiltrationInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_QRT24_INFILTRATION_INFLOW = "QRT24_INFILTRATION_INFLOW";

        /// <summary>
        /// The name of the <see cref="RainwaterInflow"/> attribute.
        /// </summary>
        public const string ATTRIBUTE_RAINWATER_INFLOW = "RAINWATER_INFLOW";

        /// <summary>
        /// Create a new <see cref="SingleDischarger"/> FeatureItem from the <see cref="Feature"/> specified.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/> that contains all of the data for the feature.</param>
        public SingleDischarger([NotNull]Feature feature)
            : base(feature)
        { }

        /// <summary>
        /// The hydraulic feature referenced by the <see cref="HydFeatureFID"/> attribute, looked up in each hydraulic feature class in turn.
        /// </summary>
        public FeatureItem HydFeature
        {
            // Resolves the FID against each hydraulic feature class in a fixed order and returns
            // the first match. The attribute holds only a number, not the class it points into, so
            // the order decides the result if the same FID exists in more than one class. For
            // example, FID 42 present in both the HydManhole and HydPump tables always yields the
            // HydManhole, and the HydPump is never reached. Reordering these lookups changes which
            // feature callers get back.
            get
            {
                // With no FID stored there is nothing to resolve, so no class is queried and the
                // result is null.
                if (!HydFeatureFID.HasValue)
                {
                    return null;
                }

                // Each step runs a separate lookup through Connection. A miss costs one query, so
                // an FID found only in the last class runs ten queries. HydFeatureFID is read
                // again for every step rather than cached, so the FID is fetched from the
                // attribute each time.
                FeatureItem hydFeature = Get<HydDischarge>(Connection, HydDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    // The first hit stops the search, so later classes are not queried.
                    return hydFeature;
                }

                hydFeature = Get<HydFreeOutfall>(Connection, HydFreeOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydManhole>(Connection, HydManhole.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydOutfall>(Connection, HydOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydPump>(Connection, HydPump.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydRestrCharLine>(Connection, HydRestrCharLine.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydRestrDischarge>(Connection, HydRestrDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydSection>(Connection, HydSection.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                hydFeature = Get<HydStorageSite>(Connection, HydStorageSite.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                // HydValve is the last class tried. A hydraulic class added to the model is never
                // found through this property unless it gets its own step here.
                hydFeature = Get<HydValve>(Connection, HydValve.FEATURE_CLASS_NAME, HydFeatureFID.Value);
                if (hydFeature != null)
                {
                    return hydFeature;
                }

                // The FID is set but matches no feature in any listed class, for example a deleted
                // target or a class not listed above. Callers get null here, the same as for an
                // unset FID, so they cannot tell the two cases apart.
                return null;
            }
        }

        /// <summary>
        /// The QRT infiltration inflow.
        /// </summary>
        [Obsolete("Use Qrt24InfiltrationInflow instead", true)]
        [CLSCompliant(false)]
        public double? QrtInfiltrationInflow
        {
            // Marked obsolete with error set to true, so any caller compiling against this
            // property fails to build. The accessors still forward to Qrt24InfiltrationInflow, so
            // a reflective or binary caller reads and writes the same QRT24_INFILTRATION_INFLOW
            // field.
            get => Qrt24InfiltrationInflow;
            set => Qrt24InfiltrationInflow = value;
        }

        /// <summary>
        /// Commercial inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_COMMERCIAL_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMMERCIAL_INFLOW)]
        public double? CommercialInflow
        {
            get
            {
                // The attribute is fetched by name on every access. If ATTRIBUTE_COMMERCIAL_INFLOW
                // is renamed, it must still match the column name in the WW_SINGLE_DISCHARGER
                // class.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMMERCIAL_INFLOW);
                // A database null comes back as a null double?, not as 0, so callers can tell "not
                // entered" apart from a zero inflow.
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMMERCIAL_INFLOW);
                // A null value writes a database null instead of 0, which keeps the field empty
                // rather than recording a zero flow. The same rule holds for every nullable setter
                // in this class.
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
        /// Commercial number of inhabitants
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 19
        /// ||Field length|19||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// <para>
        /// Domain: x &gt; 0
        /// ||Domain|x &gt; 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_COMMERCIAL_INHABITANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_COMMERCIAL_INHABITANT)]
        public double? CommercialInhabitant
        {
            // The field is documented as Integer but is exposed as double?, and read through
            // ValueNullableDouble. A whole count like 120 comes back as 120.0. A fractional value
            // assigned here is handed to the attribute as a double, and how it is stored depends
            // on the column.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMMERCIAL_INHABITANT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_COMMERCIAL_INHABITANT);
                // A null value clears the field to a database null. The documented domain x > 0 is
                // left to the validation rule and is not checked here, so 0 or a negative count is
                // passed through to the attribute.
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
        /// Dry weather inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DRYWEATHER_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DRYWEATHER_INFLOW)]
        public double? DryweatherInflow
        {
            // Read as double?. A database null comes back as null, not 0.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_INFLOW);
                // Null clears the field. The documented domain x >= 0 is not checked here and is
                // left to the attribute validation rule.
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
        /// Dry weather number of inhabitants
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 19
        /// ||Field length|19||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// <para>
        /// Domain: x &gt; 0
        /// ||Domain|x &gt; 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DRYWEATHER_INHABITANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DRYWEATHER_INHABITANT)]
        public double? DryweatherInhabitant
        {
            // The count is exposed as double? even though the field is an Integer column, the same
            // as the other inhabitant properties.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_INHABITANT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DRYWEATHER_INHABITANT);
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
        /// FID of the feature in the WW_DISCHARGER_COLLECTIVE feature class.<br />
        /// This feature class has the following fields related to this attribute:<br />
        /// <list type="bullet">
        /// <item>FID</item>
        /// </list>
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 9
        /// ||Field length|9||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_DISCHARGER_COLLECTIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DISCHARGER_COLLECTIVE)]
        public long? DischargerCollectiveFID
        {
            get
            {
                // Read as long? through ValueNullableLong, matching the FID type. Null means this
                // discharger is not assigned to any collective.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGER_COLLECTIVE);
                return attribute.ValueNullableLong;
            }
            set
            {
                // Only the reference number is stored. No check is made here that a
                // DischargerCollective with this FID exists, so a dangling value makes the
                // DischargerCollective property return whatever the lookup gives for a missing
                // FID.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGER_COLLECTIVE);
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
        /// FID of the feature in the WW_HYD hydraulic feature classes (WW_HYD_PIPE, WW_HYD_PUMP, WW_HYD_OUTFALL, WW_HYD_XXX).<br />
        /// This feature class has the following fields related to this attribute:<br />
        /// <list type="bullet">
        /// <item>FID</item>
        /// </list>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 9
        /// ||Field length|9||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYD_FEATURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYD_FEATURE)]
        public long? HydFeatureFID
        {
            get
            {
                // This one number is shared by all the Hyd* parent properties and by HydFeature.
                // It carries no class, so the same value is looked up in every hydraulic table.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_FEATURE);
                return attribute.ValueNullableLong;
            }
            set
            {
                // Changing this value changes what HydFeature and every typed Hyd* property
                // resolve to on their next read, because none of them cache a result.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYD_FEATURE);
                if (value.HasValue)
                {
                    // The FID is stored as given. Nothing here checks which hydraulic class, if
                    // any, holds it.
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Foulwater inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FOULWATER_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FOULWATER_INFLOW)]
        public double? FoulwaterInflow
        {
            get
            {
                // Read as double?, so a database null stays null rather than becoming 0.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FOULWATER_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                // Null clears the field. The domain x >= 0 is not checked here.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FOULWATER_INFLOW);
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
        /// Foulwater number of inhabitants
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 19
        /// ||Field length|19||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// <para>
        /// Domain: x &gt; 0
        /// ||Domain|x &gt; 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FOULWATER_INHABITANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FOULWATER_INHABITANT)]
        public double? FoulwaterInhabitant
        {
            get
            {
                // The field is an Integer column but is exposed as double?, like the other
                // inhabitant counts.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FOULWATER_INHABITANT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FOULWATER_INHABITANT);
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
        /// House inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HOUSE_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HOUSE_INFLOW)]
        public double? HouseInflow
        {
            get
            {
                // Read as double?, so a database null stays null.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                // Null clears the field. The domain x >= 0 is left to validation.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_INFLOW);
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
        /// House number of inhabitants
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 19
        /// ||Field length|19||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// <para>
        /// Domain: x &gt; 0
        /// ||Domain|x &gt; 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_HOUSE_INHABITANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_HOUSE_INHABITANT)]
        public double? HouseInhabitant
        {
            get
            {
                // The field is an Integer column but is exposed as double?.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_INHABITANT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_HOUSE_INHABITANT);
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
        /// Industrial inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INDUSTRIAL_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INDUSTRIAL_INFLOW)]
        public double? IndustrialInflow
        {
            get
            {
                // Read as double?, so a database null stays null.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INDUSTRIAL_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INDUSTRIAL_INFLOW);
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
        /// Industrial number of inhabitants
        /// <para>
        /// <para>
        /// Field type: Integer
        /// ||Field type|Integer||
        /// </para>
        /// <para>
        /// Field length: 19
        /// ||Field length|19||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// <para>
        /// Domain: x &gt; 0
        /// ||Domain|x &gt; 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INDUSTRIAL_INHABITANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INDUSTRIAL_INHABITANT)]
        public double? IndustrialInhabitant
        {
            get
            {
                // The field is an Integer column but is exposed as double?.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INDUSTRIAL_INHABITANT);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INDUSTRIAL_INHABITANT);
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
        /// Infiltration inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INFILTRATION_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INFILTRATION_INFLOW)]
        public double? InfiltrationInflow
        {
            get
            {
                // Read as double?. This is a separate column from QRT24_INFILTRATION_INFLOW, and
                // the two are never derived from each other here.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INFILTRATION_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_INFILTRATION_INFLOW);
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
        /// Narrative text of the object.
        /// <para>
        /// <para>
        /// Field type: Text
        /// ||Field type|Text||
        /// </para>
        /// <para>
        /// Field length: 254
        /// ||Field length|254||
        /// </para>
        /// <para>
        /// Unit: -
        /// ||Unit|-||
        /// </para>
        /// <para>
        /// Domain: -
        /// ||Domain|-||
        /// </para>
        /// </para>
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            // Unlike the numeric properties, a database null reads back as an empty string, not
            // null. Callers can test for string.Empty, but cannot tell an unset narrative from one
            // explicitly emptied.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // The DB null check comes before ValueString, so the null branch never reaches the
                // string conversion.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null and "" are both written as an empty string, never as a database null.
                // Assigning null therefore does not clear the field to a database null, unlike the
                // nullable numeric setters. The 254-character field length is not checked here.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    // Writes string.Empty rather than null, so the getter's empty result and the
                    // stored value agree.
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// QRT infiltration inflow in l/s [QRT = &quot;QuReinTrockenWetter&quot; - &quot;Drinking DryWeather Water&quot;]
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_QRT24_INFILTRATION_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_QRT24_INFILTRATION_INFLOW)]
        public double? Qrt24InfiltrationInflow
        {
            get
            {
                // This is the field behind the obsolete QrtInfiltrationInflow as well, so a write
                // through either name lands here.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QRT24_INFILTRATION_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_QRT24_INFILTRATION_INFLOW);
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
        /// Rainwater inflow in l/s
        /// <para>
        /// <para>
        /// Field type: Float
        /// ||Field type|Float||
        /// </para>
        /// <para>
        /// Field length: 19,3
        /// ||Field length|19,3||
        /// </para>
        /// <para>
        /// Unit: l/s
        /// ||Unit|l/s||
        /// </para>
        /// <para>
        /// Domain: x >= 0
        /// ||Domain|x &gt;= 0||
        /// </para>
        /// </para>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_RAINWATER_INFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RAINWATER_INFLOW)]
        public double? RainwaterInflow
        {
            get
            {
                // Read as double?, so a database null stays null.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RAINWATER_INFLOW);
                return attribute.ValueNullableDouble;
            }
            set
            {
                // Null clears the field. The domain x >= 0 is left to validation.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RAINWATER_INFLOW);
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
        /// The parent <see cref="WasteWater.API.DischargerCollective"/> of the feature referenced by the
        /// <see cref="DischargerCollectiveFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="WasteWater.API.DischargerCollective.FEATURE_CLASS_NAME"/> &quot;<see cref="WasteWater.API.DischargerCollective.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_DISCHARGER_COLLECTIVE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(DischargerCollective.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_DISCHARGER_COLLECTIVE)]
        public DischargerCollective DischargerCollective
        {
            // With no FID set, no lookup is made and the result is null. Otherwise a fresh lookup
            // runs on every read, so repeated access in a loop queries each time and reflects the
            // current FID.
            get
            {
                return !DischargerCollectiveFID.HasValue ? null : Get<DischargerCollective>(Connection, DischargerCollective.FEATURE_CLASS_NAME, DischargerCollectiveFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydDischarge"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydDischarge.FEATURE_CLASS_NAME"/> &quot;<see cref="HydDischarge.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydDischarge.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydDischarge HydDischarge
        {
            // Looks only in the HydDischarge class. The result is null if the FID is unset, and
            // otherwise whatever Get returns for this FID in that class. Several of these typed
            // properties can be non-null at once if the same FID exists in more than one hydraulic
            // class. HydFeature picks only the first of them.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydDischarge>(Connection, HydDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydFreeOutfall"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydFreeOutfall.FEATURE_CLASS_NAME"/> &quot;<see cref="HydFreeOutfall.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydFreeOutfall.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydFreeOutfall HydFreeOutfall
        {
            // Same lookup as the other typed parents, restricted to HydFreeOutfall. It runs again
            // on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydFreeOutfall>(Connection, HydFreeOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydManhole"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydManhole.FEATURE_CLASS_NAME"/> &quot;<see cref="HydManhole.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydManhole.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydManhole HydManhole
        {
            // Restricted to HydManhole. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydManhole>(Connection, HydManhole.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydOutfall"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydOutfall.FEATURE_CLASS_NAME"/> &quot;<see cref="HydOutfall.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydOutfall.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydOutfall HydOutfall
        {
            // Restricted to HydOutfall. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydOutfall>(Connection, HydOutfall.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydPump"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydPump.FEATURE_CLASS_NAME"/> &quot;<see cref="HydPump.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydPump.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydPump HydPump
        {
            // Restricted to HydPump. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydPump>(Connection, HydPump.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydRestrCharLine"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydRestrCharLine.FEATURE_CLASS_NAME"/> &quot;<see cref="HydRestrCharLine.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydRestrCharLine.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydRestrCharLine HydRestrCharLine
        {
            // Restricted to HydRestrCharLine. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydRestrCharLine>(Connection, HydRestrCharLine.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydRestrDischarge"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydRestrDischarge.FEATURE_CLASS_NAME"/> &quot;<see cref="HydRestrDischarge.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydRestrDischarge.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydRestrDischarge HydRestrDischarge
        {
            // Restricted to HydRestrDischarge. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydRestrDischarge>(Connection, HydRestrDischarge.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydSection"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydSection.FEATURE_CLASS_NAME"/> &quot;<see cref="HydSection.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydSection.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydSection HydSection
        {
            // Restricted to HydSection. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydSection>(Connection, HydSection.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydStorageSite"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydStorageSite.FEATURE_CLASS_NAME"/> &quot;<see cref="HydStorageSite.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydStorageSite.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydStorageSite HydStorageSite
        {
            // Restricted to HydStorageSite. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydStorageSite>(Connection, HydStorageSite.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <summary>
        /// The parent <see cref="HydValve"/> of the feature referenced by the
        /// <see cref="HydFeatureFID"/> attribute.
        /// This parent relationship is specified by the metadata in the Model for the following:
        /// <list type="bullet">
        /// <item>Relation--<see cref="HydValve.FEATURE_CLASS_NAME"/> &quot;<see cref="HydValve.ATTRIBUTE_FID"/>&quot; as PARENT</item>
        /// <item>Relation--<see cref="ATTRIBUTE_FID_HYD_FEATURE"/> as CHILD</item>
        /// </list>
        /// </summary>
        [CanBeNull]
        [ParentRelation(HydValve.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_HYD_FEATURE)]
        public HydValve HydValve
        {
            // Restricted to HydValve. It runs again on every read.
            get
            {
                return !HydFeatureFID.HasValue ? null : Get<HydValve>(Connection, HydValve.FEATURE_CLASS_NAME, HydFeatureFID.Value);
            }
        }

        /// <inheritdoc />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so it is exact and case-sensitive. A class named
            // "ww_single_discharger" is rejected, and no culture rules apply.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Can this feature be a feature for this module? The module can be a registered module at the moment.
        /// </summary>
        /// <param name="feature">The feature</param>
        /// <returns>True if the feature fits with the module.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as not valid rather than throwing, so callers can pass an
            // unchecked feature straight in.
            if (feature == null)
            {
                logger.Debug($"argument is null");
                return false;
            }

            // Logged before the class check, so every call made with a non-null feature produces a
            // debug entry whether or not it matches.
            logger.DebugFormat(
                "Validate feature {0} fc: {1}",
                feature.FID,
                feature.FeatureClass);

            // Uses the same exact, case-sensitive name match as IsValidFeatureClass, so both paths
            // accept and reject the same classes.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// One logger is shared by all instances. Being static, it is set up before any static
        /// method such as IsValidFeature runs, even though it is declared last.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SingleDischarger));
    }
}
