namespace Autodesk.Map.IM.Math;

/// <summary>
///     Defines the behaviour of a straight line.
/// </summary>
public interface IStraightLine
{
    /// <summary>
    ///     Returns the tangent of the current line.
    /// </summary>
    double Tangent();

    /// <summary>
    ///     Returns or sets the slope of the straight line in gons. The slope must be between 3.1415926535897931E-5 and 399.9999685840734 gons.
    /// </summary>
    double Slope
    {
        // Used as the slope of the straight line; values set outside the stated gon range are not
        // allowed.
        get;
        set;
    }
}
