/*
 * Exception signalling that a survey calculation project has no compensation results; its message
 * is a resource template filled with the project's name, passed to the SurveyException base.
 */
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.PointCalculation
{
    public class NoCompensationResultsException : SurveyException
    {
        #region Constructors

        /// <summary>
        /// surCalcProject must not be null, because its Name is read while the base constructor is
        /// being called.
        /// </summary>
        public NoCompensationResultsException(SurveyCalculationProject surCalcProject)
            : base(Resources.NoCompensateResultForCalculationProject, surCalcProject.Name)
        { }

        #endregion Constructors
    }
}
