/*
 * Choices for a merge conflict: overwrite, keep, rename uniquely or cancel.
 */
namespace Autodesk.Takeoff.Common.Data
{    
    public enum MergeChoice
    {            
        OverwriteExisting,
        LeaveExisting,
        RenameUnique,
        CancelOperation
    }
}
