/*
 * Signals that a survey measure does not match a net plan line. It passes the measure FID and both
 * field point identifiers as strings, empty where an argument is null.
 */
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	public class MeasureNoMatchException : SurveyException
	{
	    /// <summary>
	    /// Unlike the add-failure exception, no inner exception is passed to the base.
	    /// </summary>
	    public MeasureNoMatchException(SurveyMeasure surMeasure, SurveyFieldPoint fromFieldPoint, SurveyFieldPoint toFieldPoint)
            : base(Resources.MeasureDoesnotMatchNetplanline, surMeasure != null ? System.Convert.ToString(surMeasure.FID) : string.Empty, fromFieldPoint != null ? fromFieldPoint.Identifier : string.Empty, toFieldPoint != null ? toFieldPoint.Identifier : string.Empty) 
		{
		}
	}
}
