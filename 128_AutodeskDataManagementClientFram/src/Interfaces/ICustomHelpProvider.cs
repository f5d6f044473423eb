namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// Shows help for the application's dialogs.
    /// </summary>
    public interface ICustomHelpProvider
    {
        bool CanShowHelp(string helpId, object helpContext);

        void ShowHelp(string helpId, object helpContext);
    }
}
