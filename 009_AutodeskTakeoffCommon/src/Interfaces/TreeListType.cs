namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The tree lists whose columns can be configured.
    /// </summary>
    public enum TreeListType
    {
        /// <summary>
        /// Values match the three column lists kept in project settings: summary, detail and TLP.
        /// </summary>
        WBSummaryView = 0,
        WBDetailView = 1,
        TLP = 2
    }
}
