using System;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.Exceptions
{
    using Exception = System.Exception;
	/// <summary>
	/// Exception class for Point calculation
	/// </summary>
	public class PointCalculationException : SurveyDataException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PointCalculationException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public PointCalculationException(string message, Exception innerException)
			: base(message, innerException)
		{

		}
	}

	/// <summary>
	/// Exception for searchPointsClass
	/// </summary>
	public class SearchPointsException : SurveyDataException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchPointsException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The error message.</param>
		public SearchPointsException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchPointsException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public SearchPointsException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	///    Exception class for distribute points
	/// </summary>
	public class DistributePointsDataException : SurveyDataException
	{
		/// <summary>
		///    Creates the instance of the <see cref="DistributePointsDataException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public DistributePointsDataException(string message)
			: base(message)
		{
		}

		/// <summary>
		///   Creates the instance of the <see cref="DistributePointsDataException"/> class.
		/// </summary>
		/// <param name="message">The message explaining the exception.</param>
		/// <param name="innerException">The inner exception.</param>
		public DistributePointsDataException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	///   Exception class for aborting find identical points
	/// </summary>
	public class FindIdenticalPointsAbortException : SurveyException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FindIdenticalPointsAbortException"/> class.
		/// </summary>
		public FindIdenticalPointsAbortException()
			: base(Resources.ExceptionMsgFindIdenticalPointsAbort)
		{ }
	}

	/// <summary>
	/// Exception class for the case that a feature with a specific FID does not exist in a feature class
	/// </summary>
	public class NoFIDFeatureExistException : SurveyException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NoFIDFeatureExistException"/> class.
		/// </summary>
		/// <param name="featureClassName">Name of the feature class.</param>
		/// <param name="FID">The fid.</param>
		public NoFIDFeatureExistException(string featureClassName, object FID)
			: base(Resources.NoFeatureWithFIDExistsInFeatureClass, new string[] { Convert.ToString(FID), featureClassName })
		{
		}
	}

	/// <summary>
	/// Exception class for calculation points when you either hit ignore on a database error or do not create a database connection in SurveyPoint generator.
	/// </summary>
	public class UnspecificDatabaseDataException : SurveyDataException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnspecificDatabaseDataException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public UnspecificDatabaseDataException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Exception class for the case that the attributes of the database are set with IDs that are not found in any of 
	/// the configured codelists.
	/// </summary>
	public class InvalidNumericAttributeValueException : SurveyDataException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidNumericAttributeValueException"/> class.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="attributeValue">The attribute value.</param>
		public InvalidNumericAttributeValueException(string attributeName, string attributeValue)
			: base(string.Format(Resources.ExceptionTextInvalidValueForNumericAttribute, attributeValue, attributeName))
		{
		}
	}

	/// <summary>
	/// Exception class if the Document is null.
	/// </summary>
	public class TBDocumentNullException : Autodesk.Map.IM.Exception.IndustryModelException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TBDocumentNullException"/> class.
		/// </summary>
		/// <param name="documentName">Name of the project.</param>
		public TBDocumentNullException(string documentName)
			: base(Resources.NoConnectionToDocument, documentName)
		{
		}
	}

	/// <summary>
	/// Exception class if the TBSurveyConnection is null.
	/// </summary>
	public class TBSurveyConnectionNullException : Autodesk.Map.IM.Exception.IndustryModelException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TBSurveyConnectionNullException"/> class.
		/// </summary>
		public TBSurveyConnectionNullException()
			: base(Resources.NullConnectionToDocument)
		{
		}
	}
}
