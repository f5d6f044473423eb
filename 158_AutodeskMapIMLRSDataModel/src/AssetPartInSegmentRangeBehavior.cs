/*
 * Choices for a line asset that lies partly in a segment range.
 */
namespace Autodesk.Map.IM.LRS.DataModel
{
    public enum AssetPartInSegmentRangeBehavior
    {
        Undefined = -1,
        TrimDeletedPart = 0,
        DetachLineAsset = 1
    }
}
