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
  [DebuggerDisplay("ID = {ID}")]
  [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Field(ATTR_MASTER_DIALOG_ID, typeof(Int64), IsReadOnly = true)]
  [Field(ATTR_TABORDER, typeof(Int64))]
  [Field(ATTR_VISIBLE, typeof(bool))]
  [Field(ATTR_DETAIL_DIALOG_NAME, typeof(string))]
  public class DialogDetail : MetaDataEntry, IEquatable<DialogDetail>
  {
    public const string ATTR_ID = "ID";
    public const string ATTR_TABORDER = "TABORDER";
    public const string ATTR_VISIBLE = "VISIBLE";
    public const string ATTR_DETAIL_DIALOG_NAME = "DETAIL_DIALOG_NAME";
    public const string ATTR_MASTER_DIALOG_ID = "MASTER_DIALOG_ID";

    readonly Dialog dialog;

    /// <summary>
    /// The detail is bound to its master dialog for life. A new detail starts visible with tab
    /// order 1.
    /// </summary>
    public DialogDetail(Dialog masterDialog, string detailDialogName)
    {
      if (masterDialog == null)
        throw new ArgumentNullException("masterDialog");
      this.dialog = masterDialog;
      // MASTER_DIALOG_ID is copied from the master dialog now and is read-only afterwards.
      SetReadOnlyValue(DialogDetail.ATTR_MASTER_DIALOG_ID, masterDialog.ID);
      this.DetailDialogName = detailDialogName;
      this.Visible = true;
      this.TabOrder = 1;
    }
    #region Public Properties
    /// <summary>
    /// Gets the ID of the dialog detail
    /// </summary>
    public Int64 ID
    {
      get
      {
        // Int64.MinValue marks a detail whose ID has not been set or read yet.
        return this.GetValueType<Int64>(ATTR_ID, Int64.MinValue);
      }
    }
    /// <summary>
    /// Gets or sets the tab order of the dialog detail
    /// </summary>
    [AttributeValidationRule(DialogDetailList.TABLE_NAME, DialogDetail.ATTR_TABORDER)]
    public Int64? TabOrder
    {
      get
      {
        return this.GetNullable<Int64>(ATTR_TABORDER);
      }
      set
      {
        this[ATTR_TABORDER] = value;
      }
    }
    /// <summary>
    /// Gets or sets the visibility of the dialog detail
    /// </summary>
    [AttributeValidationRule(DialogDetailList.TABLE_NAME, DialogDetail.ATTR_VISIBLE)]
    public bool? Visible
    {
      get
      {
        return this.GetNullable<bool>(ATTR_VISIBLE);
      }
      set
      {
        this[ATTR_VISIBLE] = value;
      }
    }
    /// <summary>
    /// Gets or sets the Detail dialog name of the dialog detail
    /// </summary>
    [AttributeValidationRule(DialogDetailList.TABLE_NAME, DialogDetail.ATTR_DETAIL_DIALOG_NAME)]
    public string DetailDialogName
    {
      get
      {
        return this.GetObject<string>(ATTR_DETAIL_DIALOG_NAME);
      }
      set
      {
        this[ATTR_DETAIL_DIALOG_NAME] = value;
      }
    }
    /// <summary>
    /// Gets the master dialog ID of the dialog detail
    /// </summary>
    [AttributeValidationRule(DialogDetailList.TABLE_NAME, DialogDetail.ATTR_MASTER_DIALOG_ID)]
    public Int64 MasterDialogId
    {
      get
      {
        // Returns 0 when MASTER_DIALOG_ID is missing.
        return this.GetValueType<Int64>(ATTR_MASTER_DIALOG_ID, 0L);
      }
    }
    /// <summary>
    /// Gets the master dialog of this row
    /// </summary>
    public Dialog MasterDialog
    {
      get
      {
        return this.dialog;

      }
    }
    #endregion Public Properties

    public bool Equals(DialogDetail other)
    {
      if (other == null)
        return false;
      // Details are compared by their stored ID, not by reference.
      Int64? id1 = this.GetNullable<Int64>(ATTR_ID);
      Int64? id2 = other.GetNullable<Int64>(ATTR_ID);

      if (id1.HasValue && id2.HasValue)
        return id1.Value == id2.Value;
      else
        return ReferenceEquals(this, other);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DialogDetail);
    }

    public override int GetHashCode()
    {
      // The hash comes from ID, so all details without an ID share one hash.
      return this.ID.GetHashCode();
    }
  }
  public class DialogDetailList : MetaDataList<DialogDetail>
  {
    public const string TABLE_NAME = "TB_GN_DIALOG_DETAIL";
    DBTable table;
    readonly Dialog dialog;

    internal DialogDetailList(Dialog dialog)
      : base(() => new DialogDetail(dialog, null))
    {
      if (dialog == null)
        throw new ArgumentNullException("dialog");
      this.dialog = dialog;
    }

    /// <summary>
    /// Gets the connection associated to this list
    /// </summary>
    public TBConnection Connection
    {
      get
      {
        return this.dialog.Connection;
      }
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
          table = new DBTable(Connection, DialogDetailList.TABLE_NAME);
          return table;
        }
        else
          return table;
      }
    }

    protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
    {
      Column colDialogId = new Column(table, DialogDetail.ATTR_MASTER_DIALOG_ID);
      // Only details whose MASTER_DIALOG_ID equals the owning dialog's ID are loaded.
      return colDialogId == this.dialog.ID;
    }

    /// <summary>
    /// Gets the Dialog detail associated to the given index
    /// </summary>
    public DialogDetail this[int index]
    {
      [Autodesk.Map.IM.Exception.DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }
    /// <summary>
    /// Gets the Dialog detail associated to the given ID
    /// </summary>
    public DialogDetail this[Int64 ID]
    {
      get
      {
        DialogDetail dbt;
        if (TryGetWithIndex(DialogDetail.ATTR_ID, ID, out dbt))
          return dbt;
        return null;
      }
    }
    /// <summary>
    /// Add a new Dialog Detail to the given Master Dialog
    /// </summary>
    /// <param name="item">DialogDetail Item</param>
    /// <returns></returns>
    [Autodesk.Map.IM.Exception.DelegationMethod]
    public bool AddDialogDetail(DialogDetail item)
    {
      this.Add(item);
      // Success is judged by whether Add attached the item to a collection, not by an exception.
      return (item.Collection != null);
    }
  }
}
