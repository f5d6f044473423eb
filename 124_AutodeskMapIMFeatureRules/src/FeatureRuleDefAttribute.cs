using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// This attribute annotates a feature rule method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public abstract class FeatureRuleDefAttribute : System.Attribute
    {
        private readonly int priority;
        private readonly string name;
        private readonly string descriptionResourceKey;
        private readonly RuleTriggerEvent events;
        private readonly string version;
        private string column;
        private string group;
        private bool isDefaultRule;
        /// <summary>
        /// Nullable so an unset ID can be told apart from an explicit zero; see HasFixedRuleDefId.
        /// </summary>
        private long? fixedRuleDefId;
        private long? fixedRuleGroupId;

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority
        {
            get
            {
                return this.priority;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the description resource key.
        /// </summary>
        /// <value>The description resource key.</value>
        public string DescriptionResourceKey
        {
            get
            {
                return this.descriptionResourceKey;
            }
        }

        /// <summary>
        /// Gets the rule trigger event.
        /// </summary>
        /// <value>The rule trigger event.</value>
        public RuleTriggerEvent Events
        {
            get
            {
                return this.events;
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get
            {
                return this.version;
            }
        }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>The column.</value>
        public string Column
        {
            get
            {
                return this.column;
            }
            set
            {
                this.column = value;
            }
        }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        public string Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this is a default rule. Default rules are fired before 'normal' rules
        /// and thus can be changed by the 'normal' rules.
        /// </summary>
        public bool IsDefaultRule
        {
            get
            {
                return this.isDefaultRule;
            }
            set
            {
                this.isDefaultRule = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value of the <see cref="P:Autodesk.Map.IM.FeatureRules.FeatureRuleDefAttribute.FixedRuleDefId"/> property is assigned.
        /// </summary>
        public bool HasFixedRuleDefId
        {
            get
            {
                return this.fixedRuleDefId.HasValue;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the rule definition.
        /// </summary>
        public long FixedRuleDefId
        {
            get
            {
                // Throws when unset, so callers must check HasFixedRuleDefId first.
                if (!this.HasFixedRuleDefId)
                    throw new InvalidOperationException();
                return this.fixedRuleDefId.Value;
            }
            set
            {
                this.fixedRuleDefId = new long?(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value of the <see cref="P:Autodesk.Map.IM.FeatureRules.FeatureRuleDefAttribute.FixedRuleGroupId"/> property is assigned.
        /// </summary>
        public bool HasFixedRuleGroupId
        {
            get
            {
                return this.fixedRuleGroupId.HasValue;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the rule group.
        /// </summary>
        public long FixedRuleGroupId
        {
            get
            {
                // Throws when unset, so callers must check HasFixedRuleGroupId first.
                if (!this.HasFixedRuleGroupId)
                    throw new InvalidOperationException();
                return this.fixedRuleGroupId.Value;
            }
            set
            {
                this.fixedRuleGroupId = new long?(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance handles undo.
        /// </summary>
        /// <value><c>true</c> if this instance handles undo; otherwise, <c>false</c>.</value>
        public bool HandlesUndo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDefAttribute"/> class.
        /// </summary>
        /// <param name="priority">The priority.</param>
        /// <param name="name">The name.</param>
        /// <param name="descriptionResourceKey">The description resource key.</param>
        /// <param name="events">The rule trigger event.</param>
        /// <param name="version">The version of the feature rule.</param>
        protected FeatureRuleDefAttribute(int priority, string name, string descriptionResourceKey, RuleTriggerEvent events, string version)
        {
            this.priority = priority;
            this.name = name;
            this.descriptionResourceKey = descriptionResourceKey;
            this.events = events;
            this.version = version;
        }

        internal FeatureRuleDef BuildFeatureRuleDef(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            if (plugIn == null)
                throw new ArgumentNullException("plugIn");
            if (method == null)
                throw new ArgumentNullException("method");
            // The method must be a non-static, non-constructor member reflected from the plug-in's
            // exact runtime type, because the delegates below bind it to that instance.
            if (!method.ReflectedType.Equals(plugIn.GetType()) || method.IsStatic || method.IsConstructor)
                throw new ArgumentException("Static, Constructor or Method is not from the reflected type");
            // These three are checked here rather than in the constructor, so a bad attribute
            // fails only when definitions are built, and GetRules wraps the failure with the
            // method and type.
            if (this.name == null)
                throw new ArgumentNullException("name");
            if (this.descriptionResourceKey == null)
                throw new ArgumentNullException("descriptionResourceKey");
            if (this.version == null)
                throw new ArgumentNullException("version");
            string description = this.GetDescription(method);
            // The version string must parse as a VersionNumber; a parse failure surfaces through
            // GetRules as an InvalidFeatureRuleDefinitionException.
            VersionNumber version = new VersionNumber(this.version);
            // All four hooks are requested; each subclass overrides exactly one of them, so the
            // other three stay null.
            BeforeInsertUpdateFeatureRuleDelegate updateDelegate = this.GetBeforeInsertUpdateDelegate(plugIn, method);
            AfterInsertUpdateFeatureRuleDelegate insertUpdateDelegate = this.GetAfterInsertUpdateDelegate(plugIn, method);
            BeforeDeleteFeatureRuleDelegate deleteDelegate = this.GetBeforeDeleteDelegate(plugIn, method);
            AfterDeleteFeatureRuleDelegate afterDeleteDelegate = this.GetAfterDeleteDelegate(plugIn, method);
            // An attribute serves its own side only: a both-sides event such as Insert or Delete
            // keeps just the bits of the hook its subclass binds.
            RuleTriggerEvent events = this.Events & ((updateDelegate != null ? RuleTriggerEvent.BeforeInsertUpdate : RuleTriggerEvent.None) | (insertUpdateDelegate != null ? RuleTriggerEvent.AfterInsertUpdate : RuleTriggerEvent.None) | (deleteDelegate != null ? RuleTriggerEvent.BeforeDelete : RuleTriggerEvent.None) | (afterDeleteDelegate != null ? RuleTriggerEvent.AfterDelete : RuleTriggerEvent.None));
            FeatureRuleDef featureRuleDef = new FeatureRuleDef(this.Priority, this.Name, description, events, this.Column, updateDelegate, insertUpdateDelegate, deleteDelegate, afterDeleteDelegate, this.HandlesUndo, this.Group, version);
            featureRuleDef.IsDefaultRule = this.IsDefaultRule;
            // Fixed IDs are copied only when assigned, leaving the definition's own IDs null
            // otherwise.
            if (this.HasFixedRuleDefId)
                featureRuleDef.FixedRuleDefId = new long?(this.FixedRuleDefId);
            if (this.HasFixedRuleGroupId)
                featureRuleDef.FixedRuleGroupId = new long?(this.FixedRuleGroupId);
            // The list is created lazily, so a method without parameter attributes allocates
            // nothing.
            System.Collections.Generic.List<RuleParameterAttribute> list = (System.Collections.Generic.List<RuleParameterAttribute>) null;
            foreach (RuleParameterAttribute customAttribute in method.GetCustomAttributes(typeof (RuleParameterAttribute), false))
            {
                if (list == null)
                    list = new System.Collections.Generic.List<RuleParameterAttribute>();
                list.Add(customAttribute);
            }
            if (list != null)
            {
                // Parameters are added in ascending Index order regardless of declaration order;
                // for example indexes 2, 0, 1 are added as 0, 1, 2. Duplicate indexes are all
                // kept, in no defined order.
                list.Sort((Comparison<RuleParameterAttribute>) ((x, y) => x.Index.CompareTo(y.Index)));
                foreach (RuleParameterAttribute ruleParameterAttribute in list)
                    featureRuleDef.AddParameter(new ParameterDef(ruleParameterAttribute.Name, ruleParameterAttribute.DefaultValue));
            }
            // Every class type attribute is added, and their order follows reflection.
            foreach (RuleFeatureClassTypeAttribute customAttribute in method.GetCustomAttributes(typeof (RuleFeatureClassTypeAttribute), false))
                featureRuleDef.AddFeatureClassType(new FeatureClassTypeDef(customAttribute.FeatureClassType));
            return featureRuleDef;
        }

        /// <summary>
        /// Gets a localized description based on <see cref="P:Autodesk.Map.IM.FeatureRules.FeatureRuleDefAttribute.DescriptionResourceKey"/>.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns>The localized description of the feature rule.</returns>
        protected string GetDescription(MethodInfo method)
        {
            // The resource lookup uses the declaring type, which can be a base class of the
            // plug-in.
            string str = ResourceLocalized.GetString(this.DescriptionResourceKey, method.DeclaringType);
            if (str != null)
                return str;
            // A missing resource gives an empty description instead of null.
            return string.Empty;
        }

        /// <summary>
        /// Gets the before insert/update delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected virtual BeforeInsertUpdateFeatureRuleDelegate GetBeforeInsertUpdateDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            // The base returns null; a subclass overrides only the hook matching its own event.
            return (BeforeInsertUpdateFeatureRuleDelegate) null;
        }

        /// <summary>
        /// Gets the after insert/update delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected virtual AfterInsertUpdateFeatureRuleDelegate GetAfterInsertUpdateDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            return (AfterInsertUpdateFeatureRuleDelegate) null;
        }

        /// <summary>
        /// Gets the before delete delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected virtual BeforeDeleteFeatureRuleDelegate GetBeforeDeleteDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            return (BeforeDeleteFeatureRuleDelegate) null;
        }

        /// <summary>
        /// Gets the after delete delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected virtual AfterDeleteFeatureRuleDelegate GetAfterDeleteDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            return (AfterDeleteFeatureRuleDelegate) null;
        }
    }
}
