using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
    /// <summary>
    /// Class defining a square matrix.
    /// </summary>
    public class SquareMatrix : Matrix
    {
        /// <summary>
        /// Default constructort. Constructs an empty square matrix.
        /// </summary>
        public SquareMatrix() { }

        /// <summary>
        /// Constructor taking the size of the square matrix.
        /// </summary>
        /// <param name="n">Rows count and Columns count</param>
        public SquareMatrix(int n) :
            base(n, n)
        { }

        /// <summary>
        /// Constructor taking a general matrix. Out of this matrix the larger possible square sub-matrix will be constructured.
        /// </summary>
        /// <param name="matrix">the general matrix</param>
        public SquareMatrix(Matrix matrix) :
            base(System.Math.Min(matrix.Rows, matrix.Columns), System.Math.Min(matrix.Rows, matrix.Columns))
        {
            // The size is the smaller of the two dimensions; for example, a 3×5 matrix gives the
            // top-left 3×3 block.
            int dimensionOfMatrix = System.Math.Min(matrix.Rows, matrix.Columns);
            for (int i = 0; i < dimensionOfMatrix; i++)
            {
                for (int j = 0; j < dimensionOfMatrix; j++)
                {
                    this[i, j] = matrix[i, j];
                }
            }
        }

        /// <summary>
        /// Computes and returns a vector of the diagonal of the square matrix.
        /// </summary>
        /// <returns>a vector of the diagonal of the matrix</returns>
        public double[] GetDiagonal()
        {
            double[] diagonalVector = new double[this.Rows];
            for (int i = 0; i < this.Rows; i++)
            {
                // The diagonal length equals Rows, which equals Columns for a square matrix.
                diagonalVector[i] = this[i, i];
            }
            return diagonalVector;
        }

        /// <summary>
        /// Applies the cholesky decomposition to the current symmetric matrix.
        /// </summary>
        /// <returns>a trigonal matrix</returns>
        /// <exception cref="IMException">If the matrix is not symmetric</exception>
        public SquareMatrix Cholesky()
        {
            // Only symmetry is checked. A matrix that is not positive definite gives Sqrt of a
            // negative number (NaN), or a divide by zero, instead of an exception.
            if (!this.IsSymmetric()) throw new IMException(IMExceptionType.MathMatrixNotSymmetric);

            // The Cholesky–Banachiewicz scheme fills a lower-triangular l with l·lᵀ = this. For
            // example, [[4,2],[2,5]] gives l = [[2,0],[1,2]].
            int k = this.Rows;
            SquareMatrix l = new SquareMatrix(k);
            for (int i = 0; i < k; i++)
            {
                double sum = 0;
                for (int u = 0; u < i; u++)
                {
                    sum += l[i, u] * l[i, u];
                }
                // The diagonal entry uses the squares of the entries already computed in row i.
                l[i, i] = System.Math.Sqrt(this[i, i] - sum);
                for (int j = i + 1; j < k; j++)
                {
                    double sum1 = 0;
                    for (int u = 0; u < i; u++)
                    {
                        sum1 += l[j, u] * l[i, u];
                    }
                    // Column i below the diagonal is computed after l[i,i], which it divides by;
                    // the loop order must keep that.
                    l[j, i] = (this[j, i] - sum1) / l[i, i];
                }
            }
            return l;
        }

        /// <summary>
        /// Sets a vector of the diagonal
        /// </summary>
        /// <param name="indexOfRow"></param>
        /// <param name="row"></param>
        /// <exception cref="IMException">If the length of the row is not compatible with the number of columns of the square matrix</exception>
        public void SetDiagonal(int indexOfRow, double[] row)
        {
            // indexOfRow is not used; the array must hold exactly Columns values, one for each
            // diagonal entry.
            if (row.Length != this.Columns) throw new IMException(IMExceptionType.MathIncompatibleDimensions);
            for (int i = 0; i < this.Columns; i++)
            {
                this[i, i] = row[i];
            }
        }
    }
}
