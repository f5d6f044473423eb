using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Unhandled exception event args
    /// </summary>
    public class UnhandledExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Unhandled exception event args for application wide map commands
        /// </summary>
        /// <param name="exception">Unhandled exception</param>
        /// <param name="globalName">The commandcommand where the exception occurred</param>
        internal UnhandledExceptionEventArgs([NotNull] System.Exception exception, [NotNull] string globalName, [CanBeNull] Autodesk.Map.IM.Forms.Document document) : this(exception, globalName)
        {
            // The chained constructor has already validated the exception and the global name and
            // set both; repeating the assignment here leaves the same values, so only the document
            // is new.
            if (exception == null) throw new ArgumentNullException("exception");
            this.Exception = exception;
            this.Document = document;
        }

        /// <summary>
        /// Unhandled exception event args for application wide map commands
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="globalName"></param>
        internal UnhandledExceptionEventArgs([NotNull] System.Exception exception, [NotNull] string globalName)
        {
            // A null exception or a null or empty global name is rejected, so handlers can rely on
            // both being set.
            if (exception == null) throw new ArgumentNullException("exception");
            if (String.IsNullOrEmpty(globalName)) throw new ArgumentNullException("globalName");
            this.Exception = exception;
            this.GlobalName = globalName;
        }

        /// <summary>
        /// Access to unhandled exception
        /// </summary>
        public System.Exception Exception { get; private set; }

        /// <summary>
        /// Access to the global name of the command where the exception has occurred
        /// </summary>
        public string GlobalName { get; private set; }

        /// <summary>
        /// The document of the document map command where the exception has occurred; null if the exception occurred in an application wide map command
        /// </summary>
        public Document Document { get; set; }

        /// <summary>
        /// Indicates whether exception has been handled; default is false
        /// </summary>
        public bool Handled { get; set; }
    }
}
