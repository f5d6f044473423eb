namespace Autodesk.Takeoff.Common
{
    /// <summary>
    /// Provides a link between undoable commands and the step
    /// manager, so that steps can be marked with descriptions
    /// containing command name and parameters.
    /// </summary>
    /// <param name="block">Contains command name and parameters</param>
    public delegate void CommandEventHandler(UndoableCommandBlock block);
}
