/*
 * Deserialization targets for the provider capabilities document. The root holds expression and
 * filter sections, and XmlSerializer fills them from the element names. Under the expression
 * section, each function definition lists one or more signatures. Each signature holds an argument
 * list, and each argument may carry the values it is allowed to take. Enum values must match an
 * enum member name, or deserialization fails.
 */
using System.Xml.Serialization;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Schema;

namespace Autodesk.MisaLor.Studio.Feature.Xml
{
    /// <summary>
    /// A provider's capabilities as the site returns them (FeatureSourceInfo.GetProviderCapabilities):
    /// the expression and filter capabilities the studio's expression editor copies into FDO types.
    /// Values are written with the FDO enum names (e.g. ExpressionType_Function, DataType_String).
    /// </summary>
    [XmlRoot("FdoProviderCapabilities", Namespace = "", IsNullable = false)]
    public class FdoProviderCapabilities
    {
        /// <summary>
        /// Left null when the document has no Expression element; callers must check for it.
        /// </summary>
        public FdoProviderCapabilitiesExpression Expression { get; set; }

        public FdoProviderCapabilitiesFilter Filter { get; set; }
    }

    public class FdoProviderCapabilitiesExpression
    {
        /// <summary>
        /// XmlArrayItem maps this to a Type wrapper element that holds one Type element per
        /// supported expression type.
        /// </summary>
        [XmlArrayItem("Type", IsNullable = false)]
        public ExpressionType[] Type { get; set; }

        [XmlArrayItem("FunctionDefinition", IsNullable = false)]
        public FdoProviderCapabilitiesExpressionFunctionDefinition[] FunctionDefinitionList { get; set; }
    }

    public class FdoProviderCapabilitiesExpressionFunctionDefinition
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public FunctionCategoryType CategoryType { get; set; }

        public bool IsAggregate { get; set; }

        public bool IsSupportsVariableArgumentsList { get; set; }

        /// <summary>
        /// One function can have several signatures, each held in a SignatureDefinition item under
        /// SignatureDefinitionCollection.
        /// </summary>
        [XmlArrayItem("SignatureDefinition", IsNullable = false)]
        public FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinition[] SignatureDefinitionCollection { get; set; }
    }

    public class FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinition
    {
        public PropertyType PropertyType { get; set; }

        public DataType DataType { get; set; }

        public FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionList ArgumentDefinitionList { get; set; }
    }

    public class FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionList
    {
        /// <summary>
        /// XmlElement puts each ArgumentDefinition directly inside ArgumentDefinitionList, which is
        /// why that list needs its own class.
        /// </summary>
        [XmlElement("ArgumentDefinition")]
        public FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionListArgumentDefinition[] ArgumentDefinition { get; set; }
    }

    public class FdoProviderCapabilitiesExpressionFunctionDefinitionSignatureDefinitionArgumentDefinitionListArgumentDefinition
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public PropertyType PropertyType { get; set; }

        public DataType DataType { get; set; }

        /// <summary>The values the argument may take; none when any value goes.</summary>
        [XmlArrayItem("Value", IsNullable = false)]
        public string[] PropertyValueConstraintList { get; set; }
    }

    public class FdoProviderCapabilitiesFilter
    {
        /// <summary>
        /// Condition is the wrapper element here, and it holds Type items, one per supported
        /// condition type.
        /// </summary>
        [XmlArrayItem("Type", IsNullable = false)]
        public ConditionType[] Condition { get; set; }

        /// <summary>
        /// Spatial and Distance both wrap items named Operation, each parsed into its own enum.
        /// </summary>
        [XmlArrayItem("Operation", IsNullable = false)]
        public SpatialOperations[] Spatial { get; set; }

        [XmlArrayItem("Operation", IsNullable = false)]
        public DistanceOperations[] Distance { get; set; }

        public bool SupportsGeodesicDistance { get; set; }

        public bool SupportsNonLiteralGeometricOperations { get; set; }
    }
}
