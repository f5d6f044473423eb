/*
 * Holds the domain mappings stored in TB_MIG_MAPPING_DOMAIN for one configuration and exposes them
 * for enumeration. LinkedDomains starts empty. Refresh reads the rows for its ConfigItem's Id over
 * the manager's target connection, in SEQ order. It hands each row to a new LinkedDomainsItem,
 * whose Load copies the columns into its properties. Enumeration returns whatever the last Refresh
 * loaded, and each item derives a display image and colour from its CompleteDefined flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.OracleDataImport.Config
{
  internal class LinkedDomains : IEnumerable
  {
    #region Constructor
    /// <summary>
    /// The ConfigItem supplies both the CONFIG_ID filter and, through its collection's manager, the
    /// database connection. Refresh and TargetConnection therefore need it to be non-null.
    /// </summary>
    internal LinkedDomains(ConfigItem configItem)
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
        // Each access walks from the config item through its collection to the manager, so the
        // connection is looked up again every time instead of being kept in a field.
        return _configItem.GetConfigItems().GetManager().TargetConnection;
      }
    }

    public void Refresh()
    {
      // Clearing first makes repeated calls replace the list instead of appending the same rows
      // again.
      _Items.Clear();
      Data.Tools.RecordReader reader = new Data.Tools.RecordReader(TargetConnection);
      // The Id is concatenated into the filter, so only rows of this configuration are read. ORDER
      // BY SEQ makes enumeration follow the stored sequence.
      reader.Open("select * from TB_MIG_MAPPING_DOMAIN where config_id=" + _configItem.Id.ToString() + " order by SEQ");
      while (reader.Read())
      {
        LinkedDomainsItem item = new LinkedDomainsItem();
        item.Load(reader);
        _Items.Add(item);
      }
      // The reader is closed only after Read has returned false for the last row.
      reader.Close();
    }

    /// <summary>
    /// Hands out the list's own enumerator, so a Refresh during enumeration modifies the list and
    /// makes the enumerator throw on its next step.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return _Items.GetEnumerator();
    }

    #endregion

    #region Data Fields
    private ConfigItem _configItem = null;
    private List<LinkedDomainsItem> _Items = new List<LinkedDomainsItem>();
    #endregion
  }

  internal class LinkedDomainsItem
  {

    #region Properties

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

    public string SourceKeyColumnName
    {
      get
      {
        return _SourceKeyColumnName;
      }
      set
      {
        _SourceKeyColumnName = value;
      }
    }

    public string TargetKeyColumnName
    {
      get
      {
        return _TargetKeyColumnName;
      }
      set
      {
        _TargetKeyColumnName = value;
      }
    }

    public string SourceCaptionColumnName
    {
      get
      {
        return _SourceCaptionColumnName;
      }
      set
      {
        _SourceCaptionColumnName = value;
      }
    }

    public string TargetCaptionColumnName
    {
      get
      {
        return _TargetCaptionColumnName;
      }
      set
      {
        _TargetCaptionColumnName = value;
      }
    }

    public string SourceKeyColumnType
    {
      get
      {
        return _SourceKeyColumnType;
      }
      set
      {
        _SourceKeyColumnType = value;
      }
    }

    public string TargetKeyColumnType
    {
      get
      {
        return _TargetKeyColumnType;
      }
      set
      {
        _TargetKeyColumnType = value;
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

    #endregion

    #region Data Fields
    private int _Id;
    private int _ConfigId;
    private int _Seq;
    private string _SourceTableName;
    private string _TargetTableName;
    private string _SourceKeyColumnName;
    private string _TargetKeyColumnName;
    private string _SourceCaptionColumnName;
    private string _TargetCaptionColumnName;
    private string _SourceKeyColumnType;
    private string _TargetKeyColumnType;
    private bool _CompleteDefined;
    #endregion

    #region Implementation
    /// <summary>
    /// Copies one row into the properties by column name. The reader must already be positioned on
    /// a row, as Refresh ensures by calling Load only after Read returns true. The select * in
    /// Refresh must return every column named here.
    /// </summary>
    internal void Load(Data.Tools.RecordReader reader)
    {
      Id = reader.IntValue("ID");
      Seq = reader.IntValue("SEQ");
      ConfigId = reader.IntValue("CONFIG_ID");
      SourceTableName = reader.StrValue("SOURCE_TABLE_NAME");
      SourceKeyColumnName = reader.StrValue("SOURCE_KEY_COLUMN_NAME");      
      TargetTableName = reader.StrValue("TARGET_TABLE_NAME");

      TargetKeyColumnName = reader.StrValue("TARGET_KEY_COLUMN_NAME");
      SourceCaptionColumnName = reader.StrValue("SOURCE_CAPTION_COLUMN_NAME");
      TargetCaptionColumnName = reader.StrValue("TARGET_CAPTION_COLUMN_NAME");
      SourceKeyColumnType = reader.StrValue("SOURCE_KEY_COLUMN_TYPE");
      TargetKeyColumnType = reader.StrValue("TARGET_KEY_COLUMN_TYPE");
      CompleteDefined = reader.BoolValue("COMPLETE_DEFINED");
    }

    public int ImageIndex
    {
      get 
      {

        int retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(ItemState.Linked.ToString());
        // A completely defined mapping gets the image keyed by the name of ItemState.Complete. Any
        // other mapping gets the image keyed "Exclamation", so the value assigned above is
        // replaced in both branches.
        if (this.CompleteDefined)
        {
          retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(ItemState.Complete.ToString());
        }
        else
        {
          retValue = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex("Exclamation");
        }

        return retValue; 
      
      }
    }

    /// <summary>
    /// Green, passed through MigrationManager.UseColor, for a completely defined domain mapping,
    /// and red when CompleteDefined is false.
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
        return retValue;
      }
    }
    #endregion
  }
}
