  using System;
  using Autodesk.Map.IM.Forms.UserControls.GridView;

  namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
  {
    /// <summary>
    /// Defines the column class in Matrix class.
    /// </summary>
    public class MatrixColumn : ITBGridColumn
    {
      private Type valueTypeField;
      private bool visibleField;
      private bool sortableField;
      private bool selectedField;
      private bool resizableField;
      private bool autoSizeField;
      private int widthField;
      private int displayIndexField;
      private string captionField;
      private string nameField;
      private string dataPropertyNameField;
      private SortDirection sortDirectionField;
      private Matrix matrixField;

      /// <summary>
      /// Constructor, initialize valueType=typeof(object), visible=true, sortable=false, resizable=true, autoSize=false, width=-1,
      /// displayIndex=-1, caption="", name="".
      /// </summary>
      /// <param name="matrix">the Matrix Object that the column belongs to</param>
      public MatrixColumn(Matrix matrix)
      {
        valueTypeField = typeof(object);
        visibleField = true;
        sortableField = false;
        resizableField = true;
        autoSizeField = false;
        // A width of -1 means no width has been set. The header cell would then render "-1px".
        widthField = -1;
        // -1 sorts before every column with a real display position in MatrixCellCollection.
        displayIndexField = -1;
        captionField = String.Empty;
        nameField = String.Empty;
        dataPropertyNameField = String.Empty;
        sortDirectionField = SortDirection.Unsorted;
        matrixField = matrix;
      }

      /// <summary>
      /// Determines whether the column could be sorted or not.
      /// </summary>
      public bool Sortable
      {
        get
        {
          return sortableField;
        }
        set
        {
          sortableField = value;
        }
      }

      /// <summary>
      /// Gets or Sets the value that indicates if the column is selected.
      /// </summary>
      public bool Selected
      {
        get
        {
          return selectedField;
        }
        set
        {
          selectedField = value;
        }
      }

      /// <summary>
      /// Gets or Sets the value that indicates if the column is resizable.
      /// </summary>
      public bool Resizable
      {
        get
        {
          return resizableField;
        }
        set
        {
          resizableField = value;
        }
      }

      /// <summary>
      /// Gets or sets the width of the column.
      /// </summary>
      public int Width
      {
        get
        {
          return widthField;
        }
        set
        {
          widthField = value;
        }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to auto size the column width.
      /// </summary>
      public bool AutoSize
      {
        get
        {
          return autoSizeField;
        }
        set
        {
          autoSizeField = value;
        }
      }

      /// <summary>
      /// Gets or sets the column header caption.
      /// </summary>
      public string Caption
      {
        get
        {
          return captionField;
        }
        set
        {
          captionField = value;
        }
      }

      /// <summary>
      /// Gets or sets the name of the column.
      /// </summary>
      public string Name
      {
        get
        {
          return nameField;
        }
        set
        {
          nameField = value;
        }
      }

      /// <summary>
      /// Gets or Sets the type of the value it stores in the column.
      /// </summary>
      public Type ValueType
      {
        get
        {
          return valueTypeField;
        }
        set
        {
          valueTypeField = value;
        }
      }

      /// <summary>
      /// Gets or Sets the value that indicates if the column is visible.
      /// </summary>
      public bool Visible
      {
        get
        {
          return visibleField;
        }
        set
        {
          visibleField = value;
        }
      }

      /// <summary>
      /// Gets or Sets the value that indicates the sorting direction for the column.
      /// </summary>
      public SortDirection SortDirection
      {
        get
        {
          return sortDirectionField;
        }
        set
        {
          sortDirectionField = value;
        }
      }

      public string DataPropertyName
      {
        get
        {
          return dataPropertyNameField;
        }
        set
        {
          dataPropertyNameField = value;
        }
      }

      /// <summary>
      /// Returns -1 when there is no matrix or the column is not in its collection. This position
      /// is independent of DisplayIndex.
      /// </summary>
      public int Index
      {
        get
        {
          if (matrixField != null)
          {
            return matrixField.Columns.IndexOf(this);
          }
          return -1;
        }
      }

      /// <summary>
      /// This sets display order only. Existing cell collections are not re-sorted when it changes.
      /// </summary>
      public int DisplayIndex
      {
        get
        {
          return displayIndexField;
        }
        set
        {
          displayIndexField = value;
        }
      }

      /// <summary>
      /// Gets or sets the Matrix Object that the column belongs to
      /// </summary>
      public Matrix Matrix
      {
        get
        {
          return matrixField;
        }
        set
        {
          matrixField = value;
        }
      }
    }
  }
