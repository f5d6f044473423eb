/*
 * Carries the command context to command event handlers; it is set once at construction and is
 * read-only afterward.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
    /// <summary>
    /// Provides arguments for command item events.
    /// </summary>
    public class CommandItemEventArgs : EventArgs
    {
        private ICommandContext m_context;

        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        public CommandItemEventArgs(ICommandContext context)
        {
            // A null context is rejected here, so handlers can read Context without checking for
            // null.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            this.m_context = context;
        }

        [CLSCompliant(false)]
        public ICommandContext Context
        {
            get
            {
                return m_context;
            }
        }
    }
}
