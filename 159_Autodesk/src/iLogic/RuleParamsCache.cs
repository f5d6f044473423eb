/*
 * Caches the parameter list found for each rule, keyed by the rule's AttributeSet, so that later
 * evaluations can skip the parameter search. SetRuleParams also records the id of the current
 * Inventor transaction against that rule. The constructor subscribes to the transaction events, so
 * undo, redo and delete callbacks use those records to drop stale lists. Undoing a recorded
 * transaction removes one rule's entry, while redo or multi-transaction undo clears the whole
 * cache.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// cache the param cache for rules to short circuit parameter search on successive evaluation of rules
    /// </summary>
    internal class RuleParamsCache
    {
        private readonly TransactionEventsManager m_transactionEvents;

        private readonly Dictionary<AttributeSet, List<CadParamWithName>> m_paramsDict 
            = new Dictionary<AttributeSet, List<CadParamWithName>>();
        /// <summary>
        /// Transaction id to the rule attribute set cached during that transaction; a null value
        /// marks an id whose entry has already been removed by an undo.
        /// </summary>
        private readonly Dictionary<int, AttributeSet> m_transactionMap = new Dictionary<int, AttributeSet>();

        internal RuleParamsCache()
        {
            m_transactionEvents = iLogicCentral.Instance.TransactionEventsManager;
            m_transactionEvents.OnBeforeUndo += this.OnBeforeUndo;
            m_transactionEvents.OnAfterUndo += this.OnAfterUndo;
            m_transactionEvents.OnAfterRedo += this.OnAfterRedo;
            m_transactionEvents.OnDelete += this.OnDeleteTransaction;
        }

        internal void SetRuleParams(RuleStorage.RuleInDocument rule, List<CadParamWithName> paramList)
        {
            AttributeSet rsAttributes = rule.AttributeSet;
            // Overwrites any list cached earlier for the same rule.
            m_paramsDict[rsAttributes] = paramList;

            // If several rules are cached within one transaction, only the last one is kept
            // against that id, so undoing it removes only that rule's entry.
            int trId = iLogicCentral.Instance.InventorServerObject.TransactionManager.CurrentTransaction.Id;
            m_transactionMap[trId] = rsAttributes;
        }

        internal void RemoveRule(RuleStorage.RuleInDocument rule )
        {
            AttributeSet rsAttributes = rule.AttributeSet;
            m_paramsDict.Remove(rsAttributes);
        }

        internal bool GetRuleParams(RuleStorage.RuleInDocument rule, ref List<CadParamWithName>? paramList)
        {
            AttributeSet rsAttributes = rule.AttributeSet;
            paramList = null;
            // On a miss TryGetValue sets paramList back to null and false is returned.
            bool found = m_paramsDict.TryGetValue(rsAttributes, out paramList);
            return found;
        }

        /// <summary>
        /// delete param in all rules that use it
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        internal int DeleteParam(Parameter param)
        {
            int count = 0;
            foreach (List<CadParamWithName> paramList in m_paramsDict.Values)
            {
                int index = 0;
                // Only the first match in each list is removed; the break is required because
                // removing during foreach would throw on the next iteration. The count is
                // therefore the number of lists that held the parameter.
                foreach (CadParamWithName p in paramList)
                {
                    if (p.CadParam==param)
                    {
                        paramList.RemoveAt(index);
                        count++;
                        break;
                    }
                    index++;
                }
            }
            return count;
        }

        private void UndoTransaction(int transactionId)
        {
            // The first undo of a recorded id removes just that rule's entry and nulls the
            // mapping; if the same id is undone again, the null value leads to a full clear.
            if (m_transactionMap.TryGetValue(transactionId, out AttributeSet? rsAttributes))
            {
                if (rsAttributes != null)
                {
                    m_paramsDict.Remove(rsAttributes);
                    m_transactionMap[transactionId] = null;
                }
                else
                {
                    // there was no transaction before transactionId
                    // full clear
                    m_paramsDict.Clear();
                }
            }
        }

        private bool RedoTransaction(int transactionId)
        {
            return SafeUndoOrRedo(transactionId);
        }

        /// <summary>
        /// Any known id clears the whole cache; the returned bool tells the caller whether the id
        /// belonged to this cache.
        /// </summary>
        private bool SafeUndoOrRedo(int transactionId)
        {
            if (m_transactionMap.ContainsKey(transactionId))
            {
                m_paramsDict.Clear();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void DeleteTransaction(int transactionId)
        {
            // Only the id mapping is dropped; the cached parameter list for that rule stays.
            m_transactionMap.Remove(transactionId);
        }

        internal void Clear()
        {
            m_paramsDict.Clear();
            m_transactionMap.Clear();
        }

        #region Event Handlers

        private void OnBeforeUndo(object sender, int id) => UndoTransaction(id);
        private void OnAfterUndo(object sender, TransactionEventArgs e)
        {
            // A single-transaction undo is handled in OnBeforeUndo. When the range spans more than
            // one id, each id is checked through SafeUndoOrRedo against a copied list of known
            // ids.
            if(e.FirstId != e.LastId)
            {
                TransactionEventUtils.ApplyUndoOrRedo(e, this.SafeUndoOrRedo, () => m_transactionMap.Keys.ToList());
            }
        }
        private void OnAfterRedo(object sender, TransactionEventArgs e) => TransactionEventUtils.ApplyUndoOrRedo(e, RedoTransaction, () => m_transactionMap.Keys.ToList());
        private void OnDeleteTransaction(object sender, int id) => DeleteTransaction(id);

        #endregion

    }
}
