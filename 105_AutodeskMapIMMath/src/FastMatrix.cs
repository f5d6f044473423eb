/*
 * Stores a sparse matrix in a Hashtable keyed by the flattened index row*nCol+col, so only cells
 * that were explicitly set take space. Every whole-matrix operation walks the stored entries,
 * turns each key back into (row, col) and builds a fresh FastMatrix through AddEle; only AddEle,
 * RemoveEle and the indexer setter change a matrix in place. Reads come in three flavours: GetEle
 * and the indexer return NaN for an unset cell, while IsEle reports absence through its return
 * value. Gauss works on a Copy, and Cholesky reads this matrix with IsEle so that unset cells
 * count as zero.
 */
using System;
using System.IO;
using System.Collections;

using MathExceptions=Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// Summary description for FastMatrix.
	/// </summary>
	public class FastMatrix 
	{

		/// <summary>
		/// Row count; the dimensions are fixed at construction and used to decode keys, e.g. with
		/// nCol=4 the cell (1,2) has key 6, and floor(6/4)=1, 6-4*1=2 gives it back.
		/// </summary>
		public int nLin;
		public int nCol;
		/// <summary>
		/// Keys are boxed int indices and values are boxed doubles; a missing key means the cell
		/// was never set, which is not the same as a stored zero.
		/// </summary>
		public Hashtable hashValue;

		public FastMatrix(int l,int c)
		{
			nLin = l;
			nCol = c;
			hashValue = new Hashtable();
		}


		/// <summary>
		/// Copies every cell of the dense matrix, zeros included, so the result holds Rows*Columns
		/// entries.
		/// </summary>
		public FastMatrix(Matrix matrix)
		{
			nLin = matrix.Rows;
			nCol = matrix.Columns;
			hashValue = new Hashtable();
			for(int i = 0; i < matrix.Rows; i++)
			{
				for(int j = 0; j < matrix.Columns; j++)
				{
					this[i,j] = matrix[i,j];
				}
			}
		}
		/// <summary>
		/// Inserts v when the cell is absent; otherwise add=true accumulates into the stored value
		/// and add=false overwrites it. No bounds check is made.
		/// </summary>
		public void AddEle(int l ,int c, double v, bool add )
		{
			int index = l* nCol + c;
			if (!hashValue.ContainsKey(index))
			{
				hashValue.Add(index,v);
			}
			else
			{
				if (add == true)
				{
					double val = (double)hashValue[index];
					hashValue[index] = val + v;
				}
				else
				{
					hashValue[index] = v;
				}
			}
		}

		public void RemoveEle(int l ,int c)
		{
			int index = l* nCol + c;
			hashValue.Remove(index);
		}

		/// <summary>
		/// Leaves v unchanged and returns false for an unset cell, which lets callers pre-load v
		/// with a default such as 0.0.
		/// </summary>
		public bool IsEle(int l, int c, ref double v)
		{
			int index = l*nCol + c;
			if(!hashValue.ContainsKey(index))
			{
				return false;
			}
			else
			{
				v = (double)hashValue[index];
				return true;
			}
		}

		/// <summary>
		/// Returns NaN for an unset cell, so callers must test with Double.IsNaN rather than
		/// compare.
		/// </summary>
		public double GetEle(int l, int c)
		{
			
			double v = Double.NaN;
			int index = l*nCol + c;
			if(hashValue.ContainsKey(index))
			{
				v = (double)hashValue[index];
			}
			else
			{
				return v;
			}
			return v;
		}

		/// <summary>
		/// Example: for [[4,2],[2,5]], column 0 gives L00=sqrt(4)=2 and L10=2/2=1, then column 1
		/// gives L11=sqrt(5-1*1)=2. Reading tmpMat through the indexer is possible because every
		/// lower cell of columns before j is already set, so no NaN appears.
		/// </summary>
		public FastMatrix Cholesky()
		{
			// Assumes a square, symmetric positive definite matrix; only the lower triangle of the
			// result is filled. Unset cells of this matrix are read as zero.
			int dim = nCol;
			FastMatrix tmpMat =  new FastMatrix(dim,dim);

			for (int j = 0; j < dim; j++)
			{
				double dAccu = 0.0;
				for (int ii = 0; ii < j; ii++)
				{
					dAccu = dAccu + tmpMat[j,ii] * tmpMat[j,ii];
				}
				double dAjj = 0.0;
				IsEle(j,j,ref dAjj);
				tmpMat[j,j] = System.Math.Sqrt(dAjj - dAccu);
				
				for (int i = j+1; i < dim; i++)
				{
					double dTmp = 0.0;
					for (int ii = 0; ii < j; ii++)
					{
						dTmp += tmpMat[i,ii] * tmpMat[j,ii];
					}
					double dAij = 0.0;
					IsEle(i,j,ref dAij);
					tmpMat[i,j] = (dAij-dTmp) / tmpMat[j,j];
				}
			}
			return tmpMat;
		}

		/// <summary>
		/// Reduces a copy to row echelon form with unit pivots, using 1-based row and column
		/// counters and partial pivoting on the largest absolute value. A column whose best pivot
		/// is at most 1E-10 is skipped without advancing the current row.
		/// </summary>
		public FastMatrix Gauss() 
		{

			if (this.nLin > this.nCol)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}
			int iCurrentRow = 1;
			int iCurrentCol = 1;
			double dPivot;
			int iRowMax;
			double dValA = 0.0;
			double dValAprec = 0.0;
			double dNew = 0.0;

			FastMatrix mRes = this.Copy();
			// descente du pivot
			while ( iCurrentRow <= this.nLin && iCurrentCol <= this.nCol  )
			{
				
				if (mRes.IsEle(iCurrentRow-1, iCurrentCol-1,ref dValA))
				{
					dPivot = dValA;
				}
				else
				{
					dPivot = 0.0;
				}

				
				iRowMax = iCurrentRow;

				// GetEle yields NaN for unset cells, which the IsNaN test excludes from the pivot
				// search.
				for (int i = iCurrentRow+1; i <= mRes.nLin; i++)
				{
					dValA = mRes.GetEle(i-1, iCurrentCol-1);
					if (!System.Double.IsNaN(dValA))
					{
						if (System.Math.Abs(dValA) > System.Math.Abs(dPivot))
						{
							dPivot = dValA;
							iRowMax = i;
						}
					}
				}
				// pivot valide
				if (System.Math.Abs(dPivot) > 1E-10 )
				{
					// Swaps the current row with the pivot row and divides the row brought up by
					// the pivot; when both are the same row the cell is simply overwritten with
					// value/pivot. Absent cells are moved by removing and adding so that no zero
					// entries are created.
					for (int j = 1; j <= mRes.nCol; j++)
					{
						if (mRes.IsEle(iCurrentRow-1, j-1,ref dValA))
						{
							if (mRes.IsEle(iRowMax-1, j-1,ref dValAprec))
							{
								mRes.AddEle(iRowMax-1, j-1, dValA,false);
								mRes.AddEle(iCurrentRow-1, j-1, dValAprec/dPivot,false);
							}
							else
							{
								mRes.RemoveEle(iCurrentRow-1,j-1);
								mRes.AddEle(iRowMax-1, j-1,dValA,false);
							}
						}
						else
						{
							if (mRes.IsEle(iRowMax-1, j-1,ref dValAprec))
							{
								mRes.RemoveEle(iRowMax-1, j-1);
								mRes.AddEle(iCurrentRow-1, j-1, dValAprec/dPivot,false);
							}

						}

					}

					// Subtracts the normalised pivot row times the row's pivot-column value from
					// each lower row; results equal to zero are removed to keep the matrix sparse.
					for (int i = iCurrentRow+1; i <= mRes.nLin; i++)
					{
						if (mRes.IsEle(i-1, iCurrentCol-1,ref dValA))
						{
							for (int j = 1; j <= mRes.nCol; j++)
							{
								if (mRes.IsEle(i-1, j-1,ref dNew))
								{
									if (mRes.IsEle(iCurrentRow-1, j-1,ref dValAprec))
									{
										double dD = dNew - dValAprec*dValA;
										if (dD != 0)
										{
											mRes.AddEle(i-1,j-1,dD,false);
										}
										else
										{
											mRes.RemoveEle(i-1,j-1);
										}
									}
								}
								else
								{
									if (mRes.IsEle(iCurrentRow-1, j-1,ref dValAprec))
									{
										double dD = (0) - dValAprec*dValA;
										if (dD != 0)
										{
											mRes.AddEle(i-1,j-1,dD,false);
										}
										else
										{
											mRes.RemoveEle(i-1,j-1);
										}
									}
								}
		
							}
						}
					}

					iCurrentRow++;
				}	

				iCurrentCol++;
			}

			return mRes;	
		}

		public int GetIndex(int l, int c)
		{
			return (l*nCol + c );
		}
		
		/// <summary>
		/// Appends smRight to the right: its entries keep their row and are shifted by this
		/// matrix's nCol columns; the result has this matrix's row count.
		/// </summary>
		public FastMatrix Merge(FastMatrix smRight)
		{
			FastMatrix res = new FastMatrix(nLin ,nCol+smRight.nCol);

			int lin = 0;
			int col = 0;

			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / nCol);
				col = ((int)myEnumerator.Key) - (lin*nCol);
				res.AddEle(lin,col,(double) myEnumerator.Value,false );
			}

			myEnumerator = smRight.hashValue.GetEnumerator();

			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / smRight.nCol);
				col = ((int)myEnumerator.Key) - (lin*smRight.nCol);
				res.AddEle(lin,col+nCol,(double)myEnumerator.Value,false );
			}

			return res;



		}

		public bool IsSquare()
		{
			return (Rows == Columns);
		}

		/// <summary>
		/// Throws for a non-square matrix; every stored entry needs a stored mirror within 1E-10,
		/// so a stored value without a mirror entry returns false even if it is zero.
		/// </summary>
		public bool IsSymmetric()
		{
			if (nCol != nLin)
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}

			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();

			int lin = 0;
			int col =0;
			while ( myEnumerator.MoveNext() )
			{

				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / (int)nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
			
			
				if (hashValue.ContainsKey(col*nCol + lin))
				{
					double compVal = (double)hashValue[col*nCol + lin] - (double)myEnumerator.Value;
					if (System.Math.Abs(compVal) > 1E-10 )
					{
						return false;
					}
				}
				else
				{
					return false;
				}

			}
			
			return true;
		}



		/// <summary>
		/// Copies this matrix's entries, then accumulates mat's with add=true; sums that cancel
		/// stay stored as 0.
		/// </summary>
		public FastMatrix Add(FastMatrix mat)
		{
			if ((nLin != mat.nLin) || (nCol != mat.nCol))
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}

			// Both operands have the same nCol, so mat's keys can be decoded with this matrix's
			// nCol below.
			FastMatrix res = new FastMatrix(mat.nLin,mat.nCol);

			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();

			int lin = 0;
			int col =0;
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / (int)nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				res.AddEle(lin,col,(double)myEnumerator.Value,false);

			}

			myEnumerator = mat.hashValue.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / (int)nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				res.AddEle(lin,col,(double)myEnumerator.Value,true);

			}

			
			return res;
		}

		/// <summary>
		/// Same as Add, except mat's values are negated before being accumulated.
		/// </summary>
		public FastMatrix Substract(FastMatrix mat)
		{
			if ((nLin != mat.nLin) || (nCol != mat.nCol))
			{
				throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIncompatibleDimensions);
			}

			FastMatrix res = new FastMatrix(mat.nLin,mat.nCol);

			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();

			int lin = 0;
			int col =0;
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				res.AddEle(lin,col,(double)myEnumerator.Value,false);

			}


			myEnumerator = mat.hashValue.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				res.AddEle(lin,col,-(double)myEnumerator.Value,true);

			}

			return res;
		}

		public FastMatrix Transpose()
		{
			FastMatrix res = new FastMatrix(nCol,nLin);
			
			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();
			
			int lin = 0;
			int col =0;
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				res.AddEle(col,lin,(double)myEnumerator.Value,false);

			}
			return res;
		}

		/// <summary>
		/// Pairs every stored entry (i,j) of this matrix with every stored entry (i2,j2) of mat and
		/// accumulates the product into (i,j2) when j equals i2, so the cost grows with the product
		/// of the two entry counts.
		/// </summary>
		public FastMatrix Multiply(FastMatrix mat)
		{
			//stands for line and column indices
			int nLin1 = nLin;
			int nCol1 = nCol;
			int nLin2 = mat.nLin;
			int nCol2 = mat.nCol;
			int i=0;
			int j=0;
			int i2=0;
			int j2=0;


			// On a dimension mismatch it writes a message to the console and returns null instead
			// of throwing.
			if (nCol1 != nLin2)
			{
				Console.WriteLine("The size are not ok");
				return null;
			}
			FastMatrix newm = new FastMatrix(nLin1,nCol2);

			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();
			IDictionaryEnumerator myEnumerator2;

			while ( myEnumerator.MoveNext() )
			{
				i = (int) System.Math.Floor((double)(int)myEnumerator.Key / (int)nCol);
				j = (int)myEnumerator.Key - (i*nCol);

				myEnumerator2 = mat.hashValue.GetEnumerator();


				while ( myEnumerator2.MoveNext() )
				{
					i2 = (int) System.Math.Floor((double)(int)myEnumerator2.Key / (int)mat.nCol);
					j2 = (int)myEnumerator2.Key - (i2*mat.nCol);
					
					if (j == i2)
					{
						newm.AddEle(i,j2,(double)myEnumerator.Value*(double)myEnumerator2.Value,true);
					}

				}

			}

			return newm;
		}



		public FastMatrix Multiply(double dScalar)
		{
			FastMatrix res = new FastMatrix(nLin,nCol);			
			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();

			int lin = 0;
			int col =0;
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				res.AddEle(lin,col,(double)myEnumerator.Value*dScalar,false);

			}

			return res;
		}



		/// <summary>
		/// One "row col value" line per stored entry, in Hashtable enumeration order.
		/// </summary>
		public override string ToString()
		{
			string dOut = "";
			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();

			int lin = 0;
			int col =0;
			while ( myEnumerator.MoveNext() )
			{
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / (int)nCol);
				col = (int)myEnumerator.Key - (lin*nCol);
				dOut = dOut + lin.ToString() + " " + col.ToString() + " " + myEnumerator.Value.ToString() + "\n";
			}
			return dOut;
		}
		public FastMatrix Copy()
		{
			FastMatrix mCpy = new FastMatrix(nLin,nCol);
			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{
				mCpy.hashValue.Add(myEnumerator.Key,myEnumerator.Value);
			}
			return mCpy;
		}

		/// <summary>
		/// Writes sMatrixName.m in the current directory: a zeros() call with the full size, then
		/// one 1-based assignment per stored entry, so unset cells end up as zero.
		/// </summary>
		public void ConvertToOctave(string sMatrixName)
		{			
			StreamWriter hWriter = new StreamWriter(".\\"+sMatrixName+".m",false);
			hWriter.WriteLine(sMatrixName + "=zeros(" + nLin.ToString() + "," + nCol.ToString() + ");");

			int lin=0;
			int col=0;

			IDictionaryEnumerator myEnumerator = hashValue.GetEnumerator();
			while ( myEnumerator.MoveNext() )
			{				
				lin = (int) System.Math.Floor((double)(int)myEnumerator.Key / (int)nCol);
				col = (int)myEnumerator.Key - (lin*nCol);

				hWriter.WriteLine(sMatrixName + "(" + (lin+1).ToString() + "," + (col+1).ToString() + ")=" + ((double)myEnumerator.Value).ToString()+ ";");
			}

			hWriter.Close();
		}




		/// <summary>
		/// The getter returns NaN for an unset cell inside the bounds; both accessors throw
		/// IMException outside them.
		/// </summary>
		public double this[int row, int col]
		{
			get
			{
				if ((row < 0) || (col < 0) || (row >= this.nLin) || (col >= this.nCol))
				{
					throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIndexOutOfRangeException);
				}
				double v = Double.NaN;
				int index = row*nCol + col;
				if(hashValue.ContainsKey(index))
				{
					v = (double)hashValue[index];
				}
				else
				{
					return v;
				}
				return v;
			}
			set
			{
				if ((row < 0) || (col < 0) || (row >= this.nLin) || (col >= this.nCol))
				{
					throw new MathExceptions.IMException(MathExceptions.IMExceptionType.MathIndexOutOfRangeException);
				}
				int index = row*nCol + col;
				// Hashtable.Add throws when the key exists, so each cell can be set only once
				// through the indexer; AddEle is the way to overwrite or accumulate.
				hashValue.Add(index,value);
			}
		}
		public int Rows
		{
			get{return nLin;}
		}

		public int Columns
		{
			get{return nCol;}
		}
	}
}
