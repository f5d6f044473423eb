using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Engine
{
    /// <summary>
    /// The sheet legend's view: the shown objects on the sheet the legend belongs to.
    /// </summary>
    public class LegendEngine : Engine
    {
        private readonly string mSectionHref;

        public LegendEngine(string sectionHref)
        {
            mSectionHref = sectionHref;
        }

        public override bool Counts(ITakeoffObject takeoffObject)
        {
            return takeoffObject.Visible && takeoffObject.IsOnSection(mSectionHref);
        }
    }
}
