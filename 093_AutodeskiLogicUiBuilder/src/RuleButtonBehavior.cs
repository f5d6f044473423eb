namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The different ways in which the Form can handle its values
    /// when a rule button is chosen.
    /// </summary>
    public enum RuleButtonBehavior
    {
        /// <summary>
        /// Runs the rule and leaves the form's values unapplied and the form open.
        /// </summary>
        RunRule,

        ApplyValuesAndRunRule,

        /// <summary>
        /// Applies the values and closes the form before the rule runs.
        /// </summary>
        ApplyValuesCloseAndRunRule,

        CloseAndRunRule,
    }
}
