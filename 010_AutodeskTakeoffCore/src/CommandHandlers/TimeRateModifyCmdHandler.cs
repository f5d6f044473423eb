/*
 * Builds a time-rate command from the context's new and old hours per day, days per week and weeks
 * per month, and runs it at once.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class TimeRateModifyCmdHandler : CmdHandler
    {
        public TimeRateModifyCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        #region CmdHandler

        /// <summary>
        /// Action for command
        /// </summary>
        public override void OnCommand(CmdContext context)
        {
            TimeRateModifyContext ctx = context as TimeRateModifyContext;

            if (ctx != null)
            {
                TimeRateModifyCmd tc = new TimeRateModifyCmd(TakeoffInstance, ctx.HoursPerDay, ctx.DaysPerWeek, ctx.WeeksPerMonth, ctx.OldHoursPerDay, ctx.OldDaysPerWeek, ctx.OldWeeksPerMonth);
                // The command runs through a direct DoExecute call instead of PushCommand; a
                // context of any other type is ignored.
                tc.DoExecute();
            }
        }
        #endregion
    }
}
