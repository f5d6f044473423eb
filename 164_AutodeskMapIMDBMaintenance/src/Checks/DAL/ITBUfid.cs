using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the tb ufid checks.
    /// </summary>
    public interface ITBUfid
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Analyzes the specified tbUfid.
        /// </summary>
        /// <param name="tbUfid">The tb Ufid.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Analyze(TBUfid tbUfid, IStatusDisplay statusDisplay);
    }
}
