using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// Defines the location of a measure value relative to a certain segments abscissa range.
/// </summary>
[PublicAPI]
public enum SegmentLocation
{
    /// <summary>
    /// Segment location not defined or defined else where
    /// </summary>
    OtherNotDefined = -int.MaxValue - 1,
    
    /// <summary>
    /// Measure is outside of the segments abscissa range (e.g. smaller than start).
    /// </summary>
    Before = -2,
    
    /// <summary>
    /// True if the measure is exactly start of the segment, but the measure of start and end are both zero.
    /// </summary>
    Enclosing = -1,
    
    /// <summary>
    /// True if the measure is within the measurement range of <see cref="ISegmentInfo.MeasureStart"/> and <see cref="ISegmentInfo.MeasureEnd"/> but the measures are exactly the same, for example an asset.
    /// </summary>
    Equals = 0,
    
    /// <summary>
    /// Measure is inside of the segments abscissa range (e.g. MeasureStart &lt;= Measure &lt;= MeasureEnd).
    /// Zero length segments are only considered inside when the measure is exactly the same as the segment measure.
    /// </summary>
    Inside = 1,
    
    /// <summary>
    /// Measure is outside of the segments abscissa range (e.g. greater than end).
    /// </summary>
    After = 2,
    
    /// <summary>
    /// Segment location not defined or defined else where
    /// </summary>
    CurrentNotDefined = int.MaxValue

}
