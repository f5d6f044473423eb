using System;
using System.Drawing;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Offsets use 1000 dpi units, so an OffsetX of 500 starts drawing half an inch from the left
    /// edge. Graphics starts null and OwnerDraw starts false.
    /// </summary>
    public class PrintingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the GDI+ graphics context to be used for the event.
        /// </summary>
        /// <returns>
        /// An instance of the <see cref="System.Drawing.Graphics"></see> class defining the GDI+ graphics context to use for the event for drawing.
        /// </returns>
        public Graphics Graphics;

        /// <summary>
        /// Gets or sets an x value describing the offset in thousandths of an inch from the left edge where drawing at a resolution of 1000 dpi begins.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Int32"></see> defining the x value where drawing is to start.
        /// </returns>
        public int OffsetX;

        /// <summary>
        /// Gets or sets a y value describing the offset in thousandths of an inch from the top edge where drawing at a resolution of 1000 dpi begins.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Int32"></see> defining the y value where drawing is to start.
        /// </returns>
        public int OffsetY;

        /// <summary>
        /// Gets or sets a value indicating whether the event is to do the drawing.
        /// </summary>
        /// <returns>
        /// True if the event is to do the drawing; else, false.
        /// </returns>
        public bool OwnerDraw;

        /// <summary>
        /// Gets or sets a value indicating the value for this object.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"></see> that describes the value for this object.
        /// </returns>
        public string Value;
    }
}
