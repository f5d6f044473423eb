using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Exceptions
{
    using Exception = System.Exception;
	#region Exceptions

	/// <summary>
	/// Root of all survey errors. A message is a resource text filled with the string parameters,
	/// so callers must pass the parameters in the order the text expects.
	/// </summary>
	public abstract class SurveyException : Autodesk.Map.IM.Exception.IndustryModelException
	{
		public SurveyException() : base()
		{
		}

		public SurveyException(string message, Exception innerException, params string[] parameters)
			: base(message, innerException, parameters)
		{
		}

		public SurveyException(string message, params string[] parameters) : base(message, parameters)
		{
		}
	}

	/// <summary>
	/// Marks failures caused by the survey data itself, such as missing attributes, coordinates or
	/// features, as opposed to failures of the component.
	/// </summary>
	public abstract class SurveyDataException : SurveyException
	{
		public SurveyDataException() : base()
		{
		}

		public SurveyDataException(string message, Exception innerException, params string[] parameters)
			: base(message, innerException, parameters)
		{
		}

		public SurveyDataException(string message, params string[] parameters) : base(message, parameters)
		{
		}
	}

	#endregion

	#region Documents Exceptions

	public class UnexpectedException : SurveyException
	{
		/// <summary>
		/// Wraps an exception that was not expected so it still reaches callers as a survey
		/// exception with the original kept as the inner exception.
		/// </summary>
		public UnexpectedException(Exception innerException)
			: base(Resources.UnexpectedExceptionInSurvey, innerException)
		{
		}

		/// <summary>
		/// The given text is passed as a parameter of the resource message, not as the message
		/// itself.
		/// </summary>
		public UnexpectedException(string message)
			: base(Resources.ExceptionalMessageInSurvey, message)
		{
		}

		public UnexpectedException()
			: base(Resources.UnexpectedExceptionInSurvey)
		{
		}
	}

	#endregion

	#region Calculation Exceptions

	/// <summary>Exception is thrown when no movable points session exists in project</summary>
	public class MoveablePointsSessionNullException : SurveyException
	{
		/// <summary>Exception is thrown when no movable point session exists in project</summary>
		/// <param name="calcProject"></param>
		public MoveablePointsSessionNullException(SurveyCalculationProject calcProject)
			: base(Resources.NoMovablePointSessionExistsInProject, calcProject.Name)
		{
		}
	}

    /// <summary>Exception is thrown when a feature planimetric accuracy value is null</summary>
    public class FeaturePlaniAccuracyNullException : SurveyDataException
    {
        /// <summary>Exception is thrown when a feature planimetric accuracy value is null.</summary>
        /// <param name="existingPoint">The feature</param>
        /// <param name="pointnumber">The point number</param>
        public FeaturePlaniAccuracyNullException(Feature existingPoint, string pointnumber)
            : base(Resources.NoValidAccuracyPositionForFeature, ((pointnumber != null) ? pointnumber : "FID " + existingPoint.FID.ToString()), existingPoint.FeatureClass.Name)
        {
        }
    }

    /// <summary>Exception is thrown when a feature altimetric accuracy value is null</summary>
    public class FeatureAltiAccuracyNullException : SurveyDataException
    {
        /// <summary>Exception is thrown when a feature altimetric accuracy value is null.</summary>
        /// <param name="existingPoint">The feature</param>
        /// <param name="pointnumber">The point number</param>
        public FeatureAltiAccuracyNullException(Feature existingPoint, string pointnumber)
            : base(Resources.NoValidAccuracyHeightForFeature, ((pointnumber != null) ? pointnumber : "FID " + existingPoint.FID.ToString()), existingPoint.FeatureClass.Name)
        {
        }
    }
    /// <summary>Exception is thrown when a height reliable feature has no height</summary>
    public class FeatureHeightReliableNoHeightException : SurveyDataException
    {
        /// <summary>Exception is thrown when a height reliable feature has no height.</summary>
        /// <param name="existingPoint">The feature</param>
        /// <param name="pointnumber">The point number</param>
        public FeatureHeightReliableNoHeightException(Feature existingPoint, string pointnumber)
            : base(Resources.NoHeightForHeightReliableFeature, ((pointnumber != null) ? pointnumber : "FID " + existingPoint.FID.ToString()), existingPoint.FeatureClass.Name)
        {
        }
    }

	#endregion

	#region Survey Points Exceptions

	/// <summary>Exception is thrown when no movable point session exists in project</summary>
	public class MoveablePointSessionNullException : SurveyException
	{
		/// <summary>Exception is thrown when no movable point session exists in project</summary>
		/// <param name="calcProject"></param>
		public MoveablePointSessionNullException(SurveyCalculationProject calcProject)
			: base(Resources.NoMovablePointSessionExistsInProject, calcProject.Name)
		{
		}
	}	

	#endregion

	#region Field Points Exceptions

	/// <summary>Exception is thrown when a point set as a Fix point is not compatible as a fix point</summary>
	public class FieldPointNotFixCompatibleException : SurveyDataException
	{
		/// <summary>Exception is thrown when a point set as a Fix point is not compatible as a fix point</summary>
		/// <param name="fieldPoint">The field point</param>
		/// <remarks>To be a valid fix point the point should either be from the XML structure or be located in a Document and featureclass in the IM database.</remarks>
		public FieldPointNotFixCompatibleException(SurveyFieldPoint fieldPoint)
			: base(
				Resources.FieldPointIsImcompatibleAsFixPointForMissingDocumentAndFeatureclass,
				fieldPoint.Identifier)
		{
		}

		public FieldPointNotFixCompatibleException(ICollection<SurveyFieldPoint> fieldPoints)
			: base(
				Resources.FieldPointIsImcompatibleAsFixPointForMissingDocumentAndFeatureclass,
				JoinFieldPointIdentifiers(fieldPoints))
		{
		}

		/// <summary>
		/// At most five entries are shown. With more than five points, the first four identifiers
		/// are followed by "..."; for example 7 points give "A, B, C, D, ...". With exactly five
		/// points the fifth identifier is also replaced by "...".
		/// </summary>
		private static string JoinFieldPointIdentifiers(ICollection<SurveyFieldPoint> fieldPoints)
		{
			int maxFieldPoints = 5;
			// The array length is capped at five so the "..." entry always fits in the last slot.
			string[] identifiers = new string[fieldPoints.Count > maxFieldPoints ? maxFieldPoints : fieldPoints.Count];
			int i = 0;
			foreach (SurveyFieldPoint fieldPoint in fieldPoints)
			{
				// The check runs before the identifier is written, so the fifth slot always gets
				// "..." and never a point name.
				if (i + 1 >= maxFieldPoints)
				{
					identifiers[i] = "...";
					break;
				}
				identifiers[i] = fieldPoint.Identifier;
				i++;
			}
			// With an empty collection the array is empty and the joined text is empty.
			return string.Join(", ", identifiers);
		}
	}

	/// <summary>Exception is thrown when a point set as a Moveable point is not compatible as a fix or a moveable point</summary>
	public class FieldPointNotMoveableCompatibleException : SurveyDataException
	{
		/// <summary>Exception is thrown when a point set as a Moveable point is not compatible as a fix or a moveable point</summary>
		/// <param name="fieldPoint">The field point</param>
		/// <remarks>To be a valid moveable point the point should either be from the XML structure or be located in a Document and featureclass in the IM database.</remarks>
		public FieldPointNotMoveableCompatibleException(SurveyFieldPoint fieldPoint)
			: base(
				Resources.FieldPointIsImcompatibleAsMovablePointForMissingDocumentAndFeatureclass,
				fieldPoint.Identifier)
		{
		}

		/// <summary>
		/// Builds one message for a batch of points instead of raising one exception per point.
		/// </summary>
		public FieldPointNotMoveableCompatibleException(ICollection<SurveyFieldPoint> fieldPoints)
			: base(
				Resources.FieldPointIsImcompatibleAsMovablePointForMissingDocumentAndFeatureclass,
				JoinFieldPointIdentifiers(fieldPoints))
		{
		}

		/// <summary>
		/// Same listing rule as for fix points: at most four identifiers followed by "..." when
		/// five or more points are passed.
		/// </summary>
		private static string JoinFieldPointIdentifiers(ICollection<SurveyFieldPoint> fieldPoints)
		{
			int maxFieldPoints = 5;
			string[] identifiers = new string[fieldPoints.Count > maxFieldPoints ? maxFieldPoints : fieldPoints.Count];
			int i = 0;
			foreach (SurveyFieldPoint fieldPoint in fieldPoints)
			{
				if (i + 1 >= maxFieldPoints)
				{
					identifiers[i] = "...";
					break;
				}
				identifiers[i] = fieldPoint.Identifier;
				i++;
			}
			return string.Join(", ", identifiers);
		}
	}

	/// <summary>Exception thrown when a document for a fieldpoint is not found</summary>
	public class NoDocumentForFieldPointException : SurveyDataException
	{
		// DocumentName, Identifier
		public NoDocumentForFieldPointException(SurveyFieldPoint fieldPoint)
			: base(Resources.PointNotFoundInDocument, fieldPoint.DocumentName, fieldPoint.Identifier)
		{
		}
	}

	/// <summary>Exception thrown when no featureclass is found for a fieldpoint</summary>
	public class NoFeatureClassFoundForFieldPointException : SurveyDataException
	{
		// FeatureClassName, Identifier, DocumentName
		public NoFeatureClassFoundForFieldPointException(SurveyFieldPoint fieldPoint)
			: base(
				Resources.NoFeatureclassFoundForFieldpoint,
				fieldPoint.FeatureClassName,
				fieldPoint.Identifier,
				fieldPoint.DocumentName)
		{
		}
	}

	/// <summary>Exception is thrown when no feature is found for a field point</summary>
	public class NoFeatureFoundForFieldPointException : SurveyDataException
	{
		// FID, Identifier, FeatureClassName, DocumentName
		public NoFeatureFoundForFieldPointException(SurveyFieldPoint fieldPoint)
			: base(
				Resources.ExceptionMsgNoFeatureExistsForFieldpoint, fieldPoint.SourceFID.ToString(), fieldPoint.Identifier,
				fieldPoint.FeatureClassName, fieldPoint.DocumentName)
		{
		}
	}

	/// <summary>Exception is thrown when a feature doesnt have a certain attribute</summary>
	public class FeatureMissingAttributeException : SurveyDataException
	{
		// attributeName, featureClassName, documentName
		public FeatureMissingAttributeException(string attributeName, string featureClassName, string documentName)
			: base(
				Resources.ExceptionMsgMissingAttributeOnFeatureClass, attributeName, featureClassName, documentName)
		{
		}
	}

	/// <summary>Exception is thrown when distributing a point into a feature class fails</summary>
	public class DistributePointException : SurveyException
	{
		// identifier, feature class name, Document name, inner exception
		public DistributePointException(Exception innerException, string identifier, string featureClassName, string documentName)
			: base(
				Resources.FailedDistributingPointIntoFeatureclass, innerException, identifier, featureClassName,
				documentName)
		{
		}
	}

    /// <summary>Exception is thrown when a put mark is not in perimeter of a job feature class</summary>
	public class DistributeInJobOutsidePerimeterException : SurveyDataException
	{
		// identifier, feature class name, Document name, jobName, inner exception
		public DistributeInJobOutsidePerimeterException(Exception innerException, string identifier, string featureClassName, string documentName, string jobName)
			: base(
				Resources.PointOutsidePerimetrOfSelectedJob, innerException, identifier, featureClassName,
				documentName, jobName)
		{
		}
   
    }

    /// <summary>Exception is thrown when a put mark is set to a job without a perimeter</summary>
    public class DistributeInJobWithNoPerimeterException : SurveyDataException
	{
		// identifier, feature class name, Document name, jobName, inner exception
		public DistributeInJobWithNoPerimeterException(Exception innerException, string identifier, string featureClassName, string documentName, string jobName)
			: base(
				Resources.PointSetToInvalidJob,
			innerException, identifier, featureClassName,
				documentName, jobName)
		{
		}
	}

	/// <summary>Exception is thrown when a survey distributed object could not be created</summary>
	public class CreateSurveyDistributedObjException : SurveyException
	{
		/// <summary>
		/// Carries no inner exception, so only the resource text describes the failure.
		/// </summary>
		public CreateSurveyDistributedObjException()
			: base(Resources.ErroCreatingSurveyDistributedObject)
		{
		}
	}

	/// <summary>Exception is thrown when the distribution of points fails</summary>
	public class DistributePointsException : SurveyException
	{
		/// <summary>
		/// Reports the failure of a whole distribution run; the failing cause is kept only as the
		/// inner exception.
		/// </summary>
		public DistributePointsException(Exception innerException)
			: base(Resources.FailedDistributePoint, innerException)
		{
		}
	}

    /// <summary>Exception is thrown when setting a job to a connection fails</summary>
    public class SetJobToConnectionException : SurveyDataException
    {
        // jobname, featureclass name, server
        public SetJobToConnectionException(Exception innerException, FeatureClass fc, string jobName)
            : base(Resources.FailedSettingJobToConnectionForFeatureclass, innerException, jobName, fc != null ? fc.Name : null, fc != null && fc.Connection != null ? fc.Connection.Identifier.ShortConnectionString : null)
        {

        }

        // jobname
        public SetJobToConnectionException(Exception innerException, string jobName)
            : base(Resources.FailedSettingJobToConnection, innerException, jobName)
        {

        }
    }

    /// <summary>Exception is thrown when setting a job back failes</summary>
    public class SetJobBackToConnectionException : SurveyException
    {
        /// <summary>
        /// Raised when restoring the previous job fails, separate from failures while setting the
        /// job.
        /// </summary>
        public SetJobBackToConnectionException(Exception innerException)
            : base(Resources.FailedSettingJobBack, innerException)
        {

        }
    }

    /// <summary>Exception is thrown when updating a feature with geometry failed</summary>
    public class UpdateFeatureDataException : SurveyDataException
    {
        /// <summary>
        /// Exception is thrown when updating the database failed
        /// </summary>
        /// <param name="featureInfo">Special Feature informations</param>
        /// <param name="innerException">the base exception</param>
        public UpdateFeatureDataException(string featureInfo, Exception innerException)
            : base(Resources.ExceptionTextUpdateFeatureInFeatureclassFailed, innerException, featureInfo)
        {
        }

    }
    /// <summary>Exception is thrown when inserting a feature with geometry failed</summary>
    public class InsertFeatureDataException : SurveyDataException
    {
        /// <summary>
        /// Exception is thrown when inserting the database failed
        /// </summary>
        /// <param name="featureInfo">Special Feature informations</param>
        /// <param name="innerException">the base exception</param>
        public InsertFeatureDataException(string featureInfo, Exception innerException)
            : base(Resources.ExceptionTextInsertFeatureInFeatureclassFailed, innerException, featureInfo)
        {
        }

    }

	/// <summary>Exception is thrown when deleting a feature with geometry failed</summary>
	public class DeleteFeatureDataException : SurveyDataException
	{
		/// <summary>
		/// Exception is thrown when deleting the database failed
		/// </summary>
		/// <param name="featureInfo">Special Feature informations</param>
		/// <param name="innerException">the base exception</param>
		public DeleteFeatureDataException(string featureInfo, Exception innerException)
			: base(Resources.ExceptionTextDeleteFeatureInFeatureclassFailed, innerException, featureInfo)
		{
		}

	}


	#endregion

	#region Background Tasks

	#region LoadJobsForFeauturClass Task

	/// <summary>
	/// Filled with the feature class name, so the argument must not be null.
	/// </summary>
	public class LoadJobsForFeatureClassException : SurveyException
	{
		public LoadJobsForFeatureClassException(Exception innerException, FeatureClass featureClass)
			: base(Resources.FailedLoadingAvailabeJobs, innerException, featureClass.Name)
		{
		}
	}
	#endregion

	#region Load/Create Layers Task

	/// <summary>
	/// The layer name becomes the only message parameter, and the cause is kept as the inner
	/// exception.
	/// </summary>
	public class CreateLayerObjectException : SurveyException
	{
		public CreateLayerObjectException(Exception innerException, string layerObjectName)
			: base(Resources.FailedCreatingSurveyLayer, innerException, layerObjectName)
		{
		}
	}

	/// <summary>
	/// Same shape as the create case, but used when existing layer objects cannot be loaded.
	/// </summary>
	public class LoadLayerObjectsException : SurveyException
	{
		public LoadLayerObjectsException(Exception innerException, string layerObjectName)
			: base(Resources.FailedLoadingSurveyLayer, innerException, layerObjectName)
		{
		}
	}

	#endregion

	#endregion

	#region XML-String-etc. Exceptions
	/// <summary>Exception is thrown when a attribute has an unacceptable value</summary>
	public class FeatureAttributeException : SurveyException
	{
		/// <summary>
		/// The parameter order (class, attribute, message) differs from the signature order and
		/// must match the resource text.
		/// </summary>
		public FeatureAttributeException(string message, string FeatureClassName, string AttributeName)
			: base(Resources.ValueIsUnacceptableInDataLayerAttribute, FeatureClassName, AttributeName, message)
		{
		}
	}

	/// <summary>Exception is thrown when a attribute has an unacceptable value: null</summary>
	public class FeatureAttributeNullException : SurveyException
	{
		/// <summary>
		/// Passes the attribute name before the class name, the reverse of the signature order.
		/// </summary>
		public FeatureAttributeNullException(string FeatureClassName, string AttributeName)
			: base(Resources.NullAttributeIsNotAllowedInDataLayer, AttributeName, FeatureClassName)
		{
		}
	}

	/// <summary>Exception is thrown when a attribute has an unexpected value (NULL)</summary>
	public class UnexpectedFeatureAttributeNullException : SurveyException
	{
		/// <summary>
		/// The FID is converted to text because all message parameters are strings.
		/// </summary>
		public UnexpectedFeatureAttributeNullException(long featureFID, string FeatureClassName, string AttributeName)
			: base(Resources.UnexpectedNullAttributeInFeature, Convert.ToString(featureFID), FeatureClassName, AttributeName)
		{
		}
	}

	/// <summary>Exception is thrown when there is a measure without a target field point</summary>
	public class NoTargetFieldPointForMeasureException : SurveyException
	{
		/// <summary>
		/// Only the measure FID is reported, since the measure has no target point to name.
		/// </summary>
		public NoTargetFieldPointForMeasureException(SurveyMeasure surveyMeasure)
			: base(Resources.ValidationMsgNoTargetPointExistInMeasure, Convert.ToString(surveyMeasure.FID))
		{
		}
	}

	/// <summary>Exception is thrown when the data object is invalid (e.g. no setupclass)</summary>
	public class DataObjectNoValidException : SurveyException
	{
		/// <summary>
		/// The given text is inserted into the resource message as a parameter.
		/// </summary>
		public DataObjectNoValidException(string message)
			: base(Resources.InvalidDataObject, message)
		{
		}
	}

	/// <summary>Exception is thrown when field points do not include planimetric position</summary>
	public class InvalidPlaniFieldPointException : SurveyDataException
	{
		// fieldpoint identifier
		public InvalidPlaniFieldPointException(SurveyFieldPoint surFieldPoint)
			: base(Resources.NoEastNorthCoordForPlanimetryFixPointSetting, surFieldPoint.Identifier)
		{
		}
	}

	/// <summary>Exception is thrown when field points of a moveable point session do not include planimetric position</summary>
	public class InvalidPlaniMoveFieldPointException : SurveyDataException
	{
		// fieldpoint identifier
		public InvalidPlaniMoveFieldPointException(SurveyFieldPoint surFieldPoint)
			: base(Resources.NoEastNorthCoordForPlanimetryMoveablePointSetting, surFieldPoint.Identifier)
		{
		}
	}

	/// <summary>Exception is thrown when field point does not include height</summary>
	public class InvalidAltiFieldPointException : SurveyDataException
	{
		// fieldpoint identifier
		public InvalidAltiFieldPointException(SurveyFieldPoint surFieldPoint)
			: base(Resources.NoHeightForAltimetryFixPointSetting, surFieldPoint.Identifier)
		{
		}
	}

	/// <summary>Exception is thrown when field points of a moveable point sessin do not include height</summary>
	public class InvalidAltiMoveFieldPointException : SurveyDataException
	{
		// fieldpoint identifier
		public InvalidAltiMoveFieldPointException(SurveyFieldPoint surFieldPoint)
			: base(Resources.NoHeightForAltimetryMoveablePointSetting, surFieldPoint.Identifier)
		{
		}
	}

	/// <summary>Exception is thrown when a required XmlnNode does not exist</summary>
	public class NotFoundXmlNodeException : SurveyDataException
	{
		/// <summary>
		/// Both the node name and the document name are shown so the missing node can be found in
		/// the source file.
		/// </summary>
		public NotFoundXmlNodeException(string xmlNodeName, string xmlDocumentName)
			: base(Resources.NoXMLNodeFoundInDocument, xmlNodeName, xmlDocumentName)
		{	
		}
	}

	/// <summary>Exception is thrown when a value of a required XmlnNode is empty</summary>
	public class EmptyRequiredXmlNodeException : SurveyDataException
	{
		/// <summary>
		/// Used when the node exists but has an empty value, unlike the not-found case above.
		/// </summary>
		public EmptyRequiredXmlNodeException(string xmlNodeName, string xmlDocumentName)
			: base(Resources.RequiredXMLNodeIsEmpty, xmlNodeName, xmlDocumentName)
		{
		}
	}

	/// <summary>Exception is thrown when a referenceRow is not found</summary>
	public class NoReferenceRowFoundException : SurveyException
	{
		/// <summary>
		/// Exception is thrown when a referenceRow is not found
		/// </summary>
		/// <param name="referenceRowName">The reference row</param>
		/// <param name="featureClass">The feature clas</param>
		public NoReferenceRowFoundException(string referenceRowName, FeatureClass featureClass)
			: base(Resources.NoReferenceRowFoundForFeatureClass, referenceRowName, featureClass.Name) {}
	}

    /// <summary>
    /// Exception is thrown when no compensation method had done before
    /// </summary>
    public class NoCompensationDoneException : SurveyException
    {
        /// <summary>
        /// Exception is thrown when no compensation method had done before
        /// </summary>
        public NoCompensationDoneException()
            : base(Resources.CompensationStepMustBeDone) { }
    }

    /// <summary>
    /// Exception is thrown when a measure is added to a session without specifing instrument
    /// </summary>
    public class CreateMeasureMissingInstrumentException : SurveyException
    {
        /// <summary>
        /// Exception is thrown when a  measure is added to a session without specifing instrument
        /// </summary>
        /// <param name="sessionFID">FID of the session </param>
        public CreateMeasureMissingInstrumentException(Int64 sessionFID)
            : base(Resources.ExceptionMsgInstrumentMustBeSetOnSessionBeforeCreateANewMeasure, sessionFID.ToString()) { }
    }


	/// <summary>Exception is thrown when clearing the results of a survey project failed</summary>
	public class SurveyClearResultsException : SurveyException
	{
		// inner exception
		public SurveyClearResultsException(Exception ex)
			: base(Resources.FailedDeletingPreviousCalculation, ex)
		{
		}
	}

	#endregion
}
