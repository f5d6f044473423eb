/*
 * Water data model factory that reports its database type as "Oracle".
 */
namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.Oracle
{
    public class OracleWaterDataModelFactory : WaterDataModelFactory
    {
        protected override string DatabaseType
        {
            get { return "Oracle"; }
        }
    }
}
