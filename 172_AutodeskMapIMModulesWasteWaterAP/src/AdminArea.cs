using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using System;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary> AdminArea:WW_ADMIN_AREA, </summary>
    [FeatureItem("WW_ADMIN_AREA")]
    public class AdminArea : PolygonFeatureItem
    {
        /// <summary>AdminArea Feature class name</summary>
        public const string FEATURE_CLASS_NAME = "WW_ADMIN_AREA";
        /// <summary>FC: WW_ADMIN_AREA; FD: CO_CONNECT; ALIAS: Contract Connections;</summary>
        public const string ATTRIBUTE_CO_CONNECT = "CO_CONNECT";
        /// <summary>FC: WW_ADMIN_AREA; FD: DATE_CREATION; ALIAS: Date Created;</summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        /// <summary>FC: WW_ADMIN_AREA; FD: DESIGN_TREAT_CAP; ALIAS: Design Treatment Capacity;</summary>
        public const string ATTRIBUTE_DESIGN_TREAT_CAP = "DESIGN_TREAT_CAP";
        /// <summary>FC: WW_ADMIN_AREA; FD: ID_OWNERSHIP; ALIAS: Ownership Type;</summary>
        public const string ATTRIBUTE_ID_OWNERSHIP = "ID_OWNERSHIP";
        /// <summary>FC: WW_ADMIN_AREA; FD: NAME_NUMBER; ALIAS: Administrative District Name/Number;</summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>FC: WW_ADMIN_AREA; FD: NARRATIVE; ALIAS: Narrative;</summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>FC: WW_ADMIN_AREA; FD: POPULATION_SERVED; ALIAS: Population Served;</summary>
        public const string ATTRIBUTE_POPULATION_SERVED = "POPULATION_SERVED";
        /// <summary>FC: WW_ADMIN_AREA; FD: RE_CONNECT; ALIAS: Requested Connections;</summary>
        public const string ATTRIBUTE_RE_CONNECT = "RE_CONNECT";
        /// <summary>FC: WW_ADMIN_AREA; FD: USER_FLAG; ALIAS: User Flag;</summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>AdminArea ctor for map object use</summary>
        /// <param name="feature">Instance of feature object table.</param>
        public AdminArea([NotNull] Feature feature) :
            base(feature)
        { }

        /// <summary>Contract Connections</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_CO_CONNECT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CO_CONNECT)]
        public long? CoConnect
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CO_CONNECT);
                // Reads the stored value through the nullable accessor, so a database null comes
                // back as null rather than as zero.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CO_CONNECT);
                // A null value clears the field to a database null, so it stays distinct from zero
                // connections.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Date Created</summary>
        /// <value>The FieldType of the field is esriFieldTypeDate</value>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // A stored null becomes a null DateTime here, never a default date.
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // Clearing the date writes null, so readers get null back rather than
                // DateTime.MinValue.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Design Treatment Capacity</summary>
        /// <value>The FieldType of the field is esriFieldTypeDouble</value>
        [FeatureAttribute(ATTRIBUTE_DESIGN_TREAT_CAP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DESIGN_TREAT_CAP)]
        public double? DesignTreatCap
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DESIGN_TREAT_CAP);
                // A stored null comes back as null rather than 0.0, so an unknown capacity is not
                // read as a capacity of zero.
                return attribute.ValueNullableDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DESIGN_TREAT_CAP);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Ownership Type</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_ID_OWNERSHIP)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_OWNERSHIP)]
        public long? OwnershipID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
                // The ownership type is kept as a plain long; nothing here checks it against a
                // list of allowed codes.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Administrative District Name/Number</summary>
        /// <value>The FieldType of the field is esriFieldTypeString</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null is returned as an empty string, so this getter never returns
                // null even though the property is marked CanBeNull.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input are both stored as an empty string, never as a database
                // null. A field cleared here therefore reads back the same as one that was never
                // set.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>Narrative</summary>
        /// <value>The FieldType of the field is esriFieldTypeString</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // As with NameNumber, a database null is read back as an empty string.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null or empty text is written as an empty string, so callers cannot tell a
                // cleared narrative from a blank one.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>Population Served</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_POPULATION_SERVED)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POPULATION_SERVED)]
        public long? PopulationServed
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POPULATION_SERVED);
                // A null result means the population is unknown; zero stays a real stored value.
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POPULATION_SERVED);
                // A null value writes a database null, so population and connection counts can be
                // left unset without becoming zero.
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>Requested Connections</summary>
        /// <value>The FieldType of the field is esriFieldTypeInteger</value>
        [FeatureAttribute(ATTRIBUTE_RE_CONNECT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_RE_CONNECT)]
        public long? ReConnect
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RE_CONNECT);
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_RE_CONNECT);
                if (value.HasValue)
                    attribute.Value = value.Value;
                else
                    attribute.Value = null;
            }
        }

        /// <summary>User Flag</summary>
        /// <value>The FieldType of the field is esriFieldTypeString</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Both a database null and an empty stored flag read back as an empty string.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null or empty input always stores an empty string, never a database null.
                if (!string.IsNullOrEmpty(value))
                    attribute.Value = value;
                else
                    attribute.Value = string.Empty;
            }
        }

        /// <summary>Validate feature class of the w level item object</summary>
        /// <param name="featureClass">Feature class to check.</param>
        /// <returns><c>True</c> If evaluation was successful, <c>False</c> otherwise.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal, so it is case-sensitive and only the exact name
            // WW_ADMIN_AREA matches.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>This method validates whether feature belongs to this FeatureItem class</summary>
        /// <param name="feature">Represent the Feature.</param>
        /// <returns>True if validated else false.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null argument returns false instead of throwing, so callers can pass an unchecked
            // feature.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // This call only logs; the return value depends solely on the class-name match on the
            // next line.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // The match is ordinal and exact, the same rule IsValidFeatureClass uses.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        /// <summary>
        /// One logger is shared by all instances and keyed to this type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(AdminArea));
    }

}
