/*
 * Fallback index check. IsSupported is false, and Analyze adds one information message formatted
 * with the connection's localized type. Fix only sets FixedIssues to zero and does not touch the
 * database.
 */
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonIndices : IIndices
{
    #region Implementation of IIndices

    public virtual bool IsSupported(TBConnection connection)
    {
        return false;
    }

    public virtual void Analyze(Indices indices, IStatusDisplay statusDisplay)
    {
        indices.Messages.Add(new Message(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CheckNotSupportedForX, indices.Connection.Identifier.LocalizedConnectionType), Status.Information));
    }

    public virtual void Fix(Indices indices, IStatusDisplay statusDisplay)
    {
        indices.FixedIssues = 0;
    }

    #endregion
}
