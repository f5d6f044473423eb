/*
 * Event data carrying a graphic Geometry object in a public field.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class MapCommandClickEventArgs : EventArgs
    {
        public Autodesk.Map.IM.Graphic.Geometry Geometry;
    }
}
