using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// This class is the representation of three dimensional matrices. It is derived from SquareMatrix. Compared to the SquareMatrix class, it only has the features
	/// special for three dimensional matrices like the multiplication with threedimensional vectors (as Vector3D).
	/// This class is used to make computer graphics like scaling, translation and zooming.
	/// </summary>
	public class ThreeThreeMatrix : SquareMatrix
	{
		/// <summary>
		/// This Constructor is the default constructor and creates a three dimensional matrix
		/// </summary>
		public
			ThreeThreeMatrix(): base(3) //Zero-Matrix
		{
		}

		/// <summary>
		/// This Constructor takes any two dimensional array with the dimension of 3x3 and takes the values of the array to fill the new three dimensional matrix.
		/// </summary>
		public
			ThreeThreeMatrix(double[,] matrix): base(3)  //Generate from two[,]-Array
		{	
			// The check throws only when the length is not 9 and the array is also not
			// two-dimensional. A larger 2D array is accepted and only its top-left 3x3 block is
			// copied; a smaller one throws from the indexing below.
			if (matrix.Length != 9 && matrix.Rank != 2)
			{
				throw new Autodesk.Map.IM.Exception.IMException
					(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					this[i,j] = matrix[i,j];
				}
			}
		}
      
		/// <summary>
		/// This constructor takes three double arrays with length of three to generate a tree dimensional matrix. The double arrays represent the column vectors.
		/// </summary>
		public
			ThreeThreeMatrix(double[] firstColumn, double[] secondColumn, double[] thirdColumn): base(3)
		{
			if (firstColumn.Length != 3 || secondColumn.Length != 3 || thirdColumn.Length != 3)
			{
				throw new Autodesk.Map.IM.Exception.IMException
					(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}			
			// The arrays become columns, not rows: firstColumn[k] lands at [k,0].
			SetColumn(0,firstColumn);
			SetColumn(1,secondColumn);
			SetColumn(2,thirdColumn);
		}

		/// <summary>
		/// This constructor takes three three dimensional vectors to genereate a three dimensional matrix. Each of the vectors represent column vectors of the new matrix.
		/// </summary>
		public
			ThreeThreeMatrix(Vector3D firstVector, Vector3D secondVector, Vector3D thirdVector): base(3)
		{
			// Each vector fills one column. A matrix built from the three basis vectors is
			// therefore the identity.
			this[0,0] = firstVector.XComponent;
			this[1,0] = firstVector.YComponent;
			this[2,0] = firstVector.ZComponent;
			this[0,1] = secondVector.XComponent;
			this[1,1] = secondVector.YComponent;
			this[2,1] = secondVector.ZComponent;
			this[0,2] = thirdVector.XComponent;
			this[1,2] = thirdVector.YComponent;
			this[2,2] = thirdVector.ZComponent;
		}

		/// <summary>
		/// The Multiplication between a three dimensional matrix and a three dimensional vector. This Multiplication is necessary for computer graphics (scaling, translation etc...).
		/// </summary>
		public static Vector3D operator *(ThreeThreeMatrix matrix, Vector3D vect)
		{	
			// The general matrix-vector product is reused, and its three components are repacked
			// as a Vector3D.
			Vector threeVector = (Matrix) matrix * (Vector) vect;
			return new Vector3D(threeVector[0],threeVector[1],threeVector[2]);
		}
	}
}
