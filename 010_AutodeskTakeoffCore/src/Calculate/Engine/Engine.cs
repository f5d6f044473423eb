using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Engine
{
    /// <summary>
    /// Decides which takeoff objects a calculation counts.
    /// </summary>
    public abstract class Engine
    {
        public abstract bool Counts(ITakeoffObject takeoffObject);
    }
}
