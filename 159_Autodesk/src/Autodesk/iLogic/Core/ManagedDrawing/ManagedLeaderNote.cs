/*
 * Wraps a named native leader note. The base class receives it as a drawing note, and the typed
 * leader note is kept for the public NativeEntity.
 */
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedLeaderNote : ManagedDrawingNote, IManagedLeaderNote
    {
        private readonly LeaderNote _leaderNote;

        internal ManagedLeaderNote(string name, LeaderNote leaderNote) : base(name, leaderNote as DrawingNote)
        {
            _leaderNote = leaderNote;
        }

        public new LeaderNote NativeEntity => _leaderNote;

        /// <summary>
        /// Interface callers get the base class's drawing note.
        /// </summary>
        DrawingNote IManagedItem<DrawingNote>.NativeEntity => base.NativeEntity;
    }
}
