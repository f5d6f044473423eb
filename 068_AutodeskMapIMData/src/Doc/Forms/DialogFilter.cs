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
  /// Represents a DialogFilter in Doc.Forms
  /// </summary>
  [DebuggerDisplay("ID = {ID}")]
  [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Field(ATTR_DIALOG_ID, typeof(Int64), IsReadOnly = true)]
  [Field(ATTR_NAME, typeof(string))]
  [Field(ATTR_USER_ID, typeof(string))]
  [Field(ATTR_ISPUBLIC, typeof(bool))]
  [Field(ATTR_FILTER, typeof(string))]
  public sealed class DialogFilter : MetaDataEntry, IEquatable<DialogFilter>
  {
    public const string ATTR_ID = "ID";
    public const string ATTR_DIALOG_ID = "DIALOG_ID";
    public const string ATTR_NAME = "NAME";
    public const string ATTR_USER_ID = "USER_ID";
    public const string ATTR_ISPUBLIC = "ISPUBLIC";
    public const string ATTR_FILTER = "FILTER";

    readonly Dialog dialog;

    /// <summary>
    /// Initializes a new instance of the DialogFilter class with the specified dialog.
    /// </summary>
    /// <param name="dialog">Dialog</param>
    public DialogFilter(Dialog dialog)
    {
      if (dialog == null)
        throw new ArgumentNullException("dialog");
      this.dialog = dialog;
      // DIALOG_ID is copied from the dialog at construction and is read-only afterwards.
      SetReadOnlyValue(DialogFilter.ATTR_DIALOG_ID, dialog.ID);
    }

    #region public properties
    /// <summary>
    /// Gets the ID of this filter
    /// </summary>
    public Int64 ID
    {
      get
      {
        // Int64.MinValue marks a filter whose ID has not been set or read yet.
        return this.GetValueType<Int64>(ATTR_ID, Int64.MinValue);
      }
    }
    /// <summary>
    /// Gets the dialog ID of this filter
    /// </summary>
    [AttributeValidationRule(DialogFilterList.TABLE_NAME, DialogFilter.ATTR_DIALOG_ID)]
    public Int64 DialogId
    {
      get
      {
        // Returns 0 when DIALOG_ID is missing.
        return this.GetValueType<Int64>(ATTR_DIALOG_ID, 0L);
      }
    }
    /// <summary>
    /// Gets or sets the name of this filter
    /// </summary>
    [AttributeValidationRule(DialogFilterList.TABLE_NAME, DialogFilter.ATTR_NAME)]
    public string Name
    {
      get
      {
        return this.GetObject<string>(ATTR_NAME);
      }
      set
      {
        this[ATTR_NAME] = value;
      }
    }
    /// <summary>
    /// Gets or sets the user ID of this filter
    /// </summary>
    [AttributeValidationRule(DialogFilterList.TABLE_NAME, DialogFilter.ATTR_USER_ID)]
    public string UserId
    {
      get
      {
        // A missing user ID reads as an empty string, not null.
        return this.GetObject<string>(ATTR_USER_ID, "");
      }
      set
      {
        this[ATTR_USER_ID] = value;
      }
    }
    /// <summary>
    /// Gets or sets the filter public or private property
    /// </summary>
    [AttributeValidationRule(DialogFilterList.TABLE_NAME, DialogFilter.ATTR_ISPUBLIC)]
    public bool IsPublic
    {
      get
      {
        // A missing value reads as false, so a filter is private unless marked public.
        return this.GetValueType<bool>(ATTR_ISPUBLIC, false);
      }
      set
      {
        this[ATTR_ISPUBLIC] = value;
      }
    }
    /// <summary>
    /// Gets or sets the where clause of this filter
    /// </summary>
    [AttributeValidationRule(DialogFilterList.TABLE_NAME, DialogFilter.ATTR_FILTER)]
    public string Filter
    {
      get
      {
        // A missing where clause reads as an empty string, not null.
        return this.GetObject<string>(ATTR_FILTER, "");
      }
      set
      {
        this[ATTR_FILTER] = value;
      }
    }
    /// <summary>
    /// Gets the dialog associated to this filter
    /// </summary>
    public Dialog Dialog
    {
      get
      {
        return this.dialog;

      }
    }
    #endregion public properties

    public bool Equals(DialogFilter other)
    {
      if (other == null)
        return false;
      // Filters are compared by their stored ID, not by reference.
      Int64? id1 = this.GetNullable<Int64>(ATTR_ID);
      Int64? id2 = other.GetNullable<Int64>(ATTR_ID);

      if (id1.HasValue && id2.HasValue)
        return id1.Value == id2.Value;
      else
        return object.ReferenceEquals(this, other);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DialogFilter);
    }

    public override int GetHashCode()
    {
      // The hash comes from ID, so all filters without an ID share one hash.
      return this.ID.GetHashCode();
    }
  }

  /// <summary>
  /// Contains a list of Doc.Forms.DialogFilter
  /// </summary>
  public class DialogFilterList : MetaDataList<DialogFilter>
  {
    public const string TABLE_NAME = "TB_GN_DIALOG_FILTER";
    DBTable table;
    readonly Dialog dialog;

    internal DialogFilterList(Dialog dialog)
      : base(() => new DialogFilter(dialog))
    {
      if (dialog == null)
        throw new ArgumentNullException("dialog");

      this.dialog = dialog;
    }

    /// <summary>
    /// Gets the connection associated to this record set.
    /// </summary>
    public new TBConnection Connection
    {
      get
      {
        return this.dialog.Connection;
      }
    }

    /// <summary>
    /// Names are matched case-insensitively by upper-casing both sides. A null name argument, or a
    /// stored filter with a null Name, throws.
    /// </summary>
    public bool Contains(string name)
    {
      name = name.ToUpper();
      foreach (DialogFilter df in this)
      {
        if (df.Name.ToUpper() == name)
          return true;
      }

      return false;
    }
    /// <summary>
    /// Gets the table used to read the data (retrieve the data from the database)
    /// </summary>
    protected override Table Table
    {
      get
      {
        if (table == null)
        {
          // The table object is created on first use and then reused for the life of this list.
          table = new DBTable(Connection, DialogFilterList.TABLE_NAME);
          return table;
        }
        else
          return table;
      }
    }
    /// <summary>
    /// Gets the filter to retrieve only the filters that belong to the dialog
    /// </summary>
    /// <param name="table"></param>
    /// <param name="joinTables"></param>
    /// <returns></returns>
    protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
    {
      Column colDialogId = new Column(table, DialogFilter.ATTR_DIALOG_ID);
      // Only filters whose DIALOG_ID equals the owning dialog's ID are loaded.
      return colDialogId == this.dialog.ID;
    }

    public DialogFilter this[int index]
    {
      [Autodesk.Map.IM.Exception.DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }
    /// <summary>
    /// Gets the Dialog filter with the given ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public DialogFilter this[Int64 ID]
    {
      get
      {
        DialogFilter dbf;
        // The lookup goes through the unique ID index and returns null when no filter has that ID.
        if (TryGetWithIndex(DialogFilter.ATTR_ID, ID, out dbf))
          return dbf;
        return null;
      }
    }

  }
}
