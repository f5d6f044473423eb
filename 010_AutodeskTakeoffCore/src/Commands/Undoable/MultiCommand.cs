/*
 * Two undoable commands that change stored takeoff geometry for a markup through an IDbConnection
 * and the core's IGeometryProcessor. MoveGeomCommand shifts geometry by a fixed offset and applies
 * the opposite offset on Undo, rewriting the stored record each time. CreateTakeoffGeomCommand
 * stores new geometry on execute, deletes it on Undo and recreates it on Redo, then refreshes the
 * markup's label and re-applies the current selection. Each command keeps what it needs in fields
 * set by its constructor.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    class MoveGeomCommand: AUndoableCommand
    {
        private IGeometryProcessor mGeometryProcessor;
        private IDbConnection mDbConnection;
        private Geometry2D.TakeoffGeomData mGeomData;
        private double mdx;
        private double mdy;
        private Common.Data.Markup mNode;

        public MoveGeomCommand(Common.Data.Markup node, Geometry2D.TakeoffGeomData geodata, IGeometryProcessor geoProcessor
            , IDbConnection connection)
        {
            this.mGeometryProcessor = geoProcessor;
            this.mNode = node;
            this.mDbConnection = connection;
            // Only a MoveTakeoffGeomData carries an offset. For any other geometry type mdx and
            // mdy stay 0, so every move below leaves the geometry where it is.
            Geometry2D.MoveTakeoffGeomData moveData = geodata as Geometry2D.MoveTakeoffGeomData;
            if (moveData != null)
            {
                this.mdx = moveData.DeltaX;
                this.mdy = moveData.DeltaY;
            }
            // GeometryFactory produces the geometry that gets moved from the connection and the
            // markup id, href and type; the passed geodata is not used. Every method below skips
            // its work when this field is null.
            this.mGeomData = Geometry2D.GeometryFactory.Build(this.mDbConnection, geodata.MarkupId, geodata.Href
                , geodata.Type);
        }

        public override void DoExecute()
        {
            if( this.mGeomData != null )
            {
                this.mGeomData.Move(this.mdx, this.mdy);
                // Delete followed by Store replaces the stored record with the moved geometry.
                this.mGeomData.Delete(this.mDbConnection, false);
                this.mGeomData.Store(this.mDbConnection);
            }
        }

        public override void Undo()
        {
            if( this.mGeomData != null )
            {
                // For an offset of (5, -3), DoExecute and Redo move by (5, -3) and Undo moves by
                // (-5, 3), so a do/undo pair returns to the start.
                this.mGeomData.Move(-this.mdx, -this.mdy);
                this.mGeomData.Delete(this.mDbConnection, false);
                this.mGeomData.Store(this.mDbConnection);
                // Undo and Redo pass the markup to ModifyGeomData after storing, while DoExecute
                // only stores.
                this.mGeometryProcessor.ModifyGeomData(this.mNode, true);
            }
        }

        public override void Redo()
        {
            if( this.mGeomData != null )
            {
                this.mGeomData.Move(this.mdx, this.mdy);
                this.mGeomData.Delete(this.mDbConnection, false);
                this.mGeomData.Store(this.mDbConnection);
                this.mGeometryProcessor.ModifyGeomData(this.mNode, true);
            }
        }
    }

    class CreateTakeoffGeomCommand: AUndoableCommand
    {
        private IGeometryProcessor mGeometryProcessor;
        private IDbConnection mDbConnection;
        private Geometry2D.TakeoffGeomData mGeometryData;
        private Common.Data.Markup mMarkupNode;

        public CreateTakeoffGeomCommand(Geometry2D.TakeoffGeomData geodata, ITakeoffInstance appInstance
            , IDbConnection connection, Common.Data.Markup markupNode)
            : base(appInstance)
        {
            this.mGeometryData = geodata;
            this.mGeometryProcessor = appInstance.TakeoffCore.GeometryProcessor;
            this.mDbConnection = connection;
            this.mMarkupNode = markupNode;
        }

        public override void DoExecute()
        {
            if (this.mGeometryData != null)
            {
                this.mGeometryProcessor.CreateGeometryData(this.mMarkupNode, false);
                this.mGeometryData.Store(this.mDbConnection);
            }
        }

        public override void Undo()
        {
            if (this.mMarkupNode != null)
            {
                this.mGeometryProcessor.DeleteGeometryData(this.mMarkupNode, true);
            }
        }

        public override void Redo()
        {
            if (this.mMarkupNode != null)
            {
                this.mGeometryProcessor.CreateGeometryData(this.mMarkupNode, true);

                IList<Common.Interfaces.Data.IMarkup> markupList = new List<Common.Interfaces.Data.IMarkup>();
                markupList.Add(this.mMarkupNode);
                // The label text is cleared first, then a one-item list is passed to
                // UpdateLabelsContent, so only this markup's label is updated.
                this.mMarkupNode.LabelData.LabelContent = String.Empty;

                this.mTakeoffInstance.TakeoffCore.LabelProcessor.UpdateLabelsContent(markupList);

                // When anything is selected, the same entities are cleared and selected again. An
                // empty selection is left untouched.
                IList<Common.Interfaces.ITakeoffEntity> copyEntityList = this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;
                if (copyEntityList.Count > 0)
                {
                    this.mTakeoffInstance.TakeoffCore.SelectionSet.ClearSelection();
                    this.mTakeoffInstance.TakeoffCore.SelectionSet.Select(copyEntityList);
                }
            }
        }
    }
}
