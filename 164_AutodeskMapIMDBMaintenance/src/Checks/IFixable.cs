using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
    /// <summary>
    /// Interface for the check objects that can be fixed.
    /// </summary>
    public interface IFixable
    {

        /// <summary>
        /// Applies the fix for the issues found by the check.
        /// </summary>
        void Fix(IStatusDisplay statusDisplay);

        /// <summary>
        /// Null means no count has been set.
        /// </summary>
        int? FixedIssues { get; set; }
    }
}
