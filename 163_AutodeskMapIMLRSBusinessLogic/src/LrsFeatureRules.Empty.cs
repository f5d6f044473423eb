using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {
    }
}
