/*
 * Removes iLogic data from an Inventor document inside one transaction, which is aborted and
 * rethrown if any step fails. When recursive is set, it also walks into the documents an assembly
 * references. DeleteRules clears one document's event rules, rule list and iPropertyForVault data,
 * then reports whether the document lost iLogic interest so the removal event fires.
 */
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;

namespace iLogic.RuleStorage
{
	static class RuleDeleter
	{
		public static void DeleteAllRules(Inventor.Document doc, iLogicCentral iLogicCentral, bool recursive)
		{
			var txnManager = iLogicCentral.InventorServerObject.TransactionManager;
			var txn = TransactionUtil.StartTxn(doc, TransactionNames.iLogicDeleteRules, true);
			try {
				DeleteOurRules(doc, recursive);
			} catch {
				TransactionUtil.AbortTxn(ref txn);
				throw;
			}
			TransactionUtil.EndTxn(ref txn, false);
		}

		internal static void DeleteOurRules(Inventor.Document doc, bool recursive)
		{
			if (!iLogic.Utility.DocOfInterest.DocCanHaveIlogicObjects(doc)) return;

			if (DeleteRules(doc))
				iLogicCentral.Instance.EventsConnector.iLogicDocumentRemoved();

			if (!recursive) return;

			if (doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject) {
				foreach (Inventor.Document refDoc in doc.ReferencedDocuments)
					DeleteOurRules(refDoc, recursive);
			}
		}

		internal static bool DeleteRules(Inventor.Document doc)
		{
			var hadiLogicInterest = iLogic.Utility.DocOfInterest.DocumentHasiLogicInterest(doc);
			var erStorage = new EventsRulesStorage(doc);
			erStorage.DeleteAll();
			DeleteOurRules(new DocumentRuleList(doc));
			new iPropertyForVault(doc).Delete();
			var uiFormMgr = new Autodesk.iLogic.Core.UiBuilderStorage.UiAttributeStorageBase(doc);
			// Interest is cleared only when no UI forms remain. The result is true only if the
			// document had interest before, so a document that never had it raises no removal
			// event.
			if (!uiFormMgr.ContainsForms) {
				new iLogic.Utility.DocOfInterest(doc).EnsureNegativeInterest();
				if (hadiLogicInterest) return true;
			}
			return false;
		}

		static void DeleteOurRules(DocumentRuleList ruleList)
		{
			if (!ruleList.HasRules) return;
			ruleList.Clear();
		}
	}
}
