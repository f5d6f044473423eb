/*
 * Undoable command that changes the project's time conversion rates: hours per day, days per week
 * and weeks per month. DoExecute compares each new rate with the old one supplied by the caller.
 * For each rate that differs, it writes the project setting and the matching static UOMTranslator
 * value and records that an update happened. If any rate changed, one TimeRateModifyEvent carries
 * all three new rates. Undo acts only when an update was recorded, writing all three old rates
 * back to both places and raising the event with them.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperationAttribute()]
    public class TimeRateModifyCmd : AUndoableCommand
    {
        double mHoursPerDay;
        double mDaysPerWeek;
        double mWeeksPerMonth;
        double mOldHoursPerDay;
        double mOldDaysPerWeek;
        double mOldWeeksPerMonth;
        /// <summary>
        /// Set by DoExecute when at least one rate differs and never cleared here, so Undo does
        /// nothing unless DoExecute has set it first.
        /// </summary>
        bool mIsUpdate;

        /// <summary>
        /// The old rates come from the caller and are not read from the project settings here.
        /// </summary>
        public TimeRateModifyCmd(ITakeoffInstance takeoffInstance, double hoursPerDay, double daysPerWeek, double weeksPerMonth, double oldHoursPerDay, double oldDaysPerWeek, double oldWeeksPerMonth)
            : base(takeoffInstance, false, true, false)
        {
            mHoursPerDay = hoursPerDay;
            mDaysPerWeek = daysPerWeek;
            mWeeksPerMonth = weeksPerMonth;

            mOldHoursPerDay = oldHoursPerDay;
            mOldDaysPerWeek = oldDaysPerWeek;
            mOldWeeksPerMonth = oldWeeksPerMonth;
        }

        public override void Undo()
        {
            if (mIsUpdate)
            {                
                // All three settings are rewritten, including any DoExecute skipped; for a skipped
                // rate the old and new values are equal, so the same number is written again.
                mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("HOURSPERDAY", mOldHoursPerDay, true);
                mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("DAYSPERWEEK", mOldDaysPerWeek, true);
                mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("WEEKSPERMONTH", mOldWeeksPerMonth, true);

                // UOMTranslator is accessed through its type, so these static rates affect every
                // conversion that reads them after this point.
                UOMTranslator.HoursPerDay = mOldHoursPerDay;
                UOMTranslator.DaysPerWeek = mOldDaysPerWeek;
                UOMTranslator.WeeksPerMonth = mOldWeeksPerMonth;
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("TimeRateModifyEvent", new TimeRateModifyEventArgs(mOldHoursPerDay, mOldDaysPerWeek, mOldWeeksPerMonth));
            }                        
        }

        public override void DoExecute()
        {            
            // Exact double inequality decides each write; with old 8/5/4 and new 8/6/4 only
            // DAYSPERWEEK and UOMTranslator.DaysPerWeek are updated.
            if (mOldHoursPerDay != mHoursPerDay)
            {
                mIsUpdate = true;
                mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("HOURSPERDAY", mHoursPerDay, true);
                UOMTranslator.HoursPerDay = mHoursPerDay;                
            }
            if (mOldDaysPerWeek != mDaysPerWeek)
            {
                mIsUpdate = true;
                mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("DAYSPERWEEK", mDaysPerWeek, true);
                UOMTranslator.DaysPerWeek = mDaysPerWeek;                
            }
            if (mOldWeeksPerMonth != mWeeksPerMonth)
            {
                mIsUpdate = true;
                mTakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("WEEKSPERMONTH", mWeeksPerMonth, true);
                UOMTranslator.WeeksPerMonth = mWeeksPerMonth;                            
            }

            if (mIsUpdate)
            {
                // The event always carries all three new values, including unchanged ones, so
                // listeners receive the complete set.
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("TimeRateModifyEvent", new TimeRateModifyEventArgs(mHoursPerDay, mDaysPerWeek, mWeeksPerMonth));
            }
        }                
    }
}
