namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Represents a delegate for a <see cref="TemplateTreeController.TemplateNodeRenaming"/> <c>event</c> handler.
    /// </summary>
    public delegate void TemplateNodeRenamingEventHandler(object sender, TemplateNodeRenamingEventArgs eventArgs);

}
