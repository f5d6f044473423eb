/*
 * Default geometry validation: IsSupported returns false and Fix only resets FixedIssues to zero,
 * so nothing is changed on a connection this class serves.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonGeometryValidation : IGeometryValidation
{
    #region Implementation of IGeometryValidation

    public virtual bool IsSupported(TBConnection connection)
    {
        return false;
    }

    public virtual void Fix([NotNull] GeometryValidation validationResults, [NotNull] IStatusDisplay statusDisplay)
    {
        validationResults.FixedIssues = 0;
    } 
    #endregion
}
