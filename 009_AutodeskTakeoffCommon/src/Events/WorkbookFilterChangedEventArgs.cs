using System;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// Workbook filter changed evenr args
    /// </summary>
    public class WorkbookFilterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// True when the filter limits the workbook to the current sheet only.
        /// </summary>
        private bool mSheetOnly;

        public WorkbookFilterChangedEventArgs(bool sheetOnly)
        {
            mSheetOnly = sheetOnly;
        }

        /// <summary>
        /// Get sheet only status
        /// </summary>
        public bool SheetOnly
        {
            get { return mSheetOnly; }
        }
    }
}
