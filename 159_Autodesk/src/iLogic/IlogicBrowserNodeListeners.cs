/*
 * Keeps managed items in assembly and drawing documents in step with rule deletion. When one
 * internal rule or all rules are deleted, it finds the attribute sets tied to them and unmanages
 * those items. The constructor subscribes to static events on IlogicBrowserNodeOperations and
 * Detach removes the handlers, so an instance stays reachable from those events until Detach runs.
 * Whether items are deleted as well is decided by a static dialog delegate, which is asked only
 * for interactive single-rule deletes.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;
using System;
using System.Collections.Generic;
namespace iLogic
{
    internal class ManagedGroupsRuleDeleteListener
    {
        public delegate Boolean ShowManageGroupsDialogDelegate();
        /// <summary>
        /// Shared by all instances. When it is unset, the ?? in InternalRuleDeleted treats the
        /// answer as false and items are kept.
        /// </summary>
        public static ShowManageGroupsDialogDelegate ShowManageGroupsDialog;

        internal ManagedGroupsRuleDeleteListener()
        {
            IlogicBrowserNodeOperations.InternalRuleDeleted += InternalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted += AllRulesDeleted;
        }

        internal void Detach()
        {
            IlogicBrowserNodeOperations.InternalRuleDeleted -= InternalRuleDeleted;
            IlogicBrowserNodeOperations.AllRulesDeleted -= AllRulesDeleted;
        }

        private void InternalRuleDeleted(object sender, InternalRuleDeletedEventArgs e)
        {
            DocumentTypeEnum docType = e.Rule.Document.DocumentType;
            // Part documents and any other types are ignored.
            if (docType != DocumentTypeEnum.kAssemblyDocumentObject &&
                docType != DocumentTypeEnum.kDrawingDocumentObject)
                return;

            // Finds only the attribute sets tied to the deleted rule's internal name.
            AttributeSetsEnumerator managedAttSets = ManagedComponentsUtil.GetManagedAttributeSets(
                e.Rule.Document, e.Rule.InternalName);

            if (null == managedAttSets || 0 == managedAttSets.Count)
                return;

            Boolean delItems = false;
            if (e.IsInteractive)
            {
                // Non-interactive deletes never show the dialog and never delete items.
                delItems = ShowManageGroupsDialog?.Invoke() ?? false;
            }

            CleanManageItems(managedAttSets, delItems);
        }

        private void AllRulesDeleted(object sender, AllRulesDeletedEventArgs e)
        {
            DocumentTypeEnum docType = e.Document.DocumentType;
            if (docType != DocumentTypeEnum.kAssemblyDocumentObject &&
                docType != DocumentTypeEnum.kDrawingDocumentObject)
                return;

            // String.Empty is passed in place of a rule name, and this path never deletes items.
            AttributeSetsEnumerator managedAttSets = ManagedComponentsUtil.GetManagedAttributeSets(e.Document,
                String.Empty);

            if (null == managedAttSets || 0 == managedAttSets.Count)
                return;

            CleanManageItems(managedAttSets, false /*delItems*/);
        }

        private void CleanManageItems(AttributeSetsEnumerator managedAttSets, Boolean deleteItems)
        {
            List<AttributeSet> occList = new List<AttributeSet>();
            List<AttributeSet> patList = new List<AttributeSet>();

            // Constraints and unrecognized sets are unmanaged one by one inside the loop. Patterns
            // and occurrences are gathered and unmanaged afterwards as lists, patterns before
            // occurrences.
            foreach (AttributeSet attSet in managedAttSets)
            {
                // remove  the constraint
                if (ManagedComponentsUtil.IsManagedConstraint(attSet))
                    ManagedComponentsUtil.UnmanageItem(attSet, deleteItems);
                else if (ManagedComponentsUtil.IsManagedPattern(attSet))
                    patList.Add(attSet);
                else if (ManagedComponentsUtil.IsManagedOccurrence(attSet))
                    occList.Add(attSet);
                else
                    ManagedComponentsUtil.UnmanageItem(attSet, deleteItems);
            }

            // remove pattern component and occurrence
            ManagedComponentsUtil.UnmanageListOfItems(patList, deleteItems);
            ManagedComponentsUtil.UnmanageListOfItems(occList, deleteItems);
        }
    }
}
