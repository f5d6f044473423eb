using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Feature table that contains attributes but no geometry
    /// </summary>
    internal class AttributeFeatureTable : FeatureTable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeFeatureTable"/> class.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        public AttributeFeatureTable(FeatureClass featureClass)
            : base(featureClass)
        {
            // Every table built from this class or its subclasses starts with the FID column,
            // because the dimension relation entries and attribute records refer to it by name.
            this.Attributes.Add(
                FeatureTable.DEFAULT_FID_COLUMN,
                DataType.Number,
                10, true);
        }
    }
}
