using System;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

using Table = Autodesk.Map.IM.Data.DAL.Queries.QTable;
using Column = Autodesk.Map.IM.Data.DAL.Queries.QField;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
  /// <summary>
  /// Represents a DialogHighlight in Doc.Forms
  /// </summary>
  [DebuggerDisplay("ID = {ID}")]
  [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Field(ATTR_DIALOG_ID, typeof(Int64), IsReadOnly = true)]
  [Field(ATTR_HIGHLIGHT_FEATURECLASS, typeof(string))]
  [Field(ATTR_HIGHLIGHT_FILTER, typeof(string))]
  public sealed class DialogHighlight : MetaDataEntry, IEquatable<DialogHighlight>
  {
    public const string ATTR_ID = "ID";
    public const string ATTR_DIALOG_ID = "DIALOG_ID";
    public const string ATTR_HIGHLIGHT_FEATURECLASS = "HIGHLIGHT_FEATURECLASS";
    public const string ATTR_HIGHLIGHT_FILTER = "HIGHLIGHT_FILTER";

    readonly Dialog dialog;

    /// <summary>
    /// Initializes a new instance of the DialogHighlight class with the specified dialog.
    /// </summary>
    /// <param name="dialog">Dialog</param>
    public DialogHighlight(Dialog dialog)
    {
      if (dialog == null)
        throw new ArgumentNullException("dialog");
      this.dialog = dialog;
      // DIALOG_ID is copied from the dialog at construction and is read-only afterwards.
      SetReadOnlyValue(DialogHighlight.ATTR_DIALOG_ID, dialog.ID);
    }

    public bool Equals(DialogHighlight other)
    {
      if (other == null)
        return false;
      // Highlights are compared by their stored ID, not by reference.
      Int64? id1 = this.GetNullable<Int64>(ATTR_ID);
      Int64? id2 = other.GetNullable<Int64>(ATTR_ID);

      if (id1.HasValue && id2.HasValue)
        return id1.Value == id2.Value;
      else
        return ReferenceEquals(this, other);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DialogHighlight);
    }

    public override int GetHashCode()
    {
      // The hash comes from ID, so all highlights without an ID share one hash.
      return this.ID.GetHashCode();
    }

    #region Public Properties
    /// <summary>
    /// Gets the ID of this highlight.
    /// </summary>
    public long ID
    {
      get
      {
        // Int64.MinValue marks a highlight whose ID has not been set or read yet.
        return this.GetValueType<Int64>(ATTR_ID, Int64.MinValue);
      }
    }
    /// <summary>
    /// Gets the Dialog ID of this hightlight.
    /// </summary>
    [AttributeValidationRule(DialogHighlightList.TABLE_NAME, DialogHighlight.ATTR_DIALOG_ID)]
    public long DialogId
    {
      get
      {
        // Returns 0 when DIALOG_ID is missing.
        return this.GetValueType<Int64>(ATTR_DIALOG_ID, 0L);
      }
    }
    /// <summary>
    /// Gets or sets the highlight featureclass related to this Highlight.
    /// </summary>
    [AttributeValidationRule(DialogHighlightList.TABLE_NAME, DialogHighlight.ATTR_HIGHLIGHT_FEATURECLASS)]
    public string HighlightFeatureClass
    {
      get
      {
        return this.GetObject<string>(ATTR_HIGHLIGHT_FEATURECLASS);
      }
      set
      {
        this[ATTR_HIGHLIGHT_FEATURECLASS] = value;
      }
    }
    /// <summary>
    /// Gets or sets the highlight filter related to this Highlight.
    /// </summary>
    [AttributeValidationRule(DialogHighlightList.TABLE_NAME, DialogHighlight.ATTR_HIGHLIGHT_FILTER)]
    public string HighlightFilter
    {
      get
      {
        return this.GetObject<string>(ATTR_HIGHLIGHT_FILTER);
      }
      set
      {
        this[ATTR_HIGHLIGHT_FILTER] = value;
      }
    }
    /// <summary>
    /// Gets the Dialog Object associated to this highlight.
    /// </summary>
    public Dialog MasterDialog
    {
      get
      {
        return this.dialog;
      }
    }
    #endregion

    public override string ToString()
    {
      // A null feature class or filter shows as empty text, so "Pipe" with no filter gives "Pipe -
      // ".
      return HighlightFeatureClass + " - " + HighlightFilter;
    }
  }

  /// <summary>
  /// Stores all the Doc.Forms.DialogHighlight information for the given dialog
  /// </summary>
  public class DialogHighlightList : MetaDataList<DialogHighlight>
  {
    /// <summary>
    /// Gets the Table name
    /// </summary>
    public const string TABLE_NAME = "TB_GN_DIALOG_HIGHLIGHT";
    DBTable table;
    readonly Dialog dialog;

    internal DialogHighlightList(Dialog dialog)
      : base(() => new DialogHighlight(dialog))
    {
      if (dialog == null)
        throw new ArgumentNullException("dialog");
      this.dialog = dialog;
    }

    /// <summary>
    /// Gets the TBConnection associated on this object.
    /// </summary>
    public new TBConnection Connection
    {
      get
      {
        return this.dialog.Connection;
      }
    }
    /// <summary>
    /// Gets the table used to read the data (retrieve the data from the database).
    /// </summary>
    protected override Table Table
    {
      get
      {
        if (table == null)
        {
          // The table object is created on first use and then reused for the life of this list.
          table = new DBTable(Connection, TABLE_NAME);
          return table;
        }
        else
          return table;
      }
    }
    protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
    {
      Column colDialogId = new Column(table, DialogHighlight.ATTR_DIALOG_ID);
      // Only highlights whose DIALOG_ID equals the owning dialog's ID are loaded.
      return colDialogId == this.dialog.ID;
    }
    /// <summary>
    /// Gets the Doc.Forms.DialogHighlight associated to the given position.
    /// </summary>
    public DialogHighlight this[int index]
    {
      [Autodesk.Map.IM.Exception.DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }
    /// <summary>
    /// Gets the Doc.Forms.DialogHighlight associated to the given ID.
    /// </summary>
    public DialogHighlight this[Int64 ID]
    {
      get
      {
        DialogHighlight dbt;
        // The lookup goes through the unique ID index and returns null when no highlight has that
        // ID.
        if (TryGetWithIndex(DialogHighlight.ATTR_ID, ID, out dbt))
          return dbt;
        return null;
      }
    }
  }
}
