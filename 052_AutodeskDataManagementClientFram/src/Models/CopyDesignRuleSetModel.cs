using System;
using System.Collections.Generic;
using System.Data;
using Rule = Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.Rule;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// RuleSet Model for the CopyDesignRuleSetControl.
    /// </summary>
    internal sealed class CopyDesignRuleSetModel 
    {
        /// <summary>
        /// Every rule operation reads and writes m_ruleSet.Rules directly, so changes made here are
        /// changes to the RuleSet passed in, not to a copy.
        /// </summary>
        private RuleSet m_ruleSet = null;

        /// <summary>
        /// Focused Rule Changed event.
        /// </summary>
        public event EventHandler<FocusedRuleChangedEventArgs> FocusedRuleChanged = null;

        /// <summary>
        /// PropertyDefDictionary used for building the controls on screen.
        /// </summary>
        public PropertyDefinitionDictionary PropertyDefDictionary { private set; get; }

       
        /// <summary>
        /// RuleSet Model for the CopyDesignRuleSetControl.
        /// </summary>
        /// <param name="ruleSet">The RuleSet to model.</param>
        /// <param name="propDefDictionary">PropertyDefDictionary.</param>
        public CopyDesignRuleSetModel(RuleSet ruleSet, PropertyDefinitionDictionary propDefDictionary)
        {
            m_ruleSet = ruleSet;
            PropertyDefDictionary = propDefDictionary;
        }       

        /// <summary>
        /// Rules in the RuleSet.
        /// </summary>
        public List<Rule> Rules { get { return m_ruleSet.Rules; } }

        /// <summary>
        /// Selected Rule
        /// </summary>
        public Rule SelectedRule { get; private set; }

        /// <summary>
        /// Gets all the eligible Properties for the PropertyBehavior list from the PropDef dictionary.
        /// </summary>
        /// <returns>The generated PropertyBehavior list</returns>
        /// <remarks>The build list includes all the properties in the drop-down Propertybehavior list.</remarks>
        internal List<PropertyBehavior> CreateDefaultPropertyBehaviorListFromDictionary()
        {
            List<PropertyBehavior> propertyBehaviorList = new List<PropertyBehavior>();
            // A fresh list is built on each call, so callers can change the result without
            // touching the dictionary or earlier results.
            propertyBehaviorList.AddRange(RuleSetUtils.CreateDefaultPropertyBehaviorFromDictionary(PropertyDefDictionary));
            return propertyBehaviorList;
        }

        /// <summary>
        /// Gets all the required properties to be displayed in the condtion criteria tab in the same sequence.
        /// </summary>
        /// <returns>list of properties.</returns>
        internal IEnumerable<PropertyDefinition> GetAllRequiredProperties()
        {
            //Add the searchable properties from Prop Def Dictionary.                   
            List<PropertyDefinition> props = new List<PropertyDefinition>();
            // Only searchable definitions are returned, in the dictionary's enumeration order.
            props.AddRange(PropertyDefDictionary.Values.Where(p => p.IsSearchable));
            return props;
        }

        /// <summary>
        /// Gets all the copyable properties to be displayed in the property behavior list tab in the same sequence.
        /// </summary>
        /// <returns>list of copyable properties.</returns>
        internal IEnumerable<PropertyDefinition> GetAllCopyableProperties()
        {
            //Start with the Copyable Propdefs.
            List<PropertyDefinition> props = new List<PropertyDefinition>();
            // Copyable definitions come first and mappable system properties after them; the tab
            // shows them in this order.
            props.AddRange(PropertyDefDictionary.Values.Where(p => CopyDesignPropertyUtils.ValidCopyableProperty(p)));

            //Then Mappable system properties.
            props.AddRange(CopyDesignPropertyUtils.MappableSystemPropertyPropDefs(PropertyDefDictionary));
            return props;
        }

        /// <summary>
        /// Gets the rule given an index.
        /// </summary>
        /// <param name="index">Index of a given rule.</param>
        /// <returns>Rule corresponding to the index, null if nonexistant.</returns>
        public Rule GetRuleByIndex(int index)
        {
            // An index out of range in either direction gives null rather than throwing, and the
            // move methods rely on this to do nothing.
            if (index < 0 || Rules.Count <= index) { return null; }

            return Rules[index];
        }

        /// <summary>
        /// Gets the index of the given Rule.
        /// </summary>
        /// <param name="rule">Rule to get the index for.</param>
        public int GetRuleIndex(Rule rule)
        {
            // The match uses Rule's equality, so the first rule equal to the argument wins, and -1
            // means it was not found.
            return Rules.IndexOf(rule);
        }

        /// <summary>
        /// Adds the given rule to the end of the rule list.
        /// </summary>
        /// <param name="rule">The rule to add to the end of the rule list.</param>
        public void InsertNewRule(Rule rule)
        {
            // Inserting at Count is the same as appending.
            Rules.Insert(Rules.Count(), rule);
        }

        /// <summary>
        /// Gets a collection of all rule names in the rule set.
        /// </summary>
        /// <returns>Returns a collection of string values with the rule names.</returns>
        public List<string> GetAllRuleNames()
        {
            return Rules.Select(r => r.Name).ToList();
        }

        /// <summary>
        /// Create a new rule based on the passed in rule and name.
        /// </summary>
        /// <param name="ruleName">The name of the rule to create.</param>
        /// <param name="ruleToBeCopied">The rule to copy from.</param>
        public Rule CreateNewRule(string ruleName, Rule ruleToBeCopied)
        {
            // With no source rule, null is returned, and CopyRule would then insert that null into
            // the list.
            if (ruleToBeCopied == null) { return null; }
            return new Rule(ruleName, ruleToBeCopied);
        }

        /// <summary>
        /// Edit a Rule.
        /// </summary>
        /// <param name="ruleName">New name for the rule.</param>
        /// <param name="rule">Rule to create a new rule from.</param>
        public void EditRule(string ruleName, Rule rule)
        {
            // The edited rule is a new object built from the old one, so anything still holding
            // the old reference no longer sees a rule that is in the list.
            Rule newRule = new Rule(ruleName, rule);
            //Set the new rule in the rule list where the passing rule was.
            int ruleIndex = GetRuleIndex(rule);

            Rules.Remove(rule);
            // If the rule was not in the list the index is -1, and Insert throws
            // ArgumentOutOfRangeException.
            Rules.Insert(ruleIndex, newRule);
        }

        /// <summary>
        /// Copies the given rule with a new name.
        /// </summary>
        /// <param name="newRuleName">Name of the copied Rule.</param>
        /// <param name="srcRule">Rule to be copied from.</param>
        /// <param name="index">Index of the source rule; the copy is inserted after it.</param>
        public void CopyRule(string newRuleName, Rule srcRule, int index)
        {
            Rule copiedRule = CreateNewRule(newRuleName, srcRule);
            // The copy goes just after the source; for example, copying the rule at 2 puts the
            // copy at 3 and shifts later rules down by one.
            Rules.Insert((index + 1), copiedRule);
        }

        /// <summary>
        /// Deletes the given Rule.
        /// </summary>
        /// <param name="rule">Rule to be deleted.</param>
        public void DeleteRule(Rule rule)
        {
            // Only the first equal rule is removed; a rule that is not present leaves the list
            // unchanged.
            Rules.Remove(rule);
        }

        /// <summary>
        /// Moves the given rule in the RuleSet up.
        /// </summary>
        /// <param name="index">Index to move, 0 based.</param>
        public void MoveUpRule(int index)
        {
            Rule transferRule = GetRuleByIndex(index);

            if (transferRule == null) { return; }

            // Removing before inserting keeps the target index valid; for example, index 3 comes
            // out and goes back in at 2, swapping with its neighbour.
            Rules.RemoveAt(index);
            // At index 0 this becomes Insert(-1), which throws after the rule has already been
            // removed, so callers must not move the first rule up.
            Rules.Insert((index-1), transferRule);
        }

        /// <summary>
        /// Moves the given rule in the RuleSet down.
        /// </summary>
        /// <param name="index">Index to move, 0 based.</param>
        public void MoveDownRule(int index)
        {
            Rule transferRule = GetRuleByIndex(index);

            if (transferRule == null) { return; }

            Rules.RemoveAt(index);
            // Moving the last rule down makes the target equal to Count after the removal plus
            // one, which throws after the rule is removed, so callers must not move the last rule
            // down.
            Rules.Insert((index+1), transferRule);
        }

        /// <summary>
        /// FocusedContentChanged event handler to set the FocusedRule and call the event.
        /// </summary>
        /// <param name="selectedRule">Selected Rule to inform listeners of a change.</param>
        public void FocusedContentChanged(Rule selectedRule)
        {
            // The selection is stored before listeners are notified, so handlers that read
            // SelectedRule see the new value.
            SelectedRule = selectedRule;

            if(FocusedRuleChanged != null)
            {
                // Raised on every call, even when the same rule is selected again.
                FocusedRuleChanged(this, new FocusedRuleChangedEventArgs(selectedRule));
            }
        }

        /// <summary>
        /// Selected Condition
        /// </summary>
        public SearchCondition SelectedCondition { get; private set; }
    }
}
