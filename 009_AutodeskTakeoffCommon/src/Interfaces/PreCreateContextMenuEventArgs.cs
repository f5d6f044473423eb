/*
 * Event data that carries a mouse position as two integers. Both are set once at construction and
 * are read-only afterwards.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public class PreCreateContextMenuEventArgs : System.EventArgs
    {
        #region Private Field
        private int mMouseX;
        private int	mMouseY;
        #endregion

        public PreCreateContextMenuEventArgs(int mouseX, int mouseY)
        {
            mMouseX = mouseX;
            mMouseY = mouseY;
        }

        public int MouseX
        {
            get { return mMouseX; }
        } 
        public int MouseY
        {
            get { return mMouseY; }
        } 
    }//class PreCreateContextMenuEventArgs
}
