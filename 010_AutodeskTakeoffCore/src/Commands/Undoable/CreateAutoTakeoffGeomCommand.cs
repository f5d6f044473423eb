using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Undoable creation of auto takeoff geometry; the same markup list is used to create, delete
    /// and recreate.
    /// </summary>
    class CreateAutoTakeoffGeomCommand : AUndoableCommand
    {
        private IList<Markup> mMarkupNodes;
        private IGeometryProcessor mGeometryProcessor = null;

        #region constructors
        public CreateAutoTakeoffGeomCommand(IList<Markup> markupNodes, IGeometryProcessor geometryProcessor)
        {
            mMarkupNodes = markupNodes;
            mGeometryProcessor = geometryProcessor;
        }
        #endregion

        #region ICuiCommand Methods
        /// <summary>
        /// Method will be called from Execute to carry out command task
        /// </summary>
        public override void DoExecute()
        {
            mGeometryProcessor.CreateAutoGeometryData(mMarkupNodes);
        }

        /// <summary>
        /// Method will be called from UnExecute to undo the command task
        /// </summary>
        public override void Undo()
        {
            // Deletes exactly the markups that were created, so the list must not be changed
            // between execute and undo.
            mGeometryProcessor.DeleteGeometryData(mMarkupNodes, true);
        }

        /// <summary>
        /// Method will be called from ReExecute to redo the command task
        /// </summary>
        public override void Redo()
        {
            DoExecute();
        }

        #endregion
    }
}
