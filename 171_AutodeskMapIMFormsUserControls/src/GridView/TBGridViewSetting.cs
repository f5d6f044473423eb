/*
 * Saves and restores the column layout of one ITBGridView through a settings store inherited from
 * SaveRestoreControlState. On the save path, LoadState snapshots the live grid columns into
 * ColumnSettings, ToString turns the visible ones into a semicolon-separated string, and Save
 * writes that string under the TBGridView theme and SettingsKey. On the restore path, LoadSettings
 * reads the string, LoadFromString parses it into sorted settings, and Apply pushes visibility,
 * position and width back onto the grid. ApplySettings chains these steps and leaves the grid
 * untouched when nothing is stored. The public constructors call LoadState, which reads the grid's
 * columns, so they need a grid.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// The TBGridViewSetting class contains settings for a grid
    /// </summary>
    [Serializable]
    [XmlRoot("grid")]
    [System.Diagnostics.DebuggerDisplay("Name = {Key}, SettingsKey = {SettingsKey}")]
    public class TBGridViewSetting : SaveRestoreControlState
    {
        private const string ThemeName = "TBGridView";

        private const char Separator = ';';

        private ITBGridView tbGridView;

        /// <summary>
        /// Created lazily by ColumnSettings; code that adds to this field directly relies on
        /// ColumnSettings having been read first.
        /// </summary>
        private TBGridViewColumnSettings columnSettings;

        private string prefix = string.Empty;

        internal TBGridViewSetting() : base(null, null)
        {
        }

        public TBGridViewSetting(Database settings, ITBGridView grid)
            : this(settings, grid, null)
        {
        }

        /// <summary>
        /// LoadState runs immediately, so the settings start as a snapshot of the grid's current
        /// columns.
        /// </summary>
        public TBGridViewSetting(Database settings, ITBGridView grid, string prefix) : base(settings, grid == null ? null : grid.Name)
        {
            this.prefix = prefix;
            tbGridView = grid;
            LoadState();
        }

        /// <summary>
        /// The parsed string replaces the snapshot taken by the chained constructor.
        /// </summary>
        public TBGridViewSetting(ITBGridView grid, string settings)
            : this(null, grid, null)
        {
            LoadFromString(settings);
        }

        #region Properties

        [XmlIgnore]
        public ITBGridView TBGridView
        {
            get { return tbGridView; }
            internal set { tbGridView = value; }
        }

        [XmlIgnore]
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        [XmlIgnore]
        public string SettingsKey
        {
            get
            {
                // For example, prefix "Main" and grid "Parcels" give "Main_Parcels"; a null or
                // empty prefix gives just "Parcels".
                string key = Prefix + (String.IsNullOrEmpty(Prefix) ? "" : "_") + tbGridView.Name;
                return key;
            }
        }

        [XmlArray("columns")]
        [XmlArrayItem("column")]
        public TBGridViewColumnSettings ColumnSettings
        {
            get
            {
                if (columnSettings == null && TBGridView!=null)
                {
                    // The column count is only a capacity hint; the list still grows past it.
                    columnSettings = new TBGridViewColumnSettings(TBGridView.Columns.Count);
                }
                else if (columnSettings == null && TBGridView == null)
                {
                    columnSettings = new TBGridViewColumnSettings(100); //hard coded max column = 100
                }

                return columnSettings;
            }
        }

        #endregion

        public override void OnKeyChanged(string name)
        {
            //nothing to do here
        }

        public override bool LoadSettings(Dependency dependency)
        {
            if (!HasSettingsItem)
            {
                throw new MissingSettingsInstanceException(GetType());
            }

            //try to load settings from the backing store
            var settingsString = Settings.ReadString(ThemeName, SettingsKey, dependency);
            // An empty or missing entry returns false without touching the current settings, and
            // ApplySettings uses that result to skip Apply.
            if (String.IsNullOrEmpty(settingsString))
            {
                return false;
            }

            LoadFromString(settingsString);
            return true;
        }

        private void LoadFromString(string settings)
        {
            try
            {
                var values = settings.Split(Separator);
                string name = null;

                ColumnSettings.Clear();

                // The first segment is the grid-level name slot and is never turned into a column
                // setting.
                for (int i = 0; i < values.Length; i++)
                {
                    if (i == 0)
                    {
                        name = values[i];
                    }
                    else if (!String.IsNullOrEmpty(values[i]))
                    {
                        var columnSetting = TBGridViewColumnSetting.Parse(values[i]);

                        // Positions come from the segment index, blank segments included, so
                        // ";A,120;;B,80" gives A index 0 and B index 2.
                        if (columnSetting.DisplayIndex == int.MinValue)
                        {
                            columnSetting.DisplayIndex = i - 1; //minus name to get a zero based array
                        }

                        columnSettings.Add(columnSetting);
                    }
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                throw new FormatException(
                    "Settings could not be parsed, the string is not well formatted", ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new FormatException(
                    "Settings could not be parsed, the string is not well formatted", ex);
            }
            finally
            {
                // Sorting in finally leaves the list ordered even when a malformed segment stops
                // parsing part-way.
                ColumnSettings.Sort();
            }
        }

        public static TBGridViewSetting Parse(TBGridView grid, string settings)
        {
            var settingObj = new TBGridViewSetting(grid, settings);
            return settingObj;
        }

        /// <summary>
        /// Save settings to the default backing settings store
        /// </summary>
        public override void Save(Dependency dependency)
        {
            if (!HasSettingsItem)
            {
                throw new MissingSettingsInstanceException(GetType());
            }

            string settings = ToString();
            Settings.Write(ThemeName, SettingsKey, dependency, settings);
        }

        public override void SaveState(Dependency dependency)
        {
            if (!HasSettingsItem)
            {
                throw new MissingSettingsInstanceException(GetType());
            }

            // Refreshing from the grid first means Save stores the live layout and drops any
            // settings that were never applied.
            LoadState();
            Save(dependency);
        }

        public override void LoadState()
        {
            ColumnSettings.Clear();

            //Load current Grid layout
            foreach (ITBGridColumn curCol in TBGridView.Columns)
            {
                // The placeholder column is not captured, so it never appears in the stored
                // string.
                if (!curCol.Name.Equals("PlaceHolder"))
                {
                    var col = new TBGridViewColumnSetting(curCol);
                    columnSettings.Add(col);
                }
            }
        }

        public override void Apply()
        {
            // The cap is the last valid index of all columns, placeholder included, which keeps
            // DisplayIndex within range.
            var dis = TBGridView.Columns.Count - 1;
            // Sorting puts the visible settings first in ascending DisplayIndex order, so they are
            // assigned in the order they should appear.
            ColumnSettings.Sort();

            //hide all
            foreach (ITBGridColumn col in TBGridView.Columns)
            {
                // Every real column starts hidden at position 0, so columns with no stored setting
                // stay hidden after Apply.
                if (!col.Name.Equals("PlaceHolder"))
                {
                    col.Visible = false;
                    col.DisplayIndex = 0;
                }
            }

            foreach (TBGridViewColumnSetting settingToApply in ColumnSettings)
            {
                // Settings for columns the grid no longer has are skipped.
                if (TBGridView.Columns.Contains(settingToApply.Name))
                {
                    var col = TBGridView.Columns[settingToApply.Name];
                    col.Visible = settingToApply.Visible;
                    // Positions are clamped to the cap, so a stored index of 150 on a grid whose
                    // Columns.Count is 10 becomes 9.
                    col.DisplayIndex = Math.Min(settingToApply.DisplayIndex, dis);
                    col.Width = settingToApply.Width;
                }
            }
        }

        public override void ApplySettings(Dependency dependency)
        {
            if (LoadSettings(dependency))
            {
                Apply();
            }
        }

        public override string ToString()
        {
            // The name slot is written empty, so the output starts with the separator; for
            // example, visible A with width 120 and B with width 80 give ";A,120;B,80".
            string name = null;
            ColumnSettings.Sort();
            var sb = new StringBuilder();
            sb.Append(name).Append(Separator);
            foreach (var setting in ColumnSettings)
            {
                // Hidden columns are left out, so after a reload they have no setting and Apply
                // keeps them hidden.
                if (setting.Visible) //only store visible columns 
                {
                    sb.Append(setting.ToString()).Append(Separator);
                }
            }

            // TrimEnd drops the separator left after the last setting. With no visible column the
            // result is an empty string, which LoadSettings treats as nothing stored.
            return sb.ToString().TrimEnd(Separator);
        }
    }
}
