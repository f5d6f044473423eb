using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Context to change a legend property.
    /// </summary>
    public class LegendPropertiesContext : CmdContext
    {
        /// <summary>
        /// Carries which toolbar control changed plus its old and new values, so the change can be
        /// applied and reversed.
        /// </summary>
        ContextualToolbarControlIdentify mIdentify;

        /// <summary>
        /// Values are kept as ints exactly as given; no range is checked here.
        /// </summary>
        int mOldValue;
        int mNewValue;

        public LegendPropertiesContext(ContextualToolbarControlIdentify identify, int oldValue, int newValue)
        {
            mIdentify = identify;

            mOldValue = oldValue;
            mNewValue = newValue;
        }

        /// <summary>
        /// Get the control identify
        /// </summary>
        public ContextualToolbarControlIdentify Identity
        {
            get
            {
                return mIdentify;
            }
        }

        /// <summary>
        /// get the old property value
        /// </summary>
        public int OldValue
        {
            get { return mOldValue; }
        }

        /// <summary>
        /// get the new property value
        /// </summary>
        public int NewValue
        {
            get { return mNewValue; }
        }
    }

}
