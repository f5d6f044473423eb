using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A named change to a document that is undone as one step (Document.BeginTransaction). It ends
    /// when it is disposed: committed if Commit was called, else rolled back.
    /// </summary>
    public class Transaction : IDisposable
    {
        private Document m_document;
        private bool m_committed;

        internal Transaction(Document document, string name)
        {
            m_document = document;
            Interop.LcOpState state = document.State;
            if (null != state)
            {
                TransactionNative.Begin(state, name);
            }
        }

        /// <summary>
        /// Keeps the changes made since the transaction began.
        /// </summary>
        public void Commit()
        {
            if (null == m_document)
            {
                throw new ObjectDisposedException("Transaction");
            }
            m_committed = true;
        }

        /// <summary>
        /// Ends the transaction; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            Document document = m_document;
            if (null == document)
            {
                return;
            }
            m_document = null;
            Interop.LcOpState state = document.State;
            if (null != state)
            {
                TransactionNative.End(state, m_committed);
            }
            GC.SuppressFinalize(this);
        }
    }

    internal static class TransactionNative
    {
        internal static unsafe void Begin(Interop.LcOpState state, string name)
        {
            fixed (char* text = name ?? string.Empty)
            {
                NativeMethods.StateBeginTransaction(state.GetNativePtr(), text);
            }
            GC.KeepAlive(state);
        }

        internal static unsafe void End(Interop.LcOpState state, bool commit)
        {
            NativeMethods.StateEndTransaction(state.GetNativePtr(), commit);
            GC.KeepAlive(state);
        }
    }

    public partial class Document
    {
        /// <summary>
        /// Begins a named transaction on the document.
        /// </summary>
        public Transaction BeginTransaction(string name)
        {
            return new Transaction(this, name);
        }
    }
}
