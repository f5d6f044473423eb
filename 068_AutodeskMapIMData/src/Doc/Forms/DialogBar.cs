using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;
using Table = Autodesk.Map.IM.Data.DAL.Queries.QTable;
using Column = Autodesk.Map.IM.Data.DAL.Queries.QField;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using System.Diagnostics;
namespace Autodesk.Map.IM.Data.Doc.Forms
{
  /// <summary>
  /// Represents a DialogBar in Doc.Forms
  /// </summary>
  [DebuggerDisplay("ID = {ID}")]
  [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  public sealed class DialogBar : MetaDataEntry, IEquatable<DialogBar>
  {
    public const string ATTR_ID = "ID";
    public const string ATTR_NAME = "NAME";

    public DialogBar() { }

    /// <summary>
    /// Gets the connection associated to the Dialog Bar
    /// </summary>
    public TBConnection Connection
    {
      get
      {
        // Connection is null when this bar does not belong to a DialogBarList, so callers of the
        // connection must handle null.
        if (this.Collection is DialogBarList)
          return (this.Collection as DialogBarList).Connection;
        else
          return null;
      }
    }
    /// <summary>
    /// Gets the ID of the Dialog bar
    /// </summary>
    public Int64 ID
    {
      get
      {
        // Int64.MinValue marks a bar whose ID has not been set or read yet.
        return this.GetValueType<Int64>(ATTR_ID, Int64.MinValue);
      }
    }
    /// <summary>
    /// Gets the name of the Dialog bar
    /// </summary>
    public string Name
    {
      get
      {
        return this.GetObject<string>(ATTR_NAME);
      }
    }
    /// <summary>
    /// Gets the dialog list associated to this dialog bar
    /// </summary>
    public List<Dialog> Dialogs
    {
      get
      {
        List<Dialog> dialog_list = new List<Dialog>();
        // The list is rebuilt on every call by scanning all dialogs of the owning DialogList, so
        // each call costs one pass over every dialog. Changes to the returned list do not affect
        // the bar. A detached bar returns an empty list.
        if (this.Collection is DialogBarList)
        {
          DialogBarList barList = this.Collection as DialogBarList;
          foreach (Dialog dia in barList.dialogList)
          {
            // A dialog belongs to this bar only when its ToolbarId equals this bar's ID.
            if (dia.ToolbarId == this.ID) 
              dialog_list.Add(dia);
          }
        }
        return dialog_list;
      }
    }

    private DialogBarFilterList dialogBarFilters;
    /// <summary>
    /// Gets the filter list associated to this dialog bar
    /// </summary>
    public DialogBarFilterList DialogBarFilters
    {
      get
      {
        // CompareExchange publishes only the first list created. Concurrent first callers may each
        // build one, but all of them get back the same stored instance.
        if (dialogBarFilters == null)
          System.Threading.Interlocked.CompareExchange(ref dialogBarFilters, new DialogBarFilterList(this), null);
        return dialogBarFilters;
      }
    }

    public bool Equals(DialogBar other)
    {
      if (other == null)
        return false;
      // Bars are compared by their stored ID, not by reference.
      Int64? id1 = this.GetNullable<Int64>(ATTR_ID);
      Int64? id2 = other.GetNullable<Int64>(ATTR_ID);

      if (id1.HasValue && id2.HasValue)
        return id1.Value == id2.Value;
      else
        return ReferenceEquals(this, other);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DialogBar);
    }
    public override int GetHashCode()
    {
      // The hash comes from ID, so every bar without an ID shares the hash of Int64.MinValue.
      return this.ID.GetHashCode();
    }
  }

