/*
 * SQL Server factory that reports the database type "SQL Server" and returns the SQL Server
 * version 5.0.0 step in place of the common one.
 */
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL.SqlServer
{
    public class SqlServerWaterDataModelFactory : WaterDataModelFactory
    {
        protected override string DatabaseType
        {
            get { return "SQL Server"; }
        }

        public override IVersion50000 GetVersion50000()
        {
            return new SqlServerVersion50000();
        }
    }
}
