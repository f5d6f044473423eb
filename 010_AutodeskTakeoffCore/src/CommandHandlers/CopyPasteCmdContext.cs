/*
 * Carries the arguments of a copy or paste command to its handler in one of two forms: a flag
 * telling whether the operation acts on the canvas, or a list of document elements to act on.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class CopyPasteCmdContext : CmdContext
    {
        private bool mCanvasOperation;

        /// <summary>
        /// When this constructor is used, DocumentElements stays null.
        /// </summary>
        public CopyPasteCmdContext(bool canvasOperation)
        {
            mCanvasOperation = canvasOperation;
        }

        public bool IsCanvasOperation
        {
            get
            {
                return mCanvasOperation;
            }
        }

        private IList<IDocumentElement> mElementList;
        public IList<IDocumentElement> DocumentElements
        {
            get
            {
                return mElementList;
            }
        }

        /// <summary>
        /// Keeps the caller's list reference without copying it, and IsCanvasOperation stays false.
        /// </summary>
        public CopyPasteCmdContext(IList<IDocumentElement> elementList)
        { 
            mElementList = elementList;
        }
    }
}
