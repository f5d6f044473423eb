using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// Exception while deleting reliability rectangles
    /// </summary>
    public class DeleteReliabilityRectanglesException : SurveyException
    {
        #region Constructors

        /// <summary>
        /// Erstellt eine <see cref="DeleteReliabilityRectanglesException"/>.
        /// </summary>
        /// <param name="innerException">innere Ausnahme</param>
        /// <param name="calcProjectFID">culculateProjectFID</param>
        public DeleteReliabilityRectanglesException(Exception innerException, long calcProjectFID)
            : base(Resources.FailedDeletingReliabilityRectangle, innerException, new string[] { Convert.ToString(calcProjectFID) })
        {
        }
        #endregion
    }
}
