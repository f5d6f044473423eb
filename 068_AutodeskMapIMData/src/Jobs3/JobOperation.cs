using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Data.Jobs3;

/// <summary>
/// Operation performed on a feature within a job.
/// </summary>
public enum JobOperation
{
    /// <summary>
    /// Unchanged.
    /// </summary>
    [LRKeyDescription("JobOperationUnchanged")]
    Unchanged = -1,

    /// <summary>
    /// Inserted.
    /// </summary>
    [LRKeyDescription("JobOperationInserted")]
    Inserted = 1,

    /// <summary>
    /// Updated.
    /// </summary>
    [LRKeyDescription("JobOperationUpdated")]
    Updated = 2,

    /// <summary>
    /// Deleted.
    /// </summary>
    [LRKeyDescription("JobOperationDeleted")]
    Deleted = 3
}
