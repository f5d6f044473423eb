namespace Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;

/// <summary>
/// This delegate is called whenn FeatureRule's function is called after delete operation.
/// </summary>
/// <param name="eventArgs">Fid of deleted feature.</param>
/// <param name="parameters">Custom parameters defined in rule configuration.</param>
public delegate void AfterDeleteFeatureRuleDelegate(FidEventArgs[] eventArgs, params string[] parameters);
