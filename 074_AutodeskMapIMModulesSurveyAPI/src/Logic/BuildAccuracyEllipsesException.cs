using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// Exception while building acc-ells
    /// </summary>
    public class BuildAccuracyEllipsesException : SurveyException
    {
        #region Constructors

        /// <summary>
        /// Erstellt eine <see cref="BuildAccuracyEllipsesException"/>.
        /// </summary>
        /// <param name="innerException">innere Ausnahme</param>
        /// <param name="calcProjectFID">culculateProjectFID</param>
        public BuildAccuracyEllipsesException(Exception innerException, long calcProjectFID)
            : base(Resources.FailedBuildingAccuracyEllipse, innerException, new string[] { Convert.ToString(calcProjectFID) })
        {
        }
        #endregion
    }
}
