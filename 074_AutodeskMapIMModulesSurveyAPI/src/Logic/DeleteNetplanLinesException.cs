using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// Exception beim Loeschen der Netplan-Objekte
    /// </summary>
    public class DeleteNetplanLinesException : SurveyException
    {
        #region Constructors

        /// <summary>
        /// Erstellt eine <see cref="DeleteNetplanLinesException"/>.
        /// </summary>
        /// <param name="innerException">innere Ausnahme</param>
        /// <param name="calcProjectFID">culculateProjectFID</param>
        public DeleteNetplanLinesException(Exception innerException, long calcProjectFID)
            : base(Resources.FailedDeletingNetplanLine, innerException, new string[] { Convert.ToString(calcProjectFID) })
        {
        }
        #endregion
    }
}
