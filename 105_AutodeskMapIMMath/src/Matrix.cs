using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math;

/// <summary>
///     Represents a two-dimensional matrix of double values.
/// </summary>
public class Matrix : IMatrix
{
    #region Private Identifiers

    /// <summary>
    /// Storage is indexed [column, row], so element (row, col) lives at [col, row]. Rows reads
    /// dimension 1 and Columns dimension 0 to match, and every direct array access below must keep
    /// this order.
    /// </summary>
    private double[,] arrayWithValuesOfMatrix;

    #endregion

    #region public identifiers

    #region ctors

    /// <summary>
    ///     Constructor without parameters.
    /// </summary>
    public Matrix()
    {
        // A default matrix is 1x1 and holds 0.
        arrayWithValuesOfMatrix = new double[1, 1];
    }

    /// <summary>
    ///     Creates a n*m matrix where all entries are 0.
    /// </summary>
    /// <param name="n">Number of rows of the matrix</param>
    /// <param name="m">Number of columns of the matrix</param>
    public Matrix(int n, int m)
    {
        // The arguments are swapped because storage is [column, row]. Matrix(2, 3) therefore
        // reports Rows 2 and Columns 3.
        arrayWithValuesOfMatrix = new double[m, n];
    }

    #endregion

    /// <summary>
    ///     Calculates the adjoint matrix of the matrix.
    /// </summary>
    /// <returns>a new matrix which was build by the adjoint process. If the determinant of the matrix is 0 or not squared
    ///     it returns null.</returns>
    public Matrix Adjoint()
    {
        // Null is returned for a non-square matrix or one whose determinant is within tolerance of
        // zero. Inverse relies on this null to detect a matrix it cannot invert.
        if ((Rows == Columns) && (!Calculations.ToleranceEquals(Determinant(), 0)))
        {
            var res = new Matrix(Rows, Columns);

            // Each entry is the cofactor (-1)^(row+col) times the minor. For [[1,2],[3,4]] the
            // cofactors are [[4,-3],[-2,1]].
            for (var row = 0; row < Rows; row++)
            for (var col = 0; col < Rows; col++)
                res[row, col] = System.Math.Pow(-1, col + row) * (Rows == 1 ? 1 : UnderMatrix(row, col).Determinant());

            // The adjoint is the transposed cofactor matrix. Continuing the example, it is
            // [[4,-2],[-3,1]].
            return res.TransposedMatrix();
        }

        return null;
    }

    /// <summary>
    ///     Adds a column to the matrix.
    /// </summary>
    /// <param name="newColumn">The column which will be added.</param>
    /// <exception cref="IndexOutOfRangeException">Throws IndexOutOfRangeException if the length of the column is not equals
    ///     the height of the matrix.</exception>
    public void AddColumn(double[] newColumn)
    {
        // The new column needs exactly one value per row. A mismatch throws
        // IndexOutOfRangeException here, not IMException.
        if (newColumn.Length != Rows)
        {
            throw new IndexOutOfRangeException();
        }

        // Rows and Columns still report the old size until the field is replaced, so the new array
        // is sized from them plus one column.
        var tempMatrix = new double[Columns + 1, Rows];

        //copy old matrix
        for (var col = 0; col < Rows; col++)
        for (var row = 0; row < Columns; row++)
            tempMatrix[row, col] = arrayWithValuesOfMatrix[row, col];

        //add newColumn
        for (var row = 0; row < Rows; row++) tempMatrix[Columns, row] = newColumn[row];

        arrayWithValuesOfMatrix = new double[Columns + 1, Rows];

        // Rows and Columns change only when the field is replaced here. Nothing earlier in the
        // method can rely on the new size.
        arrayWithValuesOfMatrix = tempMatrix;
    }

