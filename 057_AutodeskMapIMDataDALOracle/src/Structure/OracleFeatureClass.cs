using Autodesk.Map.IM.Data.DAL.Structure.Common;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    /// <summary>
    /// The feature class core operations on Oracle: the common ones, with the spatial meta data and
    /// index through <see cref="OracleStructureSupport"/>.
    /// </summary>
    public class OracleFeatureClass : CommonFeatureClass
    {
        public OracleFeatureClass(TBConnection connection, FeatureClass featureClass)
            : base(connection, featureClass)
        {
        }
    }
}
