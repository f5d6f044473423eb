using System;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// Exception beim Erstellen der Netplan-Objekte
    /// </summary>
    public class BuildNetplanLinesException : SurveyException
    {
        /// <summary>
        /// Erstellt eine <see cref="BuildNetplanLinesException"/>.
        /// </summary>
        /// <param name="innerException">innere Ausnahme</param>
        /// <param name="calcProjectFID">culculateProjectFID</param>
        public BuildNetplanLinesException(Exception innerException, long calcProjectFID)
            : base(Resources.FailedBuildingNetplanLine, innerException, new string[] { Convert.ToString(calcProjectFID) })
        {
        }
    }
}
