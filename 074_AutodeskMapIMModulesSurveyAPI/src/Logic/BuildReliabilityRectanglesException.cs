/*
 * Exception raised when building reliability rectangles for a calculation project fails. It wraps
 * the cause, and the project FID is the message argument.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// The constructor passes the FID as text in a one-element argument array for the resource
    /// message.
    /// </summary>
    public class BuildReliabilityRectanglesException : SurveyException
    {
        #region Constructors

        /// <summary>
        /// Erstellt eine <see cref="BuildReliabilityRectanglesException"/>.
        /// </summary>
        /// <param name="innerException">innere Ausnahme</param>
        /// <param name="calcProjectFID">culculateProjectFID</param>
        public BuildReliabilityRectanglesException(Exception innerException, long calcProjectFID)
            : base(Resources.FailedBuildingReliabilityRectangle, innerException, new string[] { Convert.ToString(calcProjectFID) })
        {
        }
        #endregion
    }
}
