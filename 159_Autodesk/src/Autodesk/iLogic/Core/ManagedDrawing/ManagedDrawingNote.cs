/*
 * Pairs a caller-supplied name with a native drawing note and exposes both read-only; the name is
 * stored as given, not read from the note.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedDrawingNote : IManagedDrawingNote
    {
        private readonly string _name;
        private readonly DrawingNote _drawingNote;

        internal ManagedDrawingNote(string name, DrawingNote drawingNote)
        {
            _name = name;
            _drawingNote = drawingNote;
        }

        public string Name => _name;

        public DrawingNote NativeEntity => _drawingNote;
    }
}
