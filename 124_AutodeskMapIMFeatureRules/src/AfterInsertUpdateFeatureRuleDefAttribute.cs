using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// This annotations marks a method that represents a feature rule which is executed after inserting 
    /// or updating a feature (row).
    /// </summary>
    public sealed class AfterInsertUpdateFeatureRuleDefAttribute : FeatureRuleDefAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AfterInsertUpdateFeatureRuleDefAttribute"/> class.
        /// </summary>
        /// <param name="priority">The priority.</param>
        /// <param name="name">The name.</param>
        /// <param name="descriptionResourceKey">The description resource key for localization.</param>
        /// <param name="events">The rule trigger event(s).</param>
        /// <param name="version">The version of the feature rule.</param>
        public AfterInsertUpdateFeatureRuleDefAttribute(int priority, string name, string descriptionResourceKey, RuleTriggerEvent events, string version)
          : base(priority, name, descriptionResourceKey, events, version)
        {
        }

        /// <summary>
        /// Gets the after insert/update delegate from the specified method.
        /// </summary>
        /// <param name="plugIn">The plug-in that is the target of the delegate.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The delegate that can be bound to that particular method or null if no suiting delegate exists.
        /// </returns>
        protected override AfterInsertUpdateFeatureRuleDelegate GetAfterInsertUpdateDelegate(FeatureRulePlugIn plugIn, MethodInfo method)
        {
            // Passing true makes the bind throw on a signature that does not fit the after
            // insert/update delegate.
            return (AfterInsertUpdateFeatureRuleDelegate) Delegate.CreateDelegate(typeof (AfterInsertUpdateFeatureRuleDelegate), (object) plugIn, method, true);
        }
    }
}
