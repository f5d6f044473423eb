using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Command used for modifying takeoff geometry given by the geometry data
    /// </summary>
    internal class ModifyTakeoffGeomCommand : AUndoableCommand
    {
        private IGeometryProcessor mGeometryProcessor;
        private IDbConnection mDbConnection;
        private TakeoffGeomData mGeometryData;
        private TakeoffGeomData mUndoGeometryData;
        private Markup mNode;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">Markup node</param>
        /// <param name="geodata">new geometry data</param>
        /// <param name="geoProcessor">geometry processor</param>
        /// <param name="connection">database connection</param>
        public ModifyTakeoffGeomCommand(Markup node, TakeoffGeomData geodata, IGeometryProcessor geoProcessor, IDbConnection connection)
        {
            // If the node or the new geometry is null, every field stays null and Execute, Undo
            // and Redo all do nothing.
            if (geodata != null && node != null)
            {
                mGeometryData = geodata;
                mNode = node;
                mGeometryProcessor = geoProcessor;
                mDbConnection = connection;

                // Reads the geometry stored now, before execution overwrites it, using the new
                // data's markup id, href and type; this snapshot is what Undo restores.
                mUndoGeometryData = GeometryFactory.Build(mDbConnection, geodata.MarkupId, geodata.Href, geodata.Type);
            }
        }
        /// <summary>
        /// Executes command
        /// </summary>
        public override void DoExecute()
        {
            if (mGeometryData != null && mUndoGeometryData != null)
            {
                // remove undo geometry data
                mUndoGeometryData.Delete(mDbConnection, false);
                // The old geometry is removed before the new one is stored.
                mGeometryData.Store(mDbConnection);
            }
        }
        /// <summary>
        /// Undo last command execution
        /// </summary>
        public override void Undo()
        {
            if (mGeometryData != null && mUndoGeometryData != null)
            {
                // Undo runs Redo's steps in reverse order, then tells the geometry processor that
                // the node's geometry changed.
                mGeometryData.Delete(mDbConnection, false);
                mUndoGeometryData.Store(mDbConnection);
                mGeometryProcessor.ModifyGeomData(mNode, true);
            }
        }
        /// <summary>
        /// Redo last undo command execution
        /// </summary>
        public override void Redo()
        {
            if (mGeometryData != null && mUndoGeometryData != null)
            {
                mUndoGeometryData.Delete(mDbConnection, false);
                mGeometryData.Store(mDbConnection);
                mGeometryProcessor.ModifyGeomData(mNode, true);
            }
        }

    }
}
