/*
 * Lets an object hand out the CommandHandler it works with.
 */
namespace Autodesk.MisaLor.Studio.UI.Command
{
    public interface ICommandHandlerSource
    {
        CommandHandler GetCommandHandler();
    }
}
