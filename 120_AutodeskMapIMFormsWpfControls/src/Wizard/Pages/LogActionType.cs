namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Represent the different types of actions that might occur when a connect/load operation fails.
    /// </summary>
    public enum LogActionType
    {
        /// <summary>
        /// No follow-up action is offered.
        /// </summary>
        None,
        ViewLog,
        ViewReport,
        CustomAction
    }
}
