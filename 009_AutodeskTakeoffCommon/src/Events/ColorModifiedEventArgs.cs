/*
 * Event data that pairs a takeoff entity with a color. Both are set once in the constructor and
 * exposed read-only.
 */
using System;
using System.Drawing;

namespace Autodesk.Takeoff.Common.Events
{
    public class ColorModifiedEventArgs : System.EventArgs
    {
        #region Private Field
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity;
        /// <summary>
        /// Color is a struct, so this field holds its own copy of the value that was passed in.
        /// </summary>
        private Color mColor;
        #endregion

        public ColorModifiedEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity,
                                    Color color)
        {
            mColor = color;
            mTakeoffEntity = takeoffEntity;
        }

        public Color Color
        {
            get { return mColor; }
        } 
        public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        } 
    }//class ColorModifiedEventArgs
}
