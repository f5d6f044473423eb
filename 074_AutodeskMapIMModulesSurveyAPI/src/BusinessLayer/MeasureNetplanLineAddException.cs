/*
 * Signals that adding a survey measure to a net plan line failed. It hands the base exception a
 * resource message, the inner exception, the measure FID and both field point identifiers.
 */
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	public class MeasureNetplanLineAddException : SurveyException
	{
	    /// <summary>
	    /// A null measure or field point becomes an empty string instead of a value.
	    /// </summary>
	    public MeasureNetplanLineAddException(System.Exception innerException, SurveyMeasure surMeasure, SurveyFieldPoint fromFieldPoint, SurveyFieldPoint toFieldPoint)
            : base(Resources.FailedAddingMeasureToNetplanline, innerException, surMeasure != null ? System.Convert.ToString(surMeasure.FID) : string.Empty, fromFieldPoint != null ? fromFieldPoint.Identifier : string.Empty, toFieldPoint != null ? toFieldPoint.Identifier : string.Empty) 
		{
		}
	}
}
