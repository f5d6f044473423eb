/*
 * Wraps an Inventor transaction on one document that starts lazily, and only when the caller said
 * one is required. Call EnsureStarted before changing the document, then End to commit or Abort to
 * roll back. Both clear the field, so a later EnsureStarted can open a new transaction.
 */
using Inventor;

namespace iLogic.Utility
{
	internal class ConditionalTransaction
	{
		private InventorServer _invServer;

		private _Document _document;

		private readonly string name;

		private readonly bool transactionRequired;

		protected Transaction transaction;

		internal ConditionalTransaction(InventorServer server, Document doc, string name, bool transactionRequired)
		{
			_invServer = server;
			_document = (doc as _Document);
			this.name = name;
			this.transactionRequired = transactionRequired;
		}

		internal ConditionalTransaction(Application app, Document doc, string name, bool transactionRequired)
			:
			this(app as InventorServer, doc, name, transactionRequired)
		{
		}

		/// <summary>
		/// Returns true only when this call started the transaction; it returns false when none is
		/// required or one is already open.
		/// </summary>
		internal virtual bool EnsureStarted()
		{
			if (!transactionRequired || transaction != null)
			{
				return false;
			}
			transaction = _invServer.TransactionManager.StartTransaction(_document, name);
			return true;
		}

		internal int Id => transaction?.Id ?? 0;

		internal void End()
		{
			if (transaction != null)
			{
				transaction.End();
				transaction = null;
			}
		}

		internal void Abort()
		{
			if (transaction != null)
			{
				transaction.Abort();
				transaction = null;
			}
		}
	}
}
