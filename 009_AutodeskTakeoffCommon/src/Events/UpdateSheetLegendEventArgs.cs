/*
 * Event data carrying a string-keyed table of show flags for the sheet legend.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class UpdateSheetLegendEventArgs : EventArgs
    {
        #region private members

        /// <summary>
        /// Kept by reference, so handlers see any later changes the sender makes to it.
        /// </summary>
        private IDictionary<string, bool> mLegendShowDic;

        #endregion

        #region public methods

        public UpdateSheetLegendEventArgs(IDictionary<string, bool> legendShowDic)
        {
            mLegendShowDic = legendShowDic;
        }

        #endregion

        #region properties

        public IDictionary<string, bool> LegendShowDic
        {
            get { return mLegendShowDic; }
        }

        #endregion
    }
}
