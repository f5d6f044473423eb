/*
 * Two command contexts hand data to a handler. One holds a flag saying whether a workbook filter
 * change applies to the sheet only. The other holds a map from pairs of a takeoff object and one
 * of its properties to a numeric value. Both keep what the constructor received and expose it
 * read-only.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class WorkbookFilterChangedContext:CmdContext
    {
        private bool mSheetOnly;
        public WorkbookFilterChangedContext(bool sheetOnly)
        {
            mSheetOnly = sheetOnly;
        }

        public bool SheetOnly
        {
            get
            {
                return mSheetOnly;
            }
        }
    }

    public class ObjectPropertyModifyContext : CmdContext
    {
        /// <summary>
        /// The field stores the caller's dictionary reference, so later changes the caller makes
        /// through that reference show up here too.
        /// </summary>
        IDictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, double> mTakeoffObjects;
        public ObjectPropertyModifyContext(IDictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, double> takeoffObjects)
        {
            mTakeoffObjects = takeoffObjects;
        }

        public IDictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, double> TakeoffObjects
        {
            get
            {
                return mTakeoffObjects;
            }
        }
    }
}
