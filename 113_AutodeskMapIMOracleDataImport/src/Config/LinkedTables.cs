/*
 * Holds the table mappings stored in TB_MIG_MAPPING_TABLE for one configuration, loads and adds
 * them, and derives display state for each mapping. On Refresh, LinkedTables reads the rows for
 * its ConfigItem's Id in SEQ order into LinkedTablesItem objects, and Count and enumeration
 * reflect only that cached list. Contains instead counts matching rows in the database itself. Add
 * inserts a row through a RecordWriter and then calls Refresh so the cached list includes it. Each
 * LinkedTablesItem turns its flags into a colour, an image index and a text naming the transfer
 * method, with ItemState member names serving as image keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.OracleDataImport.Config
{
  internal class LinkedTables : IEnumerable
  {
    #region Constructor
    internal LinkedTables(ConfigItem configItem)
    {
      _configItem = configItem;
    }
    #endregion

    #region Implementation
    public ConfigItem GetConfigItem()
    {
      return _configItem;
    }

    internal Data.Provider.Connection TargetConnection
    {
      get
      {
        return _configItem.GetConfigItems().GetManager().TargetConnection;
      }
    }

    /// <summary>
    /// Number of items loaded by the last Refresh, not a live row count. It is zero until Refresh
    /// has run.
    /// </summary>
    public int Count
    {
      get
      {
        return _Items.Count;
      }
    }

    public void Refresh()
    {
      // Clearing before reading makes each call replace the cached list, and ORDER BY SEQ fixes
      // the enumeration order.
      _Items.Clear();
      Data.Tools.RecordReader reader = new Data.Tools.RecordReader(TargetConnection);
      reader.Open("select * from TB_MIG_MAPPING_TABLE where CONFIG_ID=" + _configItem.Id + " order by SEQ");
      while (reader.Read())
      {
        LinkedTablesItem item = new LinkedTablesItem();
        item.Load(reader);
        _Items.Add(item);
      }
      reader.Close();
    }

    public IEnumerator GetEnumerator()
    {
      return _Items.GetEnumerator();
    }


    /// <summary>
    /// Both sides are upper-cased, so "Parcel" and "PARCEL" match the same row. Doubling each
    /// single quote keeps a name such as A'B inside its SQL string literal. Returns true for one or
    /// more matching rows and false for zero. A null name throws on ToUpper before any query runs.
    /// </summary>
    public bool Contains(string sourceTable, string targetTable)
    {
      string s = "select count(*) from TB_MIG_MAPPING_TABLE where " + "config_id=" + _configItem.Id.ToString() + " and " + "upper(SOURCE_TABLE_NAME)='" + sourceTable.ToUpper().Replace("'", "''") + "' and upper(TARGET_TABLE_NAME)='" + targetTable.ToUpper().Replace("'", "''") + "'";
      Int64 count = _configItem.GetConfigItems().GetManager().TargetConnectionTools.LngValue(s);
      return (count > 0); 
    }

    /// <summary>
    /// Inserts one mapping row for this configuration with an empty FILTER and USE_LOADER off. ID
    /// and SEQ are written with WriteNext rather than an explicit value. No duplicate check is made
    /// here, but Contains can be called beforehand.
    /// </summary>
    public void Add(string sourceTable, string targetTable)
    {
      Data.Tools.RecordWriter writer = new Autodesk.Map.IM.Data.Tools.RecordWriter(this._configItem.GetConfigItems().GetManager().TargetConnectionTools.Connection,"TB_MIG_MAPPING_TABLE");
      writer.WriteNext("ID");
      writer.WriteNext("SEQ");
      writer.Write("SOURCE_TABLE_NAME", sourceTable);
      writer.Write("TARGET_TABLE_NAME", targetTable);
      writer.Write("FILTER", "");
      writer.Write("CONFIG_ID", this.GetConfigItem().Id);
      // A side named with the literal text "NULL" makes the mapping inactive. For example,
      // Add("ROADS", "NULL") stores ACTIVE as false. The non-short-circuit | evaluates both
      // comparisons, which has no side effect here.
      if (sourceTable == "NULL" | targetTable =="NULL")
      {
        writer.Write("ACTIVE", false);
      }
      else
      {
        writer.Write("ACTIVE", true);
      }
      writer.Write("USE_LOADER", false);
      writer.Insert();
      // Reloading keeps Count and enumeration in step with the row just inserted.
      this.Refresh();
    }
    #endregion

    #region Data Fields
    private ConfigItem _configItem = null;
    private List<LinkedTablesItem> _Items = new List<LinkedTablesItem>();
    #endregion
  }

  internal class LinkedTablesItem
  {
    #region Properties
    public int ConfigId
    {
      get
      {
        return _ConfigId;
      }
      set
      {
        _ConfigId = value;
      }
    }

    public int Id
    {
      get
      {
        return _Id;
      }
      set
      {
        _Id = value;
      }
    }

    public int Seq
    {
      get
      {
        return _Seq;
      }
      set
      {
        _Seq = value;
      }
    }
    
    public string SourceTableName
    {
      get
      {
        return _SourceTableName;
      }
      set
      {
        _SourceTableName = value;
      }
    }

    public string TargetTableName
    {
      get
      {
        return _TargetTableName;
      }
      set
      {
        _TargetTableName = value;
      }
    }

    public bool Active
    {
      get
      {
        return _Active;
      }
      set
      {
        _Active = value;
      }
    }


    public bool UseLoader
    {
      get
      {
        return _UseLoader;
      }
      set
      {
        _UseLoader = value;
      }
    }


    public bool UseDistinct
    {
      get
      {
        return _UseDistinct;
      }
      set
      {
        _UseDistinct = value;
      }
    }


    public bool UseUpdate
    {
      get
      {
        return _UseUpdate;
      }
      set
      {
        _UseUpdate = value;
      }
    }


    public bool UseApi
    {
      get
      {
        return _UseApi;
      }
      set
      {
        _UseApi = value;
      }
    }


    public string Filter
    {
      get
      {
        return _Filter;
      }
      set
      {
        _Filter = value;
      }
    }


    public string UpdateFilter
    {
      get
      {
        return _UpdateFilter;
      }
      set
      {
        _UpdateFilter = value;
      }
    }


    public bool CompleteDefined
    {
      get
      {
        return _CompleteDefined;
      }
      set
      {
        _CompleteDefined = value;
      }
    }


    public string Commentary
    {
      get
      {
        return _Commentary;
      }
      set
      {
        _Commentary = value;
      }
    }
    #endregion

    #region Implementation
    /// <summary>
    /// Reads columns by name from the current row. The select * in Refresh must include each of
    /// them, CONFIG_ID and USE_API among them.
    /// </summary>
    internal void Load(Data.Tools.RecordReader reader)
    {
      Id = reader.IntValue("ID");
      Seq = reader.IntValue("SEQ");
      SourceTableName = reader.StrValue("SOURCE_TABLE_NAME");
      TargetTableName = reader.StrValue("TARGET_TABLE_NAME");
      Filter = reader.StrValue("FILTER");
      Active = reader.BoolValue("ACTIVE");
      UseLoader = reader.BoolValue("USE_LOADER");
      Commentary = reader.StrValue("COMMENTARY");

      UseDistinct = reader.BoolValue("USE_DISTINCT");
      UseUpdate = reader.BoolValue("USE_UPDATE");
      UpdateFilter = reader.StrValue("UPDATE_FILTER");
      CompleteDefined = reader.BoolValue("COMPLETE_DEFINED");
      ConfigId = reader.IntValue("CONFIG_ID");
      UseApi = reader.BoolValue("USE_API");
    }

    /// <summary>
    /// Later checks override earlier ones: an inactive mapping is gray whatever its completeness,
    /// an active incomplete one is red, and the rest are green. For example, CompleteDefined true
    /// with Active false yields gray.
    /// </summary>
    public System.Drawing.Color Color
    {
      get
      {
        System.Drawing.Color retValue = MigrationManager.UseColor(System.Drawing.Color.Green);
        if (this.CompleteDefined == false)
        {
          retValue = MigrationManager.UseColor(System.Drawing.Color.Red);
        }
        if (this.Active == false)
        {
          retValue = MigrationManager.UseColor(System.Drawing.Color.Gray);
        }
        return retValue;
      }
    }

    /// <summary>
    /// Inactivity overrides completeness. An inactive mapping gets the NotActive image; otherwise
    /// it gets the Complete image when CompleteDefined is true and the "Exclamation" image when it
    /// is false.
    /// </summary>
    public int ImageIndex
    {
      get 
      {

        int retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(ItemState.Linked.ToString());

        if (this.CompleteDefined)
        {
          retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(ItemState.Complete.ToString());
        }
        else
        {
          retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex("Exclamation");
        }

        if (this.Active == false)
        {
          retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(ItemState.NotActive.ToString());
        }

        

        return retValue; 
      
      }
    }

    /// <summary>
    /// The flags are checked in a fixed priority: update, then API, then loader, with the insert
    /// statement as the fallback. An item with both UseUpdate and UseLoader true therefore reports
    /// the update method text.
    /// </summary>
    public string PropertyInfo
    {

      get
      {
        string s = "";
        if (this.UseUpdate == true)
        {
          s = Properties.Resources.MethodeUpdateStatement;
        }
        else if (this.UseApi == true)
        {
          s = Properties.Resources.MethodeTopobaseAPI;
        }
        else if (this.UseLoader == true)
        {
          s = Properties.Resources.MethodeSqlLoader;
        }
        else
        {
          s = Properties.Resources.MethodeInsertStatement;
        }

        return s;
      }
    }
    #endregion



    #region Data Fields
    private int _ConfigId;
    private int _Id;
    private int _Seq;
    private string _SourceTableName;
    private string _TargetTableName;
    private bool _Active;
    private bool _UseLoader;
    private bool _UseDistinct;
    private bool _UseUpdate;
    private bool _UseApi;
    private string _Filter;
    private string _UpdateFilter;
    private bool _CompleteDefined;
    private string _Commentary;
    #endregion
  }
}

namespace Autodesk.Map.IM.OracleDataImport
{
  /// <summary>
  /// The item classes pass member names through ToString as image keys, so renaming a member
  /// changes which image GetImageIndex looks up.
  /// </summary>
  internal enum ItemState:int
  {
    Linked,
    NotLinked,
    EmptyNotLinked,
    NotActive,
    View,
    Complete,
    InComplete
  }
}
