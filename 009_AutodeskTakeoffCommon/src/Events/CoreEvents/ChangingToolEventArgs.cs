/*
 * Cancelable event data for a viewer tool switch, giving the tool currently in use and the
 * requested one; a handler can set the inherited Cancel flag.
 */
#region

using System.ComponentModel;
using Autodesk.Takeoff.Utilities.Common;

#endregion

namespace Autodesk.Takeoff.Common.Events.CoreEvents
{
    public class ChangingToolEventArgs : CancelEventArgs
    {
        #region private members

        private ViewerTool mOldTool = ViewerTool.None;

        private ViewerTool mNewTool = ViewerTool.None;

        #endregion

        #region public methods

        /// <summary>
        /// The new tool comes first and the old one second, the reverse of the property order;
        /// swapping the arguments silently reports the switch backwards.
        /// </summary>
        public ChangingToolEventArgs(ViewerTool newTool, ViewerTool oldTool)
        {
            mOldTool = oldTool;
            mNewTool = newTool;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the current tool.
        /// </summary>
        public ViewerTool OldTool
        {
            get { return mOldTool; }
        }

        /// <summary>
        /// Gets the tool to switch to.
        /// </summary>
        public ViewerTool NewTool
        {
            get { return mNewTool; }
        }

        #endregion
    }
}
