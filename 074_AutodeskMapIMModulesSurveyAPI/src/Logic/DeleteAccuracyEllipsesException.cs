using System;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// Exception while deleting acc-ells.
    /// </summary>
    public class DeleteAccuracyEllipsesException : SurveyException
    {
        #region Constructors

        /// <summary>
        /// Erstellt eine <see cref="DeleteAccuracyEllipsesException"/>.
        /// </summary>
        /// <param name="innerException">innere Ausnahme</param>
        /// <param name="calcProjectFID">culculateProjectFID</param>
        public DeleteAccuracyEllipsesException(Exception innerException, long calcProjectFID)
            : base(Resources.FailedDeletingAccuracyEllipse, innerException, new string[] { Convert.ToString(calcProjectFID) })
        {
        }
        #endregion
    }
}
