using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Carries the takeoff item that a component is added to.
    /// </summary>
    public class AddComponentContext : CmdContext
    {
        #region Properties
        private ITakeoffItem mItem;

        /// <summary>
        /// Gets the takeoff item
        /// </summary>
        public ITakeoffItem TakeoffItem
        {
            get { return this.mItem; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="item">takeoff item for the command</param>
        public AddComponentContext(ITakeoffItem item)
        {
            this.mItem = item;
        }
        #endregion
    }
}
