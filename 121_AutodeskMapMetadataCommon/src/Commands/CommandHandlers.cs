/*
 * Callback signatures that receive the Command being executed or updated.
 */
namespace Autodesk.Map.Metadata.Common.Commands
{
    #region Using Directives


    #endregion

    public delegate void ExecuteCommandHandler(Command cmd);
    public delegate void UpdateCommandHandler(Command cmd);
}
