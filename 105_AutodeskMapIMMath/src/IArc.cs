namespace Autodesk.Map.IM.Math;

/// <summary>
///     Defines the behaviour of an arc.
/// </summary>
public interface IArc
{
    /// <summary>
    ///     Returns the tangent of the arc at the specified point of the arc.
    ///     The point has to be on the arc. If not, a NotOnArc exception will be thrown. The distance between the
    ///     center of the arc and given point must be smaller than the tolerance used in the calculations
    ///     (Calculations.Tolerance)
    /// </summary>
    /// <param name="point">
    ///     The point where you can get the tangent of the arc.
    /// </param>
    /// <returns>
    ///     The tangent of the arc at the specified point.
    /// </returns>
    double Tangent(IPoint point);

    /// <summary>
    ///     Returns or sets the area of the arc.
    /// </summary>
    double Area
    {
        // Implementations decide how setting the area changes the other values of the arc.
        get;
        set;
    }

    /// <summary>
    ///     Returns or sets the center of the arc.
    /// </summary>
    Point3D Center
    {
        get;
        set;
    }


    /// <summary>
    ///     Returns or sets the end point of the arc.
    /// </summary>
    Point3D EndPoint
    {
        get;
        set;
    }

    /// <summary>
    ///     Returns or sets the length of the arc.
    /// </summary>
    double Length
    {
        get;
        set;
    }

    /// <summary>
    ///     Returns or sets the point in the middle of the arc.
    /// </summary>
    Point3D MidPoint
    {
        get;
        set;
    }

    /// <summary>
    ///     Returns or sets the radius of the arc.
    /// </summary>
    double Radius
    {
        get;
        set;
    }

    /// <summary>
    ///     Returns or sets the angle covered by the arc. Note that the angle can NOT be null (OUtOfRange exception will be
    ///     thrown). If you set a positive angle, the rotation will be counterclockwise.
    ///     If you set a negative angle, the rotation will be clockwise. If you get the angle, always a positive value will be
    ///     returned and you need to use the collclockwise property to get the rotation of the arc.
    ///     (Small rounding errors at each calculation may impose tolerance issues).
    /// </summary>
    double Sigma
    {
        // Reads are always positive; the sign of the value set picks the direction, positive for
        // counterclockwise.
        get;
        set;
    }

    /// <summary>
    ///     Returns or sets the start point of the arc.
    /// </summary>
    Point3D StartPoint
    {
        // Start, mid and end points together with center and radius describe one arc, so setting
        // one may change the others.
        get;

        set;
    }

}
