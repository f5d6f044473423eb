/*
 * Holds the query builder for obsolete TB_UFID entries. This version ignores both arguments and
 * returns the fixed prefix that the Oracle override extends with one UNION per non-job-enabled
 * class.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonTBUfid : ITBUfid
{
    #region Implementation of ITBUfid

    protected virtual string GetAnalyzeTBUfidObsoleteFidQueryString(TBUfid tbUfid, IList<FeatureClass> validFCs)
    {
        return "SELECT F_CLASS_ID, FID from TB_UFID WHERE fid IN ( SELECT fid FROM TB_UFID MINUS ( SELECT fid FROM TB_JOB_VERSION ";
    }
    #endregion
}
