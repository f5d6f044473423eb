namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// Records what the user does, for the application's own usage log.
    /// </summary>
    public interface ICustomLogger
    {
        void RecordCommand(string commandName);
    }
}
