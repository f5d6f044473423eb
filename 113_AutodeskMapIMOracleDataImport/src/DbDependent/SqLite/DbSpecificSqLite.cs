/*
 * SQLite counterpart of the Oracle implementation. It supports no grants, converts text with CAST,
 * and names the updated table in full because the update has no alias.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.OracleDataImport.DbDependent.Base;
using DbSpecific = Autodesk.Map.IM.OracleDataImport.DbDependent.Base.DbSpecific;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.OracleDataImport.DbDependent.SqLite
{
    class DbSpecificSqLite:DbSpecific
    {
        public DbSpecificSqLite(Autodesk.Map.IM.Data.Provider.Connection connection):base(connection)
        {}

        public override bool SupportsGrants()
        {
            return false;
        }

        public override void CreateGrants(MigrationManager migrationManager, ConnectionTools srcCnTools, ConnectionTools trgCnTools, List<string> revokeList)
        {
            // Throws for every call; SupportsGrants returns false so callers can skip this.
            throw new NotSupportedException();
        }

        public override string CreateToNumberConversionExpression(string columnName, bool isNullable)
        {
            if (isNullable)
            {
                // Unlike the Oracle version, non-numeric text is not mapped to null. SQLite's CAST
                // uses the numeric prefix, so '12a' becomes 12 and 'abc' becomes 0.
                return "cast(" + columnName + " as NUMERIC)";
            }
            else
            {
                // Only null becomes 0 here; every other value goes through the same cast.
                return "(CASE WHEN " + columnName + " is null THEN 0 ELSE cast(" + columnName + " as NUMERIC) END)";
            }
        }

        public override string GetRelationUpdateSql(string targetTable, string targetItemColumnName, string relTable, string targetTempColumn)
        {
            // Rows change only where the item column is null or -1, as in the Oracle version.
            return "update " + targetTable + " set " + targetItemColumnName + "=" + 
                "(select max(fid) from " + relTable + " where  t2t_fid=" + targetTable + "." + targetTempColumn + " and " + 
                targetTable + "." + targetTempColumn + ">-1) " + 
                "where (" + targetItemColumnName + " is null) or (" + targetItemColumnName + "=-1)";
        }
    }
}
