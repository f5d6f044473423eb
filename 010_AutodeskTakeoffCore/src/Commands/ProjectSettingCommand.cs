/*
 * Shows the project settings dialog and, only when it closes with OK, applies its results in a
 * fixed order: a changed password first, then unit indexes if the dialog marks them dirty, then
 * working-time rates. Each applied change marks the active project dirty. Every run creates a new
 * dialog and keeps it in mDialog so the helper methods can read its values.
 */
using System;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Core.ProjectSetup;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class ProjectSettingCommand : ACommand
    {
        private ProjectSettingsForm mDialog = null;

        public ProjectSettingCommand(ITakeoffInstance takeoffInstance)
            : base( takeoffInstance )
        {
            base.Enabled = false;
        }

		public override void DoExecute()
		{
            mDialog = new Core.ProjectSetup.ProjectSettingsForm(base.TakeoffInstance);

            if (mDialog.ShowDialog(base.TakeoffInstance.TakeoffForm.Form) == System.Windows.Forms.DialogResult.OK)
            {
                // A changed password triggers a SAVE inside ApplyPassword, so that save runs
                // before the unit and time settings below are written.
                ApplyPassword();

                // All six unit keys are written together when UnitDirty is set, and none are
                // written otherwise.
                if (mDialog.UnitDirty)
                {
                    //Notifies data changed
                    base.TakeoffInstance.ActiveProject.IsDirty = true;

                    //Save and notifies setting changed
                    base.TakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("LENGTH",mDialog.LengthIndex, true);
                    base.TakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("HEIGHT",mDialog.HeightIndex, true);
                    base.TakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("AREA",mDialog.AreaIndex, true);
                    base.TakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("VOLUME",mDialog.VolumeIndex, true);
                    base.TakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("THICKNESS", mDialog.ThicknessIndex, true);
                    base.TakeoffInstance.ActiveProject.ProjectSettings.AddProjectSetting("DISPLAY_UNIT", mDialog.DisplayUintIndex, true);

                    //Load the project UOM
                    Utilities.ProjectUOMManager.LoadProjectUOM(base.TakeoffInstance);
                }

                SaveTimeSetting();
            }
        }

        /// <summary>
        /// Reads the stored hours per day, days per week and weeks per month into variables
        /// starting at 0 and acts only if a dialog value differs. Example: stored 8, 5, 4 against
        /// dialog 7.5, 5, 4 differ in hours, so the static UOMTranslator rates become 7.5, 5, 4 and
        /// TIMERATEMODIFY gets both triples. Nothing happens without an active project.
        /// </summary>
        private void SaveTimeSetting()
        {
            if (mTakeoffInstance.ActiveProject != null)
            {
                ITakeoffCommandsManager commandsManager = mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;

                double oldHoursPerDay = 0, oldDaysPerWeek = 0, oldWeeksPerMonth = 0;
                mTakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("HOURSPERDAY", ref oldHoursPerDay);
                mTakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("DAYSPERWEEK", ref oldDaysPerWeek);
                mTakeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("WEEKSPERMONTH", ref oldWeeksPerMonth);

                double newHoursPerDay = mDialog.HoursPerDay;
                double newDaysPerWeek = mDialog.DaysPerWeek;
                double newWeeksPerMonth = mDialog.WeeksPerMonth;

                // The comparison is exact on doubles, so any difference at all counts as a change.
                if (newHoursPerDay != oldHoursPerDay || newDaysPerWeek != oldDaysPerWeek || newWeeksPerMonth != oldWeeksPerMonth)
                {
                    //Notifies data changed
                    base.TakeoffInstance.ActiveProject.IsDirty = true;

                    Autodesk.Takeoff.Utilities.UOM.UOMTranslator.HoursPerDay = newHoursPerDay;
                    Autodesk.Takeoff.Utilities.UOM.UOMTranslator.DaysPerWeek = newDaysPerWeek;
                    Autodesk.Takeoff.Utilities.UOM.UOMTranslator.WeeksPerMonth = newWeeksPerMonth;

                    Autodesk.Takeoff.Core.CommandHandlers.TimeRateModifyContext context = new Core.CommandHandlers.TimeRateModifyContext(
                        newHoursPerDay, newDaysPerWeek, newWeeksPerMonth,
                        oldHoursPerDay, oldDaysPerWeek, oldWeeksPerMonth);

                    commandsManager.ExcuteCommand("TIMERATEMODIFY", context);
                }
            }
        }

        /// <summary>
        /// Uses a culture-aware, case-sensitive comparison; only a difference sets the new
        /// password, marks the project dirty and saves.
        /// </summary>
        private void ApplyPassword()
        {
            string oldPassword = base.TakeoffInstance.ActiveProject.Password;
            string newPassword = mDialog.Password;

            if (String.Compare(oldPassword, newPassword, false, System.Threading.Thread.CurrentThread.CurrentCulture) != 0)
        {
                base.TakeoffInstance.ActiveProject.Password = newPassword;
                base.TakeoffInstance.ActiveProject.IsDirty = true;

                SaveNewPassword();
            }
        }

        /// <summary>
        /// The SAVE command's Tag is false only for this call and is set to true afterwards, so
        /// later runs of that command see true.
        /// </summary>
        private void SaveNewPassword()
        {
            ACommand command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SAVE");
            command.Tag = false;
            command.Execute();
            command.Tag = true; ;
        }
    }
}
