using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// This annotations marks a method that represents a feature rule which is executed before inserting 
    /// or updating a feature (row).
    /// </summary>
    public sealed class BeforeInsertUpdateFeatureRuleDefAttribute : FeatureRuleDefAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeInsertUpdateFeatureRuleDefAttribute"/> class.
        /// </summary>
        /// <param name="priority">The priority.</param>
        /// <param name="name">The name.</param>
        /// <param name="descriptionResourceKey">The description resource key for localization.</param>
        /// <param name="events">The rule trigger event(s).</param>
        /// <param name="version">The version of the feature rule..</param>
        public BeforeInsertUpdateFeatureRuleDefAttribute(int priority, string name, string descriptionResourceKey, RuleTriggerEvent events, string version)
          : base(priority, name, descriptionResourceKey, events, version)
        {
        }

        /// <summary>
        /// Gets the before insert/update delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected override BeforeInsertUpdateFeatureRuleDelegate GetBeforeInsertUpdateDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            // Passing true makes a signature mismatch throw here instead of returning null, so a
            // wrongly declared rule method fails while definitions are built.
            return (BeforeInsertUpdateFeatureRuleDelegate) Delegate.CreateDelegate(typeof (BeforeInsertUpdateFeatureRuleDelegate), (object) plugIn, method, true);
        }
    }
}
