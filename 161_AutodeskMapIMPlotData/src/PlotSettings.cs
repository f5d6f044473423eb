/*
 * Reads and writes plot preferences through the Settings store of the connection's document, going
 * to the store on every access. Each property has its own theme, key, dependency level and
 * default. Getters that return helper settings objects for island maps, initial settings and
 * per-plot settings first require a valid connection and pass this instance along. The last-used
 * lists and the simple flags do not check validity. ForcePlotToFile prefers an application-level
 * value over a user-level one, and DefaultLengthUnit keeps a length unit as a number, treating -1
 * or absence as no default.
 */
using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class PlotSettings : IPlotSettings
    {
        /// <summary>
        /// Supplies the document whose Settings store backs every property. The constructor does
        /// not check it for null, so a null value fails only on the first property access.
        /// </summary>
        private IPlotConnection plotConnection;

        /// <summary>
        /// Also serves as the theme for ForcePlotToFile, and it is what the Theme property returns.
        /// </summary>
        private const string ThemePrefix = "Autodesk.Map.IM.Plot";
        private const string GenericTheme = "Autodesk.Map.IM.Plot.Generic";
        private const string CommandTheme = "Autodesk.Map.IM.Plot.LibraryCommands";
        private const string ExportToDwgTheme = "Autodesk.Map.IM.Plot.ExportToDwg";
        private const string ExportTheme = "Autodesk.Map.IM.Plot.Export";
        private const string DontShowPreviewKey = "DontShowPreviewWarning";
        private const string UseTBExporterKey = "UseTBExporterToDwg";
        private const string ImmediatePlottingKey = "ImmediatePlotting";
        private const string SavePlotByDefaultKey = "SavePlotByDefault";
        private const string PlotExportLocationKey = "PlotExportLocation";
        private const string ForcePlotToFileKey = "ForcePlotToFile";
        private const string DefaultLengthUnitKey = "DefaultLengthUnit";
        private const string PlotTreeOrderByNameKey = "PlotTreeOrderByName";

        internal PlotSettings(IPlotConnection plotConnection)
        {
            this.plotConnection = plotConnection;
        }

        #region IExtensionSettings Members

        public IPlotConnection Connection { get { return this.plotConnection; } }
        
        public string Theme { get { return ThemePrefix; } }

        #endregion

        #region IPlotSettings Members

        public IPlotIslandMapSettings IslandMapSettings
        {
            get
            {
                // Checked before the helper is built; the helper receives this object and so
                // reaches the same connection.
                if (!plotConnection.Valid)
                {
                    throw new ConnectionInvalidatedException();
                }

                return new IslandMapSettings(this);
            }
        }

        public bool DontShowPreviewWarning
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                // User-level flag that reads as false when nothing is stored.
                return set.ReadBoolean(CommandTheme, DontShowPreviewKey, Dependency.User, false);
            }
            set
            {
                SettingsBase set = plotConnection.Document.Settings;
                set.Write(CommandTheme, DontShowPreviewKey, Dependency.User, value);
            }
        }

        public bool ImmediatePlotting
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                // Unlike the other user flags, this one reads as true when nothing is stored.
                return set.ReadBoolean(GenericTheme, ImmediatePlottingKey, Dependency.User, true);
            }
            set
            {
                SettingsBase set = plotConnection.Document.Settings;
                set.Write(GenericTheme, ImmediatePlottingKey, Dependency.User, value);
            }
        }

        public bool SavePlotByDefault
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                return set.ReadBoolean(GenericTheme, SavePlotByDefaultKey, Dependency.User, false);
            }
            set
            {
                SettingsBase set = plotConnection.Document.Settings;
                set.Write(GenericTheme, SavePlotByDefaultKey, Dependency.User, value);
            }
        }

        public string PlotExportLocation
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                // Kept per computer rather than per user, and no fallback is passed, so the result
                // for a missing key is whatever ReadString yields.
                return set.ReadString(ExportTheme, PlotExportLocationKey, Dependency.Computer);
            }
            set
            {
                SettingsBase set = plotConnection.Document.Settings;
                set.Write(ExportTheme, PlotExportLocationKey, Dependency.Computer, value);
            }
        }

        public IPlotInitialSettings PlotInitialSettings
        {
            get
            {
                if (!plotConnection.Valid)
                {
                    throw new ConnectionInvalidatedException();
                }

                return new PlotInitialSettings(this);
            }
        }

        public IPlotBaseSpecificSettings GetPlotSpecificSettings(IPlotBase plotBase)
        {
            if (!plotConnection.Valid)
            {
                throw new ConnectionInvalidatedException();
            }

            // Validity is checked before the argument, so an invalid connection raises
            // ConnectionInvalidatedException even when plotBase is null.
            if (null == plotBase) throw new ArgumentNullException("plotBase");

            return new PlotBaseSpecificSettings(this, plotBase);
        }

        public IPlotLastUsedPlotTemplates LastUsedPlotTemplates
        {
            get
            {
                // Unlike the island-map, initial and per-plot getters, this getter does not check
                // validity, and it creates a new wrapper on each access.
                return new PlotLastUsedPlotTemplates(this);
            }
        }

        public IPlotLastUsedPlotDisplayModels LastUsedPlotDisplayModels
        {
            get
            {
                return new PlotLastUsedPlotDisplayModels(this);
            }
        }

        public bool ForcePlotToFile
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                // The application level wins: when a value is stored there, the user level is
                // never read. With neither stored, the result is false.
                if (set.Exists(ThemePrefix, ForcePlotToFileKey, Dependency.Application))
                {
                    return set.ReadBoolean(ThemePrefix, ForcePlotToFileKey, Dependency.Application, false);
                }
                if (set.Exists(ThemePrefix, ForcePlotToFileKey, Dependency.User))
                {
                    return set.ReadBoolean(ThemePrefix, ForcePlotToFileKey, Dependency.User, false);
                }
                return false;
            }
        }

        #endregion

        #region IPlotExportSettings Members

        public bool UseTBExporterToDwg
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                // Read-only and read only at application level; false when unset.
                return set.ReadBoolean(ExportToDwgTheme, UseTBExporterKey, Dependency.Application, false);
            }
        }
        #endregion

        #region IPlotSettings Members

        public MeasuringUnit? DefaultLengthUnit
        {
            get
            {
                SettingsBase set = this.plotConnection.Document.Settings;
                // -1 is passed as the fallback and treated as no default, so a missing key and a
                // stored -1 both give null.
                long defaultMeasurementUnit = set.ReadInt64(GenericTheme, DefaultLengthUnitKey, Dependency.Application, -1);
                if (-1 == defaultMeasurementUnit)
                {
                    return null;
                }
                try
                {
                    // The long is narrowed to int before the enum cast. Unknown, a non-length
                    // unit, or a value that makes UnitDef throw all fall through to null, so a
                    // stored area unit, for example, returns null.
                    MeasuringUnit result = (MeasuringUnit)(int)defaultMeasurementUnit;
                    if (result != MeasuringUnit.Unknown && UnitDefinitions.UnitDef(result).UnitType == MeasuringUnitType.LengthUnit)
                    {
                        return result;
                    }
                }
                catch
                {
                    // ignore unsupported measurement units
                }
                return null;
            }
            set
            {
                // Validation runs before anything is written. A non-null value must be a known
                // length unit, or else an ArgumentException names the rejected unit.
                if(value.HasValue && (MeasuringUnit.Unknown == value || UnitDefinitions.UnitDef(value.Value).UnitType != MeasuringUnitType.LengthUnit))
                {
                    throw new ArgumentException(string.Format("Parameter does not denote a valid length unit. Cannot set '{0}' as a default length unit"
                        , value == MeasuringUnit.Unknown ? "Unknown" : Enum.GetName(typeof(MeasuringUnit), value)), "value");
                }

                // Null deletes the application-level key, so the getter then reads the -1 fallback
                // and returns null.
                if(value == null)
                {
                    plotConnection.Document.Settings.Delete(GenericTheme, DefaultLengthUnitKey, Dependency.Application);
                    return;
                }
                
                SettingsBase set = this.plotConnection.Document.Settings;
                // Stored as a long to match the ReadInt64 in the getter.
                set.Write(GenericTheme, DefaultLengthUnitKey, Dependency.Application, (long)value.Value);
            }
        }
        public bool PlotTreeOrderByName
        {
            get
            {
                SettingsBase set = plotConnection.Document.Settings;
                // User-level flag that reads as false when nothing is stored.
                return set.ReadBoolean(GenericTheme, PlotTreeOrderByNameKey, Dependency.User, false);
            }
            set
            {
                SettingsBase set = plotConnection.Document.Settings;
                set.Write(GenericTheme, PlotTreeOrderByNameKey, Dependency.User, value);
            }
        }
        #endregion
    }
}
