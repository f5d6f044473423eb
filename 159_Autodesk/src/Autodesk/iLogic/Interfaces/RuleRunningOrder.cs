namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// How a document's rules run when several are triggered: one after another in the order
    /// they were triggered, or in browser order (the document option PreferRunningInBrowserOrder).
    /// </summary>
    public enum RuleRunningOrder
    {
        Sequential,
        Dependent,
    }
}
