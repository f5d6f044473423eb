namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// The buttons shown in a workflow container.
    /// </summary>
    public enum ContainerButtons
    {
        /// <summary>
        /// Ok and cancel buttons.
        /// </summary>
        OkCancel = 0,

        /// <summary>
        /// A close button.
        /// </summary>
        Close = 1
    }
}
