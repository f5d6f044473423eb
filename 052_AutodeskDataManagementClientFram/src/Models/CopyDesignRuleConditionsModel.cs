using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// Model for the CopyDesignRuleConditionsView.
    /// </summary>
    internal sealed class CopyDesignRuleConditionsModel
    {
        /// <summary>
        /// Conditions is the Rule's own list, so adding, replacing and removing here change the
        /// rule directly.
        /// </summary>
        private Rule m_rule = null;

        /// <summary>
        /// Model for the CopyDesignRuleConditionsView.
        /// </summary>
        /// <param name="rule">Rule.</param>
        public CopyDesignRuleConditionsModel(Rule rule)
        {
            m_rule = rule;
        }

        /// <summary>
        /// Conditions for the given rule.
        /// </summary>
        public List<SearchCondition> Conditions { get { return m_rule.Conditions; } }

        /// <summary>
        /// Check to see if the Condition exists in the Conditions list.
        /// </summary>
        /// <param name="condition">Condition to look for.</param>
        public bool DoesConditonExistInList(SearchCondition condition)
        {
            // Duplicate detection depends on SearchCondition's Equals, not on reference identity.
            return Conditions.Contains(condition);
        }

        /// <summary>
        /// Rule for the model.
        /// </summary>
        public Rule Rule
        {
            get
            {
                return m_rule;
            }
        }

        /// <summary>
        /// Get the Condition by its index.
        /// </summary>
        /// <param name="index">Index of the condition, 0 based.</param>
        public SearchCondition GetConditionByIndex(int index)
        {
            // Unlike GetRuleByIndex, this has no range check; an invalid index throws.
            return Conditions[index];
        }

        /// <summary>
        /// PropertyDef for the edit condition.
        /// </summary>
        public PropertyDefinition PropertyDef { get; set; }

        /// <summary>
        /// Comparer for the edit condition.
        /// </summary>
        public SearchComparer Comparer { get; set; }

        /// <summary>
        /// Value for the edit condition.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Adds a new condition to the end of the list.
        /// </summary>
        /// <param name="condition">SearchCondition to add.</param>
       public bool AddCondition(SearchCondition condition)
        {
            //Double check to ensure we don't add duplicates.
            if (DoesConditonExistInList(condition))
            {
                // The duplicate is reported to the user with a message box and false is returned,
                // so callers can keep the edit open.
                Framework.Forms.Library.ShowMessage(Resource.CopyDesignRuleCriteriaDuplicate, Resource.CopyDesignRuleCriteriaDuplicateTitle, ButtonConfiguration.Ok);
                return false;
            }
            // Appends the condition at the end, which keeps the order in which conditions were
            // added.
            Conditions.Insert(Conditions.Count, condition);
            return true;
        }

        /// <summary>
        /// Removes the given condition from the given rule.
        /// </summary>
        /// <param name="condition">Condition to remove from the list.</param>
        public void RemoveCondition(SearchCondition condition)
        {
            // Removes only the first equal condition and does nothing if none matches.
            Conditions.Remove(condition);
        }

        /// <summary>
        /// Replaces one condition  with another.
        /// </summary>
        /// <param name="oldCond">The condition to replace.</param>
        /// <param name="newCond">The new condition to use.</param>
        public void ReplaceCondition(SearchCondition oldCond, SearchCondition newCond)
        {
            //If an equal condition already exists, report the duplicate and bail.
            if (Conditions.FirstOrDefault(p => p.Equals(newCond)) != null)
            {
                // Any equal condition counts here, including oldCond itself, so saving an edit
                // with no changes shows the duplicate warning and leaves the list as it was.
                Framework.Forms.Library.ShowMessage(Resource.CopyDesignRuleCriteriaDuplicate, Resource.CopyDesignRuleCriteriaDuplicateTitle, ButtonConfiguration.Ok);
                return;
            }

            //Otherwise lets update our list of conditions.
            AddUpdateCondition(oldCond, newCond);
            return;          
        }

        private void AddUpdateCondition(SearchCondition srcCondition, SearchCondition destCondition)
        {
            // The position is read first so the replacement takes the same slot; for example,
            // replacing the condition at 1 of 3 keeps the new one at 1.
            int index = Conditions.IndexOf(srcCondition);
            if (index >= 0)
            {
                Conditions.Remove(srcCondition);
                Conditions.Insert(index, destCondition);
            }
            else
            {
                //Add to the end if the search condition doesn't exist.
                Conditions.Insert(Conditions.Count(), destCondition);
            }
        }
    }
}
