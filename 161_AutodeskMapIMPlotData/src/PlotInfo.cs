/*
 * Holds twelve plot settings in memory. Each has a backing field, a property whose setter stores
 * the value and raises that setting's own Modified flag, and the flag itself. Nothing here reads
 * from or writes to the database. Callers read the flags to decide what to copy, and call
 * SetAllModified to mark or clear all flags at once. IsValid and PlotToFileSettingsValid look only
 * at the stored values, never at the flags.
 */
namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// The plotter and paper settings of a plot. Each setting remembers whether it was set since the
    /// last <see cref="SetAllModified"/>, so that writing it back to a plot writes only what changed.
    /// </summary>
    internal class PlotInfo : IPlotInfo
    {
        /// <summary>
        /// The setter raises the flag even when the new value equals the old one, so assigning an
        /// unchanged value still counts as a change.
        /// </summary>
        private string plotStylesheet;
        public string PlotStylesheet
        {
            get { return this.plotStylesheet; }
            set { this.plotStylesheet = value; this.PlotStylesheetModified = true; }
        }
        /// <summary>
        /// With private setters, the property setters and SetAllModified are the only ways to
        /// change a flag. Every flag starts out false.
        /// </summary>
        public bool PlotStylesheetModified { get; private set; }

        private string plotterName;
        public string PlotterName
        {
            get { return this.plotterName; }
            set { this.plotterName = value; this.PlotterNameModified = true; }
        }
        public bool PlotterNameModified { get; private set; }

        private string paperName;
        public string PaperName
        {
            get { return this.paperName; }
            set { this.paperName = value; this.PaperNameModified = true; }
        }
        public bool PaperNameModified { get; private set; }

        /// <summary>
        /// Width and height are stored as given; only IsValid requires both to be positive. For
        /// example, 420 by 297 passes, while 420 by 0 fails.
        /// </summary>
        private double paperWidth;
        public double PaperWidth
        {
            get { return this.paperWidth; }
            set { this.paperWidth = value; this.PaperWidthModified = true; }
        }
        public bool PaperWidthModified { get; private set; }

        private double paperHeight;
        public double PaperHeight
        {
            get { return this.paperHeight; }
            set { this.paperHeight = value; this.PaperHeightModified = true; }
        }
        public bool PaperHeightModified { get; private set; }

        private bool isLandscape;
        public bool IsLandscape
        {
            get { return this.isLandscape; }
            set { this.isLandscape = value; this.IsLandscapeModified = true; }
        }
        public bool IsLandscapeModified { get; private set; }

        /// <summary>
        /// PlotToFileSettingsValid ignores the file name while this is false. Inactive with an
        /// empty name passes; active with an empty name fails.
        /// </summary>
        private bool plotToFileActive;
        public bool PlotToFileActive
        {
            get { return this.plotToFileActive; }
            set { this.plotToFileActive = value; this.PlotToFileActiveModified = true; }
        }
        public bool PlotToFileActiveModified { get; private set; }

        private bool plotToFileOverwrite;
        public bool PlotToFileOverwrite
        {
            get { return this.plotToFileOverwrite; }
            set { this.plotToFileOverwrite = value; this.PlotToFileOverwriteModified = true; }
        }
        public bool PlotToFileOverwriteModified { get; private set; }

        private string plotToFileName;
        public string PlotToFileName
        {
            get { return this.plotToFileName; }
            set { this.plotToFileName = value; this.PlotToFileNameModified = true; }
        }
        public bool PlotToFileNameModified { get; private set; }

        /// <summary>
        /// Null is a value that can be stored. With the flag raised, null means the setting was
        /// assigned null; with the flag down, the setting was not assigned since the flags were
        /// last cleared.
        /// </summary>
        private bool? plotToFileSinglePlotActive;
        public bool? PlotToFileSinglePlotActive
        {
            get { return this.plotToFileSinglePlotActive; }
            set { this.plotToFileSinglePlotActive = value; this.PlotToFileSinglePlotActiveModified = true; }
        }
        public bool PlotToFileSinglePlotActiveModified { get; private set; }

        private double? plotMarginOffsetX;
        public double? PlotMarginOffsetX
        {
            get { return this.plotMarginOffsetX; }
            set { this.plotMarginOffsetX = value; this.PlotMarginOffsetXModified = true; }
        }
        public bool PlotMarginOffsetXModified { get; private set; }

        private double? plotMarginOffsetY;
        public double? PlotMarginOffsetY
        {
            get { return this.plotMarginOffsetY; }
            set { this.plotMarginOffsetY = value; this.PlotMarginOffsetYModified = true; }
        }
        public bool PlotMarginOffsetYModified { get; private set; }

        /// <summary>A plot needs a paper of positive width and height.</summary>
        public bool IsValid => this.paperWidth > 0 && this.paperHeight > 0;

        /// <summary>Plotting to a file needs the file's name.</summary>
        public bool PlotToFileSettingsValid => !this.plotToFileActive || !string.IsNullOrEmpty(this.plotToFileName);

        /// <summary>
        /// Changes only the flags, never the values. True marks every setting as changed; false
        /// clears all flags, so that only later assignments are reported.
        /// </summary>
        internal void SetAllModified(bool modified)
        {
            this.PlotStylesheetModified = modified;
            this.PlotterNameModified = modified;
            this.PaperNameModified = modified;
            this.PaperWidthModified = modified;
            this.PaperHeightModified = modified;
            this.IsLandscapeModified = modified;
            this.PlotToFileActiveModified = modified;
            this.PlotToFileOverwriteModified = modified;
            this.PlotToFileNameModified = modified;
            this.PlotToFileSinglePlotActiveModified = modified;
            this.PlotMarginOffsetXModified = modified;
            // All twelve flags are listed here, so a setting added later must be added too, or its
            // flag would survive a reset.
            this.PlotMarginOffsetYModified = modified;
        }
    }
}
