namespace Autodesk.Map.IM.Data.Doc.Lrs
{
    /// <summary>
    /// How the offsets of a linear reference system are measured (stored as a number).
    /// </summary>
    public enum OffsetSystem
    {
        Undefined = 0,
        LeftToRight,
        BetweenStartAndEnd,
        Measured,
        AutocadLike,
        GeodesicLike
    }

    /// <summary>
    /// How the features of an LRS feature class follow their line (stored as a number).
    /// </summary>
    public enum LrsBehavior
    {
        Undefined = 0,
        Normal,
        Anchor,
        Link,
        Partial,
        Persistent,
        DirectlyOnLine,
        ClippedOnLine,
        MovingWithLine,
        Recalculate,
        RoutingSpatial,
        LrsFeature
    }

    /// <summary>
    /// How the features of an LRS feature class are oriented (stored as a number).
    /// </summary>
    public enum LrsOrientationBehavior
    {
        Undefined = 0,
        Free,
        Perpendicular,
        InSegmentOrientation,
        RelativeToAxis,
        MoveWithAsset,
        AfterAsset,
        ChangeIfOffsetLeft
    }
}
