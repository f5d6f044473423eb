/*
 * Loads calculation-project rows from the database into a list and keeps each entry tied to one
 * parent project. The constructor checks the connection, records the parent FID and loads straight
 * away. The insert and set hooks then give any entry whose ParentFID differs this list's parent. A
 * parent FID of long.MinValue means "no parent": the whole table is loaded and the hooks leave
 * ParentFID alone.
 */
#region Imports

using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

#endregion

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
    using Exception = System.Exception;

  public class SurveyCalculationProjects : RowWrapperListBase<SurveyCalculationProject, SurveyCalculationProject.DataColumnDefinition> {
    #region Fields

    private TBConnection connection;

    private long fidParent;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SurveyCalculationProjects"/> class for
    /// the specified <paramref name="connection"/> and <paramref name="fidParent"/>.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="fidParent">The parent FID.</param>
    public SurveyCalculationProjects(TBConnection connection, long fidParent) {
      this.connection = connection;
      // The connection must be open because LoadList queries the database at once. A connection
      // that is not null but is closed also throws ArgumentNullException.
      if (connection == null || connection.State != System.Data.ConnectionState.Open) {
        throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
      }

      this.fidParent = fidParent;

      // Building the list reads the database, so the constructor can throw the loading exceptions
      // raised in LoadList.
      LoadList();
    }

    #endregion Constructors

    #region Methods

    /// <see cref="SurveyReadingFiles.LoadList()"/>.
    private void LoadList() {
      try {
        FeatureClass featureClass = connection.FeatureClasses[SurveyDataDictionary.TB_SUR_CALC_PROJECT];
        FeatureList featureList;
        // long.MinValue means no parent filter, so every row of the table is read.
        if (fidParent == long.MinValue) {
          featureList = featureClass.GetFeatures();
        } else {
          // Filters by parent project; for example, fidParent 42 gives the filter "FID_PROJECT =
          // 42".
          featureList = featureClass.GetFeatures(string.Format("FID_PROJECT = {0}", fidParent));
        }

        foreach (Feature feature in featureList) {
          SurveyCalculationProject surveyCalculationProject = new SurveyCalculationProject(connection, feature);
          Add(surveyCalculationProject);
        }
      } catch (Exception e) {
        // Errors that SurveyExceptionUtil does not class as non-critical are rethrown unchanged,
        // keeping their stack. All others are wrapped in LoadLayerObjectsException with the object
        // type name.
        if (!SurveyExceptionUtil.IsNoCritical(e)) {
          throw;
        }
        throw new LoadLayerObjectsException(e, "SurveyCalculationProject");
      }
    }

    /// <see cref="RowWrapperListBase{T,U}.OnInsertComplete(Int32,T)"/>.
    protected override void OnInsertComplete(int index, SurveyCalculationProject value) {
      // An entry inserted under a different parent is moved to this list's parent before the base
      // hook runs. ParentFID is written only when it differs.
      if (fidParent != long.MinValue && value.ParentFID != fidParent) {
        value.ParentFID = fidParent;
      }
      base.OnInsertComplete(index, value);
    }

    /// <see cref="RowWrapperListBase{T,U}.OnSetComplete(Int32,T,T)"/>.
    protected override void OnSetComplete(int index, SurveyCalculationProject oldValue, SurveyCalculationProject newValue) {
      // Same rule as on insert: a replacing entry is moved to this list's parent unless the list
      // was built with long.MinValue.
      if (fidParent != long.MinValue && newValue.ParentFID != fidParent) {
        newValue.ParentFID = fidParent;
      }

      base.OnSetComplete(index, oldValue, newValue);
    }

    #endregion Methods
  }
}
