using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Engine
{
    /// <summary>
    /// The workbook's view: every object, or with sheet-only set, the objects on the sheet the
    /// link names.
    /// </summary>
    public class WorkbookEngine : Engine
    {
        private readonly bool mSheetOnly;
        private readonly string mLink;

        public WorkbookEngine(bool sheetOnly, string link)
        {
            mSheetOnly = sheetOnly;
            mLink = link;
        }

        public override bool Counts(ITakeoffObject takeoffObject)
        {
            return !mSheetOnly || takeoffObject.IsOnSection(mLink);
        }
    }
}
