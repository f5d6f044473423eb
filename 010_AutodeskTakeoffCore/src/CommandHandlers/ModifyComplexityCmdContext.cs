/*
 * Holds its two values as set in the constructor, with read-only access. The list reference is
 * kept as given, not copied, so later changes the caller makes to that list show through here.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Carries the takeoff objects whose complexity changes and the new complexity value.
    /// </summary>
    public class ModifyComplexityCmdContext : CmdContext
    {
        private IList<ITakeoffObject> mTakeoffEntities;
        private double mValue;

        public ModifyComplexityCmdContext(IList<ITakeoffObject> takeoffEntities, double value)
        {
            mTakeoffEntities = takeoffEntities;
            mValue = value;
        }

        public IList<ITakeoffObject> TakeoffEntities
        {
            get { return mTakeoffEntities; }
        }

        public double Value
        {
            get { return mValue; }
        }
    }
}
