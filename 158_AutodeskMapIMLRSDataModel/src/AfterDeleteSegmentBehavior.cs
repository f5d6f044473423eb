/*
 * Choices for child assets after a segment is deleted; Undefined is -1.
 */
namespace Autodesk.Map.IM.LRS.DataModel
{
    public enum AfterDeleteSegmentBehavior
    {
        Undefined = -1,
        DetachChildAssets = 0,
        DeleteChildAssets = 1
    }
}
