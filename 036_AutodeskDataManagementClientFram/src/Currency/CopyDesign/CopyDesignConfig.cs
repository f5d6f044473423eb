/*
 * Holds the Copy Design rule configuration in a shape meant for XML serialization: a RulesetConfig
 * lists rule sets, each RuleSet lists Rules, and each Rule pairs search conditions with property
 * behaviors. Rule sets and rules are identified by a generated system name, a prefix plus a GUID,
 * which alone drives Equals and GetHashCode, so renaming never changes identity. Clone keeps those
 * system names, while the copy constructors mint fresh ones for rules. PropertySerializationBase
 * saves a property definition as a display name or an ID, and unless built from a definition it
 * must be resolved against a PropertyDefinitionDictionary before its definition is available.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]

    [Serializable]
    public sealed class RulesetConfig
    {
        private List<RuleSet> m_rulesets;

        public RulesetConfig()
        {
            m_rulesets = new List<RuleSet>();
        }

        public List<RuleSet> Rulesets 
        {
            get { return m_rulesets; }
            // Replaces the list itself, null included; the empty list from the constructor is only
            // the starting value.
            set { m_rulesets = value; } 
        }
    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public sealed class RuleSet : ICloneable
    {
        private string m_systemName;
        private RuleSetType m_ruleSetType;
        private List<Rule> m_rules;
        /// <summary>
        /// Prefix for generated system names, giving the form RuleSet-{GUID in hyphenated "D"
        /// format}.
        /// </summary>
        private readonly string m_systemNamePrefix = "RuleSet";

        /// <summary>
        /// Leaves SystemName null until it is assigned through the property; GetHashCode
        /// dereferences it, so hashing such an instance before then throws NullReferenceException.
        /// </summary>
        public RuleSet()
        {
            m_rules = new List<Rule>();
        }

        public RuleSet(string name)
        {
            // A fresh GUID makes each new rule set distinct from every other, even when two share
            // the same Name.
            m_systemName = string.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            this.Name = name;
            m_rules = new List<Rule>();
        }

        /// <summary>
        /// Used only by Clone, so the copy keeps the source's system name and therefore compares
        /// equal to it.
        /// </summary>
        private RuleSet(string rulesetSysName, string name)
        {
            m_systemName = rulesetSysName;
            this.Name = name;
            m_rules = new List<Rule>();
        }

        /// <summary>
        /// Makes a copy under a new name and a new system name; each rule is rebuilt through
        /// Rule(string, Rule), so the copied rules keep their names but get new system names.
        /// IsDefault, IsShown and RuleSetType are not carried over and stay at their default
        /// values.
        /// </summary>
        public RuleSet(string name, RuleSet ruleset)
        {
            m_systemName = string.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            this.Name = name;
            m_rules = new List<Rule>();
            m_rules.AddRange(ruleset.Rules.Select(r => new Rule(r.Name, r)));
        }

        /// <summary>
        /// Keeps the source's system name and name, so the result Equals the source, but every rule
        /// is rebuilt with a new system name and with propBehaviors as its default behaviors.
        /// IsDefault, IsShown and RuleSetType stay at their default values here as well.
        /// </summary>
        public RuleSet(RuleSet ruleset, List<PropertyBehavior> propBehaviors)
        {
            m_systemName = ruleset.SystemName;
            this.Name = ruleset.Name;
            m_rules = new List<Rule>();
            m_rules.AddRange(ruleset.Rules.Select(r => new Rule(r, propBehaviors)));
        }

        public override int GetHashCode()
        {
            return m_systemName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var ruleSet = obj as RuleSet;
            if (ruleSet == null)
                return false;

            // Equality rests only on the system name; Name, the flags and the rules are not
            // compared.
            return (string.Compare(ruleSet.m_systemName, this.m_systemName) == 0);
        }

        /// <summary>
        /// The clone keeps the system names of the rule set and of every rule, so it and each of
        /// its rules compare equal to the originals; its rules list is new, so adding or removing
        /// rules on the clone leaves the source's list as it was.
        /// </summary>
        public object Clone()
        {
            RuleSet newRuleSet = new RuleSet(this.m_systemName, this.Name);
            newRuleSet.IsShown = this.IsShown;
            newRuleSet.IsDefault = this.IsDefault;
            newRuleSet.RuleSetType = this.RuleSetType;
            if (this.m_rules != null)
            {
                newRuleSet.Rules.AddRange(this.m_rules.Select(r => (Rule)r.Clone()));
            }

            return newRuleSet;
        }

        public override string ToString()
        {
            return this.Name;
        }

        #region properties

        /// <summary>
        /// Changing this changes Equals and GetHashCode, so it should not change while the rule set
        /// sits in a hash-based collection.
        /// </summary>
        public string SystemName
        {
            get { return m_systemName; }
            set { m_systemName = value; }
        }

        public string Name
        {
            get;
            set;
        }

        public List<Rule> Rules
        {
            get { return m_rules; }
            set { m_rules = value; }
        }

        public bool IsDefault
        {
            get;
            set;
        }

        public bool IsShown
        {
            get;
            set;
        }

        public RuleSetType RuleSetType
        {
            get { return m_ruleSetType; }
            set { m_ruleSetType = value; }
        }

        #endregion properties
    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public sealed class Rule : ICloneable
    {
        /// <summary>
        /// Readonly, so a rule's identity is fixed at construction, unlike RuleSet.SystemName,
        /// which has a setter.
        /// </summary>
        private readonly string m_systemName;
        private List<SearchCondition> m_conditions;
        private List<PropertyBehavior> m_userDefinedPropertyBehaviors;
        /// <summary>
        /// Can stay null: the parameterless constructor never assigns it, and Rule(Rule, List)
        /// leaves it null when given null; ActivePropertyBehaviors treats null as empty.
        /// </summary>
        private readonly List<PropertyBehavior> m_defaultCopiedPropertyBehaviors;
        private readonly string m_systemNamePrefix = "Rule";

        public Rule()
        {
            m_systemName = string.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            m_conditions = new List<SearchCondition>();
            m_userDefinedPropertyBehaviors = new List<PropertyBehavior>();
            ResetAllProperties = false;
        }

        private Rule(string ruleSystemName)
        {
            m_systemName = ruleSystemName;
            Name = string.Empty;
            m_conditions = new List<SearchCondition>();
            m_userDefinedPropertyBehaviors = new List<PropertyBehavior>();
            m_defaultCopiedPropertyBehaviors = new List<PropertyBehavior>();
            ResetAllProperties = false; 
        }

        /// <summary>
        /// Stores the caller's list itself rather than a copy, so later changes to that list show
        /// up in ActivePropertyBehaviors.
        /// </summary>
        public Rule(string name, List<PropertyBehavior> defaultPropertyBehaviors)
        {
            m_systemName = string.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            Name = name;
            m_conditions = new List<SearchCondition>();
            m_userDefinedPropertyBehaviors = new List<PropertyBehavior>();
            m_defaultCopiedPropertyBehaviors = defaultPropertyBehaviors;
            ResetAllProperties = false;
        }

        /// <summary>
        /// Fills new lists with the source's entries under a fresh system name, so the result never
        /// equals the source rule, even when the same name is passed.
        /// </summary>
        public Rule(string name, Rule rule)
        {
            m_systemName = string.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            Name = name;
            m_conditions = new List<SearchCondition>();
            if (rule.Conditions != null)
            {
                m_conditions.AddRange(rule.Conditions);
            }
            
            m_userDefinedPropertyBehaviors = new List<PropertyBehavior>();
            if (rule.m_userDefinedPropertyBehaviors != null)
            {
                m_userDefinedPropertyBehaviors.AddRange(rule.m_userDefinedPropertyBehaviors);
            }

            m_defaultCopiedPropertyBehaviors = new List<PropertyBehavior>();
            if (rule.m_defaultCopiedPropertyBehaviors != null)
            {
                m_defaultCopiedPropertyBehaviors.AddRange(rule.m_defaultCopiedPropertyBehaviors);
            }
            this.ResetAllProperties = rule.ResetAllProperties;
        }

        /// <summary>
        /// Like Rule(string, Rule), but keeps the source's name and takes a copy of
        /// defaultPropertyBehaviors as the defaults instead of the source's, leaving them null when
        /// that argument is null.
        /// </summary>
        public Rule(Rule rule, List<PropertyBehavior> defaultPropertyBehaviors)
        {
            m_systemName = string.Format("{0}-{1}", m_systemNamePrefix, Guid.NewGuid().ToString("D"));
            Name = rule.Name;
            m_conditions = new List<SearchCondition>();
            if (rule.Conditions != null)
            {
                m_conditions.AddRange(rule.Conditions);
            }

            m_userDefinedPropertyBehaviors = new List<PropertyBehavior>();
            if (rule.m_userDefinedPropertyBehaviors != null)
            {
                m_userDefinedPropertyBehaviors.AddRange(rule.m_userDefinedPropertyBehaviors);
            }

            if (defaultPropertyBehaviors != null)
            {
                m_defaultCopiedPropertyBehaviors = new List<PropertyBehavior>();

                m_defaultCopiedPropertyBehaviors.AddRange(defaultPropertyBehaviors);
            }

            this.ResetAllProperties = rule.ResetAllProperties;
            
        }

        #region properties

        /// <summary>
        /// Gets/Sets the name of the rule.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets a value indicating whether all custom copied properties are ignored
        /// when this Rule is active.
        /// </summary>
        public bool ResetAllProperties { get; set; }

        /// <summary>
        /// Gets/Sets the conditions to be met when applying the rule. 
        /// </summary>
        public List<SearchCondition> Conditions
        {
            get { return m_conditions; }
            set { m_conditions = value;}
        }

        /// <summary>
        /// Gets the search conditions that can be serialized to the server.
        /// </summary>
        /// <remarks>
        /// All serializable search conditions will be AND'ed during a Vault search.
        /// </remarks>
        public List<SearchCondition> GetServerConditions()
        {
            // Flattens each condition's ServerSearchConditions, in order, into one list; with no
            // conditions the result is empty.
            List<SearchCondition> conditions = new List<SearchCondition>();
            foreach (var srcondition in m_conditions)
            {
                conditions.AddRange(srcondition.ServerSearchConditions);
            }
            return conditions;
        }

        /// <summary>
        /// Gets/Sets the PropertyBehavior set supplied by user.
        /// </summary>
        public List<PropertyBehavior> UserDefinedPropertyBehaviors
        {
            get{ return m_userDefinedPropertyBehaviors;}
            set { m_userDefinedPropertyBehaviors = value; }
        }

        /// <summary>
        /// Gets the PropertyBehavior which is applied when this Rule is active.
        /// </summary>
        /// <remarks>
        /// The behaviors <see cref="UserDefinedPropertyBehaviors"/> supersede any
        /// default behaviors that were passed in.
        /// </remarks>
        [XmlIgnore]
        public IEnumerable<PropertyBehavior> ActivePropertyBehaviors
        {
            get
            {
                // Null defaults become an empty array, so both branches below always have a
                // collection to return.
                ICollection<PropertyBehavior> defaultProperties = (ICollection<PropertyBehavior>)m_defaultCopiedPropertyBehaviors ?? new PropertyBehavior[] { };
                if (this.ResetAllProperties)
                {
                    return defaultProperties;
                }
                else
                {
                    // Union keeps the first of any equal pair and enumerates user-defined
                    // behaviors first, which is how they supersede defaults; e.g. user [A2] with
                    // defaults [A1, B], where A2 equals A1, yields [A2, B]. Duplicates within
                    // either list are dropped as well.
                    return m_userDefinedPropertyBehaviors.Union(defaultProperties);
                }
            }
        }

        #endregion properties

        public override int GetHashCode()
        {
            return m_systemName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var rule = obj as Rule;
            if (rule == null)
                return false;

            return (string.Compare(rule.m_systemName, this.m_systemName) == 0);
        }

        public object Clone()
        {
            // The private constructor keeps the system name and already creates an empty default
            // list, so the AddRange below works even when the source's default list is null.
            Rule newRule = new Rule(this.m_systemName);
            newRule.Name = this.Name;

            if (this.Conditions != null)
            {
                newRule.m_conditions.AddRange(this.m_conditions);
            }

            if (this.m_userDefinedPropertyBehaviors != null)
            {
                newRule.m_userDefinedPropertyBehaviors.AddRange(this.m_userDefinedPropertyBehaviors);
            }

            if (this.m_defaultCopiedPropertyBehaviors != null)
            {
                newRule.m_defaultCopiedPropertyBehaviors.AddRange(this.m_defaultCopiedPropertyBehaviors);
            }
            newRule.ResetAllProperties = this.ResetAllProperties;
            return newRule;
        }

        /// <summary>
        /// returns the rule name
        /// </summary>
        /// <returns>the name of the rule</returns>
        public override string ToString()
        {
            return this.Name;
        }
    }

    [BrowsableAttribute(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PropertySerializationBase
    {
        /// <summary>
        /// Null until ResolvePropertyDefinition succeeds, unless the instance was built from a
        /// definition.
        /// </summary>
        private Properties.PropertyDefinition m_propertyDef;
        private long? m_propertyDefID = null;
        private string m_propertyDefName = null;

        public PropertySerializationBase() { }

        /// <summary>
        /// Constructs a new PropertySerializationBase object
        /// </summary>
        /// <param name="propDef">PropertyDefinition of the property to serialize</param>
        public PropertySerializationBase(Properties.PropertyDefinition propDef)
        {
            m_propertyDef = propDef;
            // Only the display name is kept for serialization; the ID stays null.
            m_propertyDefName = propDef.DisplayName;
        }

        [XmlIgnore]
        public Properties.PropertyDefinition PropertyDef { get { return m_propertyDef; } }

        public virtual bool ResolvePropertyDefinition(Properties.PropertyDefinitionDictionary dictionary)
        {
            // A failed lookup overwrites any earlier definition with null, while the stored name
            // and ID are kept for a later attempt.
            m_propertyDef = DoLookup(dictionary, m_propertyDefName, m_propertyDefID);

            // once resolved, keep the display name and drop the ID
            if (m_propertyDef != null)
            {
                m_propertyDefName = m_propertyDef.DisplayName;
                // With the ID gone, PropertyDefinitionIDSpecified turns false, so XmlSerializer
                // omits the ID element and resaved data carries only the name.
                m_propertyDefID = null;
            }

            return m_propertyDef != null;
        }

        // look for a match by name first, then by Id
        private static Properties.PropertyDefinition DoLookup(Properties.PropertyDefinitionDictionary dictionary, string name, long? id)
        {
            // When a name is stored, only the name is matched: a stored ID is ignored even if no
            // display name matches, and the first of several same-named definitions wins.
            if (name != null)
                return dictionary.Values.Where(p => p.DisplayName == name).FirstOrDefault();

            else if (id.HasValue)
                return dictionary.Values.Where(p => p.Id == id.GetValueOrDefault() && id.HasValue).FirstOrDefault();

            else
                return null;
        }

        // Dev Note: we need these ID fields for backwards compatability & so the XML serializer
        // doesn't throw away our serialized backwards compat. data.  Ignore them.

        [XmlIgnore]
        public bool PropertyDefinitionIDSpecified { get { return m_propertyDefID.HasValue; } }

        /// <summary>
        /// XmlSerializer writes this element only while PropertyDefinitionIDSpecified is true, that
        /// is, while an ID is held.
        /// </summary>
        [XmlElement("PropertyDefinitionID")]
        public long? PropertyDefinitionID
        {
            get { return m_propertyDefID; }
            set { m_propertyDefID = value; }
        }

        [XmlElement("PropertyDefinitionName")]
        public string PropertyDefinitionName
        {
            get { return m_propertyDefName; }
            set { m_propertyDefName = value; }
        }

        /// <summary>
        /// Reads the definition directly, so it throws NullReferenceException while the definition
        /// is unresolved.
        /// </summary>
        [XmlIgnore]
        public string PropertyDisplayName { get { return m_propertyDef.DisplayName; } }

        public override int GetHashCode()
        {
            // The hash comes from the definition's system name, as equality below does. An
            // unresolved definition hashes to zero.
            return this.PropertyDef?.SystemName?.GetHashCode() ?? 0;
        }

        public override bool Equals(object obj)
        {
            var pd = obj as PropertySerializationBase;
            if (pd == null)
                return false;

            // Two unresolved instances both compare null system names, which string.Compare treats
            // as equal, so they count as equal and both hash to zero.
            return (string.Compare(pd.PropertyDef?.SystemName, this.PropertyDef?.SystemName) == 0);
        }
    }
}
