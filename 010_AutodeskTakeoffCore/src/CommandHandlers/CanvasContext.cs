using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// The canvas context class
    /// </summary>
    public class CanvasContext : CmdContext
    {
        /// <summary>
        /// Holds the group command arguments raised by the canvas for handlers to read.
        /// </summary>
        private GroupCommandEventArgs mCanvasEventArgs;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="e">group command args</param>
        public CanvasContext(GroupCommandEventArgs e)
        {
            // The args are stored as given, with no copy or null check.
            mCanvasEventArgs = e;
        }

        /// <summary>
        /// the canvas event args
        /// </summary>
        public GroupCommandEventArgs CanvasEventArgs { get { return mCanvasEventArgs; } }
    }
}
