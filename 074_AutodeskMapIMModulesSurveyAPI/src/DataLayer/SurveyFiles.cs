using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
  /// <summary> Collection of SurveyFile objects</summary>
  public class SurveyFiles: RowWrapperListBase<SurveyFile, SurveyFile.DataColumnDefinition>
  {
    TBConnection connection = null;
    private long fidCalculationProject;

    //Search the FileID that is use bij the fieldpoints and controldistance of a sessions of calculation project
    private const string SQLWhereFileFIDs = "FID IN (SELECT FID_FILE FROM TB_SUR_SESSION\tWHERE FID_PROJECT={0} UNION SELECT DISTINCT FID_FILE FROM TB_SUR_CONTROL_DISTANCE WHERE FID_PROJECT={0})";
    
    /// <summary> Constructor </summary>
    /// <param name="connection"></param>
    public SurveyFiles(TBConnection connection)
    {
      this.connection = connection;
      if (connection == null || connection.State != System.Data.ConnectionState.Open)
        throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
      // long.MinValue means no project filter, so LoadList loads every row of TB_SUR_FILE.
      fidCalculationProject = long.MinValue;
      LoadList();
    }

    ///<summary> Load only the files that are connected to the calculation project</summary>
    public SurveyFiles(TBConnection connection, long fidCalculationProject)
    {
      this.connection = connection;
      if (connection == null || connection.State != System.Data.ConnectionState.Open)
        throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
      this.fidCalculationProject = fidCalculationProject;
      LoadList();
    }
    #region Private Methodes
    /// <summary>
    /// Initializes the SurveyFileList. Loads all surveyfile objects from the feature class
    /// </summary>
    private void LoadList()
    {
      try
      {
        FeatureClass fc = connection.FeatureClasses["TB_SUR_FILE"];
        // The project FID is put into the SQL text with string.Format; the filter selects the
        // files referenced by the project's sessions or control distances.
        var fl = (fidCalculationProject == long.MinValue) ? fc.GetFeatures() : fc.GetFeatures(string.Format(SQLWhereFileFIDs, fidCalculationProject) );
        foreach (Feature row in fl)
        {
          SurveyFile file = new SurveyFile(this.connection, row);
          Add(file);
        }
      }
      catch (Exception e)
      {
        // Critical exceptions are rethrown unchanged; all others are wrapped with the object type
        // name.
        if (!e.IsNoCritical())
          throw;
        else
          throw new LoadLayerObjectsException(e, "SurveyFile");
      }
    }
    #endregion
  }
}
