/*
 * Shows the active project's settings in a dialog and exposes the current choices through
 * read-only properties. The constructor builds one labelled row per setting and fills each control
 * from the project. The password comes from the project, the unit positions from
 * ProjectUOMManager, and the display unit and working time from the project settings. Only after
 * that does it start watching the unit lists for changes. The properties return list positions for
 * the five quantity units, a unit value for the display unit, and TimeSetting's numbers.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
    /// <summary>
    /// The active project's settings: its password, its units (an index into the unit lists of
    /// the project's unit system for length, height, area, volume and thickness; the display unit
    /// as the unit itself) and its working time (TimeSetting), each shown as the project holds it.
    /// </summary>
    public class ProjectSettingsForm : BaseDlg
    {
        private TextBox mTextBoxPassword = new TextBox { UseSystemPasswordChar = true };
        /// <summary>
        /// Height, thickness and the display unit are offered the same length-unit names as length;
        /// each list is a drop-down that takes no typed text, so a selected item is one of these
        /// strings.
        /// </summary>
        private ComboBox mComboBoxLength = UnitList(ProjectUOMManager.GetLengthUnit());
        private ComboBox mComboBoxHeight = UnitList(ProjectUOMManager.GetLengthUnit());
        private ComboBox mComboBoxArea = UnitList(ProjectUOMManager.GetAreaUnit());
        private ComboBox mComboBoxVolume = UnitList(ProjectUOMManager.GetVolumeUnit());
        private ComboBox mComboBoxThickness = UnitList(ProjectUOMManager.GetLengthUnit());
        private ComboBox mComboBoxDisplayUnit = UnitList(ProjectUOMManager.GetLengthUnit());
        private TimeSetting mTimeSetting = new TimeSetting();
        /// <summary>
        /// Set by any selection change in the six unit lists made after the constructor has filled
        /// them; read through UnitDirty.
        /// </summary>
        private bool mUnitDirty;

        public ProjectSettingsForm(ITakeoffInstance takeoffInstance)
        {
            ITakeoffProjectSettings settings = takeoffInstance.ActiveProject.ProjectSettings;
            ClientSize = new Size(360, 380);
            Text = "Project Settings";
            int top = 12;
            // Rows are stacked 28 pixels apart from y = 12: the seventh row, display unit, sits at
            // 12 + 6 × 28 = 180, and the loop leaves top at 208, where the time panel goes.
            foreach (SettingRow row in new[]
            {
                new SettingRow("Password", mTextBoxPassword), new SettingRow("Length", mComboBoxLength),
                new SettingRow("Height", mComboBoxHeight), new SettingRow("Area", mComboBoxArea),
                new SettingRow("Volume", mComboBoxVolume), new SettingRow("Thickness", mComboBoxThickness),
                new SettingRow("Display unit", mComboBoxDisplayUnit)
            })
            {
                Controls.Add(new Label { Text = row.Label, Location = new Point(12, top + 3), AutoSize = true });
                row.Control.Location = new Point(130, top);
                row.Control.Width = 218;
                Controls.Add(row.Control);
                top += 28;
            }
            mTimeSetting.Location = new Point(0, top);
            Controls.Add(mTimeSetting);

            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 345) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 345) };
            Controls.AddRange(new Control[] { okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;

            mTextBoxPassword.Text = takeoffInstance.ActiveProject.Password;
            // The stored index picks the list position directly; Select falls back to position 0
            // when the index is negative or past the list's end.
            Select(mComboBoxLength, ProjectUOMManager.GetProjectSettingUOMIndex(takeoffInstance, "LENGTH"));
            Select(mComboBoxHeight, ProjectUOMManager.GetProjectSettingUOMIndex(takeoffInstance, "HEIGHT"));
            Select(mComboBoxArea, ProjectUOMManager.GetProjectSettingUOMIndex(takeoffInstance, "AREA"));
            Select(mComboBoxVolume, ProjectUOMManager.GetProjectSettingUOMIndex(takeoffInstance, "VOLUME"));
            Select(mComboBoxThickness, ProjectUOMManager.GetProjectSettingUOMIndex(takeoffInstance, "THICKNESS"));
            // Stays 0 when the project holds no DISPLAY_UNIT setting; the list is set to its first
            // entry beforehand so something is selected even when no entry matches.
            int displayUnit = 0;
            settings.GetProjectSetting("DISPLAY_UNIT", ref displayUnit);
            Select(mComboBoxDisplayUnit, 0);
            // Each entry's name is turned back into its unit value and compared with the stored
            // one; the loop does not stop at a match, so the last matching entry stays selected.
            for (int i = 0; i < mComboBoxDisplayUnit.Items.Count; i++)
            {
                if ((int)UOMStringConverter.ConvertStringToUOM((string)mComboBoxDisplayUnit.Items[i]) == displayUnit)
                {
                    Select(mComboBoxDisplayUnit, i);
                }
            }

            // Each time value replaces the panel's own only when the setting is found, so a
            // project lacking a key shows TimeSetting's default for it.
            double hoursPerDay = 0, daysPerWeek = 0, weeksPerMonth = 0;
            if (settings.GetProjectSetting("HOURSPERDAY", ref hoursPerDay))
            {
                mTimeSetting.HoursPerDay = hoursPerDay;
            }
            if (settings.GetProjectSetting("DAYSPERWEEK", ref daysPerWeek))
            {
                mTimeSetting.DaysPerWeek = daysPerWeek;
            }
            if (settings.GetProjectSetting("WEEKSPERMONTH", ref weeksPerMonth))
            {
                mTimeSetting.WeeksPerMonth = weeksPerMonth;
            }

            // Hooked up only after every list has its initial selection, so filling the dialog
            // does not count as a change; the flag is never cleared, so changing a unit and
            // changing it back still leaves UnitDirty true.
            foreach (ComboBox unitList in new[] { mComboBoxLength, mComboBoxHeight, mComboBoxArea, mComboBoxVolume, mComboBoxThickness, mComboBoxDisplayUnit })
            {
                unitList.SelectedIndexChanged += (sender, e) => mUnitDirty = true;
            }
        }

        private struct SettingRow
        {
            public string Label;
            public Control Control;

            public SettingRow(string label, Control control)
            {
                Label = label;
                Control = control;
            }
        }

        private static ComboBox UnitList(string[] units)
        {
            ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            list.Items.AddRange(units);
            return list;
        }

        private static void Select(ComboBox list, int index)
        {
            // Keeps the index inside the list: with five units, 3 selects position 3 while -1 or 5
            // select position 0.
            list.SelectedIndex = index >= 0 && index < list.Items.Count ? index : 0;
        }

        /// <summary>
        /// True when a unit was changed.
        /// </summary>
        public bool UnitDirty
        {
            get { return mUnitDirty; }
        }

        public string Password
        {
            get { return mTextBoxPassword.Text; }
        }

        public int LengthIndex
        {
            get { return mComboBoxLength.SelectedIndex; }
        }

        public int HeightIndex
        {
            get { return mComboBoxHeight.SelectedIndex; }
        }

        public int AreaIndex
        {
            get { return mComboBoxArea.SelectedIndex; }
        }

        public int VolumeIndex
        {
            get { return mComboBoxVolume.SelectedIndex; }
        }

        public int ThicknessIndex
        {
            get { return mComboBoxThickness.SelectedIndex; }
        }

        /// <summary>
        /// The display unit, as the unit's value (what the document manager reads back).
        /// </summary>
        public int DisplayUintIndex
        {
            // Reverses the lookup made in the constructor: the selected name is turned into its
            // unit value, so the caller gets the value to store, not the list position.
            get { return (int)UOMStringConverter.ConvertStringToUOM((string)mComboBoxDisplayUnit.SelectedItem); }
        }

        public double HoursPerDay
        {
            get { return mTimeSetting.HoursPerDay; }
        }

        public double DaysPerWeek
        {
            get { return mTimeSetting.DaysPerWeek; }
        }

        public double WeeksPerMonth
        {
            get { return mTimeSetting.WeeksPerMonth; }
        }
    }
}
