#region Using directives

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Globalization;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Filter;
using Autodesk.Map.IM.Plot.Data.Validation;
using Autodesk.Map.IM.Plot.Forms;

#endregion

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

    #region Class Declaration

    /// <summary>
    /// The PltBatchPlotHandler type. It's a Facade.
    /// </summary>
    public class PltBatchPlotHandler
    {
        #region Fields

        private bool disposed;
        private IPlotConnection plotConnection;
        private BatchPlotDictionary batchPlotItems = new BatchPlotDictionary();
        private PltPlotter plotter;
        private double? plotMarginOffsetX, plotMarginOffsetY;

        #endregion Fields

        #region Constructors

        // Construct PltBatchPlotter associated with project
        /// <summary>
        /// Public <see cref="PltBatchPlotHandler"/> constructor.
        /// </summary>
        /// <param name="plotConnection">The <see cref="IPlotConnection"/>.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="plotConnection"/> is null.</exception>
        /// <exception cref="ConnectionInvalidatedException">If <paramref name="plotConnection"/> is not valid.</exception>
        public PltBatchPlotHandler(IPlotConnection plotConnection)
        {
            // The plot connection must be non-null and still valid. Later calls such as the
            // library lookup in Run depend on it.
            if (plotConnection == null) throw new ArgumentNullException("plotConnection");
            if (!plotConnection.Valid) throw new ConnectionInvalidatedException();

            this.plotConnection = plotConnection;
            // Default is true. Run reads this flag once for the plot file check and again when
            // each layout is sent.
            this.HonorPrintToFile = true;
        }

        #endregion Constructors

        /// <summary>
        /// Plotter to send the plots to; or null to use the plotter from the plot info on the plot. 
        /// If this property is set to plotter, this plotter must be the same as the one in the PltApiUtils
        /// associated with the current plot connection
        /// </summary>
        public PltPlotter Plotter
        {
            get { return plotter; }
            set { plotter = value; }
        }

        /// <summary>
        /// Returns the total number of plot items in the batch.
        /// </summary>
        public int Count
        {
            get { return this.batchPlotItems.Count; }
        }

        /// <summary>
        /// Offset in X direction to adjust the location of the plotted output.
        /// This is a special property which are used to adjust the paper margins
        /// of a plotter for a certain batch plot.
        /// unit: mm
        /// </summary>
        /// <seealso cref="PlotMarginOffsetY"/>
        public double? PlotMarginOffsetX
        {
            get { return this.plotMarginOffsetX; }
            set 
            {
                if (!value.HasValue)
                {
                    plotMarginOffsetX = null;
                }
                else
                {
                    // An infinite offset is stored as NaN, and null stays null. Finite values,
                    // including negative ones, are kept as given.
                    plotMarginOffsetX = (double.IsInfinity(value.Value)) ? double.NaN : value;
                }
            }
        }

        /// <summary>
        /// Offset in Y direction to adjust the location of the plotted output.
        /// This is a special property which are used to adjust the paper margins
        /// of a plotter for a certain batch plot.
        /// unit: mm
        /// </summary>
        /// <seealso cref="PlotMarginOffsetX"/>
        public double? PlotMarginOffsetY
        {
            get { return this.plotMarginOffsetY; }
            set
            {
                if (!value.HasValue)
                {
                    plotMarginOffsetY = null;
                }
                else
                {
                    // An infinite offset is stored as NaN, and null stays null. Finite values,
                    // including negative ones, are kept as given.
                    plotMarginOffsetY = (double.IsInfinity(value.Value)) ? double.NaN : value;
                }
            }
        }

        /// <summary>
        /// Honor print to file (default true).
        /// </summary>
        public bool HonorPrintToFile { get; set; }

        #region Methods

        /// <summary>
        /// Adds all PltPlotBase's in the PltLibraryGroup to the batch.
        /// </summary>
        /// <param name="libraryGroup">The <see cref="IPlotLibraryGroup"/>.</param>
        /// <param name="activeOnly">Whether to only add active groups and plots.</param>
        /// <exception cref="ArgumentNullException">If libraryGroup is null</exception>
        /// <seealso cref="AddToBatch(IPlotBase)"/>
        public void AddToBatch(IPlotLibraryGroup libraryGroup, bool activeOnly)
        {
            if (libraryGroup == null) throw new ArgumentNullException("libraryGroup");

            // With activeOnly, only active groups are searched. Otherwise every group is searched.
            IPltFilter groupFilter = (activeOnly ? new PltDefaultFilter(PltDefaultFilter.ActiveLibraryGroups) : new PltDefaultFilter(PltDefaultFilter.LibraryGroups));
            // With activeOnly, only active plots and templates are added. Otherwise all of them
            // are added.
            IPltFilter plotBaseFilter = (activeOnly ? new PltDefaultFilter(PltDefaultFilter.ActivePlotsTemplates) : new PltDefaultFilter(PltDefaultFilter.PlotsTemplates));
            AddToBatch(libraryGroup, groupFilter, plotBaseFilter);
        }

        /// <summary>
        /// Adds all PltPlotBase's for the specified library group to the batch.
        /// </summary>
        /// <param name="libraryGroup">The <see cref="IPlotLibraryGroup"/>.</param>
        /// <param name="groupFilter">The filter to use when searching the library group.</param>
        /// <param name="plotBaseFilter">The filter to use when adding PlotBase items to the batch.</param>
        /// <exception cref="ArgumentNullException">If libraryGroup, groupFilter or plotBaseFilter is null</exception>
        /// <seealso cref="AddToBatch(IPlotBase)"/>
        public void AddToBatch(IPlotLibraryGroup libraryGroup, IPltFilter groupFilter, IPltFilter plotBaseFilter)
        {
            if (libraryGroup == null) throw new ArgumentNullException("libraryGroup");
            if (groupFilter == null) throw new ArgumentNullException("groupFilter");
            if (plotBaseFilter == null) throw new ArgumentNullException("plotBaseFilter");

            PltLibrarySpider spider = new PltLibrarySpider(libraryGroup, groupFilter, plotBaseFilter);
            ICollection<IPlotLibraryItem> items = spider.GoSpidering();
            foreach (IPlotLibraryItem item in items)
            {
                // The spider can return groups as well as plots. Only plots are batched, one copy
                // each, so a plot found twice gets two copies.
                if (item is IPlotBase)
                {
                    IPlotBase plotBase = item as IPlotBase;
                    this.AddToBatch(plotBase, 1);
                }
            }
        }

        /// <summary>
        /// Adds the PltPlotBase to the batch.
        /// If the PltPlotBase already exists in the batch, the number of copies property will be increased according
        /// to the properties of the PltPlotBase instance.
        /// </summary>
        /// <param name="plotBase"></param>
        /// <exception cref="ArgumentNullException">If plotBase is null</exception>
        public void AddToBatch(IPlotBase plotBase)
        {
            if (plotBase == null) throw new ArgumentNullException("plotBase");
            this.AddToBatch(plotBase, 1);
        }

        /// <summary>
        /// Public AddToBatch method.
        /// Adds the PltPlotBase to the batch.
        /// If the PltPlotBase already exists in the batch, the number of copies property will be increased.
        /// </summary>
        /// <param name="plotBase">The PltPlotBase to plot.</param>
        /// <param name="nbrCopies">The number of copies (of the <paramref name="plotBase"/>) to plot.</param>
        /// <exception cref="ArgumentNullException">If plotBase is null</exception>
        /// <exception cref="ArgumentException">If nbrCopies &lt;= 0.</exception>
        public void AddToBatch(IPlotBase plotBase, int nbrCopies)
        {
            if (plotBase == null) throw new ArgumentNullException("plotBase");
            // Zero or negative copy counts are rejected. This keeps every stored count at 1 or
            // more.
            if (nbrCopies <= 0) throw new ArgumentException("nbrCopies");
            // Items are keyed by the feature FID, so adding the same plot again adds to its count.
            // For example, adding it with 1 and then with 2 gives 3 copies.
            this.batchPlotItems.Increment(plotBase.Feature.FID, nbrCopies);
        }

        /// <summary>
        /// Starts a batch plot.
        /// </summary>
        public void Run()
        {
            // get the current PltAutoCadConnector via the plotConnection
            PltAutoCadConnector autoCadConnector = PltAutoCadConnector.GetCurrent(this.plotConnection);

            IPlotBase plotBase;
            // A non-null Plotter overrides the plotter in each plot's plot info. With the
            // override, the paper is chosen against that plotter and the margin offsets are
            // applied.
            bool usePlotter = (plotter != null);
            if (usePlotter)
            {
                // Also check, if the no-output-plotter is selected (which is obviously not a real plotter)
                if (plotter.IsNonePlotter)
                {
                    // A none plotter chosen as the override would fail every item, so the batch
                    // stops before any work and no error list is shown.
                    PltTools.ShowError(Properties.Resources.error_NoneDeviceForPlotsSelected);
                    return;
                }
            }

            Dictionary<long, int>.Enumerator batchEnumerator = this.batchPlotItems.GetEnumerator();

            int numberOfItems = this.batchPlotItems.Count;
            // An empty batch returns without a progress bar or error dialog.
            if (numberOfItems == 0)
            {
                return;
            }

            // Initialize the progress bar
            int i = 0;
            // This uses integer division. With 3 items it is 33, so the bar shows 0, 33 and 66.
            // With more than 100 items it is 0.
            int multiplier = 100 / numberOfItems;

            // The value is read once before the loop and passed to the plot file check for every
            // item.
            bool trueToFileHonoured = this.HonorPrintToFile;

            PltBatchPlotErrorHandler errorHandler = new PltBatchPlotErrorHandler();

            using (PltProgressBar statusProgressBar = new PltProgressBar(false, true))
            {
                while (batchEnumerator.MoveNext())
                {
                    // Cancel is checked before each item and again between the long steps below. A
                    // break still runs the finally block and then shows the errors collected so
                    // far.
                    if (statusProgressBar.CancelClicked)
                    {
                        break;
                    }

                    // The percentage is set before the counter is incremented, so the first item
                    // shows 0 and the status message shows i as the 1-based position.
                    statusProgressBar.ProgressPercentage = i * multiplier;
                    i++;

                    PltPlotDwg plotDwg = null;
                    PltPlotRenderer plotRenderer = null;

                    try
                    {
                        KeyValuePair<long, int> item = batchEnumerator.Current;

                        // The plot may have been deleted since it was added to the batch. A null
                        // result is reported by FID and the item is skipped.
                        plotBase = this.plotConnection.Library.FindPlotBase(item.Key);
                        // CurrentPlot is set before any error is added for this item, so later
                        // errors are attributed to it. For a deleted plot it is set to null.
                        errorHandler.CurrentPlot = plotBase;
                        if (plotBase == null)
                        {
                            errorHandler.AddError(String.Format(Properties.Resources.error_PlotDeleted, item.Key));
                            continue;
                        }
                        statusProgressBar.StatusMessage = String.Format(Properties.Resources.msg_SendingPlotToPlotter,
                                                                            plotBase.Name, i, numberOfItems);

                        IAttributeValidator validator = ValidatorFactory.CreateAttributeValidator(plotBase);
                        // All attributes are checked, not just modified ones, and every error is
                        // collected. The whole list is then reported and the plot is skipped.
                        validator.AbortOnFirstError = false;
                        validator.ModifiedOnly = false;
                        validator.ValidateEntity();
                        ICollection<string> validationErrors = validator.ValidationErrors;

                        if (validationErrors.Count > 0)
                        {
                            errorHandler.AddError(validator.ValidationErrors);
                            continue;
                        }

                        PltPaper mgPaper = null;
                        plotRenderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.BatchPlot, plotBase);

                        string errorMessage;
                        // If the display models fail inspection, the renderer's message is
                        // recorded and nothing is rendered for this plot.
                        if (!plotRenderer.InspectDisplayModels(true, out errorMessage))
                        {
                            errorHandler.AddError(errorMessage);
                            continue;
                        }

                        IPlotInfo plotInfo = plotBase.PlotInfo;
                        PltPlotter plotToUse;
                        if (usePlotter)
                        {
                            plotToUse = plotter;

                            // get paper size
                            double paperWidth = plotInfo.PaperWidth;
                            double paperHeight = plotInfo.PaperHeight;

                            // Width and height must be finite and greater than zero. NaN would
                            // pass the <= 0 test, so it is checked on its own.
                            if (double.IsNaN(paperWidth) ||
                                double.IsInfinity(paperWidth) ||
                                (paperWidth <= 0) ||
                                double.IsNaN(paperHeight) ||
                                double.IsInfinity(paperHeight) ||
                                (paperHeight <= 0))
                            {
                                errorHandler.AddError(Properties.Resources.error_InvalidPaperSize);
                                continue;
                            }

                            // An empty plotter name in the plot info counts as no matching
                            // plotter, so the paper is chosen by size on the override plotter.
                            PltPlotter plotterForPlotBase = string.IsNullOrEmpty(plotInfo.PlotterName) ? null : autoCadConnector.GetPlotter(plotInfo.PlotterName, false);

                            if (plotterForPlotBase == null || !plotterForPlotBase.Equals(this.plotter))
                            {
                                // Get suitable paper size for the plotter
                                mgPaper = plotter.GetPaper(paperWidth, paperHeight, 1);
                                if (mgPaper == null)
                                {
                                    // The sizes are rounded to whole numbers only for the message.
                                    // For example, 841.2 x 594.4 is shown as 841 x 594.
                                    errorHandler.AddError(string.Format(CultureInfo.CurrentCulture,
                                                                        Properties.Resources.error_PaperNotAvailable,
                                                                        Math.Round(paperWidth,0), Math.Round(paperHeight,0), plotter.PlotterName));
                                    continue;
                                }

                                plotRenderer.PlotPaper = mgPaper;
                            }
                            else
                            {
                                // Get the original Paper size from the stored PlotInfo object
                                mgPaper = plotter.GetPaper(plotInfo.PaperName);
                                // The paper should always exist if we use the same printer
                                if (mgPaper == null)
                                {
                                    errorHandler.AddError(string.Format(Properties.Resources.error_PaperNotFoundForPrinter,
                                                                        plotter.PlotterName, plotInfo.PaperName));
                                    continue;
                                }

                                plotRenderer.PlotPaper = mgPaper;
                            }

                            // Margin offsets reach the renderer only when the override plotter is
                            // used.
                            plotRenderer.PlotMarginOffsetX = this.plotMarginOffsetX;
                            plotRenderer.PlotMarginOffsetY = this.plotMarginOffsetY;
                        }
                        else
                        {
                            // Without an override, every plot must name a plotter that the
                            // connector can resolve. An empty name is reported as an undefined
                            // printer.
                            PltPlotter thePlotter = string.IsNullOrEmpty(plotInfo.PlotterName) ? null : autoCadConnector.GetPlotter(plotBase.PlotInfo.PlotterName, false);
                            if (thePlotter == null)
                            {
                                string printerName = string.IsNullOrEmpty(plotInfo.PlotterName)
                                                         ? Properties.Resources.txt_UndefinedPrinter
                                                         : plotInfo.PlotterName;
                                errorHandler.AddError(string.Format(Properties.Resources.error_UnknownPrinter, printerName));
                                continue;
                            }

                            // Also check, if the no-output-plotter is selected (which is obviously not a real plotter)
                            if (thePlotter.IsNonePlotter)
                            {
                                // A plot saved with the none plotter is skipped with an error, and
                                // the batch goes on.
                                errorHandler.AddError(Properties.Resources.error_GlobalNonePlotterSelected);
                                continue;
                            }

                            plotToUse = thePlotter;
                        }

                        // Flag map plot as being in use
                        plotBase.InUse = true;

                        if (statusProgressBar.CancelClicked)
                        {
                            break;
                        }

						// This check runs before rendering, so a problem with the plot file stops
						// this item before the drawing is built.
						PltApiUtils.VerifyPlotFileBeforeBatchPlot(plotToUse, plotInfo, trueToFileHonoured);

                        if (statusProgressBar.CancelClicked)
                        {
                            break;
                        }

                        plotRenderer.Render();
                        if (statusProgressBar.CancelClicked)
                        {
                            break;
                        }

                        plotDwg = plotRenderer.PlotDwg;
                        // mgPaper is still null here when no override plotter is set.
                        PltPlotLayout plotLayout = plotDwg.GetPlotLayout(false, mgPaper);
                        // item.Value holds the copies added up for this plot across all AddToBatch
                        // calls.
                        plotLayout.SendToPlotter(false, item.Value, this.HonorPrintToFile);
                    }
                    catch (Exception x)
                    {
                        // Errors the handler accepts are recorded and the batch moves on to the
                        // next item. Any other error is rethrown, the finally block still closes
                        // this item's drawing, and the collected errors are not shown.
                        if (!errorHandler.Handle(x))
                        {
                            throw;
                        }
                        if (null != plotRenderer)
                        {
                            // plotDwg is only set after a successful render. Reading it from the
                            // renderer lets the finally block close a drawing even if a later step
                            // failed.
                            plotDwg = plotRenderer.PlotDwg;
                        }
                    }
                    finally
                    {
                        if (plotDwg != null)
                        {
                            // Each item's drawing is closed without saving, whether it was
                            // plotted, skipped or failed.
                            plotDwg.AcadDocument.CloseAndDiscard();
                        }
                    }
                }
            }

            errorHandler.ShowErrors();
        }

        #endregion Methods

        #region Dispose Members

        /// <summary>
        /// This class can be disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose-style method for disposing of managed and unmanaged resources associated with this type.
        /// </summary>
        /// <param name="disposing">Whether this object is being disposed via a call to Dispose
        /// (true) or from the finalizer (false).</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only sets the flag. This class releases no resources of its own here.
            if (disposing && !disposed)
            {
                disposed = true;
            }
        }

        /// <summary>
        /// Finalizer, in case client doesn't call Dispose().
        /// </summary>
        /// <seealso cref="Dispose(bool)">Clean up other managed and unmanaged resources</seealso>
        ~PltBatchPlotHandler()
        {
            Dispose(false);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// A very unscientific System.Collections.Generics.Dictionary&lt;&gt; implementation to keep track of multiple plots in a batch
        /// </summary>
        private class BatchPlotDictionary : Dictionary<long, int>
        {
            internal void Increment(long FID, int nbrCopies)
            {
                // Adds to an existing count instead of replacing it. A new FID starts at the given
                // count.
                if (this.ContainsKey(FID))
                {
                    this[FID] = this[FID] + nbrCopies;
                }
                else
                {
                    this.Add(FID, nbrCopies);
                }
            }
        }
        #endregion Nested Types
    }

    #endregion Class Declaration
}
