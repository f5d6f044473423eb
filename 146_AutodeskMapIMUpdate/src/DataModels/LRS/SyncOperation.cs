/*
 * Lists synchronization operations; None has value zero, so a new or unset field defaults to it.
 */
namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    public enum SyncOperation
    {
        None, Insert, Update, Delete
    }
}
