/*
 * Runs the project settings command against a fake project. Its settings store reads from stored
 * and records writes in added, and its command manager records each command it is asked to run. A
 * timer finds the open form, reads the hours shown, changes one unit combo box and the hours per
 * day, and presses OK. The assertions then check the stored units and the single time-rate
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.ProjectSetup;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The project settings command shows the project's units and working time as stored; on OK a changed unit is stored
    // (every unit, with notice) and changed working time goes to the time-rate command; what was left alone stays.
    public class ProjectSettingsTests
    {
        [Fact]
        public void ChangedAreaUnitIsStoredAndChangedWorkingTimeGoesToTheTimeRateCommand()
        {
            Dictionary<string, object> stored = new Dictionary<string, object> { { "AREA", 0 }, { "HOURSPERDAY", 8d }, { "DAYSPERWEEK", 5d }, { "WEEKSPERMONTH", 4d } };
            Dictionary<string, object> added = new Dictionary<string, object>();
            ITakeoffProjectSettings settings = Fake<ITakeoffProjectSettings>.Of(new Dictionary<string, object>
            {
                { "GetProjectSetting", (Func<object[], object>)(a =>
                    {
                        object value;
                        // The target type comes from the out argument's current value, so a
                        // missing key or a null slot reports not found. For example, a stored int
                        // 0 asked for through a double slot comes back from Convert.ChangeType as
                        // 0.0.
                        if (!stored.TryGetValue((string)a[0], out value) || a[1] == null) { return false; }
                        // The converted value is written back into the argument array as the out
                        // argument's result.
                        a[1] = Convert.ChangeType(value, a[1].GetType());
                        return true;
                    }) },
                { "AddProjectSetting", (Func<object[], object>)(a => { added[(string)a[0]] = a[1]; return true; }) },
            });
            Dictionary<string, object> project = new Dictionary<string, object> { { "ProjectSettings", settings }, { "Password", "secret" } };
            List<KeyValuePair<string, CmdContext>> commands = new List<KeyValuePair<string, CmdContext>>();
            ITakeoffCommandsManager manager = Fake<ITakeoffCommandsManager>.Of(new Dictionary<string, object>
            {
                { "ExcuteCommand", (Func<object[], object>)(a => { commands.Add(new KeyValuePair<string, CmdContext>((string)a[0], (CmdContext)a[1])); return null; }) },
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "ActiveProject", Fake<ITakeoffProject>.Of(project) },
                { "TakeoffCore", Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "TakeoffCommandsManager", manager } }) },
                { "TakeoffForm", Fake<ITakeoffForm>.Of() },
            });

            double shownHours = 0;
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                ProjectSettingsForm form = Application.OpenForms.OfType<ProjectSettingsForm>().FirstOrDefault();
                if (form != null)
                {
                    user.Stop();
                    TimeSetting time = form.Controls.OfType<TimeSetting>().Single();
                    shownHours = time.HoursPerDay;
                    // The assertions below expect index 1 of this third combo box to be stored as
                    // AREA 1.
                    form.Controls.OfType<ComboBox>().ElementAt(2).SelectedIndex = 1;
                    time.HoursPerDay = 7.5;
                    ((Button)form.AcceptButton).PerformClick();
                }
            };
            // HoursPerDay is static, so it is saved here and restored in finally for the tests
            // that follow.
            double hoursPerDay = UOMTranslator.HoursPerDay;
            try
            {
                user.Start();
                new ProjectSettingCommand(instance).Execute();
            }
            finally
            {
                user.Dispose();
                UOMTranslator.HoursPerDay = hoursPerDay;
            }

            Assert.Equal(8, shownHours);
            Assert.Equal(1, added["AREA"]);
            // LENGTH was neither changed nor stored, yet it is written too, as 0.
            Assert.Equal(0, added["LENGTH"]);
            KeyValuePair<string, CmdContext> timeRate = Assert.Single(commands);
            Assert.Equal("TIMERATEMODIFY", timeRate.Key);
            TimeRateModifyContext context = (TimeRateModifyContext)timeRate.Value;
            Assert.Equal(7.5, context.HoursPerDay);
            // Days per week is passed on unchanged, at the stored 5.
            Assert.Equal(5, context.DaysPerWeek);
        }
    }
}
