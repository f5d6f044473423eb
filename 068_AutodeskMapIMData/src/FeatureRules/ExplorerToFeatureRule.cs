using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;

// ReSharper disable CheckNamespace
namespace Autodesk.Map.IM.Data.FeatureRules
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// The FeatureRuleDef...The main part of the FeatureRuleDef.
    /// </summary>
    public class FeatureRuleDef : ICloneable
    {
        /// <summary>
        /// Default priority
        /// </summary>
        private readonly int _defaultPriority;

        /// <summary>
        /// Rule name
        /// </summary>
        private readonly string _ruleName;

        /// <summary>
        /// Description
        /// </summary>
        private readonly string _description;

        /// <summary>
        /// Events
        /// </summary>
        private readonly RuleTriggerEvent _availableEvents;

        /// <summary>
        /// Rule def Version
        /// </summary>
        private readonly VersionNumber _version;

        /// <summary>
        /// List of rule parameters
        /// </summary>
        private readonly List<ParameterDef> _parameters;

        /// <summary>
        /// Map of FeatureClassType-FeatureClassTypeDef
        /// </summary>
        private readonly HashMap<FeatureClassType, FeatureClassTypeDef> _types;

        /// <summary>
        /// Before Insert/Update callback method
        /// </summary>
        private readonly BeforeInsertUpdateFeatureRuleDelegate _beforeInsertUpdateMethod;

        /// <summary>
        /// Before Delete callback method
        /// </summary>
        private readonly BeforeDeleteFeatureRuleDelegate _beforeDeleteMethod;

        /// <summary>
        /// After Insert/Update callback method
        /// </summary>
        private readonly AfterInsertUpdateFeatureRuleDelegate _afterInsertUpdateMethod;

        /// <summary>
        /// After Delete callback method
        /// </summary>
        private readonly AfterDeleteFeatureRuleDelegate _afterDeleteMethod;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, VersionNumber version)
            : this(priority, name, description, events, beforeInsertUpdateMethod, false, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod,
            bool handlesUndo, VersionNumber version)
            : this(priority, name, description, events, null, beforeInsertUpdateMethod, null, null, null, handlesUndo, null, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, VersionNumber version)
            : this(priority, name, description, events, afterInsertUpdateMethod, false, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod,
            bool handlesUndo, VersionNumber version)
            : this(priority, name, description, events, null, null, afterInsertUpdateMethod, null, null, handlesUndo, null, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod, VersionNumber version)
            : this(priority, name, description, events, beforeDeleteMethod, false, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod,
            bool handlesUndo, VersionNumber version)
            : this(priority, name, description, events, null, null, null, beforeDeleteMethod, null, handlesUndo, null, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterDeleteMethod">After Delete rule method.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod, VersionNumber version)
            : this(priority, name, description, events, afterDeleteMethod, false, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterDeleteMethod">After Delete rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod,
            bool handlesUndo, VersionNumber version)
            : this(priority, name, description, events, null, null, null, null, afterDeleteMethod, handlesUndo, null, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, string group, VersionNumber version)
            : this(priority, name, description, events, beforeInsertUpdateMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod,
            bool handlesUndo, string group, VersionNumber version)
            : this(priority, name, description, events, null, beforeInsertUpdateMethod, null, null, null, handlesUndo, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param> 
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, string group, VersionNumber version)
            : this(priority, name, description, events, afterInsertUpdateMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod,
            bool handlesUndo, string group, VersionNumber version)
            : this(priority, name, description, events, null, null, afterInsertUpdateMethod, null, null, handlesUndo, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method.</param>
        /// <param name="group">The rule externaldef group that the method belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod, string group, VersionNumber version)
            : this(priority, name, description, events, beforeDeleteMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the method belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod,
            bool handlesUndo, string group, VersionNumber version)
            : this(priority, name, description, events, null, null, null, beforeDeleteMethod, null, handlesUndo, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterDeleteMethod">After Delete rule method.</param>
        /// <param name="group">The rule externaldef group that the method belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod, string group, VersionNumber version)
            : this(priority, name, description, events, afterDeleteMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Delete rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="afterDeleteMethod">After Delete rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the method belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod,
            bool handlesUndo, string group, VersionNumber version)
            : this(priority, name, description, events, null, null, null, null, afterDeleteMethod, handlesUndo, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, VersionNumber version)
            : this(priority, name, description, events, column, beforeInsertUpdateMethod, false, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, bool handlesUndo, VersionNumber version)
            : this(priority, name, description, events, column, beforeInsertUpdateMethod, null, null, null, handlesUndo, null, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, VersionNumber version)
            : this(priority, name, description, events, column, afterInsertUpdateMethod, false, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, bool handlesUndo, VersionNumber version)
            : this(priority, name, description, events, column, null, afterInsertUpdateMethod, null, null, handlesUndo, null, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, string group, VersionNumber version)
            : this(priority, name, description, events, column, beforeInsertUpdateMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for a Before Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, bool handlesUndo, string group, VersionNumber version)
            : this(priority, name, description, events, column, beforeInsertUpdateMethod, null, null, null, handlesUndo, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, string group, VersionNumber version)
            : this(priority, name, description, events, column, afterInsertUpdateMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class for an After Insert/Update rule.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [DelegationMethod]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, bool handlesUndo, string group, VersionNumber version)
            : this(priority, name, description, events, column, null, afterInsertUpdateMethod, null, null, handlesUndo, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method</param>
        /// <param name="afterDeleteMethod">after delete rule method.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod, string group, VersionNumber version)
            : this(priority, name, description, events, column, beforeInsertUpdateMethod, afterInsertUpdateMethod, beforeDeleteMethod,
                   afterDeleteMethod, false, group, version)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method</param>
        /// <param name="afterDeleteMethod">after delete rule method.</param>
        /// <param name="handlesUndo">Indicates that the rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the method belongs to.</param>
        /// <param name="version">Rule def version</param>
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod,
            bool handlesUndo, string group, VersionNumber version)
        {
            // Valid priorities run from 0 to 200 inclusive, so both ends are legal and anything
            // outside throws before a field is set. A value of 0 or 200 is accepted; -1 or 201 is
            // rejected with the parameter name "priority".
            if (priority < 0 || priority > 200)
            {
                throw new ArgumentOutOfRangeException("priority");
            }
            _defaultPriority = priority;

            // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            _ruleName = name;

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }
            _description = description;

            // The events mask must name at least one trigger and must not carry any bit outside
            // RuleTriggerEvent.All. Masking with the complement of All leaves only the unknown
            // bits, so any nonzero result means a flag that no callback slot can serve.
            if (events == RuleTriggerEvent.None || (events & (~(RuleTriggerEvent.All))) != 0)
            {
                throw new ArgumentException("Illegal events definition", "events");
            }
            _availableEvents = events;

            // Column is taken as given, including null, and is not checked here. Per the property
            // comment, a set column limits the rule to events that update a single attribute, and
            // "*" matches any one column.
            Column = column;

            // Each callback is required only when its own event bit is set in events. A callback
            // passed without its bit is still stored but is never demanded, and the matching
            // Invoke method will call it anyway because it only tests for null.
            if (beforeInsertUpdateMethod == null && (events & RuleTriggerEvent.BeforeInsertUpdate) != 0)
            {
                throw new ArgumentNullException("beforeInsertUpdateMethod");
            }
            _beforeInsertUpdateMethod = beforeInsertUpdateMethod;

            // This follows the same rule as the before insert/update check. Here the
            // AfterInsertUpdate bit makes afterInsertUpdateMethod mandatory.
            if (afterInsertUpdateMethod == null && (events & RuleTriggerEvent.AfterInsertUpdate) != 0)
            {
                throw new ArgumentNullException("afterInsertUpdateMethod");
            }
            _afterInsertUpdateMethod = afterInsertUpdateMethod;

            // This follows the same rule for the BeforeDelete bit and beforeDeleteMethod.
            if (beforeDeleteMethod == null && (events & RuleTriggerEvent.BeforeDelete) != 0)
            {
                throw new ArgumentNullException("beforeDeleteMethod");
            }
            _beforeDeleteMethod = beforeDeleteMethod;

            // This follows the same rule for the AfterDelete bit and afterDeleteMethod.
            if (afterDeleteMethod == null && (events & RuleTriggerEvent.AfterDelete) != 0)
            {
                throw new ArgumentNullException("afterDeleteMethod");
            }
            _afterDeleteMethod = afterDeleteMethod;

            // A single undo flag covers all four callbacks. The obsolete per-callback constructor
            // ORs its four flags into this one, so any true among them makes the whole rule report
            // that it handles undo.
            HandlesUndo = handlesUndo;
            // Group and version are stored without checks, so either may be null.
            Group = group;
            _version = version;

            // Both collections start empty. Parameters and feature class types are added only
            // later through AddParameter and AddFeatureClassType.
            _parameters = new List<ParameterDef>();
            _types = new HashMap<FeatureClassType, FeatureClassTypeDef>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureRuleDef"/> class.
        /// </summary>
        /// <param name="priority">Default priority.</param>
        /// <param name="name">Rule name.</param>
        /// <param name="description">Rule description.</param>
        /// <param name="events">Rule events.</param>
        /// <param name="column">Column name containing a column name or * for all columns</param>
        /// <param name="beforeInsertUpdateMethod">Before Insert/Update rule method.</param>
        /// <param name="beforeInsertUpdateHandlesUndo">Indicates that the before insert/update rule handles undo and redo.</param>
        /// <param name="afterInsertUpdateMethod">After Insert/Update rule method.</param>
        /// <param name="afterInsertUpdateHandlesUndo">Indicates that the after insert/update rule handles undo and redo.</param>
        /// <param name="beforeDeleteMethod">Before delete rule method</param>
        /// <param name="beforeDeleteHandlesUndo">Indicates that the before delete rule handles undo and redo.</param>
        /// <param name="afterDeleteMethod">after delete rule method.</param>
        /// <param name="afterDeleteHandlesUndo">Indicates that the after delete rule handles undo and redo.</param>
        /// <param name="group">The rule externaldef group that the rule belongs to.</param>
        /// <param name="version">Rule def version</param>
        [Obsolete("Use the constructor with general HandlesUndo flag.", false)]
        public FeatureRuleDef(int priority, string name, string description, RuleTriggerEvent events, string column,
            BeforeInsertUpdateFeatureRuleDelegate beforeInsertUpdateMethod, bool beforeInsertUpdateHandlesUndo,
            AfterInsertUpdateFeatureRuleDelegate afterInsertUpdateMethod, bool afterInsertUpdateHandlesUndo,
            BeforeDeleteFeatureRuleDelegate beforeDeleteMethod, bool beforeDeleteHandlesUndo,
            AfterDeleteFeatureRuleDelegate afterDeleteMethod, bool afterDeleteHandlesUndo,
            string group, VersionNumber version)
            : this(priority, name, description, events, column, beforeInsertUpdateMethod, afterInsertUpdateMethod,
                beforeDeleteMethod, afterDeleteMethod, beforeInsertUpdateHandlesUndo || afterInsertUpdateHandlesUndo
                || beforeDeleteHandlesUndo || afterDeleteHandlesUndo, group, version)
        { }

        /// <summary>
        /// Clone copy constructor.
        /// </summary>
        /// <param name="toClone">Rule def to clone.</param>
        private FeatureRuleDef(FeatureRuleDef toClone)
        {
            _defaultPriority = toClone._defaultPriority;
            _ruleName = toClone._ruleName;
            _description = toClone._description;
            _availableEvents = toClone._availableEvents;
            _version = toClone._version;

            // The parameter list is copied into a new list, so adding to the clone does not change
            // the original's list. The ParameterDef objects themselves are shared between the two,
            // but they are immutable.
            _parameters = new List<ParameterDef>(toClone._parameters);
            // The types map is cloned rather than shared, so AddFeatureClassType on the clone
            // leaves the source untouched.
            _types = toClone._types.Clone();

            // The callback delegates are shared with the source, so both instances invoke the same
            // targets.
            _beforeInsertUpdateMethod = toClone._beforeInsertUpdateMethod;
            _beforeDeleteMethod = toClone._beforeDeleteMethod;
            _afterInsertUpdateMethod = toClone._afterInsertUpdateMethod;
            _afterDeleteMethod = toClone._afterDeleteMethod;

            // The settable properties are copied too, including the UI-only flags and fixed ids,
            // so a clone keeps its intended id and group placement.
            HandlesUndo = toClone.HandlesUndo;
            Column = toClone.Column;
            Group = toClone.Group;
            IsDefaultRule = toClone.IsDefaultRule;
            FixedRuleDefId = toClone.FixedRuleDefId;
            FixedRuleGroupId = toClone.FixedRuleGroupId;
        }

        #region Properties

        /// <summary>
        /// Gets the rule default priority.
        /// </summary>
        /// <value>The default priority.</value>
        public int DefaultPriority
        {
            get
            {
                return _defaultPriority;
            }
        }

        /// <summary>
        /// Gets the rule name.
        /// </summary>
        /// <value>The rule name.</value>
        public string Name
        {
            get
            {
                return _ruleName;
            }
        }

        /// <summary>
        /// Gets the rule description.
        /// </summary>
        /// <value>The rule description.</value>
        public string Description
        {
            get
            {
                // The stored text is returned after newline normalisation by
                // RuleDef.FixNewLineCharacters. The raw constructor argument is never exposed.
                return RuleDef.FixNewLineCharacters(_description);
            }
        }

        /// <summary>
        /// Gets the rule available events.
        /// </summary>
        /// <value>The available events.</value>
        public RuleTriggerEvent AvailableEvents
        {
            get
            {
                return _availableEvents;
            }
        }

        /// <summary>
        /// Gets or Sets the target column for before/after insert/update rules (<see cref="RuleTriggerEvent.BeforeInsertUpdate"/> or <see cref="RuleTriggerEvent.AfterInsertUpdate"/>).
        /// When the target column is set, the rule will not be triggered by events with more than 1 updated attribute.
        /// The wildcard, '*', can be used for targeting any column as long as it is the only updated one.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the rule handles undo and redo.
        /// </summary>
        public bool HandlesUndo { get; set; }

        /// <summary>
        /// Gets a value indicating whether the before insert/update rule handles undo and redo.
        /// </summary>
        [Obsolete("Use the HandlesUndo property instead.", false)]
        public bool BeforeInsertUpdateHandlesUndo
        {
            // This is kept for older callers and returns the shared flag. The same applies to the
            // three getters that follow.
            get { return HandlesUndo; }
        }

        /// <summary>
        /// Gets a value indicating whether the after insert/update rule handles undo and redo.
        /// </summary>
        [Obsolete("Use the HandlesUndo property instead.", false)]
        public bool AfterInsertUpdateHandlesUndo
        {
            get { return HandlesUndo; }
        }

        /// <summary>
        /// Gets a value indicating whether the before delete rule handles undo and redo.
        /// </summary>
        [Obsolete("Use the HandlesUndo property instead.", false)]
        public bool BeforeDeleteHandlesUndo
        {
            get { return HandlesUndo; }
        }

        /// <summary>
        /// Gets a value indicating whether the after delete rule handles undo and redo.
        /// </summary>
        [Obsolete("Use the HandlesUndo property instead.", false)]
        public bool AfterDeleteHandlesUndo
        {
            get { return HandlesUndo; }
        }

        /// <summary>
        /// Gets or sets a rule group this rule belongs to.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Returns the rule def version
        /// </summary>
        public VersionNumber Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default rule.
        /// NOTE! Only used by UI.
        /// </summary>
        /// <value><c>true</c> if this instance is default rule; otherwise, <c>false</c>.</value>
        public bool IsDefaultRule { get; set; }

        /// <summary>
        /// Gets or sets id of the feature rule def this instance should become once created.
        /// NOTE! Only used by the UI.
        /// </summary>
        /// <value>Id of the feature rule def this instance should become once created.</value>
        public long? FixedRuleDefId { get; set; }

        /// <summary>
        /// Gets or sets group id of the feature rule group this instance should be placed in once created.
        /// NOTE! Only used by the UI.
        /// </summary>
        /// <value>Group id of the feature rule group this instance should be placed in once created.</value>
        public long? FixedRuleGroupId { get; set; }

        #endregion Properties

        #region Invoke methods

        /// <summary>
        /// Invokes the Before Insert/Update rule method.
        /// </summary>
        /// <param name="eventArgs">Event args</param>
        /// <param name="parameters">Parameter values.</param>
        public void InvokeBeforeInsertUpdate(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Calling without a registered before insert/update callback is a usage error and
            // throws InvalidOperationException. This holds even when eventArgs is empty, because
            // the null check comes first.
            if (_beforeInsertUpdateMethod != null)
            {
                // An empty batch is not passed to the callback, so rule code never receives a
                // zero-length array. A null eventArgs would throw here.
                if (eventArgs.Length == 0)
                    return;

                _beforeInsertUpdateMethod(eventArgs, parameters);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Invokes the After Insert/Update rule method.
        /// </summary>
        /// <param name="eventArgs">Event args</param>
        /// <param name="parameters">Parameter values.</param>
        public void InvokeAfterInsertUpdate(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // This uses the same order as the before insert/update invoke: a missing callback
            // throws first, then an empty batch is skipped.
            if (_afterInsertUpdateMethod != null)
            {
                if (eventArgs.Length == 0)
                    return;

                _afterInsertUpdateMethod(eventArgs, parameters);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Invokes the Before Delete rule method.
        /// </summary>
        /// <param name="eventArgs">Event args</param>
        /// <param name="parameters">Parameter values.</param>
        public void InvokeBeforeDelete(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // This uses the same order as the other invoke methods: a missing callback throws
            // before the empty-batch check.
            if (_beforeDeleteMethod != null)
            {
                if (eventArgs.Length == 0)
                    return;

                _beforeDeleteMethod(eventArgs, parameters);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Invokes the After Delete rule method.
        /// </summary>
        /// <param name="eventArgs">Event args</param>
        /// <param name="parameters">Parameter values.</param>
        public void InvokeAfterDelete(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // This uses the same order as the other invoke methods: a missing callback throws
            // before the empty-batch check.
            if (_afterDeleteMethod != null)
            {
                if (eventArgs.Length == 0)
                    return;

                _afterDeleteMethod(eventArgs, parameters);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the target of rule method delegate, or null if not available.
        /// </summary>
        public object InvocationTarget
        {
            // The delegates are probed in a fixed order, and the first non-null one supplies the
            // target. A static method has a null Target, so null can be returned even when a
            // callback exists.
            get
            {
                if (_beforeInsertUpdateMethod != null)
                    return _beforeInsertUpdateMethod.Target;
                if (_afterInsertUpdateMethod != null)
                    return _afterInsertUpdateMethod.Target;
                if (_beforeDeleteMethod != null)
                    return _beforeDeleteMethod.Target;
                if (_afterDeleteMethod != null)
                    return _afterDeleteMethod.Target;
                return null;
            }
        }

        #endregion Invoke methods

        #region Parmeters

        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void AddParameter(ParameterDef parameter)
        {
            // No duplicate or null check is made. Parameters keep insertion order, and that order
            // is the order GetParameterDef indexes by.
            _parameters.Add(parameter);
        }

        /// <summary>
        /// Gets a parameter by index.
        /// </summary>
        /// <param name="index">Parameter index</param>
        /// <returns>The parameter</returns>
        public ParameterDef GetParameterDef(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
            return _parameters[index];
        }

        /// <summary>
        /// Gets parameters of the rule.
        /// </summary>
        public ICollection<ParameterDef> Parameters
        {
            get
            {
                // The live list is returned, so callers that cast or mutate it change this rule's
                // parameters directly.
                return _parameters;
            }
        }

        #endregion Parmeters

        #region Types

        /// <summary>
        /// Adds FeatureClassTypeDef.
        /// </summary>
        /// <param name="type">Feature class type def.</param>
        [DelegationMethod]
        public void AddFeatureClassType(FeatureClassTypeDef type)
        {
            // The map is keyed by type.Type, so it holds one definition per FeatureClassType. A
            // null type argument throws a NullReferenceException.
            _types.Add(type.Type, type);
        }

        /// <summary>
        /// Gets the FeatureClassTypeDef
        /// </summary>
        /// <param name="type">The feature class type</param>
        /// <returns>FeatureClassTypeDef or null if the feature class type does not exist.</returns>
        public FeatureClassTypeDef GetFeatureClassTypeDef(FeatureClassType type)
        {
            FeatureClassTypeDef result;

            // A missing type gives null instead of throwing.
            return _types.TryGetValue(type, out result) ? result : null;
        }

        /// <summary>
        /// Gets FeatureClassTypeDefs.
        /// </summary>
        public ICollection<FeatureClassTypeDef> FeatureClassTypeDefs
        {
            get
            {
                return _types.Values;
            }
        }

        #endregion Types

        #region ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual FeatureRuleDef Clone()
        {
            // The private copy constructor decides what is shared and what is copied. See its body
            // for those details.
            return new FeatureRuleDef(this);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion ICloneable
    }
}

// ReSharper disable once CheckNamespace
namespace Autodesk.Map.IM.Data.FeatureRules
{
    /// <summary>
    /// Parameter definition
    /// </summary>
    public class ParameterDef
    {
        private readonly string _name;
        private readonly string _defaultValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDef" /> class.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="defaultValue">The default value.</param>
        public ParameterDef(String name, String defaultValue)
        {
            _name = name;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        public string DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }
    }
}
