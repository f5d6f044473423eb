namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// A context menu that a handler of the get-context-menu event hands back to show in place of
    /// the one built from the menu contents.
    /// </summary>
    public interface IContextMenu
    {
    }
}
