using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// A upper triangular matrix is derived from the symmetric matrix class. The only entries of the lower triangular matrix (except of the
	/// diagonal) are zero. Therefore only the values of the entries on and above the diagonal are stored.
	/// The values are stored in a (dim+1)*dim/2 one dimensional array with the entries (1,1),(1,2),...
	/// For this reason the operators are overloaded to avoid to return a upper matrix, because when adding two upper triangular matrix for example,
	/// the result is not necessarily an upper triangular matrix.
	/// </summary>
	public class UpperTriangularMatrix : SymmetricMatrix
	{
        #region Konstruktoren

		public UpperTriangularMatrix(): base()
		{
		}

		public UpperTriangularMatrix(double[] array): base(array)
		{
		}
      
		public UpperTriangularMatrix(int dim): base(dim)
		{
		}
		#endregion

		/// <summary>
		/// Calculates the determinant of a upper triangular matrix, which is simply the product of the diagonals.
		/// </summary>
		public double Determinant()
		{
			// The product of the diagonal entries. This hides rather than overrides the base
			// method, so a call through a SymmetricMatrix reference runs the Laplace expansion
			// instead.
			double determinant = 1;
			for (int i = 0; i < dim; i++)
			{
				// The diagonal (i,i) is at i(i+1)/2 + i in this layout as well.
				determinant = determinant * myValues[i * (i + 1) / 2 + i];
			}
			return determinant;
		}

		/// <summary>
		/// Calculates the Inverse of this upper matrix. This is done by inverting the resulting lower triangular matrix.
		/// </summary>
		public UpperTriangularMatrix Inverse()
		{
			// The array is read as the transpose L = U', and (U'^-1)' = U^-1.
			LowerTriangularMatrix lowerMat = new LowerTriangularMatrix(this.myValues);
			LowerTriangularMatrix lowerMatInv = lowerMat.Inverse();
			return lowerMatInv.TransposedMatrix();
		}

		/// <summary>
		/// Checks wheter this matrix is symmetric. This methods overrides the SymmetricMatrix method, because the upper tiangular matrix isn't symmetric.
		/// </summary>
		public new bool IsSymmetric()
		{
			// Declared with new, so a call through a SymmetricMatrix reference still returns true.
			return false;
		}

		/// <summary>
		/// Returns the transposed of this upper triangular matrix. The transposed of a upper triangular matrix is a lower triangular matrix at least.
		/// In this case it returns a lower triangular matrix with the the transposed matrix entries.
		/// </summary>	
		public LowerTriangularMatrix TransposedMatrix()
		{
			// Entry (row,col) here uses the index col(col+1)/2 + row, the same index (col,row) has
			// in the base layout. The array therefore serves as the transpose without reordering.
			return new LowerTriangularMatrix(this.myValues);
		}

        #region needToOverride

		/// <summary>
		/// This is the accessor and changer method for the upper triangular matrix. Set or get the value at row and column
		/// </summary>
		public override double this[int row, int column]
		{
			get
			{
				if (row <= column)
				{
					// Packed by column: (0,2) is at 3 and (1,2) is at 4.
					return this.myValues[column * (column + 1) / 2 + row];
				}
				else
				{
					// Entries below the diagonal are not stored and read as 0.
					return 0;
				}
			}
			set
			{
				// Writes below the diagonal are silently dropped, so the storage always stays
				// upper triangular.
				if (row <= column)
				{
					this.myValues[column * (column + 1) / 2 + row] = value;
				}
				
			}
		}

		
		/// <summary>
		/// Gets the the value at the position [row, column]
		/// </summary>
		public new double Get(int row, int column)
		{
			return myValues[column * (column + 1) / 2 + row];
		}

		/// <summary>
		/// A new method that can multipli upper triangular matrices and overloads the multiplications method of the super class. This is
		/// obligatory because of the smaller number of entries it has.
		/// </summary>
		public UpperTriangularMatrix Multiplication(UpperTriangularMatrix matrix)
		{
			if (dim != matrix.Rows)
			{
				throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			UpperTriangularMatrix res = new UpperTriangularMatrix(dim);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					double sum = 0;
					// For an upper times an upper matrix, only k from i to j gives non-zero
					// products. For j < i the loop is empty, and the write of 0 is dropped by the
					// setter.
					for (int k = i; k <= j; k++)
					{
						sum = sum + this[i, k] * matrix[k, j];
					}
					res[i, j] = sum;
				}
			}
			return res;

		}

		public UpperTriangularMatrix SparseMultiplication(UpperTriangularMatrix matrix)
		{
			if (dim != matrix.Rows)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			UpperTriangularMatrix res = new UpperTriangularMatrix(dim);
			for (int i = 0; i < dim; ++i)
			{
				for (int j = 0; j < dim; ++j)
				{
					double sum = 0;
					for (int k = i; k <= j; ++k)
					{
						if (this[i, k] != 0 && matrix[k, j] != 0)
						{
							sum = sum + this[i, k] * matrix[k, j];
						}
					}
					res[i, j] = sum;
				}
			}
			return res;
		}
		
		/// <summary>
		/// A new method that can multiply a upper triangualr matrix and a lower triangular matrix. It overloads the default method in the symmetric matrix.
		/// The result is returned as a matrix, because a multiplication of the given two matrices is not neccessarily a triangular matrix.
		/// </summary>
		public Matrix Multiplication(LowerTriangularMatrix matrix)
		{
			if (dim != matrix.Rows)
			{
				throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			Matrix res = new Matrix(dim,dim);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					double sume = 0;
					// All k are summed, because upper times lower has no triangular shortcut.
					for (int k = 0; k < matrix.Rows; k++)
					{
						sume = sume +  this[i,k] * matrix[k,j];
					}
					res[i,j] = sume;
				}
			}
			return res;

		}

		public Matrix SparseMultiplication(LowerTriangularMatrix matrix)
		{
			if (dim != matrix.Rows)
			{
				throw new Autodesk.Map.IM.Exception.IMException(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			Matrix res = new Matrix(dim, dim);
			for (int i = 0; i < dim; i++)
			{
				for (int j = 0; j < dim; j++)
				{
					double sume = 0;
					for (int k = 0; k < matrix.Rows; k++)
					{
						if (this[i, k] != 0 && matrix[k, j] != 0)
						{
							sume = sume + this[i, k] * matrix[k, j];
						}
					}
					res[i, j] = sume;
				}
			}
			return res;
		}

		#endregion

	}
}
