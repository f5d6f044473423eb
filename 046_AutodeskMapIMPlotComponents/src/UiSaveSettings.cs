using System;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Struct for holding temporarily the settings of the 
    /// <see cref="PltSavePlotDefinitionControl"/>.
    /// </summary>
    public struct UiSaveSettings
    {
        /// <summary>
        /// Nullable flags keep whatever the control reports, including null. The struct picks no
        /// default, and default(UiSaveSettings) has every field null.
        /// </summary>
        private bool? savingEnabled;
        private bool? savingRequired;
        private bool? plottingRequired;
        private string name;
        private IPlotLibraryGroup libraryGroup;

        /// <summary>
        /// Constructor that takes the settings from the 
        /// <see cref="PltSavePlotDefinitionControl"/>
        /// </summary>
        /// <param name="control"></param>
        public UiSaveSettings(PltSavePlotDefinitionControl control)
            : this(control.SavingEnabled, control.SavePlotBase, control.PlotNow, control.PlotBaseName, control.LibraryGroup)
        { }

        /// <summary>
        /// Constructor with parameters for all fields.
        /// </summary>
        /// <param name="savingEnabled"></param>
        /// <param name="savingRequired"></param>
        /// <param name="plottingRequired"></param>
        /// <param name="name"></param>
        /// <param name="libraryGroup"></param>
        public UiSaveSettings(bool? savingEnabled, bool? savingRequired, bool? plottingRequired, 
            string name, IPlotLibraryGroup libraryGroup)
        {
            // Values are stored as given with no checks, so name and libraryGroup may be null.
            // Only getters follow, so the settings cannot change after construction.
            this.savingEnabled = savingEnabled;
            this.savingRequired = savingRequired;
            this.plottingRequired = plottingRequired;
            this.name = name;
            this.libraryGroup = libraryGroup;
        }

        /// <summary>
        /// Boolean, indicating whether the GUI allows saving settings.
        /// </summary>
        public bool? SavingEnabled { get { return savingEnabled; } }
        /// <summary>
        /// Boolean, indicating whether saving is activated.
        /// </summary>
        public bool? SavingRequired { get { return savingRequired; } }
        /// <summary>
        /// Boolean, indicating whether the plot shall be plotted after the plot baseline is saved.
        /// </summary>
        public bool? PlottingRequired { get { return plottingRequired; } }
        /// <summary>
        /// Name, the user chose for the plot base.
        /// </summary>
        public string Name { get { return name; } }
        /// <summary>
        /// Library group, the user selected.
        /// </summary>
        public IPlotLibraryGroup LibraryGroup { get { return libraryGroup; } }
    }
}
