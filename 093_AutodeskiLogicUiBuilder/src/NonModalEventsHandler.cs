/*
 * Contract with a settable flag for responding to changes, plus handler removal.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public interface NonModalEventsHandler
    {
        bool RespondToChanges { get; set; }

        void RemoveHandlers();
    }
}
