namespace Autodesk.iLogic.UiBuilder
{

    /// <summary>
    /// Only form buttons are recorded; renames of other elements are ignored.
    /// </summary>
    static class FormSpecificationRenamer
    {
        /// <summary>Record the name change of the UI spec, if it is a form button.</summary>
        /// <param name="uiSpec">The element to rename.</param>
        /// <param name="nameChange">Records a name change event for a UI spec.</param>
        /// <param name="changes">All the name change events for the current operation.</param>
        internal static void UiSpecRename(UiElement uiSpec, NameChange nameChange, NameChangeCollection changes)
        {
            if (uiSpec is FormButtonControl)
            {
                changes.AddNameChange(nameChange);
            }
        }
    }
}
