/*
 * Same lazy transaction as its base, except that each newly started transaction's id is added to
 * the shared iLogicCentral TransactionIds collection.
 */
using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic.Utility
{
	internal class ConditionalTransactionWithIdInform : ConditionalTransaction
	{
		internal ConditionalTransactionWithIdInform(InventorServer server, Document doc, string name, bool transactionRequired)
			:
			base(server, doc, name, transactionRequired)
		{
		}

		internal ConditionalTransactionWithIdInform(Application app, Document doc, string name, bool transactionRequired)
			:
			base(app as InventorServer, doc, name, transactionRequired)
		{
		}

		internal override bool EnsureStarted()
		{
			// Only a transaction started by this call is recorded, so repeated calls add its id
			// once.
			bool result = base.EnsureStarted();
			if (result)
			{
				iLogicCentral.Instance.TransactionIds.Add(transaction.Id);
			}
			return result;
		}
	}
}
