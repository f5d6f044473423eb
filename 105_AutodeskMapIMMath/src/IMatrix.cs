namespace Autodesk.Map.IM.Math;

/// <summary>
///     This interface defines the behaviour of a matrix.
/// </summary>
public interface IMatrix
{
    /// <summary>
    /// Implementations may expect a square matrix here, see IsSquare.
    /// </summary>
    double Determinant();

    double Trace();

    bool IsSquare();

    bool IsSymmetric();

    /// <summary>
    ///     Gets the number of rows in this MathMatrix
    /// </summary>
    int Rows
    {
        // Indexing by row must stay within zero and Rows minus one.
        get;
    }

    /// <summary>
    ///     Gets the number of columns in this MathMatrix
    /// </summary>
    int Columns
    {
        get;
    }

    /// <summary>
    ///     Allows for individual elements in this MathMatrix to be set or retrieved
    /// </summary>
    /// <param name="row">
    ///     The rowWise element of the element to work with
    /// </param>
    /// <param name="column">
    ///     The colWise element of the element to work with
    /// </param>
    double this[int row, int column]
    {
        get;
        set;
    }
}
