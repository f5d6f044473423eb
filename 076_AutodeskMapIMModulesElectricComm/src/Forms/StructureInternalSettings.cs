/*
 * Holds the persisted settings for structure internals: cell width, base horizontal and vertical
 * offsets, display-model choices and whether a map closes on delete. The SaveRestoreSettings base
 * reads and writes each property under the name given in its attributes, and this class overrides
 * GetDefaultValue to supply defaults. For the three cell-layout settings, that override asks
 * StructuralNode.CalculateCellsDefaultValues for defaults once per instance and caches all three.
 * It then writes the requested default back to the settings store and returns it. GetInstance is
 * the static entry point that yields an instance bound to a connection and dependency.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Solution object for StructureInternal settings.
    /// </summary>
    [SettingsThemaName(SETTINGS_THEMA)]
    public class StructureInternalSettings : SaveRestoreSettings
    {
        /// <summary>
        /// Initial value of cellWidth, so an instance starts with a width of 80 until another value
        /// is assigned.
        /// </summary>
        public static readonly int DEFAULT_INTERNAL_WIDTH = 80;
        public static readonly int DEFAULT_INTERNAL_VIEW_WIDTH = 10;

        /// <summary>
        /// These names must equal the SettingsName arguments of the matching properties, because
        /// GetDefaultValue recognises the three layout settings only by comparing against them,
        /// ignoring case.
        /// </summary>
        private const string BaseInternalsHorSettingName = "BaseInternalsHor";
        private const string BaseInternalsVerSettingName = "BaseInternalsVer";
        /// <summary>
        /// CellWidth repeats this text as a literal in its attribute, so the two must be changed
        /// together.
        /// </summary>
        private const string InternalWidthSettingName = "InternalWidth";
        private const string SETTINGS_THEMA = "StructureInternal";

        private static readonly long DEFAULT_BASE_INTERNALS_HOR = 10;
        private static readonly long DEFAULT_BASE_INTERNALS_VER = 10;

        private int cellWidth = StructureInternalSettings.DEFAULT_INTERNAL_WIDTH;
        private long baseInternalsHor = DEFAULT_BASE_INTERNALS_HOR;
        private long baseInternalsVer = DEFAULT_BASE_INTERNALS_VER;
        private bool useCurrentDisplayModel = true;

        /// <summary>
        /// Cache of computed defaults, filled all at once on the first layout-setting request;
        /// internalInfoFetched marks that the fill has happened.
        /// </summary>
        private long defaultHor;
        private long defaultVer;
        private int defaultWidth;
        private bool internalInfoFetched;

        /// <summary>
        /// Sets CloseMapOnDelete to true, whereas the public constructor leaves it at false.
        /// </summary>
        protected StructureInternalSettings(Settings.Database settings)
            : base(settings)
        {
            this.OutDisplayModel = string.Empty;
            this.CloseMapOnDelete = true;
        }

        /// <summary>
        /// OutDisplayModel starts empty rather than null; CloseMapOnDelete keeps the auto-property
        /// default of false.
        /// </summary>
        public StructureInternalSettings()
        {
            this.OutDisplayModel = string.Empty;
        }

        #region Settings Properties

        [SettingsName("InternalUseCurrentDisplayModel")]
        [SettingsDependency(Dependency.CurrentMachineUser)]
        public bool UseCurrentDisplayModel
        {
            get { return this.useCurrentDisplayModel; }
            set { this.useCurrentDisplayModel = value; }
        }

        [SettingsName("InternalOutDisplayModel")]
        [SettingsDependency(Dependency.CurrentMachineUser)]
        public string OutDisplayModel
        {
            get;
            set;
        }

        /// <summary>
        /// Attributed to all users, like the two base offsets, whereas the display-model settings
        /// above depend on the current machine user.
        /// </summary>
        [SettingsName("InternalWidth")]
        [SettingsDependency(Dependency.AllUsers)]
        public int CellWidth
        {
            get { return this.cellWidth; }
            set { this.cellWidth = value; }
        }

        [SettingsName(BaseInternalsHorSettingName)]
        [SettingsDependency(Dependency.AllUsers)]
        public long BaseInternalsHor
        {
            get { return this.baseInternalsHor; }
            set { this.baseInternalsHor = value; }
        }

        [SettingsName(BaseInternalsVerSettingName)]
        [SettingsDependency(Dependency.AllUsers)]
        public long BaseInternalsVer
        {
            get { return this.baseInternalsVer; }
            set { this.baseInternalsVer = value; }
        }

        /// <summary>
        /// Not persisted; builds a new Point from the two offsets on each read, so with untouched
        /// defaults it is (10, 10).
        /// </summary>
        [SettingsIgnore]
        public Point BaseInternal
        {
            get
            {
                return new Point(this.BaseInternalsHor, 
                    this.BaseInternalsVer);
            }
        }

        [SettingsName]
        [SettingsDependency(Dependency.CurrentMachineUser)]
        public bool CloseMapOnDelete
        {
            get;
            set;
        }
        #endregion // Settings Properties

        /// <summary>
        /// Get instance of StructureInternalSettings with dependency.
        /// </summary>
        /// <param name="connection">database instance object.</param>
        /// <param name="dependency">dependency type.</param>
        /// <returns>StructureInternalSettings object with dependency instance.</returns>
        public static StructureInternalSettings GetInstance(
            TBConnection connection, 
            Dependency dependency)
        {
            // Delegates to the generic factory of the base class with this type as the argument.
            return GetInstance<StructureInternalSettings>(connection, dependency);
        }

        /// <summary>
        /// Gets the default value of the setting.
        /// </summary>
        /// <param name="settingName">name of the setting.</param>
        /// <param name="dependecy">instance of the dependency</param>
        /// <param name="defaultValue">default value of the setting</param>
        /// <returns>the default value of the setting.</returns>
        protected override object GetDefaultValue(
            string settingName, 
            Dependency dependecy, 
            object defaultValue)
        {
            // Without a connection no cell defaults can be computed, so the caller's default is
            // returned unchanged and nothing is written.
            if (null == this.Connection)
            {
                return defaultValue;
            }

            if (string.Equals(settingName, BaseInternalsHorSettingName, 
                StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(settingName, BaseInternalsVerSettingName, 
                StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(settingName, InternalWidthSettingName, 
                StringComparison.InvariantCultureIgnoreCase))
            {
                if (false == this.internalInfoFetched)
                {
                    // Current property values seed the ref arguments, and whatever
                    // CalculateCellsDefaultValues leaves in them becomes the cached default;
                    // untouched properties pass in 80, 10 and 10.
                    this.defaultWidth = this.CellWidth;
                    this.defaultHor = this.BaseInternalsHor;
                    this.defaultVer = this.BaseInternalsVer;

                    StructuralNode.CalculateCellsDefaultValues(this.Connection, 
                        ref this.defaultWidth,
                        ref this.defaultHor,
                        ref this.defaultVer);
                    // Set only after the call returns, so a throwing call leaves the flag false
                    // and the next request retries; otherwise later requests for any of the three
                    // names reuse the cache.
                    this.internalInfoFetched = true;
                }

                // Names are matched ignoring case, so a request for "baseinternalshor" returns
                // defaultHor.
                object value = defaultValue;
                if (string.Equals(settingName, BaseInternalsHorSettingName,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    value = this.defaultHor;
                }
                else if (string.Equals(settingName, BaseInternalsVerSettingName,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    value = this.defaultVer;
                }
                else if (string.Equals(settingName, InternalWidthSettingName,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    value = this.defaultWidth;
                }

                var themaName = GetSettingThemaName(GetType());
                // The chosen default is stored as a 64-bit integer under this class's thema, so
                // the int width is widened; the returned object still boxes an int for the width
                // and a long for the offsets.
                this.Settings.Write(themaName, settingName, dependecy, 
                    Convert.ToInt64(value));
                return value;
            }

            // Every other setting falls back to the base class default handling.
            return base.GetDefaultValue(settingName, dependecy, defaultValue);
        }
    }
}
