/*
 * Sorts exceptions for the survey API so callers can decide whether to wrap, rethrow or report
 * them. IsNoCritical tells catch blocks, such as those in SurveyCorrections, whether an exception
 * may be wrapped in a survey exception or must be rethrown unchanged. ContainsThreadAbortException
 * searches the inner-exception chain. IsFeatureDataException, used by StateObject when a save
 * fails, recognises feature and database errors and returns a message text for them. The class
 * holds no state, so its methods can be called in any order.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception.DbException.Spatial;
using Autodesk.Map.IM.Forms.Desktop;
using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    using Exception = System.Exception;
    ///<summary>
    /// Implements general exception handling functions.
    ///</summary>
    public sealed class SurveyExceptionUtil
    {
        ///<summary>
        /// Determines if a given exception is critical or not.
        /// The following exceptions are considered not critical:
        /// <list>
        /// 	<item>ApplicationException</item>
        /// 	<item>IndustryModelException</item>
        /// 	<item>ArgumentException</item>
        /// 	<item>NotSupportedException</item>
        /// 	<item>All other exceptions derived from SystemException but not ThreadAbortException</item>
        /// </list>
        ///</summary>
        ///<param name="ex">The exception to determine the nature of.</param>
        public static bool IsNoCritical(Exception ex)
        {
            // The checks run top to bottom, and the first match decides the result.
            if (ex is ApplicationException)
                return true;
            if (ex is IndustryModelException)
                return true;
            if (ex is ArgumentException)
                return true;
            if (ex is NotSupportedException)
                return true;
            if (ex is SystemException)
            {
                // ThreadAbortException is itself a SystemException, so it has to be excluded
                // inside this branch. Returning false here makes callers rethrow it rather than
                // wrap it.
                if (ex is System.Threading.ThreadAbortException)
                    return false;
                return true;
            }
            // Anything that matched none of the checks above counts as critical, so callers let it
            // propagate unchanged.
            return false;
        }

        ///<summary>
        /// Determines if a given exception contains a ThreadAbortException
        ///</summary>
        ///<param name="ex">The exception to determine the nature of.</param>
        public static bool ContainsThreadAbortException(Exception ex)
        {
            // ex must not be null: a null argument gets past this test and then fails on the
            // InnerException access below.
            if (ex is System.Threading.ThreadAbortException) return true;

            // Recurses until InnerException is null. For example, a wrapper whose inner
            // exception's inner exception is a ThreadAbortException returns true.
            return ex.InnerException != null && ContainsThreadAbortException(ex.InnerException);
        }

        ///<summary>
        /// Determines if a given exception is a survey data exception
        ///</summary>
        ///<param name="ex">The exception to determine the nature of.</param>
        public static bool IsDataException(Exception ex)
        {
            // Subclasses of SurveyDataException also match, because the test uses is.
            if (ex is SurveyDataException)
                return true;
            return false;
        }

        internal static bool IsFeatureDataException(Exception ex, out string message)
        {
            // A StatusFormException is only a wrapper. Both the answer and the message come from
            // its InnerException.
            if (ex is StatusFormException)
                return IsFeatureDataException(ex.InnerException, out message);
            if (ex is MissingLabelTextException)
            {
                message = ex.Message;
                return true;
            }
            if (ex is InvalidParameterCountException)
            {
                message = ex.Message;
                return true;
            }
            // For these three cases the exception's own Message is passed on. For the
            // DatabaseException subtypes below, a resource text replaces it.
            if (IndustryModelException.IsDatabaseOperationException(ex))
            {
                message = ex.Message;
                return true;
            }
            // Subtypes are tested in order. An exception matching several of them gets the message
            // of the first match.
            if (ex is DatabaseException)
            {
                var dbException = ex as DatabaseException;
                if (dbException is TableViewNotExistsException)
                {
                    message = Resources.ExceptionTextFeatureClassDoesNotExist;
                    return true;
                }
                if (dbException is NotNullException)
                {
                    message = Resources.ExceptionTextInsertFeatureWithAttributeNotNull;
                    return true;
                }
                if (dbException is FeatureClassNotModifiableInJobException)
                {
                    message = Resources.ExceptionTextJobTopicOfJobNotEditable;
                    return true;
                }
                if (dbException is HistoricalViewIsReadOnlyException)
                {
                    message = Resources.ExceptionTextNotPossibleToModifyInHistoricalView;
                    return true;
                }
                if (dbException is FeatureIsInvalidException)
                {
                    message = Resources.ExceptionTextInvalidGeometryOfFeature;
                    return true;
                }
                if (dbException is ArcsNotSupportedInGeodeticCsException)
                {
                    message = Resources.ExceptionTextArcsNotSupportedInGeodeticCS;
                    return true;
                }
                if (dbException is SpatialObjectConstructionException)
                {
                    message = Resources.ExceptionTextCantConstructSpatialObject;
                    return true;
                }
                if (dbException is ValueTooLargeException)
                {
                    message = Resources.ExceptionTextDataTooLargeForColumn;
                    return true;
                }
            }
            // The out parameter is assigned on every path, so it is null whenever the method
            // returns false.
            message = null;
            return false;
        }
    }
}
