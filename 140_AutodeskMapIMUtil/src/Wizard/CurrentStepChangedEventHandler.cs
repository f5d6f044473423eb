namespace Autodesk.Map.IM.Util.Wizard
{
    /// <summary>
    /// Represents the method that handles the <see cref="WizardForm.CurrentStepChanged"/> event.
    /// </summary>
    /// <param name="sender">The wizard that raised the event.</param>
    /// <param name="e">A <see cref="CurrentStepEventArgs"/> that contains the event data.</param>
    public delegate void CurrentStepChangedEventHandler(object sender, CurrentStepEventArgs e);
}
