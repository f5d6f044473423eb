/*
 * Registers a before-update feature rule for line-string features that converts each updated
 * feature to its ElectricFeature item and hands it to the shared Updater so that its electric
 * values are propagated. The rule does nothing while updating.Value is true or when no Updater
 * exists.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Modules.ElectricCE.Topology
{
  #region FeatureRules

  /// <seealso cref="T:Autodesk.Map.IM.FeatureRules.BaseFeatureRules" />
  public class FeatureRules : Electric.Common.Topology.FeatureRules
  {
    #region methods

    /// <summary>
    /// Rule name used in the rule definition attribute and exposed as a public constant for
    /// callers.
    /// </summary>
    public const string PROPAGATE_ELECTRIC_VALUES_BU = "PropagateElectricValues_BU";

    /// <summary>Propagates electric values as defined in Valueratios</summary>
    /// <param name="eventArgs">The event arguments.</param>
    /// <param name="parameters">The parameters.</param>
    [BeforeInsertUpdateFeatureRuleDef(
      55,
      PROPAGATE_ELECTRIC_VALUES_BU,
      "FeatureRuleDescrPropagateElectricValues",
      RuleTriggerEvent.Update,
      "1.00.00",
      Group = "PropagateElectricValues")]
    [RuleFeatureClassType(FeatureClassType.LineString)]
    public void PropagateElectricValues_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      if (updating.Value)
      {
        return;
      }

      if (Updater == null)
      {
        return;
      }

      // The loop runs inside the disposable scope returned by updating.GetController(true), so
      // that scope ends even if registering a feature throws.
      using (updating.GetController(true))
      {
        foreach (FeatureCancelEventArgs fca in eventArgs)
        {
          var complexEdge = fca.Feature;
          // Each event's feature is converted to its ElectricFeature item before it is registered
          // with the Updater.
          var complexEdgeItem = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(complexEdge);
          Updater.RegiterValuePropagaterForFeature(complexEdgeItem);
        }
      }
    }
    #endregion
  }
  #endregion
}
