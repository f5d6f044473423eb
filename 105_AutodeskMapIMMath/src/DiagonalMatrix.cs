using System;
using System.Diagnostics;
using MathExceptions=Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// This class define a generic diagonalMatrix
	/// </summary>	
	public class DiagonalMatrix : IMatrix
	{
		private double[]		arrayWithValues;
		protected int			dim;


		#region CONSTRUCTOR & DESTRUCTOR
		/// <summary>
		/// defines a diagonal matrix
		/// </summary>
		public DiagonalMatrix()
		{
			//las a 0
			arrayWithValues = new double[1];
			dim = 1;
		}

		/// <summary>
		/// creates a diagonal matrix from an array of numbers
		/// </summary>
		public DiagonalMatrix(double[] array)
		{
			dim = array.Length;
			// The array is kept by reference, not copied, so later writes through this matrix
			// change the caller's array and the reverse.
			arrayWithValues = array;
		}

		/// <summary>
		/// creates a square diagonal matrix with all the values, in the diagonal, at 0
		/// </summary>
		/// <param name="dim">dimension of the diagonal matrix</param>
		public DiagonalMatrix(int dim)
		{
			//las a 0
			arrayWithValues = new double[dim];
			this.dim = dim;
		}

		/// <summary>
		/// Given a square matrix constructs the diagonal matrix
		/// </summary>
		public DiagonalMatrix(Matrix matrix)
		{
			if (!matrix.IsSquare())
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			dim = matrix.Rows;
			arrayWithValues = new double[dim];
			for (int i = 0; i < dim; i ++)
			{
				arrayWithValues[i] = matrix[i, i];
			}
		}

		/// <summary>
		/// Given a square matrix constructs the diagonal matrix
		/// </summary>
		public DiagonalMatrix(FastMatrix matrix)
		{
			if (!matrix.IsSquare())
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			dim = matrix.Rows;
			arrayWithValues = new double[dim];
			for (int i = 0; i < dim; i ++)
			{
				arrayWithValues[i] = matrix[i, i];
			}
		}

		/// <summary>
		/// Given a symmetric Matrix constructs the diagonal matrix
		/// </summary>
		public DiagonalMatrix(SymmetricMatrix matrix)
		{
			dim = matrix.Rows;
			arrayWithValues = new double[dim];
			for (int i = 0; i < dim; i ++)
			{
				arrayWithValues[i] = matrix[i, i];
			}
		}

		/// <summary>
		/// Given a lower triangular matrix constructs the diagonal matrix
		/// </summary>
		public DiagonalMatrix(LowerTriangularMatrix matrix)
		{
			dim = matrix.Rows;
			arrayWithValues = new double[dim];
			for (int i = 0; i < dim; i ++)
			{
				arrayWithValues[i] = matrix[i, i];
			}
		}

		/// <summary>
		/// Given an upper triangular matrix constructs the diagonal matrix
		/// </summary>
		public DiagonalMatrix(UpperTriangularMatrix matrix)
		{
			dim = matrix.Rows;
			arrayWithValues = new double[dim];
			for (int i = 0; i < dim; i ++)
			{
				arrayWithValues[i] = matrix[i, i];
			}
		}

		#endregion

		#region implementation of IMatrix
		/// <summary>
		/// Adjoin of the diagonal matrix
		/// </summary>
		public DiagonalMatrix Adjoint()
		{
			// Returns a matrix over the same backing array, so changes to one show in the other.
			return new DiagonalMatrix(this.arrayWithValues);
		}

		/// <summary>
		/// Determinant of the diagonal matrix
		/// </summary>
		public double Determinant()
		{
			// An empty matrix (dim 0) gives 1.0, the empty product.
			double det = 1.0;

			for (int i = 0; i < dim; i ++)
			{
				det *= arrayWithValues[i];
			}
			return det;
		}

		/// <summary>
		/// Inverse of the diagonal matrix
		/// </summary>
		public DiagonalMatrix Inverse()
		{
			double[] inverseArray = new double[dim];

			for (int i = 0; i < dim; i ++)
			{
				// A zero diagonal entry gives an infinite value rather than an exception.
				inverseArray[i] = 1.0 / arrayWithValues[i];
			}
			
			return new DiagonalMatrix(inverseArray);
		}

		/// <summary>
		/// Cholesky decomposition of the diagonal matrix
		/// </summary>
		public DiagonalMatrix Cholesky()
		{
			double[] inverseArray = new double[dim];

			for (int i = 0; i < dim; i ++)
			{
				// Negative diagonal entries give NaN; the result is only real for non-negative
				// entries.
				inverseArray[i] = System.Math.Sqrt(arrayWithValues[i]);
			}
			
			return new DiagonalMatrix(inverseArray);
		}

		/// <summary>
		/// Gives the identity matrix
		/// </summary>
		/// <param name="dimension">DImension of the sqaure identity matrix</param>
		/// <returns>New mmatrix with all the values in diagonal at 1.</returns>
		public static DiagonalMatrix Identity(int dimension)
		{
			double[] identityArray = new double[dimension];
			
			for (int i = 0; i < dimension; i ++)
			{
				identityArray[i] = 1;
			}

			return new DiagonalMatrix(identityArray);
		}
		
		/// <summary>
		/// dummy function as diagonal matrix is always square
		/// </summary>
		/// <returns>true</returns>
		public bool IsSquare()
		{
			return true;
		}

		/// <summary>
		/// dummy function as diagonal matrix is allways symetric
		/// </summary>
		/// <returns>true</returns>
		public bool IsSymmetric()
		{
			return true;
		}

		/// <summary>
		/// Gives a random diagonal matrix, mainly for tests.
		/// </summary>
		/// <param name="dimension">side of the square diagonal matrix</param>
		/// <returns>The diagonal matrix</returns>
		public static DiagonalMatrix Random(int dimension)
		{
			// A new generator per call, so two calls close together may share a seed.
			Random rand = new Random();
			double[] randArray = new double[dimension];
			DiagonalMatrix mat;
			for (int i = 0; i < dimension; i ++)
			{
				randArray[i] = rand.NextDouble();
			}

			mat = new DiagonalMatrix(randArray);
			return mat;
		}

		/// <summary>
		/// Equality tolerance searched
		/// </summary>
		public static bool ToleranceEquals(DiagonalMatrix m1, DiagonalMatrix m2, double tolerance)
		{
			// Uses the value operator, so exact equality short-circuits before the tolerance loop.
			if (m1 == m2)
			{
				return true;
			}
			if (m1.Rows != m2.Rows)
			{
				return false;
			}
			for (int i = 0; i < m1.Rows; i ++)
			{
				if (System.Math.Abs(m1.arrayWithValues[i] - m2.arrayWithValues[i]) > tolerance)
				{
					return false;
				}
			}
			return true;
		}
        
		/// <summary>
		/// Trace stands for sum of the diagonal elements
		/// </summary>
		/// <returns>The sum of all the diagonal elements</returns>
		public double Trace()
		{
			double sum = 0;

			for (int i = 0; i < dim; i ++)
			{
				sum += arrayWithValues[i];
			}

			return sum;
		}

		/// <summary>
		/// Creates a diagonal matrix after erasing the values with indices
		/// rowToBeDeleted and columnToBeDeleted
		/// </summary>
		public DiagonalMatrix UnderMatrix(int rowToBeDeleted, int columnToBeDeleted)
		{
			// Drops one entry when rowToBeDeleted and columnToBeDeleted are equal, and two when
			// they differ; both must lie in range.
			double[] newArray = new double[rowToBeDeleted == columnToBeDeleted ? dim - 1 : dim - 2];
			int j = 0;

			for (int i = 0; i < dim; i ++)
			{
				if ((i != rowToBeDeleted)&&(i != columnToBeDeleted))
				{
					newArray[j] = arrayWithValues[i];
					j ++;
				}
			}

			return new DiagonalMatrix(newArray);
		}

		/// <summary>
		/// It make the elements in the diagonal matrix be simultaneously 0.
		/// </summary>
		public void Zero()
		{
			for (int i = 0; i < dim; i ++)
			{
				arrayWithValues[i] = 0;
			}
		}


		
		/// <summary>
		/// It stands for the number of rows of the matrix, so it is the size of the diagonal matrix
		/// </summary>
		public int Rows
		{
			get{return dim;}
		}
		
		/// <summary>
		/// It stands for the number of columns of the matrix, so it is the size of the diagonal matrix
		/// </summary>
		public int Columns
		{
			get{return dim;}
		}

		#endregion

		#region Methods like in Object class
		/// <summary>
		/// True if obj is a diagonal matrix with the same values as this one.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is DiagonalMatrix && this == (DiagonalMatrix) obj;
		}

		/// <summary>
		/// Calculates de Hash code of the elements that are setted in the matrix.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = 0;
			for (int i = 0; i < this.Rows; i ++)
			{
				// Each value is truncated to int before the XOR, so entries with the same integer
				// part hash alike, e.g. 2.3 and 2.9 both give 2.
				hashCode ^= (int)arrayWithValues[i];
			}
			return hashCode;
		}
		#endregion

		#region Virtual methods

		/// <summary>
		/// Indexer to access the elements of the diagonal matrix.
		/// Virtual one as it need to be overriden by the lower
		/// and upper triangular matrices
		/// </summary>
		public virtual double this[int row, int column]
		{
			get 
			{ 
				//make better perf if we don't use the methods
				if ((row < 0) || (column < 0) || (row >= this.Rows) || (column >= this.Columns))
				{
					throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIndexOutOfRangeException);
				}
				// Off-diagonal reads are zero by construction; writes there are silently dropped.
				if (row != column)
				{
					return 0.0;
				}
				return arrayWithValues[row]; 
			}
			set
			{ 
				//make better perf if we don't use the methods
				if ((row < 0) || (column < 0) || (row >= this.Rows) || (column >= this.Columns))
				{
					throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIndexOutOfRangeException);
				}
				if (row == column)
				{
					arrayWithValues[row] = value;
				}
			}
		}
		#endregion

		#region Operators
		/// <summary>
		/// Explicitite operator to equality
		/// </summary>
		public static bool operator ==(DiagonalMatrix matrix1, DiagonalMatrix matrix2)
		{
			// Cast to object so the null checks do not recurse into this operator.
			object a = matrix1;
			object b = matrix2;
			//catch de null
			if ((a == null) && (b == null))
			{
				return true;
			}
			if ((a == null) && (b != null))
			{
				return false;
			}
			if ((a != null) && (b == null))
			{
				return false;
			}
			if (matrix1.Rows != matrix2.Rows)
			{
				return false;
			}
			for (int i = 0; i < matrix1.Rows; i ++)
			{
				// Exact double comparison; use ToleranceEquals for computed values.
				if (matrix1[i, i] != matrix2[i, i])
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Explicit operator to inequality
		/// </summary>
		public static bool operator !=(DiagonalMatrix matrix1, DiagonalMatrix matrix2)
		{
			return !(matrix1 == matrix2);
		}
		#endregion

		#region Arithmetical operators
		/// <summary>
		/// The addition of two diagonal matrices returns a symmetric matrix with the same
		/// number os rows in both.
		/// </summary>
		public static SymmetricMatrix operator +(DiagonalMatrix matrix1, DiagonalMatrix matrix2)
		{
			if (matrix1.Rows != matrix2.Rows)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			// Only the diagonal is written, relying on the new symmetric matrix starting at zero
			// elsewhere.
			SymmetricMatrix aux = new SymmetricMatrix(matrix1.Rows);

			for (int i = 0; i < matrix1.Rows; i ++)
			{
				aux[i, i] = matrix1.arrayWithValues[i] + matrix2.arrayWithValues[i];
			}
			return aux;
		}

		/// <summary>
		/// Multiplies a diagnonal matrix by a vector.
		/// </summary>
		public static Vector operator *(DiagonalMatrix matrix, Vector vector)
		{
			if (matrix.Columns != vector.Dimension)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			Vector aux = new Vector(matrix.dim);

			for (int i = 0; i < matrix.dim; i ++)
			{
				aux[i] = vector[i] * matrix.arrayWithValues[i];
			}
			return aux;
		}

		/// <summary>
		/// Multiplies two diagonal matrices resulting in another diagonal matrix.
		/// </summary>
		/// <returns>A DiagonalMatrix</returns>
		public DiagonalMatrix Multiplication(DiagonalMatrix matrix)
		{
			if (dim != matrix.dim)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			double[] multipliedArray = new double[dim];

			for (int i = 0; i < dim; i ++)
			{
				multipliedArray[i] = matrix.arrayWithValues[i] * arrayWithValues[i];
			}
			return new DiagonalMatrix(multipliedArray);
		}
		#endregion
	}
}
