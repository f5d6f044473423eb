using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map;
using log4net;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// Derive this class to provide any method as a feature rule.
    /// </summary>
    [DebuggerDisplay("ClassName: {ClassName}")]
    public abstract class FeatureRulePlugIn
    {
        /// <summary>
        /// Built once per instance; callers always get clones, so their changes never reach the
        /// cache.
        /// </summary>
        private FeatureRuleDef[] cachedRuleDefs;
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the connection.
        /// </summary>
        public TBConnection Connection
        {
            get
            {
                // Throws when RuleEngine is unset, as it is until the handler assigns it.
                return this.RuleEngine.Connection;
            }
        }

        /// <summary>
        /// Gets the map logic component.
        /// </summary>
        public MapLogic MapLogic
        {
            get
            {
                return this.RuleEngine.MapLogic;
            }
        }

        /// <summary>
        /// Gets the rule engine.
        /// </summary>
        /// <value>The rule engine.</value>
        public RuleEngine RuleEngine { get; set; }

        /// <summary>
        /// Gets the assembly.
        /// </summary>
        /// <value>The assembly.</value>
        public string Assembly
        {
            get
            {
                // The module file name, not the full assembly name; it forms part of the rule
                // lookup key.
                return this.GetType().Module.Name;
            }
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        /// <summary>
        /// Gets the key consisting of Assembly and ClassName.
        /// </summary>
        public string Key
        {
            get
            {
                return FeatureRulePlugIn.GetKey(this.Assembly, this.ClassName);
            }
        }

        /// <summary>
        /// Occurs when the plug-in is about to load.
        /// </summary>
        public event EventHandler<EventArgs> Load;

        /// <summary>
        /// Occurs when the plug-in is about to unload.
        /// </summary>
        public event EventHandler<EventArgs> Unload;

        /// <summary>
        /// Checks if license is available.
        /// </summary>
        /// <returns><c>true</c> if license is available; otherwise, <c>false</c>.</returns>
        public virtual bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Gets the definition objects for all of the feature rules contained by this plug-in
        /// by having searched this instance for methods annotated with <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRuleDefAttribute" />.
        /// </summary>
        /// <returns>The rule definition objects or an empty array, if
        /// no method could be found that is annotated with <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRuleDefAttribute" />.</returns>
        /// <exception cref="T:Autodesk.Map.IM.FeatureRules.InvalidFeatureRuleDefinitionException">FeatureRuleDefAttribute is not set correctly</exception>
        public virtual FeatureRuleDef[] GetRules()
        {
            FeatureRuleDef[] featureRuleDefArray1 = this.cachedRuleDefs;
            FeatureRuleDef[] featureRuleDefArray2;
            if (featureRuleDefArray1 == null)
            {
                FeatureRulePlugIn.Log.DebugFormat("Collect all feature rules declared by FeatureRuleDefAttribute for {0}", this.ClassName);
                System.Collections.Generic.List<Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef> list = new System.Collections.Generic.List<Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef>();
                // Inherited public methods are included too, but non-public ones declared on base
                // classes are not.
                foreach (MethodInfo method in this.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
                {
                    object[] customAttributes = method.GetCustomAttributes(typeof (FeatureRuleDefAttribute), false);
                    // AllowMultiple is false, so there is at most one; subclass attributes count
                    // through the abstract base type.
                    if (customAttributes != null && customAttributes.Length == 1)
                    {
                        FeatureRuleDefAttribute attr = (FeatureRuleDefAttribute) customAttributes[0];
                        try
                        {
                            Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef index = attr.BuildFeatureRuleDef(this, method);
                            list.Add(index);
                        }
                        catch (System.Exception ex)
                        {
                            // The first bad method aborts the whole scan, and nothing is cached,
                            // so the next call scans again.
                            throw new InvalidFeatureRuleDefinitionException(this.GetType(), method, attr, ex);
                        }
                    }
                }
                featureRuleDefArray1 = list.ToArray();
                this.cachedRuleDefs = featureRuleDefArray1;
            }
            // Each call returns new clones, so callers may change them freely.
            featureRuleDefArray2 = new FeatureRuleDef[featureRuleDefArray1.Length];
            for (int index = 0; index < featureRuleDefArray1.Length; ++index)
                featureRuleDefArray2[index] = featureRuleDefArray1[index].Clone();
            return featureRuleDefArray2;
        }

        /// <summary>
        /// Return all feature rule independent for it is used or not
        /// </summary>
        /// <returns>The rule definition objects.</returns>
        public virtual FeatureRuleDef[] GetAllRules()
        {
            return this.GetRules();
        }

        /// <summary>
        /// Tries to handle an exception occurred in a feature rule method.
        /// </summary>
        /// <param name="entity">The entity information.</param>
        /// <param name="ex">The exception that occurred.</param>
        /// <returns><c>true</c> if the exception was handled; otherwise <c>false</c>.</returns>
        public virtual bool TryHandleException(IRuleEntity entity, System.Exception ex)
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the current instance of the FeatureRulePlugIn is available to handle rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// When using this information it will make it look like no rules were attached
        /// to an entity, that means GetApplicableRules(entity).Length would return 0 but the
        /// rules would still be attached to the entity.
        /// </remarks>
        public virtual bool IsPlugInAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the value of the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>The value of the specified container.</returns>
        [DelegationMethod]
        protected object GetValue(IDataContainer container)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            object outValue;
            // The success result is ignored; on failure the out value is returned as left by the
            // engine.
            this.RuleEngine.TryGetValueFromContainer(container, this, out outValue);
            return outValue;
        }

        /// <summary>
        /// Gets the value of the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>The value of the specified container.</returns>
        [DelegationMethod]
        protected T GetValue<T>(IDataContainer container)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            object outValue;
            this.RuleEngine.TryGetValueFromContainer(container, this, out outValue);
            // A null or mismatched value yields default(T) instead of throwing.
            if (outValue is T)
                return (T) outValue;
            return default(T);
        }

        /// <summary>
        /// Sets the value of the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="value">The value.</param>
        [DelegationMethod]
        protected void SetValue(IDataContainer container, object value)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            this.RuleEngine.SetValueInContainer(container, this, value);
        }

        /// <summary>
        /// Gets the recursion context for the specified key to handle nested data container updates.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The recursion context for the specified key</returns>
        [DelegationMethod]
        protected RecursionContext GetRecursionContext(string key)
        {
            // The key is unique per instance; for example key "k" with hash 0x1A2B gives
            // "FRC:k@00001a2b".
            StringBuilder stringBuilder = new StringBuilder("FRC:");
            if (key != null)
            {
                stringBuilder.Append(key);
                stringBuilder.Append('@');
            }
            // Reserves room for the eight hex digits appended below.
            stringBuilder.EnsureCapacity(stringBuilder.Length + 8);
            uint hashCode = (uint) RuntimeHelpers.GetHashCode(this);
            // Emits the 32-bit identity hash as eight lower-case hex digits, from the highest
            // nibble down; 87 plus 10 gives 'a'.
            for (int index = 28; index >= 0; index -= 4)
            {
                ushort nibble = (ushort) (15U & hashCode >> index);
                char c = nibble < 10 ? (char) (48U + nibble) : (char) (87 + nibble);
                stringBuilder.Append(c);
            }
            return new RecursionContext(stringBuilder.ToString());
        }

        /// <summary>
        /// Raises the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        public virtual void OnLoad(object sender, EventArgs e)
        {
            EventHandler<EventArgs> load = this.Load;
            if (load == null)
                return;
            FeatureRulePlugIn.Log.Debug("Invoke delegates for Load event.");
            load(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:Unload" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        public virtual void OnUnload(object sender, EventArgs e)
        {
            EventHandler<EventArgs> unload = this.Unload;
            if (unload == null)
                return;
            FeatureRulePlugIn.Log.Debug("Invoke delegates for Unload event.");
            unload(this, e);
        }

        /// <summary>
        /// Invokes the <see cref="E:Autodesk.Map.IM.FeatureRules.RuleEngine.MessageOccurred" /> event.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="level">The message level severeness.</param>
        /// <returns><c>true</c> if the exception or warning was marked as handled by one
        /// of the delegates invoked to handle the event; otherwise, <c>false</c>.</returns>
        protected bool ShowMessage(string message, LogLevel level)
        {
            Autodesk.Map.IM.Logging.LogEventArgs e;
            switch (level)
            {
                case LogLevel.Warning:
                    e = (Autodesk.Map.IM.Logging.LogEventArgs) new WarningLogEventArgs(message);
                    break;
                case LogLevel.Error:
                    e = (Autodesk.Map.IM.Logging.LogEventArgs) new ErrorLogEventArgs(message);
                    break;
                default:
                    e = new Autodesk.Map.IM.Logging.LogEventArgs(message, level);
                    break;
            }
            // Returns whether any subscriber marked the message handled.
            return this.RuleEngine.InvokeMessageOccurred(e);
        }

        internal static string GetKey(string assembly, string className)
        {
            // The key takes the form "assembly.className"; for example "R.dll" and "N.C" give
            // "R.dll.N.C".
            StringBuilder stringBuilder = new StringBuilder(assembly);
            stringBuilder.Append('.');
            stringBuilder.Append(className);
            return stringBuilder.ToString();
        }
    }
}