    /// <summary>
    ///     Adds a Row to the matrix.
    /// </summary>
    /// <param name="newRow">The row which will be added.</param>
    /// <exception cref="IMException">Throws IMException if the length of the row is not equals the width of the matrix.</exception>
    public void AddRow(double[] newRow)
    {
        // The new row needs exactly one value per column, otherwise OperandDimensionError is
        // thrown.
        if (newRow.Length != Columns)
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        // The column count is kept and one row slot is added. The new row goes at index Rows, the
        // old row count.
        var tempMatrix = new double[Columns, Rows + 1];

        //copy old matrix
        for (var col = 0; col < Rows; col++)
        for (var row = 0; row < Columns; row++)
            tempMatrix[row, col] = arrayWithValuesOfMatrix[row, col];

        //add newRow
        for (var col = 0; col < Columns; col++) tempMatrix[col, Rows] = newRow[col];

        arrayWithValuesOfMatrix = new double[Columns, Rows + 1];

        arrayWithValuesOfMatrix = tempMatrix;
    }

    /// <summary>
    ///     Deletes a column from the Matrix.
    /// </summary>
    /// <param name="columnToBeDeleted">Column which will be deleted.</param>
    /// <exception cref="IMException">Throws IMException if columnToBeDeleted is smaller than 0 or greater than the number of
    ///     columns of
    ///     the matrix minus1.</exception>
    public void DeleteColumn(int columnToBeDeleted)
    {
        // Valid indices are 0 to Columns - 1.
        if ((columnToBeDeleted >= Columns) || (columnToBeDeleted < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        // The array has one column fewer. Columns before the deleted one keep their index.
        var tempMatrix = new double[Columns - 1, Rows];

        //copy old matrix
        for (var col = 0; col < columnToBeDeleted; col++)
        for (var row = 0; row < Rows; row++)
            tempMatrix[col, row] = arrayWithValuesOfMatrix[col, row];

        // Later columns shift left by one. Deleting column 1 of four moves columns 2 and 3 to 1
        // and 2.
        for (var col = columnToBeDeleted + 1; col < Columns; col++)
        for (var row = 0; row < Rows; row++)
            tempMatrix[col - 1, row] = arrayWithValuesOfMatrix[col, row];

        arrayWithValuesOfMatrix = new double[Columns, Rows + 1];

        // Replacing the field is what reduces Columns by one.
        arrayWithValuesOfMatrix = tempMatrix;
    }

    /// <summary>
    ///     Deletes a row from the matrix.
    /// </summary>
    /// <param name="rowToBeDeleted">Row which will be deleted.</param>
    /// <exception cref="IMException">Throws IMException if rowToBeDeleted is smaller than 0 or greater than the number of rows
    ///     of the matrix minus1.</exception>
    public void DeleteRow(int rowToBeDeleted)
    {
        // Valid indices are 0 to Rows - 1.
        if ((rowToBeDeleted >= Rows) || (rowToBeDeleted < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        var tempMatrix = new double[Columns, Rows - 1];

        //copy old matrix
        for (var row = 0; row < rowToBeDeleted; row++)
        for (var col = 0; col < Columns; col++)
            tempMatrix[col, row] = arrayWithValuesOfMatrix[col, row];

        // Later rows shift up by one. Deleting row 0 of three moves rows 1 and 2 to 0 and 1.
        for (var row = rowToBeDeleted + 1; row < Rows; row++)
        for (var col = 0; col < Columns; col++)
            tempMatrix[col, row - 1] = arrayWithValuesOfMatrix[col, row];

        arrayWithValuesOfMatrix = new double[Columns, Rows - 1];

        arrayWithValuesOfMatrix = tempMatrix;
    }

    /// <summary>
    ///     Calculates the determinant of a matrix.
    /// </summary>
    /// <returns>Determinant of the matrix. Returns 0 if the given matrix is not squared.</returns>
    public double Determinant()
    {
        // A non-square matrix yields 0 rather than an exception. This value alone does not tell a
        // non-square matrix from a singular one.
        if (!IsSquare())
        {
            return 0;
        }

        // Sizes 2 and 3 use closed formulas. Every other size falls through to cofactor expansion
        // below.
        switch (Columns)
        {
            case 2:
                // This is ad - bc. For [[1,2],[3,4]] it gives 1*4 - 2*3 = -2.
                return (this[0, 0] * this[1, 1]) - (this[0, 1] * this[1, 0]);
            case 3:
            {
                // Three products along the forward diagonals minus three along the backward ones.
                return this[0, 0] * this[1, 1] * this[2, 2] +
                       this[0, 1] * this[1, 2] * this[2, 0] +
                       this[0, 2] * this[1, 0] * this[2, 1] -
                       this[2, 0] * this[1, 1] * this[0, 2] -
                       this[2, 1] * this[1, 2] * this[0, 0] -
                       this[2, 2] * this[1, 0] * this[0, 1];
            }
        }

        double sum = 0;

        var n = Rows;

        // A 1x1 determinant is its single entry. For a 0x0 matrix the loop below never runs and
        // the result is 0.
        if (n == 1)
        {
            sum = this[0, 0];
        }
        else //n>3
        {
            // Laplace expansion along row 0: sum of (-1)^j * a[0,j] * minor(0,j). Each minor
            // recurses until it reaches the 3x3 formula, so cost grows factorially with size.
            for (var j = 0; j < n; j++)
            {
                sum += System.Math.Pow(-1, j) * this[0, j] * UnderMatrix(0, j).Determinant();
            }
        }

        return sum;
    }

    /// <summary>
    ///     Returns a specified column of the matrix.
    /// </summary>
    /// <param name="indexOfColumn">Index of the requested column.</param>
    /// <returns>Returns a column of the matrix.</returns>
    /// <exception cref="IMException">Throws IMException if indexOfColumn is smaller than 0 or greater than the number of
    ///     columns of the
    ///     matrix minus 1.</exception>
    public double[] GetColumn(int indexOfColumn)
    {
        if ((indexOfColumn >= Columns) || (indexOfColumn < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        // The result is a copy. Changing it does not change the matrix.
        var res = new double[Rows];

        for (var row = 0; row < Rows; row++)
        {
            res[row] = arrayWithValuesOfMatrix[indexOfColumn, row];
        }

        return res;
    }

    /// <summary>
    ///     Returns a specified row of the matrix.
    /// </summary>
    /// <param name="indexOfRow">Index of the requested row.</param>
    /// <returns>Returns a row of the matrix.</returns>
    /// <exception cref="IMException">Throws IMException if indexOfRow is smaller than 0 or greater than the number of rows of
    ///     the matrix
    ///     minus 1.</exception>
    public double[] GetRow(int indexOfRow)
    {
        if ((indexOfRow >= Rows) || (indexOfRow < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        var res = new double[Columns];

        for (var col = 0; col < Columns; col++)
        {
            res[col] = arrayWithValuesOfMatrix[col, indexOfRow];
        }

        return res;
    }

    /// <summary>
    ///     Creates a identity matrix whith the given dimension.
    /// </summary>
    /// <param name="dimension">The dimension of the identity matrix.</param>
    /// <returns>Returns the identity matrix</returns>
    public static Matrix Identity(int dimension)
    {
        // A new matrix is already all zeros, so the else branch below only restates that.
        var res = new Matrix(dimension, dimension);

        for (var col = 0; col < dimension; col++)
        for (var row = 0; row < dimension; row++)
        {
            if (col == row)
            {
                res[col, row] = 1.0;
            }
            else
            {
                res[col, row] = 0;
            }
        }

        return res;
    }

    /// <summary>
    ///     Calculates the inverse of a matrix.
    /// </summary>
    /// <returns>A new matrix which is the inverse of the given. If the matrix can not be inverted it returns null.</returns>
    public Matrix Inverse()
    {
        // Adjoint already returns null for a non-square or near-singular matrix, so its result
        // doubles as the invertibility test.
        var adj = Adjoint();

        //the matrix is not squared or determinant is 0? => no inverse Matrix
        if (adj != null)
        {
            // The inverse is adj / det. For [[1,2],[3,4]], det is -2, so the result is
            // [[-2,1],[1.5,-0.5]].
            return ((1.0 / Determinant()) * adj);
        }

        return null;
    }

    /// <summary>
    ///     Checks if a matrix is a square.
    /// </summary>
    /// <returns>true if the matrix is a square, else false.</returns>
    public bool IsSquare()
    {
        return (Rows == Columns);
    }

    /// <summary>
    ///     Checks if a matrix is symmetric
    /// </summary>
    /// <returns>true if the matrix is symmetric, else false.</returns>
    public bool IsSymmetric()
    {
        if (!IsSquare())
        {
            return false;
        }

        // Only the strictly lower triangle is visited, and each entry is compared with its mirror.
        // The comparison is exact, not within tolerance.
        for (var row = 0; row < Rows; row++)
        for (var col = 0; col < row; col++)
            if (this[row, col] != this[col, row])
            {
                return false;
            }

        return true;
    }

    /// <summary>
    ///     Sets a specified row of the matrix.
    /// </summary>
    /// <param name="indexOfRow">Index of the requested row.</param>
    /// <param name="row">The new row.</param>
    /// <exception cref="IMException">
    ///     Throws IMException if indexOfRow is smaller than 0 or greater than the number of rows
    ///     of the matrix minus 1.
    /// </exception>
    public void SetRow(int indexOfRow, double[] row)
    {
        // The index is checked before the length, so a bad index reports OutOfRange even when the
        // length is also wrong.
        if ((indexOfRow >= Rows) || (indexOfRow < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        if (row.Length != Columns)
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        for (var col = 0; col < Columns; col++)
        {
            arrayWithValuesOfMatrix[col, indexOfRow] = row[col];
        }
    }

    /// <summary>
    ///     This methods creates a matrix of the given dimension where the enties (Element) are random values.
    /// </summary>
    /// <param name="rows">number of rows</param>
    /// <param name="columns">number of columns</param>
    /// <returns>matrix</returns>
    public static Matrix Random(int rows, int columns)
    {
        // Each entry is drawn from [0, 1).
        var r = new System.Random();
        var m = new Matrix(rows, columns);

        for (var i = 0; i < m.Rows; i++)
        for (var j = 0; j < m.Columns; j++)
        {
            m[i, j] = r.NextDouble();
        }

        return m;
    }

    /// <summary>
    ///     Sets a specified column of the matrix.
    /// </summary>
    /// <param name="indexOfColumn">Index of the requested column.</param>
    /// <param name="column">The new column.</param>
    /// <exception cref="IMException">
    ///     Throws IMException if indexOfColumn is smaller than 0 or greater than the number of
    ///     columns of the matrix minus 1.
    /// </exception>
    public void SetColumn(int indexOfColumn, double[] column)
    {
        if ((indexOfColumn >= Columns) || (indexOfColumn < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        if (column.Length != Rows)
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        for (var row = 0; row < Rows; row++)
        {
            arrayWithValuesOfMatrix[indexOfColumn, row] = column[row];
        }
    }

    /// <summary>
    ///     Checks if two matrices are equals with respect to Calculations.Tolerance.
    /// </summary>
    /// <param name="m1">First matrix</param>
    /// <param name="m2">Second matrix</param>
    /// <returns>true if matrices are equals.</returns>
    public static bool ToleranceEquals(Matrix m1, Matrix m2)
    {
        return ToleranceEquals(m1, m2, Calculations.Tolerance);
    }

    /// <summary>
    ///     Checks if two matrices are equals with respect to a given tolerance.
    /// </summary>
    /// <param name="m1">First matrix</param>
    /// <param name="m2">Second matrix</param>
    /// <returns>true if matrices are equals.</returns>
    public static bool ToleranceEquals(Matrix m1, Matrix m2, double tolerance)
    {
        // Exact equality through operator ==, including both sides null, returns true without
        // running the tolerance loop.
        if (m1 == m2)
        {
            return true;
        }

        if ((m1.Rows != m2.Rows) || (m1.Columns != m2.Columns))
        {
            return false;
        }

        for (var i = 0; i < m1.Rows; i++)
        for (var j = 0; j < m2.Columns; j++)
            if (System.Math.Abs(m1[i, j] - m2[i, j]) > tolerance)
            {
                return false;
            }

        return true;
    }

    /// <summary>
    ///     Summs up the diagonal elements of a matrix.
    /// </summary>
    /// <returns>Summs up the diagonal elements of a matrix or NaN if not squared.</returns>
    public double Trace()
    {
        // A non-square matrix gives NaN here, whereas Determinant gives 0.
        if (!IsSquare())
        {
            return double.NaN;
        }

        var res = 0.0;

        for (var i = 0; i < Rows; i++)
        {
            res += this[i, i];
        }

        return res;
    }

    /// <summary>
    ///     Returns the transposed matrix of a matrix. The transpose matrix is generated by switching rows and columns in the
    ///     matrix.
    /// </summary>
    /// <returns>Transpose matrix</returns>
    public Matrix TransposedMatrix()
    {
        // Dimensions swap, so an r x c matrix yields a c x r result.
        var res = new Matrix(Columns, Rows);

        for (var row = 0; row < Rows; row++)
        for (var col = 0; col < Columns; col++)
            res[col, row] = arrayWithValuesOfMatrix[col, row];

        return res;
    }

    /// <summary>
    ///     Returns the undermatrix of a matrix. The undermatrix is the matrix which is generated by omitting a row and a
    ///     column in the matrix.
    /// </summary>
    /// <param name="rowToBeDeleted">Row to be deleted.</param>
    /// <param name="columnToBeDeleted">Column to be deleted.</param>
    /// <returns>The undermatrix of a matrix.</returns>
    public Matrix UnderMatrix(int rowToBeDeleted, int columnToBeDeleted)
    {
        if ((rowToBeDeleted >= Rows) || (rowToBeDeleted < 0) || (columnToBeDeleted >= Columns) ||
            (columnToBeDeleted < 0))
        {
            throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
        }

        var res = new Matrix();

        //flat copy of the fields of the current matrix into the new one
        res = (Matrix)MemberwiseClone();

        // MemberwiseClone shares the array with this matrix. DeleteRow and DeleteColumn replace
        // the clone's field with a new array instead of writing into the shared one, which leaves
        // this matrix unchanged.
        res.DeleteRow(rowToBeDeleted);
        res.DeleteColumn(columnToBeDeleted);

        return res;
    }

    /// <summary>
    ///     Sets all entries of the matrix to 0.
    /// </summary>
    public void Zero()
    {
        for (var i = 0; i < Rows; i++)
        for (var j = 0; j < Columns; j++)
            arrayWithValuesOfMatrix[j, i] = 0;
    }

    /// <summary>
    ///     Tests, if this matrix is equal with another matrix.
    /// </summary>
    /// <param name="obj">Another matrix.</param>
    /// <returns>true, if the matrices are equal, else false.</returns>
    public override bool Equals(object obj)
    {
        // Equality is exact per element. Use ToleranceEquals for computed values.
        return obj is Matrix && this == (Matrix)obj;
    }

    /// <summary>
    ///     Computes the hashvalue of this matrix.
    /// </summary>
    /// <returns>The hashvalue of this matrix.</returns>
    public override int GetHashCode()
    {
        // The hash XORs the integer parts of the entries, so matrices equal under == hash alike.
        // Entries between -1 and 1 contribute 0, and pairs of equal integer parts cancel: 3 ^ 3 =
        // 0.
        var hashValue = 0;

        for (var i = 0; i < Rows; i++)
        for (var j = 0; j < Columns; j++)
            hashValue ^= (int)this[i, j];

        return hashValue;
    }

    #endregion

    #region operators

    #region comparison operators

    /// <summary>
    ///     Compares two matrices.
    /// </summary>
    /// <param name="matrix1">First matrix.</param>
    /// <param name="matrix2">Second matrix.</param>
    /// <returns>true, if the matrices are equal, else false.</returns>
    public static bool operator ==(Matrix matrix1, Matrix matrix2)
    {
        var a = matrix1;
        var b = matrix2;

        // Two nulls are equal; exactly one null is unequal.
        if (a is null && b is null)
        {
            return true;
        }

        if (a is null && b is not null)
        {
            return false;
        }

        if (a is not null && b is null)
        {
            return false;
        }

        // Matrices of different shape are never equal.
        if ((matrix1.Rows != matrix2.Rows) || (matrix1.Columns != matrix2.Columns))
        {
            return false;
        }

        for (var row = 0; row < matrix1.Rows; row++)
        for (var col = 0; col < matrix1.Columns; col++)
            if (matrix1[row, col] != matrix2[row, col])
            {
                return false;
            }

        return true;
    }

    /// <summary>
    ///     Compares two matrices.
    /// </summary>
    /// <param name="matrix1">First matrix.</param>
    /// <param name="matrix2">Second matrix.</param>
    /// <returns>true, if the matrices are not equal, else false.</returns>
    public static bool operator !=(Matrix matrix1, Matrix matrix2)
    {
        return !(matrix1 == matrix2);
    }

    #endregion

    #region operations

    /// <summary>
    ///     Adds two matrics.
    /// </summary>
    /// <param name="matrix1">First matrix.</param>
    /// <param name="matrix2">Second matrix.</param>
    /// <returns>result of matrix1 + matrix2</returns>
    /// <exception cref="IMException">Throws IMException if the matrices are not of same dimension!</exception>
    public static Matrix operator +(Matrix matrix1, Matrix matrix2)
    {
        // Both operands must have the same shape.
        if ((matrix1.Rows != matrix2.Rows) || (matrix1.Columns != matrix2.Columns))
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        var temp = new Matrix(matrix1.Rows, matrix1.Columns);

        for (var row = 0; row < matrix1.Rows; row++)
        for (var col = 0; col < matrix1.Columns; col++)
            temp[row, col] = matrix1[row, col] + matrix2[row, col];

        return temp;
    }

    /// <summary>
    ///     Subtracts two matrices.
    /// </summary>
    /// <param name="matrix1">First matrix.</param>
    /// <param name="matrix2">Second matrix.</param>
    /// <returns>Result of matrix1 - matrix2</returns>
    /// <exception cref="IMException">Throws IMException if the matrices are not of same dimension!</exception>
    public static Matrix operator -(Matrix matrix1, Matrix matrix2)
    {
        // Subtraction adds the operand scaled by -1, so it raises the same dimension error as +.
        return matrix1 + (-1.0 * matrix2);
    }

    /// <summary>
    ///     Multiply a matrix with a double wert.
    /// </summary>
    /// <param name="matrix1">A matrix.</param>
    /// <param name="d">A double value.</param>
    /// <returns>A new matrix which is the product of d * matrix1.</returns>
    public static Matrix operator *(Matrix matrix1, double d)
    {
        var temp = new Matrix(matrix1.Rows, matrix1.Columns);

        for (var row = 0; row < matrix1.Rows; row++)
        for (var col = 0; col < matrix1.Columns; col++)
            temp[row, col] = d * matrix1[row, col];

        return temp;
    }

    /// <summary>
    ///     Multiply a matrix with a double wert.
    /// </summary>
    /// <param name="matrix1">A matrix.</param>
    /// <param name="d">A double value.</param>
    /// <returns>A new matrix which is the product of d * matrix1.</returns>
    public static Matrix operator *(double d, Matrix matrix1)
    {
        var temp = new Matrix(matrix1.Rows, matrix1.Columns);

        for (var row = 0; row < matrix1.Rows; row++)
        for (var col = 0; col < matrix1.Columns; col++)
            temp[row, col] = d * matrix1[row, col];

        return temp;
    }

    /// <summary>
    ///     Multiply two matrices.
    /// </summary>
    /// <param name="matrix1">First matrix.</param>
    /// <param name="matrix2">Second matrix.</param>
    /// <returns>
    ///     Result of matrix1.Columns x matrix2.Rows matrix. When not compatible for multiplication - it throws an
    ///     IMException - IMExceptionType.MathIncompatibleDimensions
    /// </returns>
    /// <exception cref="IMException">
    ///     Throws an IMException - IMExceptionType.MathIncompatibleDimensions when the dimension of
    ///     two matrices (matrix1.Columns Vs matrix2.Rows) do not match.
    /// </exception>
    public static Matrix operator *(Matrix matrix1, Matrix matrix2)
    {
        // The inner dimensions must agree: r x k times k x c gives r x c.
        if (matrix1.Columns != matrix2.Rows)
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        var temp = new Matrix(matrix1.Rows, matrix2.Columns);
        // In this loop col walks the result's rows and row walks its columns. Each entry is the
        // dot product of a row of matrix1 with a column of matrix2.
        for (var col = 0; col < matrix1.Rows; col++)
        for (var row = 0; row < matrix2.Columns; row++)
        {
            double helpfulVariable = 0;

            for (var innercol = 0; innercol < matrix2.Rows; innercol++)
            {
                helpfulVariable += matrix1[col, innercol] * matrix2[innercol, row];
            }

            temp[col, row] = helpfulVariable;
        }

        return temp;
    }

    /// <summary>
    ///     This function multiplies this matrix with another matrix working directly on the stored values. The result is a
    ///     matrix with the number of rows of this matrix and the number of columns of the given matrix.
    /// </summary>
    /// <param name="matrix">A matrix</param>
    /// <returns>A new matrix</returns>
    /// <exception cref="IMException">
    ///     Throws an IMException - IMExceptionType.MathIncompatibleDimensions when the number of columns of this matrix
    ///     and the number of rows of the given matrix do not match.
    /// </exception>
    public Matrix Multiplication(Matrix matrix)
    {
        // GetLength(0) is the column count and GetLength(1) the row count. So leftRows holds this
        // matrix's column count and rightRows the other's row count, which makes the check below
        // the usual inner-dimension match.
        var leftRows = arrayWithValuesOfMatrix.GetLength(0);
        var rightCols = matrix.arrayWithValuesOfMatrix.GetLength(0);

        var leftCols = arrayWithValuesOfMatrix.GetLength(1);
        var rightRows = matrix.arrayWithValuesOfMatrix.GetLength(1);

        if (leftRows != rightRows)
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        // The result has this.Rows rows and matrix.Columns columns.
        var result = new Matrix(leftCols, rightCols);
        for (var j = 0; j < leftCols; j++)
        for (var i = 0; i < rightCols; i++)
            // init - sum(i,j)
        {
            double sum = 0;
            // kernel - sum(i,j)
            for (var k = 0; k < matrix.Rows; k++)
            {
                // In element terms this sums this(j,k) * matrix(k,i). The sum goes straight into
                // element (j,i), skipping the indexer's range checks.
                sum += arrayWithValuesOfMatrix[k, j] * matrix.arrayWithValuesOfMatrix[i, k];
            }

            result.arrayWithValuesOfMatrix[i, j] = sum;
        }

        return result;
    }

    /// <summary>
    ///     Multiply a matrix with a vector.
    /// </summary>
    /// <param name="matrix">A matrix.</param>
    /// <param name="vector">A vector.</param>
    /// <returns>product vector of the given matrix with the given vector.</returns>
    /// <exception cref="IMException">
    ///     Throws an IMException - IMExceptionType.MathIncompatibleDimensions when the dimensions of the
    ///     matrix and the vector do not match.
    /// </exception>
    public static Vector operator *(Matrix matrix, Vector vector)
    {
        // The vector length must equal the column count.
        if (matrix.Columns != vector.Dimension)
        {
            throw new IMException(IMExceptionType.MathIncompatibleDimensions);
        }

        var vecarr = vector.GetArray();

        // The vector is wrapped as an n x 1 column matrix so the general product can be reused.
        // The product's single column is the result vector.
        var vecMatrix = new Matrix(vector.Dimension, 1);
        vecMatrix.SetColumn(0, vecarr);

        var mulmatres = matrix * vecMatrix;

        return new Vector(mulmatres.GetColumn(0));
    }

    #endregion

    #endregion

    #region properties

    /// <summary>
    ///     Gets or sets a double value of the matrix for a specific point given by the row and col.
    /// </summary>
    /// <param name="row">Row for which double value is required.</param>
    /// <param name="col">Column for which double value is required.</param>
    /// <returns>double value at the point given by row and col.</returns>
    /// <exception cref="IMException">Throws IMException if row or col is out of range.</exception>
    public double this[int row, int col]
    {
        // Indices are checked against Rows and Columns, so an out-of-range index throws
        // IMException, not the array's exception.
        get
        {
            // range check
            if ((row < 0) || (col < 0) || (row >= Rows) || (col >= Columns))
            {
                throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
            }

            // Storage order is [col, row], as for the field.
            return arrayWithValuesOfMatrix[col, row];
        }

        set
        {
            // range check
            if ((row < 0) || (col < 0) || (row >= Rows) || (col >= Columns))
            {
                throw new IMException(IMExceptionType.MathIndexOutOfRangeException);
            }

            arrayWithValuesOfMatrix[col, row] = value;
        }
    }

    /// <summary>
    ///     Number of rows in the matrix.
    /// </summary>
    public int Rows => arrayWithValuesOfMatrix.GetLength(1);

    /// <summary>
    ///     Number of columns in the matrix.
    /// </summary>
    public int Columns => arrayWithValuesOfMatrix.GetLength(0);

    #endregion
}
