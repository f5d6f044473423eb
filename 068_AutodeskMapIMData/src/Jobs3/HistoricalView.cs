/*
 * Holds a single point in time for a historical view, set once by the constructor and exposed only
 * through a read-only property.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Data.Jobs3
{
    public class HistoricalView
    {
        #region Fields
        /// <summary>
        /// Being readonly, an instance never changes after construction.
        /// </summary>
        private readonly DateTime _pointInTime;
        #endregion //Fields

        #region Constructors
        public HistoricalView(DateTime date)
        {
            this._pointInTime = date;
        }
        #endregion //Constructors

        #region Properties
        public DateTime PointInTime
        {
            get { return _pointInTime; }
        }
        #endregion //Properties
    }
}