  [DebuggerDisplay("ID = {ID}")]
  [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
  [Field(ATTR_NAME, typeof(string))]
  [Field(ATTR_USERGROUP_ID, typeof(string))]
  [Field(ATTR_BAR_ID, typeof(Int64), IsReadOnly = true)]
  public class DialogBarFilter : MetaDataEntry, IEquatable<DialogBarFilter>
  {
    public const string ATTR_ID = "ID";
    public const string ATTR_NAME = "NAME";
    public const string ATTR_USERGROUP_ID = "USERGROUP_ID";
    public const string ATTR_BAR_ID = "BAR_ID";

    readonly DialogBar dialogBar;

    internal DialogBarFilter(DialogBar dialogBar)
    {
      if (dialogBar == null)
        throw new ArgumentNullException("dialogBar");

      this.dialogBar = dialogBar;
      // BAR_ID is fixed from the owning bar at construction and is read-only afterwards, so a
      // filter cannot be moved to another bar.
      SetReadOnlyValue(DialogBarFilter.ATTR_BAR_ID, dialogBar.ID);
    }

    #region public properties
    /// <summary>
    /// Gets the ID of this filter
    /// </summary>
    public Int64 ID
    {
      get
      {
        return this.GetValueType<Int64>(ATTR_ID, Int64.MinValue);
      }
    }
    /// <summary>
    /// Gets or sets the name of this filter
    /// </summary>
    [AttributeValidationRule(DialogBarFilterList.TABLE_NAME, DialogBarFilter.ATTR_NAME)]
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
    /// Gets or sets the user group ID of this filter
    /// </summary>
    [AttributeValidationRule(DialogBarFilterList.TABLE_NAME, DialogBarFilter.ATTR_USERGROUP_ID)]
    public string UserGroupId
    {
      get
      {
        return this.GetObject<string>(ATTR_USERGROUP_ID);
      }
      set
      {
        this[ATTR_USERGROUP_ID] = value;
      }
    }
    /// <summary>
    /// Gets the dialog bar ID of this filter
    /// </summary>
    [AttributeValidationRule(DialogBarFilterList.TABLE_NAME, DialogBarFilter.ATTR_BAR_ID)]
    public Int64 BarId
    {
      get
      {
        // Returns 0 when BAR_ID is missing, unlike ID, which returns Int64.MinValue.
        return this.GetValueType<Int64>(ATTR_BAR_ID, 0L);
      }
    }
    /// <summary>
    /// Gets the dialog bar associated to this filter
    /// </summary>
    public DialogBar Bar
    {
      get
      {
        return this.dialogBar;

      }
    }
    #endregion public properties

    public bool Equals(DialogBarFilter other)
    {
      if (other == null)
        return false;
      // Filters are compared by their stored ID, not by reference.
      Int64? id1 = this.GetNullable<Int64>(ATTR_ID);
      Int64? id2 = other.GetNullable<Int64>(ATTR_ID);

      if (id1.HasValue && id2.HasValue)
        return id1.Value == id2.Value;
      else
        return ReferenceEquals(this, other);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DialogBarFilter);
    }

    public override int GetHashCode()
    {
      // The hash comes from ID, so all filters without an ID share one hash.
      return this.ID.GetHashCode();
    }

  }

  public class DialogBarFilterList : MetaDataList<DialogBarFilter>
  {
    public const string TABLE_NAME = "TB_GN_DIALOG_BAR_FILTER";
    DBTable table;
    readonly DialogBar dialogBar;

    /// <summary>
    /// The factory binds every entry this list creates to the same dialog bar. Each new entry
    /// therefore gets that bar's ID as BAR_ID.
    /// </summary>
    internal DialogBarFilterList(DialogBar dialogBar)
      : base(() => new DialogBarFilter(dialogBar))
    {
      if (dialogBar == null)
        throw new ArgumentNullException("dialogBar");

      this.dialogBar = dialogBar;
    }

    /// <summary>
    /// Gets the connection associated to this record set.
    /// </summary>
    public new TBConnection Connection
    {
      get
      {
        return this.dialogBar.Connection;
      }
    }
    /// <summary>
    /// Gets the table used to read the data (retrieve the data from the database)
    /// </summary>
    protected override Table Table
    {
      get
      {
        // The table object is created on first use and then reused for the life of this list.
        if (table == null)
        {
          table = new DBTable(Connection, DialogBarFilterList.TABLE_NAME);
          return table;
        }
        else
          return table;
      }
    }
    /// <summary>
    /// Gets the filter to retrieve only the filters that belong to the dialog bar
    /// </summary>
    /// <param name="table"></param>
    /// <param name="joinTables"></param>
    /// <returns></returns>
    protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
    {
      Column colBarId = new Column(table, DialogBarFilter.ATTR_BAR_ID);
      // Only rows whose BAR_ID equals the owning bar's ID are loaded into this list.
      return colBarId == this.dialogBar.ID;
    }

    public DialogBarFilter this[int index]
    {
      [Autodesk.Map.IM.Exception.DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }
    /// <summary>
    /// Gets the Dialog bar filter with the given ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public DialogBarFilter this[Int64 ID]
    {
      get
      {
        DialogBarFilter dbf;
        // The lookup goes through the unique ID index and returns null when no filter has that ID.
        if (TryGetWithIndex(DialogBarFilter.ATTR_ID, ID, out dbf))
          return dbf;
        return null;
      }
    }

  }


  public class DialogBarList : MetaDataList<DialogBar>
  {
    public const string tableName = "TB_GN_DIALOG_BAR";
    internal readonly DialogList dialogList;
    DBTable table;

    /// <summary>
    /// Returns all the Dialog Bar for the Given Dialog Connection
    /// </summary>
    /// <param name="dialogList">DialogList</param>
    internal DialogBarList(DialogList dialogList)
      : base(() => new DialogBar())
    {
      if (dialogList == null)
        throw new ArgumentNullException("dialogList");
      this.dialogList = dialogList;
    }

