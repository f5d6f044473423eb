/*
 * Checks how a feature rule attribute's trigger events are read when a rule plug-in lists its
 * rules. BothSidesRules marks two hooks, one before insert/update and one before delete. The first
 * test expects each resulting definition to keep only the events on its own attribute's side.
 * OtherSideRules names only an after-side event on a before-side attribute, so GetRules must
 * reject it.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;
using Xunit;

namespace Autodesk.Map.IM.FeatureRules.Tests
{
    /// <summary>
    /// A rule attribute binds one hook; the trigger events it names are read for that hook's side.
    /// </summary>
    public class FeatureRuleDefAttributeTests
    {
        public class BothSidesRules : FeatureRulePlugIn
        {
            /// <summary>
            /// InsertUpdate covers both sides, and the test below expects this hook to keep only
            /// BeforeInsertUpdate.
            /// </summary>
            [BeforeInsertUpdateFeatureRuleDef(30, "Both_BIU", "none", RuleTriggerEvent.InsertUpdate, "1.00.00")]
            public void BeforeInsertUpdate(FeatureCancelEventArgs[] eventArgs, params string[] parameters) { }

            [BeforeDeleteFeatureRuleDef(30, "Both_BD", "none", "1.00.00")]
            public void BeforeDelete(FidCancelEventArgs[] eventArgs, params string[] parameters) { }
        }

        public class OtherSideRules : FeatureRulePlugIn
        {
            /// <summary>
            /// AfterUpdate leaves nothing on the before side, so no event is left for this hook.
            /// </summary>
            [BeforeInsertUpdateFeatureRuleDef(30, "Other_BU", "none", RuleTriggerEvent.AfterUpdate, "1.00.00")]
            public void BeforeUpdate(FeatureCancelEventArgs[] eventArgs, params string[] parameters) { }
        }

        [Fact]
        public void ABothSidesEventIsKeptOnTheSideOfTheAttribute()
        {
            var defs = new BothSidesRules().GetRules();

            // There is one definition per attributed method, so two here.
            Assert.Equal(2, defs.Length);
            foreach (FeatureRuleDef def in defs)
                Assert.Equal(def.Name == "Both_BIU" ? RuleTriggerEvent.BeforeInsertUpdate : RuleTriggerEvent.BeforeDelete, def.AvailableEvents);
        }

        [Fact]
        public void AnAttributeNamingOnlyTheOtherSideIsInvalid()
        {
            Assert.Throws<InvalidFeatureRuleDefinitionException>(() => new OtherSideRules().GetRules());
        }
    }
}
