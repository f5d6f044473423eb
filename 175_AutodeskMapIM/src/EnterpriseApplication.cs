using Autodesk.Map.IM.Forms;
using log4net;
using System;

namespace Autodesk.Map.IM
{
    /// <summary>
    /// An implementation of the application which closes and disposes its Sys connection itself.
    /// </summary>
    public class EnterpriseApplication : ApplicationImpl
    {
        /// <summary>
        /// EnterpriseApplication Constructor
        /// </summary>
        public EnterpriseApplication()
            : base()
        {
        }

        /// <summary>
        /// Log out the sys connection.
        /// </summary>
        /// <param name="ignoreErrors">Whether to ignore errors.</param>
        protected override void LogOutSysConnection(bool ignoreErrors)
        {
            if (Connection == null)
            {
                return;
            }
            try
            {
                // With ignoreErrors set, a failure on close is swallowed so logout can still go
                // on.
                Connection.Close();
            }
            catch (System.Exception)
            {
                if (!ignoreErrors)
                {
                    throw;
                }
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The base disposal runs first, and only after that is the connection disposed, so the
            // base can still use it.
            base.Dispose(disposing);
            if (Connection == null)
            {
                return;
            }
            // The connection is only disposed when disposing is true and it has not already been
            // disposed.
            if (disposing && !Connection.IsDisposed)
            {
                Connection.Dispose();
            }
        }

        /// <summary>
        /// Closes all open dialogs (forms).
        /// </summary>
        /// <param name="ignoreErrors">If set to true then no error messages will be showed to the user.</param>
        public void CloseAllDialogs(bool ignoreErrors = false)
        {
            CloseForms(ignoreErrors);
        }
    }
}
