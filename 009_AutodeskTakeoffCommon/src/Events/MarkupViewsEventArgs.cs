/*
 * Event data carrying a list of Markup objects, held as the caller's list without copying.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class MarkupViewsEventArgs : EventArgs
    {
        #region public methods

        public MarkupViewsEventArgs(IList<Markup> markupList)
        {
            mMarkupList = markupList;
        }

        #endregion

        #region private members

        /// <summary>
        /// May be null or empty, because the constructor stores its argument unchecked.
        /// </summary>
        private IList<Markup> mMarkupList;

        #endregion

        #region properties

        public IList<Markup> MarkupList
        {
            get { return mMarkupList; }
        }

        #endregion
    }
}
