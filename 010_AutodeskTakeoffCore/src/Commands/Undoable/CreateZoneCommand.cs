/*
 * Adds a zone as an undoable step. Execution registers the zone with the zone processor, writes
 * its markup row to the project database, and then raises CreateZone. Undo removes the zone and
 * raises DeleteZone, and redo runs the full execution again. Both events carry a one-element list
 * holding the zone.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// This command is for creating new Zone
    /// </summary>
    [DataOperationAttribute]
    public class CreateZoneCommand : AChangeModifiedTimeCmd
    {
        private IZone mZone;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        /// <param name="zone">zone to be created</param>
        public CreateZoneCommand(ITakeoffInstance takeoffInstance, IZone zone)
            : base(takeoffInstance, false, true, false)
        {
          
			mZone = zone;
        }

        /// <summary>
        /// Command execution
        /// </summary>
        public override void DoExecute()
        {
            // The zone is added before its markup is stored. CreateZone listeners therefore see
            // the zone in the processor and, if the write succeeded, with its markup's database id
            // already updated.
            TakeoffInstance.TakeoffCore.ZoneProcessor.AddZone(mZone);
            _storeMarkup();
            IList<IZone> zoneLst = new List<IZone>();
            zoneLst.Add(mZone);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateZone", new ZoneEventArgs(zoneLst));
        }

        /// <summary>
        /// Undo
        /// </summary>
        public override void Undo()
        {
            // Undo removes the zone from the processor only; it does not touch the stored markup
            // row.
            TakeoffInstance.TakeoffCore.ZoneProcessor.RemoveZone(mZone);
            IList<IZone> zoneLst = new List<IZone>();
            zoneLst.Add(mZone);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteZone", new ZoneEventArgs(zoneLst));
        }

        /// <summary>
        /// Redo
        /// </summary>
        public override void Redo()
        {
            // Redo goes through Execute rather than DoExecute, so _storeMarkup runs again with the
            // markup's current database id.
            this.Execute();
        }

        /// <summary>
        /// Stores the zone's markup in the database.
        /// </summary>
        protected void _storeMarkup()
        {
            Markup markup = mZone.Markup;
            // The row is keyed by the zone's MarkupID and filled from the zone's markup, and its
            // InstanceView field is written as an empty string.
            InteropInstanceMarkup markupInDb = new InteropInstanceMarkup(mZone.MarkupID);
            markupInDb.NodeID = markup.NodeID;
            markupInDb.SectionHREF = markup.URI;
            markupInDb.DWFObjectID = markup.ObjectNodeID;
            markupInDb.DatabaseID = markup.DataBaseId;
            markupInDb.InstanceView = string.Empty;
            // If Store returns false, the method stops here and the markup keeps its current
            // DataBaseId.
            if (!markupInDb.Store(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection))
            {
                return;
            }

            // Only a negative id is replaced, taking whatever value Store left in
            // markupInDb.DatabaseID. An id of zero or above is kept as it is even after a
            // successful store.
            if (markup.DataBaseId < 0)
            {
                markup.DataBaseId = markupInDb.DatabaseID;
            }
        }
    }
}
