using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.Map.IM.Plot.Api
{
    /// <summary>What the operator may change on a capture rectangle by its grips.</summary>
    [Flags]
    public enum ModificationOptions
    {
        None = 0,
        Move = 1,
        Rotation = 2,
        Resize = 4,
        Rotate = Rotation,
        Scale = Resize,
        All = Move | Rotation | Resize
    }

    /// <summary>The grips of a capture rectangle that scale it: its corners and the rotation handles beside them.</summary>
    public enum ScalingMode
    {
        TopLeftHandle = 0,
        BottomRightHandle = 1,
        TopLeftRotationHandle = 2,
        BottomRightRotationHandle = 3
    }

    /// <summary>The grip that rotates a capture rectangle.</summary>
    public enum RotationMode
    {
        DragHotspot = 4
    }

    /// <summary>The grip that moves a capture rectangle.</summary>
    public enum MoveMode
    {
        DragHotspot = 5
    }

    /// <summary>Where an icon sits against its insertion point.</summary>
    public enum IconAttachment
    {
        TopLeft,
        TopCenter,
        TopRight,
        LeftCenter,
        Center,
        RightCenter,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>Tells the listeners of a capture rectangle its new placement and size, or that it was erased.</summary>
    public class GeometryChangedEventArgs : EventArgs
    {
        public GeometryChangedEventArgs(Autodesk.Map.IM.Plot.Data.PlotCaptureInsertionPoint insertionPoint, double modelWidth, double modelHeight, bool erased)
        {
            InsertionPoint = insertionPoint;
            ModelWidth = modelWidth;
            ModelHeight = modelHeight;
            Erased = erased;
        }

        public Autodesk.Map.IM.Plot.Data.PlotCaptureInsertionPoint InsertionPoint { get; private set; }

        public double ModelWidth { get; private set; }

        public double ModelHeight { get; private set; }

        public bool Erased { get; private set; }
    }

    /// <summary>
    /// The capture rectangle drawn in the drawing's model space: its insertion point (lower left corner), its size in
    /// model units and its rotation (clockwise, radians). Its grips scale, rotate and move it as its allowed
    /// modifications say.
    /// </summary>
    public class PltMgCaptureRectangle : Entity
    {
        public PltMgCaptureRectangle()
        {
            Visible = true;
            AllowedModifications = ModificationOptions.All;
        }

        public Point2d InsertionPoint { get; private set; }

        public double ModelWidth { get; private set; }

        public double ModelHeight { get; private set; }

        public double Rotation { get; private set; }

        public ModificationOptions AllowedModifications { get; set; }

        public bool Visible { get; set; }

        public bool InteractiveEditLocked { get; set; }

        /// <summary>True while the rectangle is only a temporary entity, erased unless it is kept.</summary>
        public bool MarkedForErasure { get; private set; }

        public void Set(Point2d insertionPoint, double modelWidth, double modelHeight, double rotation)
        {
            InsertionPoint = insertionPoint;
            ModelWidth = modelWidth;
            ModelHeight = modelHeight;
            Rotation = rotation;
        }

        public void MarkForErasure(bool mark)
        {
            MarkedForErasure = mark;
        }

        /// <summary>The rectangle's middle in world coordinates.</summary>
        public Point2d CenterPoint
        {
            get { return ToWorld(ModelWidth / 2, ModelHeight / 2); }
        }

        /// <summary>Gives the world positions of the grips that the given modification uses, by grip index; none for a
        /// modification that is not allowed.</summary>
        public void GetWorldGripPositions(ModificationOptions modification, ref IEnumerable<KeyValuePair<int, Point2d>> grips)
        {
            List<KeyValuePair<int, Point2d>> positions = new List<KeyValuePair<int, Point2d>>();
            if ((AllowedModifications & modification) != ModificationOptions.None)
            {
                switch (modification)
                {
                    case ModificationOptions.Scale:
                        positions.Add(new KeyValuePair<int, Point2d>((int)ScalingMode.TopLeftHandle, ToWorld(0, ModelHeight)));
                        positions.Add(new KeyValuePair<int, Point2d>((int)ScalingMode.BottomRightHandle, ToWorld(ModelWidth, 0)));
                        break;
                    case ModificationOptions.Rotate:
                        positions.Add(new KeyValuePair<int, Point2d>((int)RotationMode.DragHotspot, ToWorld(ModelWidth / 2, ModelHeight)));
                        break;
                    case ModificationOptions.Move:
                        positions.Add(new KeyValuePair<int, Point2d>((int)MoveMode.DragHotspot, CenterPoint));
                        break;
                }
            }
            grips = positions;
        }

        // a point given in the rectangle's own axes (from its insertion point), turned clockwise by its rotation
        private Point2d ToWorld(double x, double y)
        {
            double cos = Math.Cos(-Rotation), sin = Math.Sin(-Rotation);
            return new Point2d(InsertionPoint.X + x * cos - y * sin, InsertionPoint.Y + x * sin + y * cos);
        }
    }

    /// <summary>An icon drawn as transient graphics beside a capture rectangle's grip.</summary>
    public class PltMgIconDrawable : Drawable
    {
        public Point2d InsertPoint { get; set; }

        public double Rotation { get; set; }

        public IconAttachment Attachment { get; private set; }

        public Size IconSize { get; private set; }

        /// <summary>Places the icon; the bitmap's size is kept (the bitmap itself may be disposed afterwards).</summary>
        public void Set(Point2d insertPoint, double rotation, IconAttachment attachment, Bitmap bitmap)
        {
            InsertPoint = insertPoint;
            Rotation = rotation;
            Attachment = attachment;
            IconSize = bitmap.Size;
        }
    }
}
