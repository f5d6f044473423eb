namespace Autodesk.Map.IM.Math;

/// <summary>
///     This struct contains the most frequently used constants in mathematical operations.
/// </summary>
public struct Constants
{
    /// <summary>
    ///     The general level of accuracy (epsilon) 1E-10.
    /// </summary>
    public const double Eps = 1e-10;

    /// <summary>
    ///     The natural value Pi - 3.141592653589793.
    /// </summary>
    public const double Pi = System.Math.PI;

    /// <summary>
    ///     The natural value Euler's number e - 2.718281828459045.
    /// </summary>
    public const double e = System.Math.E;
}
