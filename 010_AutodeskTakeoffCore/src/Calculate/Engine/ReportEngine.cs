using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Engine
{
    /// <summary>
    /// The report's view: every object of the entities the report lists counts.
    /// </summary>
    public class ReportEngine : Engine
    {
        public override bool Counts(ITakeoffObject takeoffObject)
        {
            return true;
        }
    }
}
