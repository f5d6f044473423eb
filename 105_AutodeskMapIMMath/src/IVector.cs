namespace Autodesk.Map.IM.Math;

/// <summary>
///     Defines the behaviour of an MathVector.
/// </summary>
public interface IVector
{
    /// <summary>
    ///     Normalises the current vector.
    /// </summary>
    void Normalise();

    /// <summary>
    ///     Returns or sets the length of the current vector.
    /// </summary>
    double Length
    {
        get;
        // Setting the length scales the vector while keeping its direction; a zero vector has no
        // direction to keep.
        set;
    }

    /// <summary>
    ///     Readonly: returns the MathVector's dimension.
    /// </summary>
    int Dimension
    {
        get;
    }

    /// <summary>
    ///     Returns or sets the current vector value of a specified index.
    /// </summary>
    /// <param name="index">
    ///     The index whose value will be returned or set.
    /// </param>
    double this[int index]
    {
        // The index must be within zero and Dimension minus one.
        get;
        set;
    }
}
