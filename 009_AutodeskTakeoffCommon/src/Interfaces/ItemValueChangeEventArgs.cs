/*
 * Event data reporting a new value for a contextual toolbar control, which is named by a
 * ContextualToolbarControlIdentify value. The value is carried as an untyped object, so handlers
 * cast it to the type that control uses.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Definitions of Event Arguments
    /// </summary>
    public class ItemValueChangeEventArgs : EventArgs
    {
        private ContextualToolbarControlIdentify mIdentify;
        private object mValue;

        public ItemValueChangeEventArgs(ContextualToolbarControlIdentify identify, object value)
        {
            mIdentify = identify;
            mValue = value;
        }

        public ContextualToolbarControlIdentify Identify
        {
            get
            {
                return this.mIdentify;
            }
        }

        public object Value
        {
            get
            {
                return this.mValue;
            }
        }
    }
}
