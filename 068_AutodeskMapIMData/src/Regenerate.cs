/*
 * Represents one row of the TB_REGENERATE metadata table, whose columns are declared by the Field
 * attributes: a read-only ID, a source feature class ID, a target feature class ID and a select
 * statement. Values are written through the MetaDataEntry indexer. The two feature class
 * properties resolve the stored IDs through the connection's FeatureClasses collection.
 */
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data
{
  [Field("ID", typeof(long), HasIndex=true, IndexIsUnique=true, IsReadOnly=true)]
  [Field("F_CLASS_ID", typeof(long), HasIndex=true, IndexIsUnique=false)]
  [Field("SELECT_STATEMENT", typeof(string))]
  [Field("TARGET_F_CLASS_ID", typeof(long))]
  public class Regenerate : MetaDataEntry
  {
    private TBConnection _tbConnection;

    internal const string ATTR_ID = "ID";
    internal const string ATTR_F_CLASS_ID = "F_CLASS_ID";
    internal const string ATTR_SELECT_STATEMENT = "SELECT_STATEMENT";
    internal const string ATTR_TARGET_F_CLASS_ID = "TARGET_F_CLASS_ID";

    public Regenerate(TBConnection tbConnection)
    {
      this._tbConnection = tbConnection;
    }

    /// <summary>
    /// ID is read-only, so it is written through SetReadOnlyValue rather than through the indexer
    /// that the other properties use.
    /// </summary>
    public Regenerate(TBConnection tbConnection, long id, long featureClassID, long targetFeatureClassID, string selectStatement) : this(tbConnection)
    {
      this.SetReadOnlyValue(Regenerate.ATTR_ID, (object) id);
      this.FeatureClassID = featureClassID;
      this.TargetFeatureClassID = targetFeatureClassID;
      this.SelectStatement = selectStatement;
    }

    /// <summary>
    /// Each long getter here passes -1 as the default to GetValueType, for example on an entry made
    /// with the one-argument constructor before any value is set.
    /// </summary>
    public long ID
    {
      get
      {
        return this.GetValueType<long>(Regenerate.ATTR_ID, -1L);
      }
    }

    [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_REGENERATE", "F_CLASS_ID")]
    public long FeatureClassID
    {
      get
      {
        return this.GetValueType<long>(Regenerate.ATTR_F_CLASS_ID, -1L);
      }
      set
      {
        this[Regenerate.ATTR_F_CLASS_ID] = (object) value;
      }
    }

    [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_REGENERATE", "TARGET_F_CLASS_ID")]
    public long TargetFeatureClassID
    {
      get
      {
        return this.GetValueType<long>(Regenerate.ATTR_TARGET_F_CLASS_ID, -1L);
      }
      set
      {
        this[Regenerate.ATTR_TARGET_F_CLASS_ID] = (object) value;
      }
    }

    [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_REGENERATE", "SELECT_STATEMENT")]
    public string SelectStatement
    {
      get
      {
        return this.GetObject<string>(Regenerate.ATTR_SELECT_STATEMENT);
      }
      set
      {
        this[Regenerate.ATTR_SELECT_STATEMENT] = (object) value;
      }
    }

    /// <summary>
    /// Looks up the feature class by the current FeatureClassID on every read. Nothing is cached,
    /// so a changed ID takes effect immediately.
    /// </summary>
    public FeatureClass FeatureClass
    {
      get
      {
        return (FeatureClass) this._tbConnection.FeatureClasses[this.FeatureClassID];
      }
    }

    public FeatureClass TargetFeatureClass
    {
      get
      {
        return (FeatureClass) this._tbConnection.FeatureClasses[this.TargetFeatureClassID];
      }
    }
  }
}
