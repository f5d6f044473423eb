/*
 * Choices for child segments after an axis is deleted; Undefined is -1.
 */
namespace Autodesk.Map.IM.LRS.DataModel
{
    public enum AfterDeleteAxisBehavior
    {
        Undefined = -1,
        DetachChildSegments = 0,
        DeleteChildSegments = 1
    }
}
