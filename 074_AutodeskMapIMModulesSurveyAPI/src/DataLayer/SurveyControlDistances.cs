/*
 * Loads all control-distance rows of one calculation project into a list when the list is
 * constructed. The constructor checks for an open connection and a project, then LoadList reads
 * the rows whose FID_PROJECT equals the project's FID, ordered by FID. Each feature is wrapped as
 * a Persistent SurveyControlDistance. Loading errors are either rethrown unchanged or wrapped, in
 * the same way as in SurveyCalculationProjects.
 */
#region Imports

using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using JetBrains.Annotations;

#endregion

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
    using Exception = System.Exception;

  public class SurveyControlDistances : RowWrapperListBase<SurveyControlDistance, SurveyControlDistance.DataColumnDefinition> {
    #region Fields

    [NotNull]
    private readonly TBConnection connection;

    [NotNull]
    private readonly SurveyCalculationProject surCalcProject;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SurveyControlDistances"/> class.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="surCalcProject">The survey calculation project.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public SurveyControlDistances([NotNull] TBConnection connection, [NotNull] SurveyCalculationProject surCalcProject) {
      this.connection = connection;
      // A closed connection also throws ArgumentNullException, because LoadList queries the
      // database straight away.
      if (connection == null || connection.State != System.Data.ConnectionState.Open) {
        throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
      }
      if (surCalcProject == null) {
        throw new ArgumentNullException("surCalcProject", "Survey calculation project is null.");
      }
      this.surCalcProject = surCalcProject;

      LoadList();
    }

    #endregion Constructors

    #region Methods

    /// <see cref="SurveyReadingFiles.LoadList()"/>.
    private void LoadList() {
      try {
        FeatureClass featureClass = connection.FeatureClasses[SurveyDataDictionary.TB_SUR_CONTROL_DISTANCE];
        // Rows are filtered by the project's FID and ordered by FID; for example, project FID 7
        // gives "FID_PROJECT=7". Unlike the calculation-project list, there is no unfiltered case.
        FeatureList featureList = featureClass.GetFeatures(false, string.Format("FID_PROJECT={0}", surCalcProject.FID), "FID");

        foreach (Feature feature in featureList) {
          SurveyControlDistance surveyControlDistance = new SurveyControlDistance(connection, feature);
          Add(surveyControlDistance);
        }
      } catch (Exception e) {
        // Only non-critical errors are wrapped in LoadLayerObjectsException; all others propagate
        // unchanged.
        if (!SurveyExceptionUtil.IsNoCritical(e)) {
          throw;
        }
        throw new LoadLayerObjectsException(e, "SurveyControlDistance");
      }
    }

    #endregion Methods
  }
}
