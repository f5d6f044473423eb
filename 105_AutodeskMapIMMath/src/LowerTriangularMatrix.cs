using System;

using MathExceptions=Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// This class defines a Lower triangular Matrix
	/// </summary>
	public class LowerTriangularMatrix : SymmetricMatrix
	{
		#region Constructors & Destructors
		/// <summary>
		/// creates a new Lower Triangular Matrix
		/// </summary>
		public LowerTriangularMatrix() 
		{
		}

		/// <summary>
		/// creates a new Lower Triangular Matrix
		/// </summary>
		/// <param name="array">Array of values to create the matrix</param>
		public LowerTriangularMatrix(double[] array) : base(array)
		{
		}

		/// <summary>
		/// Creates a new Lower triangular matrix of specified dimension.
		/// </summary>
		/// <param name="dim">dimension</param>
		public LowerTriangularMatrix(int dim) : base(dim)
		{
		}

		#endregion
		#region Functions implemented from IMatrix
		

		/// <summary>
		/// determines the determinant of the matrix
		/// </summary>
		/// <returns>
		/// determinant
		/// </returns>
		new public double Determinant()
		{
			double det;
			det = 1;
			for(int i = 0; i < dim; i ++)
			{
				// Packed row-major lower storage: row i starts at i(i+1)/2, so the diagonal of row
				// 2 is at 3 + 2 = 5.
				det *= myValues[i * (i + 1) / 2 + i];
			}
			return det;
		}


		/// <summary>
		/// inverse of the matrix
		/// </summary>
		public LowerTriangularMatrix Inverse()
		{
			LowerTriangularMatrix inverseMatrix;
			inverseMatrix = new LowerTriangularMatrix(dim);


			for(int i = 0; i < dim; i ++)
			{
				// A zero diagonal entry gives an infinite value here, not an exception.
				inverseMatrix[i,i] = 1.0 / this[i,i];
				for(int j = i + 1; j< dim; j++)
				{
					double sum = 0.0;
					// Forward substitution down column i, using the inverse entries already found
					// in rows i to j-1.
					for (int k = i; k < j;  k ++)
					{
						sum -= inverseMatrix[k,i] * this[j,k];
					}
					inverseMatrix[j, i] = sum / this[j, j];
				}			
			}
			return inverseMatrix;
		}


		/// <summary>
		/// Modefied version of Inverse++ to take care of the sparsity
		/// </summary>
		/// <returns>
		/// Sparse Inverse
		/// </returns>
		public LowerTriangularMatrix SparseInverse()
		{
			LowerTriangularMatrix inverseMatrix;
			inverseMatrix = new LowerTriangularMatrix(dim);


			for(int i = 0; i < dim; i ++)
			{
				inverseMatrix[i,i] = 1.0 / this[i,i];
				for(int j = i + 1; j< dim; j++)
				{
					double sum = 0.0;
					for (int k = i; k < j;  k ++)
					{
						// Skips products with a zero factor; the result equals Inverse but saves
						// the multiply on sparse input.
						if((this[j, k] != 0) && (inverseMatrix[k, i] != 0))
						{
							sum -= inverseMatrix[k,i] * this[j,k];
						}
					}
					inverseMatrix[j, i] = sum / this[j, j];
				}			
			}
			return inverseMatrix;
		}


		/// <summary>
		/// dummy function as lower triangular matrix is never symetric
		/// </summary>
		/// <returns>false</returns>
		new public bool IsSymmetric()
		{
			return(false);
		}
		
		/// <summary>
		/// gives a random lower triangular matrix, mainly for tests.
		/// </summary>
		/// <param name="dimension">side of the square lower triangular matrix</param>
		/// <returns>
		/// The lower triangular matrix
		/// </returns>		
		public static LowerTriangularMatrix Random(int dimension)
		{
			Random rand;
			rand = new Random();
			int newdim;
			// A lower triangle of side n holds n(n+1)/2 values; n 4 gives 10.
			newdim = dimension * (dimension + 1) / 2;
			double[] randArray;
			randArray = new double[newdim];
			for(int i = 0; i < newdim; i++)
			{
				randArray[i] = rand.NextDouble();
			}
			LowerTriangularMatrix mat;
			mat = new LowerTriangularMatrix(randArray);
			return mat;
		}

		/// <summary>
		/// gives a sparse matrix with about 0.06% of non zero element, mainly for 
		/// performance benchmarks.    
		/// </summary>
		/// <param name="dimension">side of the square lower triangular sparse matrix</param>
		/// <returns>
		/// The lower triangular matrix
		/// </returns>		
		public static LowerTriangularMatrix SparseRandom(int dimension)
		{
			Random rand;
			rand = new Random();
			int newdim;
			newdim = dimension * (dimension + 1) / 2;
			double[] randArray;
			randArray = new double[newdim];

			for (int i = 1; i <= dimension; i ++)		
			{
				//makes sure that the normals exist
				randArray[ i * (i + 1) / 2 - 1 ] = rand.NextDouble();
			}


			// Integer division: fewer than 1667 rows gives no extra entries, only the diagonal.
			for(int i = 0; i < dimension * 6 / 10000  ; i++)
			{
				int position;
				//calculate the position
				position = Convert.ToInt32(System.Math.Floor(rand.NextDouble() * newdim));
				randArray[position] = rand.NextDouble();
			}
			LowerTriangularMatrix mat;
			mat = new LowerTriangularMatrix(randArray);
			return mat;
		}


		/// <summary>
		/// TransposedMatrix the matrix
		/// </summary>
		/// <returns>
		/// new matrix, transposed.
		/// </returns>
		public UpperTriangularMatrix TransposedMatrix()
		{
			// Shares the packed array rather than copying, so writes to either matrix show in the
			// other.
			return(new UpperTriangularMatrix(this.myValues));
		}


		#endregion
		#region Virtual functions 
		/// <summary>
		/// Indexer to access the elements of the matrix, overriden to don't allow
		/// to increase the upper values. Allways zero.
		/// </summary>
		public override double this[int row, int column]	
		{
			get 
			{ 
				// No range check; an out-of-range index fails in the array or reads a cell of
				// another row.
				if (row >= column)
				{
					return(myValues[row * (row + 1) / 2 + column]);
				}
				else
				{
					return 0;
				}
			}
			set
			{ 
				// Writes above the diagonal are ignored, keeping the matrix lower triangular.
				if (row >= column)
				{
					myValues[row * (row + 1) / 2 + column] = value;
				}
			}
		}

		#endregion
		#region Operators
		/// <summary>
		/// Make the matrix multiplication of two matrices
		/// </summary>
		/// <param name="matrix">The multiplicative matrix</param>
		/// <returns>this * matrix</returns>
		public  Matrix Multiplication(UpperTriangularMatrix matrix)
		{
			if (dim != matrix.Rows)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			
			Matrix prod;
			prod = new Matrix(dim, dim);
			for(int i = 0; i < dim; i ++)
			{
				for(int j = 0; j < dim; j ++)
				{
					double prodValue = 0;
					for(int k = 0; k < matrix.Rows; k ++)
					{
						prodValue += this[i,k] * matrix[k, j];
					}
					prod[i,j] = prodValue;
				}
			}

			return prod;
		}

		/// <summary>
		/// Make the matrix multiplication of two matrices
		/// </summary>
		/// <param name="matrix">The multiplicative matrix</param>
		/// <returns>this * matrix</returns>
		public  LowerTriangularMatrix Multiplication(LowerTriangularMatrix matrix)
		{
			if (dim != matrix.Rows)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			
			LowerTriangularMatrix prod = new LowerTriangularMatrix(dim);
			for(int i = 0; i < dim; i ++)
			{
				// The product of two lower triangular matrices is lower triangular, so only j <= i
				// is computed.
				for(int j = 0; j <= i ; j ++)
				{
					double prodValue = 0;
					for(int k = 0; k < matrix.Rows; k ++)
					{
						prodValue += this[i,k] * matrix[k, j];
					}
					prod[i,j] = prodValue;
				}
			}

			return prod;
		}

/// <summary>
		/// Make the matrix vector multiplication of a LowerTiangularMatrix and a Vector
		/// </summary>
		/// <param name="vect">The multiplicative vector</param>
		/// <returns>this * vector</returns>
		public Vector Multiplication(Vector vect)
		{
			if (dim != vect.Dimension)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}

			Vector prod;
			prod  = new Vector(dim);
			for(int i = 0; i < dim; i ++)
			{
				double prodValue = 0.0;
				// Entries right of the diagonal are zero, so k stops at i.
				for (int k=0; k <= i; k++)
				{
					prodValue += this[i,k] * vect[k];
				}
				prod[i] = prodValue;
			}

			return prod;
		}
		#endregion

		
	}
}
