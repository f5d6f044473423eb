/*
 * Carries a map from each takeoff item to an ITime value. The dictionary is kept by reference
 * exactly as passed, which includes null.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffItemTimeModifyContext : CmdContext
    {
        private IDictionary<ITakeoffItem, ITime> mTakeoffItems;

        public TakeoffItemTimeModifyContext(IDictionary<ITakeoffItem, ITime> takeoffItems)
        {
            mTakeoffItems = takeoffItems;
        }

        public IDictionary<ITakeoffItem, ITime> TakeoffItems
        {
            get { return mTakeoffItems; }
        }
    }
}
