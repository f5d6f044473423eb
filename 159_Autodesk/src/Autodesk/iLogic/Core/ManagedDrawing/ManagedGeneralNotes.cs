using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal partial class ManagedGeneralNotes : IManagedGeneralNotes
    {
        private readonly GeneralNotes _generalNotes;
        private readonly ManagedSheet _parentSheet;

        internal ManagedGeneralNotes(GeneralNotes generalNotes, ManagedSheet parentSheet)
        {
            _generalNotes = generalNotes;
            _parentSheet = parentSheet;
        }

        public GeneralNotes NativeEntity => _generalNotes;

        public bool TryGetItem(string name, out IManagedGeneralNote generalNote)
        {
            // A name that is not known, or that names another kind of entity, reports not found
            // and clears the out value.
            generalNote = null;
            if (_parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name) is not GeneralNote foundNote)
                return false;

            generalNote = new ManagedGeneralNote(name, foundNote);
            return true;
        }

        /// <summary>
        /// Like TryGetItem, a general note without a name is not managed here.
        /// </summary>
        public IManagedGeneralNote ManagedItem(GeneralNote nativeItem)
        {
            var name = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);
            return string.IsNullOrWhiteSpace(name) ? null : new ManagedGeneralNote(name, nativeItem);
        }
    }

    internal class ManagedGeneralNote : ManagedDrawingNote, IManagedGeneralNote
    {
        internal ManagedGeneralNote(string name, GeneralNote generalNote) : base(name, generalNote)
        {
        }
    }
}
