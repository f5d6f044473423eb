using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.Extensions
{
    /// <summary>
    /// Out-parameter forms of the notes collections' TryGetItem, whose COM-visible form takes the
    /// note by reference.
    /// </summary>
    internal static class ManagedNotesExtensions
    {
        internal static bool TryGetItem(this IManagedLeaderNotes notes, string name, out IManagedLeaderNote note)
        {
            IManagedLeaderNote found = null;
            bool ok = notes.TryGetItem(name, ref found);
            note = found;
            return ok;
        }

        internal static bool TryGetItem(this IManagedHoleThreadNotes notes, string name, out IManagedHoleThreadNote note)
        {
            IManagedHoleThreadNote found = null;
            bool ok = notes.TryGetItem(name, ref found);
            note = found;
            return ok;
        }
    }
}
