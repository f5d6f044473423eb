using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public class ExceptionEventArgs : EventArgs
    {
        private readonly Exception m_exception;

        /// <summary>
        /// <see cref="ExceptionEventArgs" /> ctor.
        /// </summary>
        /// <param name="ex"><see cref="Exception" />, must not be null.</param>
        internal ExceptionEventArgs( Exception ex )
        {
            // Null is rejected so that Exception never returns null.
            if( ex == null )
                throw new ArgumentNullException( "ex" );

            // Handled starts false, so the raiser shows its message unless a handler sets it.
            this.m_exception = ex;
        }

        /// <summary>
        /// The underlying <see cref="Exception" />.
        /// </summary>
        public Exception Exception { get { return this.m_exception; } }

        /// <summary>
        /// Indicate if this building block displayed any (error) message to the user and does not
        /// wish the raiser (API) to display a message.
        /// </summary>
        public bool Handled { get; set; }

    }
}
