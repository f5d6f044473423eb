namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// What a rule's camera change does with the view extents: sets them from the arguments, or
    /// fits the model into the view.
    /// </summary>
    public enum ViewCameraOption
    {
        ExtentsWithArguments,
        ExtentsAutoFit,
    }
}
