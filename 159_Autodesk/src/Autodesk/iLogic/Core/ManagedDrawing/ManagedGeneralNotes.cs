using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal partial class ManagedGeneralNotes : IManagedGeneralNotes
    {
        internal ManagedGeneralNotes()
        {
        }

        public bool TryGetItem(string name, out IManagedGeneralNote generalNote)
        {
            // Every lookup reports not found and clears the out value, whatever the name.
            generalNote = null;
            return false;
        }

        /// <summary>
        /// Like TryGetItem, no general note is known by a name here.
        /// </summary>
        public IManagedGeneralNote ManagedItem(GeneralNote nativeItem)
        {
            return null;
        }
    }
}
