/*
 * Plain data classes for a bill of materials and its parts, plus the structure kinds a component
 * can have. The only logic is storing property values.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // A bill of materials as the document server's services exchange it: components, their
    // instances (parent/child links), attributes and properties.
    public partial class BOM
    {
        /// <summary>
        /// Each array is null on a new BOM until it is assigned.
        /// </summary>
        public BOMComp[] CompArray { get; set; }

        public BOMInst[] InstArray { get; set; }

        public BOMCompAttr[] CompAttrArray { get; set; }

        public BOMProp[] PropArray { get; set; }

        public BOMSchmOccur[] SchmOccArray { get; set; }
    }

    // A component's occurrence in a BOM scheme.
    public partial class BOMSchmOccur
    {
        public long CompId { get; set; }
    }

    public partial class BOMComp
    {
        public long Id { get; set; }

        public long XRefId { get; set; }

        public XRefTypeEnum XRefTyp { get; set; }

        public string UniqueId { get; set; }

        public string Name { get; set; }

        public ComponentTypeEnum CompTyp { get; set; }

        public string BaseUOM { get; set; }

        public double BaseQty { get; set; }

        /// <summary>
        /// Holds BOM_STRUCTURE_NORMAL until set, because that is the first and so zero-valued
        /// member of BOMStructureEnum.
        /// </summary>
        public BOMStructureEnum BOMStruct { get; set; }
    }

    public partial class BOMInst
    {
        public long Id { get; set; }

        public long CldId { get; set; }

        public long ParId { get; set; }

        public double Quant { get; set; }

        /// <summary>
        /// Quant and QuantOverde are separate doubles; nothing here combines them or decides which
        /// one applies.
        /// </summary>
        public double QuantOverde { get; set; }
    }

    [Serializable, XmlType]
    public partial class BOMCompAttr
    {
        public long Id { get; set; }

        public long CompId { get; set; }

        /// <summary>
        /// A long, matching the type of BOMProp.Id rather than BOMProp.PropId, which is a string.
        /// </summary>
        public long PropId { get; set; }

        public string Val { get; set; }
    }

    public partial class BOMProp
    {
        public long Id { get; set; }

        public string Moniker { get; set; }

        public string Name { get; set; }

        public string DispName { get; set; }

        public string Typ { get; set; }

        public string PropId { get; set; }

        public string PropSetId { get; set; }
    }

    /// <summary>
    /// Five structure kinds. Inserting a member before the end would shift the integer values of
    /// those after it.
    /// </summary>
    [Serializable, XmlType]
    public enum BOMStructureEnum
    {
        BOM_STRUCTURE_NORMAL,
        BOM_STRUCTURE_PHANTOM,
        BOM_STRUCTURE_REFERENCE,
        BOM_STRUCTURE_PURCHASED,
        BOM_STRUCTURE_INSEPARABLE,
    }
}
