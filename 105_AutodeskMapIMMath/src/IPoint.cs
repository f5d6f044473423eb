namespace Autodesk.Map.IM.Math;

/// <summary>
///     Defines the behaviour of a geometric point.
/// </summary>
public interface IPoint
{
    /// <summary>
    ///     Returns true if the point is at infinity.
    /// </summary>
    bool IsAtInfinity();

    /// <summary>
    ///     Returns true if the point is defined.
    /// </summary>
    bool IsDefined();

    /// <summary>
    ///     Resets the point coordinates of the current point.
    /// </summary>
    void Reset();

    /// <summary>
    ///     Sets the point coordinates of the current point to infinity.
    /// </summary>
    void SetPointsAtInfinity();

    /// <summary>
    ///     Returns or sets an entry of the point coordinates of the current point according to a given index.
    /// </summary>
    /// <param name="index">
    ///     The entry index of the point.
    /// </param>
    double this[int index]
    {
        // Valid indexes depend on the point's dimension.
        get;
        set;
    }

}