    /// <summary>
    /// Gets the connection associated to the record set
    /// </summary>
    public new TBConnection Connection
    {
      get
      {
        return this.dialogList.Connection;
      }
    }
    /// <summary>
    /// Gets the table associated to this record set
    /// </summary>
    protected override Table Table
    {
      get
      {
        if (table == null)
        {
          // The table object is created on first use and then reused for the life of this list.
          table = new DBTable(Connection, DialogBarList.tableName);
          return table;
        }
        else
          return table;
      }
    }
    /// <summary>
    /// Returns the row associated to the given index
    /// </summary>
    /// <param name="index">The index</param>
    /// <returns></returns>
    public DialogBar this[int index]
    {
      [Autodesk.Map.IM.Exception.DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }
    /// <summary>
    /// Gets the Dialog bar with the given ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public DialogBar this[Int64 ID]
    {
      get
      {
        DialogBar dbt;
        // The lookup goes through the unique ID index and returns null when nothing matches.
        if (TryGetWithIndex("ID", ID, out dbt))
          return dbt;
        return null;
      }
    }
    /// <summary>
    /// Gets the Dialog bar with the given name
    /// </summary>
    /// <param name="Name"></param>
    /// <returns></returns>
    public DialogBar this[string Name]
    {
      get
      {
        DialogBar dbt;
        // The lookup goes through the unique NAME index, with the name matched exactly as given.
        // It returns null when nothing matches.
        if (TryGetWithIndex("NAME", Name, out dbt))
          return dbt;
        return null;
      }
    }

    /// <summary>
    /// Returns the toolbar id
    /// If no toolbar with this name exists, a new one is inserted and its id returned
    /// </summary>
    /// <param name="toolbarName"></param>
    /// <param name="connection"></param>
    /// <returns></returns>
    internal static Int64 GetToolBarId(string toolbarName, TBConnection connection)
    {
      // A separate table object is opened on the given connection, so this works without a loaded
      // DialogBarList.
      DBTable toolbarlist = new DBTable(connection, tableName);
      Rows rows = toolbarlist.GetRows();
      // When the toolbar table is empty, the four default toolbars are seeded first with fixed IDs
      // 1 to 4 and names taken from resources. A lookup on an empty table can therefore find one
      // of the defaults instead of inserting a duplicate.
      if (rows.Count == 0)
      {
        Row row1 = new Row(toolbarlist);
        row1.Attributes["ID"].Value = 1;
        row1.Attributes["NAME"].Value = Autodesk.Map.IM.Data.Properties.Resources.GenericFormsDialogToolbarFeature;
        toolbarlist.InsertRow(ref row1);
        Row row2 = new Row(toolbarlist);
        row2.Attributes["ID"].Value = 2;
        row2.Attributes["NAME"].Value = Autodesk.Map.IM.Data.Properties.Resources.GenericFormsDialogToolbarDomain;
        toolbarlist.InsertRow(ref row2);
        Row row3 = new Row(toolbarlist);
        row3.Attributes["ID"].Value = 3;
        row3.Attributes["NAME"].Value = Autodesk.Map.IM.Data.Properties.Resources.GenericFormsDialogToolbarOthers;
        toolbarlist.InsertRow(ref row3);
        Row row4 = new Row(toolbarlist);
        row4.Attributes["ID"].Value = 4;
        row4.Attributes["NAME"].Value = Autodesk.Map.IM.Data.Properties.Resources.GenericFormsDialogToolbarLabel;
        toolbarlist.InsertRow(ref row4);
      }

      string pwsCondition;
      DataParameter pClause;
      // The name is turned into a condition on NAME by the connection. Any parameter it produces
      // is passed separately, and it is only added when one was produced.
      pwsCondition = connection.BuildSingleCondition(toolbarName, toolbarlist.Attributes["NAME"], out pClause);

      ICollection<DataParameter> col = new List<DataParameter>();
      if (pClause != null)
        col.Add(pClause);



      Rows rs = toolbarlist.GetRows(pwsCondition, col);
      // NAME has a unique index, so the first matching row is taken as the toolbar.
      if (rs.Count > 0)
        return rs[0].Attributes.Get("ID").ValueLong;
      else
      {
        // No ID is set here. The value returned is read from the row after InsertRow and UpdateRow
        // have run on it.
        Row row = new Row(toolbarlist);
        row.Attributes["NAME"].Value = toolbarName;
        toolbarlist.InsertRow(ref row);
        toolbarlist.UpdateRow(ref row);
        return row.Attributes["ID"].ValueLong;
      }
    }
  }

  internal class ControlComparer : IComparer<Control>
  {
    /// <summary>
    /// Orders controls by ascending ID. Both arguments must be non-null.
    /// </summary>
    public int Compare(Control x, Control y)
    {
      return x.ID.CompareTo(y.ID);
    }
  }
}
