namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Represents a virtual FeatureTable.
    /// </summary>
    internal class VirtualFeatureTable : FeatureTable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualFeatureTable"/> class.
        /// </summary>
        /// <param name="featureClass">The FeatureClass featureClass.</param>
        internal VirtualFeatureTable(FeatureClass featureClass) : base(featureClass)
        {
        }
    }
}
