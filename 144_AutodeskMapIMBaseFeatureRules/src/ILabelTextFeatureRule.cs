namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// Marks a client-side feature rule that writes the text of labels (as the electric module's cross section label rule).
    /// The administrator's label form flags a label whose feature class carries such a rule.
    /// </summary>
    public interface ILabelTextFeatureRule
    {
    }
}
