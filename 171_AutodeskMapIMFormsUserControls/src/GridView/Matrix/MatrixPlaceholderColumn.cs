/*
 * Column that takes Int32.MaxValue as its DisplayIndex, so no other column can have a higher one.
 */
using System;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixPlaceholderColumn : MatrixColumn
  {
    #region Constructor

    public MatrixPlaceholderColumn(Matrix matrix)
      : base(matrix)
    {
      DisplayIndex = Int32.MaxValue;
    }

    #endregion Constructor
  }
}
