using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>
    /// Exception handler for exceptions happening on or around the IndustryModelData domain
    /// </summary>
    public class IndustryModelDataExceptionHandler : ExceptionHandlerBase {
        /// <summary>
        /// This lock guards only the lazy creation of the handler that is bound to an application.
        /// </summary>
        private static object sharedLockObject = new object();
        /// <summary>
        /// The handler without an application is created eagerly, so the parameterless accessors
        /// never need a lock.
        /// </summary>
        private static IndustryModelDataExceptionHandler industryModelDataExceptionHandler = new IndustryModelDataExceptionHandler(null);
        private static IndustryModelDataExceptionHandler industryModelDataExceptionHandlerApp = null;

        private IndustryModelDataExceptionHandler(Application topobaseApp) : base(topobaseApp, false) {
        }

        /// <summary>
        /// Returns an instance of the IndustryModelDataExceptionHandler
        /// </summary>
        /// <param name="newInstances">Boolean - If True, a new instance is returned instead of the Singleton Instance</param>
        /// <returns>New or Singleton instance of the IndustryModelDataExceptionHandler</returns>
        public static IExceptionHandler GetHandler(bool newInstances) {
            // True returns a fresh handler that is not bound to any application, never the
            // application-bound instance.
            if (newInstances)
                return new IndustryModelDataExceptionHandler(null);
            else
                return industryModelDataExceptionHandler;
        }

        /// <summary>
        /// Returns the Singleton instance of the IndustryModelDataExceptionHandler
        /// </summary>
        /// <returns>Returns the Singleton instance of the IndustryModelDataExceptionHandler</returns>
        public static IExceptionHandler GetHandler() {
            return GetHandler(false);
        }

        /// <summary>
        /// Returns the Singleton instance of the IndustryModelDataExceptionHandler
        /// </summary>
        /// <param name="topobaseApp">The Topobase Application object</param>
        public static IExceptionHandler GetHandler(Application topobaseApp) {
            // A null application falls back to the handler without an application instead of
            // creating a new one.
            if (topobaseApp == null)
                return industryModelDataExceptionHandler;

            // Double-checked creation: the first non-null application wins. Later calls that pass
            // a different application still receive the handler built for the first one.
            if (industryModelDataExceptionHandlerApp == null) {
                lock (sharedLockObject) {
                    if (industryModelDataExceptionHandlerApp == null)
                        industryModelDataExceptionHandlerApp = new IndustryModelDataExceptionHandler(topobaseApp);
                }
            }

            return industryModelDataExceptionHandlerApp;
        }

        /// <summary>
        /// Generic handling of IndustryModelData Exceptions
        /// </summary>
        /// <param name="sysEx">The thrown Exception</param>
        /// <returns>
        /// True if the handled exception type is an industrymodel exception, so an error dialog can be shown.
        /// False if the handled exception type is not an industrymodel exception, so no error dialog will be shown.
        /// </returns>
        protected override bool HandleDerived(System.Exception sysEx) {
            // Each contained error is shown in its own dialog. A bulk exception that holds zero
            // errors shows nothing but still counts as handled.
            if (sysEx is BulkStatementFailedException) {
                BulkStatementFailedException ex = sysEx as BulkStatementFailedException;
                for (int i = 0; i < ex.ErrorCount; i++)
                    ShowError(ex[i].Value.Message);
            }
            else if (sysEx is DatabaseException) {
                // A not-connected error is a DatabaseException, so this check has to sit inside
                // that branch and come before ShowError. It is left unhandled here.
                if (sysEx is NotConnectedToDbException)
                    return false;

                ShowError(sysEx.Message);
            }
            else if (IndustryModelException.IsDatabaseOperationException(sysEx))
                ShowError(sysEx.Message);
            else if (sysEx is PolygonAreaTooLargeException)
                ShowError(sysEx.Message);
            else
                return false;

            // Returning true tells the base class that this exception was handled.
            return true;
        }
    }
}
