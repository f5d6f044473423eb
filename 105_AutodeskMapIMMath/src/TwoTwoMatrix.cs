using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// This class is the representation of two dimensional matrices. It is derived from SquareMatrix. Compared to the SquareMatrix class, it only has the features
	/// special for two dimensional matrices like the multiplication with twodimensional vectors (as Vector3D).
	/// This class is used to make computer graphics like scaling, translation and zooming.
	/// </summary>
	public class TwoTwoMatrix : SquareMatrix
	{

		/// <summary>
		/// The default Constructor creates a two dimensional matrix
		/// </summary>
		public
			TwoTwoMatrix(): base (2) //Zero-Matrix
		{
		}

		/// <summary>
		/// This Constructor takes any two dimensional array with the dimension of 2x2 and takes the values of the array to fill the new two dimensional matrix.
		/// </summary>
		public
			TwoTwoMatrix(double[,] matrix): base (2)  //Generate from two[,]-Array
		{	
			// The check throws only when the length is not 4 and the array is also not
			// two-dimensional. A larger 2D array passes and only its top-left 2x2 block is copied.
			if (matrix.Length != 4 && matrix.Rank != 2)
			{
				throw new Autodesk.Map.IM.Exception.IMException
					(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}
			
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					this[i,j] = matrix[i,j];
				}
			}
		}
         
		/// <summary>
		/// This constructor takes two double arrays with length of two to generate a two dimensional matrix. The double arrays represent the column vectors.
		/// </summary>
		public
			TwoTwoMatrix(double[] firstColumn, double[] secondColumn): base(2)
		{
			if (firstColumn.Length != 2 || secondColumn.Length != 2)
			{
				throw new Autodesk.Map.IM.Exception.IMException
					(Autodesk.Map.IM.Exception.IMExceptionType.MathIncompatibleDimensions);
			}			
			SetColumn(0,firstColumn);
			SetColumn(1,secondColumn);
		}


		/// <summary>
		/// This constructor takes two two dimensional vectors to genereate a two dimensional matrix. Each of the vectors represent column vectors of the new matrix.
		/// </summary>
		public
			TwoTwoMatrix(Vector3D vect1, Vector3D vect2): base (2)
		{
			// Only X and Y are used. The Z components of both vectors are ignored.
			this[0,0] = vect1.XComponent;
			this[1,0] = vect1.YComponent;
			this[0,1] = vect2.XComponent;
			this[1,1] = vect2.YComponent;
		}

		/// <summary>
		/// The Multiplication between a two dimensional matrix and a two dimensional vector. This Multiplication is necessary for computer graphics (scaling, translation etc...).
		/// </summary>
		public static Vector3D operator *(TwoTwoMatrix matrix, Vector3D vect)
		{	
			// Only X and Y are transformed and Z passes through unchanged. [[0,-1],[1,0]] *
			// (1,0,5) = (0,1,5).
			Vector3D vect1 = new Vector3D(matrix[0,0]*vect.XComponent + matrix[0,1]*vect.YComponent, matrix[1,0]*vect.XComponent + matrix[1,1]*vect.YComponent, vect.ZComponent);
			return vect1;
		}
	}
}
