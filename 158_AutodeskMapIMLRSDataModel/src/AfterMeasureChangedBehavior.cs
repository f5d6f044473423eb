/*
 * Whether later measures are kept or recalculated after one measure changes.
 */
namespace Autodesk.Map.IM.LRS.DataModel
{
    public enum AfterMeasureChangedBehavior
    {
        Undefined = -1,
        KeepFollowingMeasures = 0,
        RecalculateFollowingMeasures = 1
    }
}
