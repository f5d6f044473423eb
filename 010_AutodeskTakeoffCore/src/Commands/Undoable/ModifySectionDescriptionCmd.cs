/*
 * Swaps a document element's description between two strings supplied by the caller. DoExecute and
 * Redo write the new text, Undo writes the old one, and a null element makes every call a no-op.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]    
    public class ModifySectionDescriptionCmd : AUndoableCommand
    {
        private IDocumentElement mDocumentElement;
        private string mOldDescription = string.Empty;
        private string mNewDescription = string.Empty;

        /// <summary>
        /// The old description is taken from the caller rather than read from the element, so Undo
        /// restores exactly what was passed in; a null argument replaces the empty-string
        /// initializer.
        /// </summary>
        public ModifySectionDescriptionCmd(ITakeoffInstance takeoffInstance,  IDocumentElement element, string oldDescription, string newDescription)
            : base(takeoffInstance, false, true)
        {
            mDocumentElement = element;
            mOldDescription = oldDescription;
            mNewDescription = newDescription;
        }

        public override void DoExecute()
        {
            if (mDocumentElement != null)
                mDocumentElement.Description = mNewDescription;
        }

        public override void Undo()
        {
            if (mDocumentElement != null)
                mDocumentElement.Description = mOldDescription;
        }

        public override void Redo()
        {
            this.DoExecute();
        }
    }
}
