/*
 * Event data carrying three time-rate figures: hours per day, days per week and weeks per month.
 * They are fixed at construction and can only be read afterwards.
 */
using System;

namespace Autodesk.Takeoff.Common.Events
{
    public class TimeRateModifyEventArgs : EventArgs
    {
        #region Private Field

        private double mHoursPerDay;
        private double mDaysPerWeek;
        private double mWeeksPerMonth;

        #endregion

        /// <summary>
        /// Initialize an instance of <see cref="TimeRateModifyEventArgs"/>
        /// </summary>
        /// <param name="hoursPerDay">Hours per day</param>
        /// <param name="daysPerWeek">Days per week</param>
        /// <param name="weeksPerMonth">Weeks per month</param>
        public TimeRateModifyEventArgs(double hoursPerDay, double daysPerWeek, double weeksPerMonth)
        {
            // Values are stored exactly as given, with no range check, so zero or negative figures
            // reach handlers unchanged.
            mHoursPerDay = hoursPerDay;
            mDaysPerWeek = daysPerWeek;
            mWeeksPerMonth = weeksPerMonth;
        }

        #region Properties

        public double HoursPerDay
        {
            get { return mHoursPerDay; }
        }

        public double DaysPerWeek
        {
            get { return mDaysPerWeek; }
        }

        public double WeeksPerMonth
        {
            get { return mWeeksPerMonth; }
        }

        #endregion
    }
}
