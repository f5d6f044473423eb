using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// This annotations marks a method that represents a feature rule which is fired before a feature (row)
    /// gets deleted.
    /// </summary>
    public sealed class BeforeDeleteFeatureRuleDefAttribute : FeatureRuleDefAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeDeleteFeatureRuleDefAttribute"/> class.
        /// </summary>
        /// <param name="priority">The priority.</param>
        /// <param name="name">The name.</param>
        /// <param name="descriptionResourceKey">The description resource key for localization.</param>
        /// <param name="version">The version of the feature rule..</param>
        public BeforeDeleteFeatureRuleDefAttribute(int priority, string name, string descriptionResourceKey, string version)
          : base(priority, name, descriptionResourceKey, RuleTriggerEvent.Delete, version)
        {
        }

        /// <summary>
        /// Gets the before delete delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected override BeforeDeleteFeatureRuleDelegate GetBeforeDeleteDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            // A mismatched signature throws, and GetRules reports it as an invalid definition.
            return (BeforeDeleteFeatureRuleDelegate) Delegate.CreateDelegate(typeof (BeforeDeleteFeatureRuleDelegate), (object) plugIn, method, true);
        }
    }
}
