using System;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
  /// <summary>
  /// This exception occures when trying to access an unexisting calculation project.
  /// </summary>
  public class NoCalcProjectInDatabaseException : SurveyException {
    /// <see cref="NoCalcProjectInDatabaseException(long)"/>
    public NoCalcProjectInDatabaseException(long calcProjectFID)
      : base(Resources.NoCalcProjectExistInDB, new string[] { Convert.ToString(calcProjectFID) }) {
    }
  }
}
