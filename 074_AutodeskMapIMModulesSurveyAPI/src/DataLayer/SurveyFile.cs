using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
  /// <summary> SurveyFile class contains the 'File' data</summary>
  [System.Diagnostics.DebuggerDisplay("{typeof(SurveyFile).FullName}, FID: {FID}, FileName: {FileName}")]
  public class SurveyFile : LightDataRowWrapper<SurveyFile.DataColumnDefinition>
  {
    /// <summary> Columns of the TB_SUR_FILE table></summary>
    [DataTable("TB_SUR_FILE", true, false)]
    public enum DataColumnDefinition
    {
      /// <summary> Name of the FileName column in the DataTable</summary>
      [DataColumn("FILENAME", typeof(StringSurveyDBConverter))]
      FileName,

      /// <summary> Name of the FieldDate column in the DataTable></summary>
      [DataColumn("FIELDDATE", typeof(DateTimeSurveyDBConverter))]
      FieldDate,

      /// <summary> Name of the Remark column in the DataTable</summary>
      [DataColumn("REMARK", typeof(StringSurveyDBConverter))]
      Remark
    } ;

    public SurveyFile(TBConnection connection, long fidFile) : base(connection)
    {
      // This loads an existing row by FID and treats it as persistent, not new.
      var f = this.GetFeature(fidFile);
      CreateStructure(f, State.Persistent);
    }

    public SurveyFile(TBConnection connection, Feature feature) : base(connection)
    {
      CreateStructure(feature, State.Persistent);
    }
    /// <summary> Database columname 'FileName' </summary>
    [TableColumnValidationRuleAttribute(DataColumnDefinition.FileName)]
    public String FileName
    {
      get
      {
        return (String) GetValue(DataColumnDefinition.FileName);
      }
      set
      {
        // An empty string is stored as null, so an empty and an absent file name compare equal.
        if ( string.Empty == value )
        {
          value = null;
        }
        // The check runs before trimming, so a value that differs only by surrounding spaces still
        // counts as a change and raises a notification.
        if ( !string.Equals(value, FileName) )
        {
          if ( value != null )
          {
            value = value.Trim();
          }
          SetValue(DataColumnDefinition.FileName, value);
          NotifyAndValidate("FileName");
        }
      }
    }

    /// <summary> Database columname 'Remark' </summary>
    [TableColumnValidationRuleAttribute(DataColumnDefinition.Remark)]
    public String Remark
    {
      get
      {
        return (String) GetValue(DataColumnDefinition.Remark);
      }
      set
      {
        if ( string.Empty == value )
        {
          value = null;
        }

        // Same rule as FileName: empty becomes null and the value is trimmed only when it differs
        // from the current one.
        if ( !string.Equals(value, Remark) )
        {
          if ( value != null )
          {
            value = value.Trim();
          }
          SetValue(DataColumnDefinition.Remark, value);
          NotifyAndValidate("Remark");
        }
      }
    }

    /// <summary> Database columnname 'FieldDate' </summary>
    public DateTime FieldDate
    {
      get
      {
        // The cast fails if the column holds no value, because DateTime cannot be null.
        return (DateTime) GetValue(DataColumnDefinition.FieldDate);
      }
      set
      {
        if ( FieldDate != value )
        {
          SetValue(DataColumnDefinition.FieldDate, value);
          NotifyAndValidate("FieldDate");
        }
      }
    }

    public long FID
    {
      get { return FeatureFID; }
    }

    /// <summary>
    /// Static create method used for creating a new instance of SurveyFile holding a blank new feature
    /// </summary>
    /// <param name="connection"></param>
    /// <returns></returns>
    public static SurveyFile Create(TBConnection connection)
    {
      Feature f = CreateFeature(connection);
      var sf = new SurveyFile(connection, f);
      // The state is set to New after construction, because the constructor always marks the
      // wrapper as persistent.
      sf.SetInitialState(State.New);
      return sf;
    }
  }
}
