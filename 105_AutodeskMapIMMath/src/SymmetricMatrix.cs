using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// SymmetricMatrix has only (dim*(dim+1)/2 entries, since it is symmetric. Therefore these values are stored in one double array. Entry ij corresponds to
	/// the ij-th entry of the matrix for i>=j. It is stored at position: (i+1)*i/2+j.
	/// To get the ij-th value of the matrix use: array[i*(i+1)/2+j].
	/// For example a symmetric(3,3) matrix:
	/// | 1 | 2 | 3 |
	/// | 2 | 5 | 6 |
	/// | 3 | 6 | 9 |
	/// has 6 entries: {1,2,5,3,6,9}
	/// </summary>
	public class SymmetricMatrix : IMatrix
	{
		/// <summary>
		/// Entries of the symmetric matrix.
		/// </summary>
		protected double[] myValues;
		/// <summary>
		/// Dimension of the symmetric matrix. Always square
		/// </summary>
		protected int dim;

		/// <summary>
		/// The default is a 1x1 matrix whose single entry is 0.
		/// </summary>
		public SymmetricMatrix()
		{
			myValues = new double[1];
			dim = 1;
		}

		public SymmetricMatrix(double[] array)
		{
			// The dimension d comes from the array length n = d(d+1)/2, so d = sqrt(2n + 0.25) -
			// 0.5. Length 6 gives sqrt(12.25) - 0.5 = 3; length 4 gives about 2.37, which is not
			// whole and throws.
			double dimdouble = System.Math.Sqrt(2 * array.Length + 0.25) - 0.5;
			dim = Convert.ToInt32(dimdouble);
			// Rounding to 5 decimals absorbs floating error from the square root, so a valid
			// triangular length still matches its integer dimension.
			if (System.Math.Round(dimdouble, 5) != dim)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			// The caller's array is kept as the storage itself, so later writes to it through
			// either side are seen by both.
			myValues = array;
		}

		public SymmetricMatrix(int dim)
		{
			// Packed storage size: dim 4 needs 4*5/2 = 10 entries.
			myValues = new double[dim * (dim + 1) / 2];
			this.dim = dim;
		}

		/// <summary>
		/// The Constructor takes a matrix that must be squared. An exception is thrown if not.
		/// The value in the symmetricMatrix is set with the value in the lower square of the matrix.
		/// If upperHalf is true it is the upper square.
		/// </summary>
		/// <param name="matrix"></param>
		/// <param name="upperHalf">Indicates wheather the upper or lower square of the matrix should be taken</param>
		public SymmetricMatrix(Matrix matrix, bool upperHalf)
		{
			if (!matrix.IsSquare())
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			dim = matrix.Rows;
			myValues = new double[dim * (dim + 1) / 2];
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j <= i; j++)
				{
					if (upperHalf)
					{
						// With upperHalf the source is read transposed, so (j,i) with j <= i is on
						// or above the diagonal.
						this[i, j] = matrix[j, i];
					}
					else
					{
						this[i, j] = matrix[i, j];
					}
				}
			}
		}

		/// <summary>
		/// Calculates the adjoint of this matrix. The adjoint is of course also symmetric and therefor a SymmetricMatrix is return.
		/// (The method UnderMatrix is used to calulate the adjoint)
		/// </summary>
		public SymmetricMatrix Adjoint()
		{
			SymmetricMatrix adjoint = new SymmetricMatrix(this.dim);
			for (int i = 0; i < this.dim; i++)
			{
				for (int j = 0; j < this.dim; j++)
				{
					// Both (i,j) and (j,i) map to the same packed cell, so each off-diagonal cell
					// is written twice. The cofactors of a symmetric matrix are equal in both
					// positions, so the second write stores the same value.
					adjoint[i, j] = System.Math.Pow(-1, i + j) * (this.dim == 1 ? 1 : this.UnderMatrix(i, j).Determinant());
				}
			}
			return adjoint;
		}

		/// <summary>
		/// Calculates the inverse of the symmetric matrix. This is done by using the Cholesky method: A = L*L', where L is the Cholesky factor.
		/// This means that the inverse of the symmetrix matrix A is: L'^-1*L^-1. And because L is lower triangular also L^-1 is lower triangular.
		/// Therefor only the inverse of the lower triangular matrix is calculated L^-1. The transposed of L' is therefore the lower triangular L.
		/// </summary>	
		public SymmetricMatrix Inverse()
		{
			// The factor exists only for positive definite input. A non-positive pivot gives NaN
			// from Sqrt, and a zero pivot gives infinite or NaN entries, since double arithmetic
			// does not throw.
			LowerTriangularMatrix choleskyFactorLeftSide = Cholesky();
			LowerTriangularMatrix choleskyFactorLeftSideInv = choleskyFactorLeftSide.Inverse();
			// (L^-1)' * L^-1 equals (L L')^-1 = A^-1.
			UpperTriangularMatrix choleskyFactorRightSide = choleskyFactorLeftSideInv.TransposedMatrix();
			// The product is symmetric, so reading either half gives the same values. True selects
			// the upper half.
			return new SymmetricMatrix(choleskyFactorRightSide.Multiplication(choleskyFactorLeftSideInv), true);
		}

		/// <summary>
		/// This algorithm calculates the Cholesky factor of a symmetric matrix, which is triangular. This is done with the calculation of matrix entries
		/// of a lower triangular matrix L with A = L*L'. It is used in the Inverse method.
		/// </summary>
		public LowerTriangularMatrix Cholesky()
		{
			LowerTriangularMatrix matrix = new LowerTriangularMatrix(dim);
			double sum;
			for (int j = 0; j < dim; j++)
			{
				sum = 0;
				for (int k = 0; k < j; k++)
				{
					sum = sum + matrix[j, k] * matrix[j, k];
				}
				// L[j,j] = sqrt(A[j,j] - sum of L[j,k]^2 for k < j). For A = [[4,2],[2,5]]: L00 =
				// 2, L10 = 2/2 = 1, L11 = sqrt(5 - 1) = 2.
				matrix[j, j] = System.Math.Sqrt(this[j, j] - sum);
				for (int i = j + 1; i < dim; i++)
				{
					double sum2 = 0;
					for (int k = 0; k < j; k++)
					{
						sum2 = sum2 + matrix[i, k] * matrix[j, k];
					}
					// Column j depends on L[j,j] and on the columns before it, so columns must be
					// filled left to right and the diagonal first.
					matrix[i, j] = (this[i, j] - sum2) / matrix[j, j];
				}
			}
			return matrix;
		}

		/// <summary>
		/// Gives the same factor as Cholesky but skips products with a zero factor, which only
		/// saves work when the input has many zeros.
		/// </summary>
		public LowerTriangularMatrix SparseCholesky()
		{
			LowerTriangularMatrix matrix = new LowerTriangularMatrix(this.dim);
			double sum;
			for (int j = 0; j < this.dim; j++)
			{
				sum = 0;
				for (int k = 0; k < j; k++)
				{
					if (matrix[j, k] != 0)
					{
						sum = sum + matrix[j, k] * matrix[j, k];
					}
				}
				matrix[j, j] = System.Math.Sqrt(this[j, j] - sum);
				for (int i = j + 1; i < this.dim; i++)
				{
					double sum2 = 0;
					for (int k = 0; k < j; k++)
					{
						if (matrix[i, k] != 0 && matrix[j, k] != 0)
						{
							sum2 = sum2 + matrix[i, k] * matrix[j, k];
						}
					}
					matrix[i, j] = (this[i, j] - sum2) / matrix[j, j];
				}
			}
			return matrix;
		}

		/// <summary>
		/// Creates a symmetric identity matrix of the specified dimension.
		/// </summary>
		/// <param name="dimension">Dimension of the identity matrix</param>
		/// <returns>Dimension*Dimension identity matrix</returns>
		public static SymmetricMatrix Identity(int dimension)
		{
			SymmetricMatrix identitymatrix = new SymmetricMatrix(dimension);
			for (int i = 0; i < dimension; i++)
			{
				// The diagonal entry (i,i) sits at i(i+1)/2 + i; for i = 2 that is 5.
				identitymatrix.myValues[i * (i +1)/2 + i] = 1;
			}
			return identitymatrix;
		}

		/// <summary>
		/// Calculates the determinant of a symmetric matrix. A symmetric matrix is always squared. There it can be dealt with like a two dimensional squared matrix.
		/// </summary>
		public double Determinant()
		{
			double determinant = 0;
			if (dim == 1)
			{
				determinant = this[0, 0];
			}
			else
			{
				for (int j = 0; j < dim; ++j)
				{
					// Laplace expansion along the first row, recursing on minors. The cost grows
					// factorially with dim.
					determinant = determinant + System.Math.Pow(-1, j) * this[0, j] * UnderMatrix(0, j).Determinant();
				}
			}
			return determinant;
		}

		/// <summary>
		/// Gets the the value at the position [row, column]
		/// </summary>
		public double Get(int row, int column)
		{
			// No bounds check or mirroring here, so the caller must pass row >= column.
			return myValues[row * (row + 1) / 2 + column];
		}

		public Matrix GetMatrix()
		{
			Matrix resMatrix = new Matrix(dim, dim);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					resMatrix[i, j] = this[i, j];
				}
			}
			return resMatrix;
		}

		public SquareMatrix GetSquareMatrix()
		{
			SquareMatrix resMatrix = new SquareMatrix(dim);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					resMatrix[i, j] = this[i, j];
				}
			}
			return resMatrix;
		}

		public bool IsSquare()
		{
			return true;
		}

		public bool IsSymmetric()
		{
			return true;
		}

		/// <summary>
		/// Creates a symmetric matrix of with the specified dimension filled by random values.
		/// </summary>
		/// <param name="dimension">The dimension of the symmetric matrix</param>
		/// <returns>A dim*dim symmetric matrix filled by random numbers</returns>
		public static SymmetricMatrix Random(int dimension)
		{
			Random nr = new Random();
			int sizeOfMatrix = dimension * (dimension + 1) / 2;
			double[] array = new double[sizeOfMatrix];
			for (int i = 0; i < sizeOfMatrix; i++)
			{
				array[i] = nr.NextDouble();
			}
			// The length is triangular by construction, so the dimension check in the constructor
			// passes.
			SymmetricMatrix ranSymMatrix = new SymmetricMatrix(array);
			return ranSymMatrix;
		}

		public static SymmetricMatrix SparseRandom(int dimension)
		{
			Random nr = new Random();
			int sizeOfMatrix = dimension * (dimension + 1) / 2;
			double[] array = new double[sizeOfMatrix];
			for (int i = 1; i < dimension + 1; i++)
			{
				// i(i+1)/2 - 1 is the diagonal of row i-1. For example, i = 3 gives 5, which is
				// entry (2,2). Every diagonal entry is therefore set.
				array[i * (i + 1) / 2 - 1] = nr.NextDouble();
			}
			// This is integer division, so below dimension 300 no off-diagonal entries are set.
			for (int i = 0; i < (dimension / 300); i++)
			{
				int positionOfEntry = Convert.ToInt32(nr.NextDouble() * sizeOfMatrix);
				array[positionOfEntry] = nr.NextDouble();
			}

			SymmetricMatrix ranSymMatrix = new SymmetricMatrix(array);
			return ranSymMatrix;
		}

		public static bool ToleranceEquals(SymmetricMatrix m1, SymmetricMatrix m2, double tolerance)
		{
			// This uses the overloaded ==, so it compares values and handles nulls; it is not a
			// reference check.
			if (m1 == m2)
			{
				return true;
			}
			else
			{
				if (m1.Rows != m2.Rows)
				{
					return false;
				}
				else
				{
					for (int i = 0; i < m1.Rows; i++)
					{
						for (int j = 0; j < m1.Rows; j++)
						{
							if (System.Math.Abs(m1[i, j] - m2[i, j]) > tolerance)
							{
								return false;
							}
						}
					}
					return true;
				}
			}
		}

		public double Trace()
		{
			double trace = 0;
			for (int i = 0; i < dim; i++)
			{
				trace += myValues[i * (i + 1) / 2 + i];
			}
			return trace;
		}

		/// <summary>
		/// This method calculates the under matrix of a matrix. The under matrix is the result of deleting a row and a column of a matrix.
		/// The row and column is defined by the parameter of the method.
		/// </summary>
		public Matrix UnderMatrix(int rowToBeDeleted, int columnToBeDeleted)
		{
			// The four copy blocks are the quadrants around the deleted row and column. Indices
			// past the deleted one shift down by one.
			SquareMatrix newMatrix = new SquareMatrix(dim - 1);
			for (int i = 0; i < rowToBeDeleted; i++)
			{
				for (int j = 0; j < columnToBeDeleted; j++)
				{
					newMatrix[i, j] = this[i, j];
				}
			}
			for (int i = rowToBeDeleted + 1; i < dim; i++)
			{
				for (int j = 0; j < columnToBeDeleted; j++)
				{
					newMatrix[i - 1, j] = this[i, j];
				}
			}
			for (int i = 0; i < rowToBeDeleted; i++)
			{
				for (int j = columnToBeDeleted + 1; j < dim; j++)
				{
					newMatrix[i, j - 1] = this[i, j];
				}
			}
			for (int i = rowToBeDeleted + 1; i < dim; i++)
			{
				for (int j = columnToBeDeleted + 1; j < dim; j++)
				{
					newMatrix[i - 1, j - 1] = this[i, j];
				}
			}
			return newMatrix;

		}

		/// <summary>
		/// Makes all entries in the matrix=0.
		/// </summary>
		public void Zero()
		{
			for (int i = 0; i < myValues.Length; i++)
			{
				myValues[i] = 0;
			}
		}

		#region Property

		/// <summary>
		/// Gets the dimension of the symmetric matrix, which is always square.
		/// </summary>
		public int Rows
		{
			get
			{
				return dim;
			}
		}

		/// <summary>
		/// Gets the dimension of the symmetric matrix, which is always square.
		/// </summary>
		public int Columns
		{
			get
			{
				return dim;
			}
		}

		/// <summary>
		/// Gets or Sets the referenced double array.
		/// </summary>
		public double[] ArrayWithValues
		{
			get
			{
				return myValues;
			}
			set
			{
				myValues = value;
			}
		}

		#endregion

		#region Overloaded Methods/Operators

		/// <summary>
		/// Checks, if the symmetric matrix is Equal to a given object obj.
		/// </summary>
		/// <param name="obj">The symmetric matrix to be compared with.</param>
		/// <returns>Returns true if the symmetric matrix are equal, otherwise false</returns>
		public override bool Equals(System.Object obj)
		{
			return (obj is SymmetricMatrix) && (this == (SymmetricMatrix)obj);
		}

		/// <summary>
		/// Creates a hashvalue out of a symmetric matrix. Equal symmetric matrices have the same hashvalue.
		/// </summary>
		/// <returns> The hashvalue of the symmetric matrix.</returns>
		public override int GetHashCode()
		{
			int hash = 0;
			for (int i = 0; i < Rows; i++)
			{
				for (int j = 0; j < Columns; j++)
				{
					// The loop visits (i,j) and (j,i) alike, so each off-diagonal value is XORed
					// twice and cancels. Only the integer parts of the diagonal affect the hash.
					hash = hash ^ (int)this[i, j];
				}
			}
			return hash;
		}

		/// <summary>
		/// This is the accessor and changer method for the symmetric matrix. Set or get the value at row and column
		/// </summary>
		public virtual double this[int row, int column]
		{
			get
			{
				if (row < 0 || column < 0 || row >= Rows || column >= Columns) 
				{
					throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIndexOutOfRangeException);
				}

				// Entries above the diagonal are read from their mirror (column,row) in the lower
				// half.
				if (row >= column)
					return myValues[row * (row + 1) / 2 + column];
				else
					return myValues[column * (column + 1) / 2 + row];
			}
			set
			{
				if (row < 0 || column < 0 || row >= Rows || column >= Columns) 
				{
					throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIndexOutOfRangeException);
				}
				
				if (row >= column)
					myValues[row * (row + 1) / 2 + column] = value;
				else
					myValues[column * (column + 1) / 2 + row] = value;
			}
		}

		/// <summary>
		/// Checks, if to symmetric matrices are Equal. This means that all componentes are equal.
		/// </summary>
		/// <param name="matrix1">Left matrix to check for equily</param>
		/// <param name="matrix2">Right matrix to check for equily</param>
		/// <returns>Returns true if the symmetric matrices are equal, otherwise false</returns>
		public static bool operator ==(SymmetricMatrix matrix1, SymmetricMatrix matrix2)
		{
			// If both are null, or both are same instance, return true.
			object o1 = matrix1;
			object o2 = matrix2;
			if (ReferenceEquals(o1, null) && ReferenceEquals(o2, null))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (ReferenceEquals(o1, null) && !ReferenceEquals(o2, null))
			{
				return false;
			}

			// If one is null, but not both, return false.
			if (!ReferenceEquals(o1, null) && ReferenceEquals(o2, null))
			{
				return false;
			}

			// Return true if the fields match:
			if (matrix1.Rows != matrix2.Rows)
			{
				return false;
			}
			for (int i = 0; i < matrix1.Rows; i++)
			{
				// Only the lower half is compared, because the upper half is the same storage.
				for (int j = 0; j <= i; j++)
				{
					if (matrix1[i, j] != matrix2[i, j])
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks, if to symmetric matrices are not equal. This means that at least of their components are not equal.
		/// </summary>
		/// <param name="matrix1">Left matrix to check for equily</param>
		/// <param name="matrix2">Right matrix to check for equily</param>
		/// <returns>Returns true if the symmetric matrices are NOT equal, otherwise false</returns>
		public static bool operator !=(SymmetricMatrix matrix1, SymmetricMatrix matrix2)
		{
			return !(matrix1 == matrix2);
		}

		/// <summary>
		/// Addition of two symmetric matrices. An exception is thrown if the dimensions not suit.
		/// </summary>
		public static SymmetricMatrix operator +(SymmetricMatrix matrix1, SymmetricMatrix matrix2)
		{
			if (matrix1.Rows != matrix2.Rows)
			{
				throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			SymmetricMatrix resSysMatrix = new SymmetricMatrix(matrix1.Rows);
			for (int i = 0; i < matrix1.Rows; i++)
			{
				for (int j = 0; j <= i; j++)
				{
					// The setter mirrors, so filling j <= i sets the whole result.
					resSysMatrix[i, j] = matrix1[i, j] + matrix2[i, j];
				}
			}
			return resSysMatrix;
		}

		/// <summary>
		/// Multiplication of a symmetric matrix and a vector. An exception is thrown if the dimensions not suit.
		/// </summary>
		public static Vector operator *(SymmetricMatrix matrix, Vector vector)
		{
			if (matrix.Columns != vector.Dimension)
			{
				throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			Vector resVector = new Vector(matrix.dim);
			for (int i = 0; i < matrix.dim; i++)
			{
				double sum = 0;
				for (int j = 0; j <= i; j++)
				{
					// For j <= i the entry is in row i of the packed lower half.
					sum = sum + matrix.myValues[i * (i + 1) / 2 + j] * vector[j];
				}
				for (int j = i + 1; j < matrix.dim; j++)
				{
					// For j > i the mirror entry (j,i) is read, because (i,j) is not stored.
					sum = sum + matrix.myValues[j * (j + 1) / 2 + i] * vector[j];
				}
				resVector[i] = sum;
			}
			return resVector;
		}

		/// <summary>
		/// Multiplication of a symmetric matrix with another symmetric matrix. An exception is thrown if the dimensions not suit.
		/// </summary>
		public Matrix Multiplication(SymmetricMatrix matrix)
		{
			if (dim != matrix.dim)
			{
				throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			Matrix res = new Matrix(dim, dim);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					double sum = 0;
					for (int k = 0; k < dim; k++)
					{
						// A product of symmetric matrices is generally not symmetric, so the
						// result is a full Matrix.
						sum = sum + this[i, k] * matrix[k, j];
					}
					res[i, j] = sum;
				}
			}
			return res;
		}
		#endregion
	}
}
