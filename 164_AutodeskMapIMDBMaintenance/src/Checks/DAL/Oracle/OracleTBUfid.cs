/*
 * Builds the Oracle query for TB_UFID rows whose fid appears neither in TB_JOB_VERSION nor in any
 * valid feature class that is not job-enabled. With validFCs ROADS, not job-enabled, and PIPES,
 * job-enabled, the subquery ends MINUS ( SELECT fid FROM TB_JOB_VERSION  UNION SELECT fid FROM
 * ROADS)).
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle;

public class OracleTBUfid : CommonTBUfid
{
    protected override string GetAnalyzeTBUfidObsoleteFidQueryString(TBUfid tbUfid, IList<FeatureClass> validFCs)
    {
        StringBuilder queryString = new StringBuilder(@"SELECT F_CLASS_ID, FID from TB_UFID WHERE fid IN ( SELECT fid FROM TB_UFID MINUS ( SELECT fid FROM TB_JOB_VERSION ");

        foreach (var fc in validFCs.Where(fc => !fc.IsJobEnabled))
        {
            queryString.Append(" UNION SELECT fid FROM " + fc.Name);
        }

        queryString.Append("))");

        return queryString.ToString();
    }
}
