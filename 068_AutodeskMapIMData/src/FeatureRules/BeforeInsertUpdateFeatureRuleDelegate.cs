namespace Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;

/// <summary>
/// This delegate is called whenn FeatureRule's function is called before insert or update operation.
/// </summary>
/// <param name="eventArgs">Feature that will be inserted or updated.</param>
/// <param name="parameters">Custom parameters defined in rule configuration.</param>
public delegate void BeforeInsertUpdateFeatureRuleDelegate(FeatureCancelEventArgs[] eventArgs, params string[] parameters);
