namespace Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;

/// <summary>
/// This delegate is called whenn FeatureRule's function is called before delete operation.
/// </summary>
/// <param name="eventArgs">Fid of the feature that will be deleted.</param>
/// <param name="parameters">Custom parameters defined in rule configuration.</param>
public delegate void BeforeDeleteFeatureRuleDelegate(FidCancelEventArgs[] eventArgs, params string[] parameters);
