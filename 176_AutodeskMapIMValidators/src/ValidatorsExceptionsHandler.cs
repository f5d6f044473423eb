namespace Autodesk.Map.IM.Validators
{
    using System;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.Forms;

    /// <summary>
    /// Handles all exceptions that are thrown in the Feature class.
    /// </summary>
    internal class ValidatorsExceptionsHandler
    {
        /// <summary>
        /// Handles all exceptions, that can be thrown in the Feature class.
        /// </summary>
        /// <param name="application">Application object</param>
        /// <param name="sysEx">SystemException object</param>
        /// <returns>true if the exception was handled</returns>
        internal static bool HandleFeatureClassExceptions(Application application, System.Exception sysEx)
        {
            #region "Feature class exceptions" messages
            // These editing and job errors are shown to the user only as their own message text.
            if (sysEx is FeatureOutsideJobPerimeterException
                || sysEx is FeatureLockedException
                || sysEx is UserDefinedServerException
                || sysEx is FeatureClassNotModifiableInJobException
                || sysEx is NoJobSelectedException
                || sysEx is NoSuchJobFoundException
                || sysEx is FeatureIsInvalidException
                || sysEx is NoSuchFeatureException
                || sysEx is NoJobPerimeterSpecifiedException
            )

            {


                application.MessageBox(sysEx.Message, Config.ProductInfo.CurrentProductName);

                return true;
            }

            // Bulk statement failures get their own handler, which shows the message.
            if (sysEx is BulkStatementFailedException)
            {
                BulkExceptionHandler Handler = new BulkExceptionHandler(application, (BulkStatementFailedException)sysEx);
                Handler.ShowMessage();

                return true;
            }

            #endregion


            // False tells the caller the exception is not one of these and must be handled
            // elsewhere.
            return false ;
        }
    }
}
