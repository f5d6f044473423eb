/*
 * Event data wrapping one ContextMenuItem, which the constructor stores and Item returns
 * unchanged. There is no null check, so handlers get whatever item the raiser passed, and the
 * property has no setter to replace it.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// CreateUIContextMenuEventArgs is a class
    /// </summary>
    public class CreateUIContextMenuEventArgs : EventArgs
    {
        private ContextMenuItem mItem;

        public CreateUIContextMenuEventArgs(ContextMenuItem item)
		{
			mItem = item;
		}

        /// <summary>
        /// Item is a property
        /// </summary>
        public ContextMenuItem Item
        {
            get { return this.mItem; }
        }

    }
}
