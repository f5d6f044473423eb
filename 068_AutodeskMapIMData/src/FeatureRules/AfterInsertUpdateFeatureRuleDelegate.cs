namespace Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;

/// <summary>
/// This delegate is called whenn FeatureRule's function is called after insert or update operation.
/// </summary>
/// <param name="eventArgs">Feature that has been inserted or updated.</param>
/// <param name="parameters">Custom parameters defined in rule configuration.</param>
public delegate void AfterInsertUpdateFeatureRuleDelegate(FeatureEventArgs[] eventArgs, params string[] parameters);
