using System;
using System.Diagnostics;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.Plot.Api
{
    /// <summary>
    /// The progress shown on the host's status bar while a plot job runs. The host's status bar is not here,
    /// so status and percentage are written to the trace log.
    /// </summary>
    public class PltProgressBar : IDisposable
    {
        private string statusMessage;
        private int progressPercentage;

        /// <param name="marquee">Whether the bar only shows activity (no percentage).</param>
        public PltProgressBar(bool marquee) : this(marquee, true)
        {
        }

        /// <param name="marquee">Whether the bar only shows activity (no percentage).</param>
        /// <param name="cancelable">Whether the user may cancel the job.</param>
        public PltProgressBar(bool marquee, bool cancelable)
        {
            Marquee = marquee;
            Cancelable = cancelable;
        }

        public bool Marquee { get; private set; }

        public bool Cancelable { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>Gets or sets whether the user asked to cancel the job.</summary>
        public bool CancelClicked { get; set; }

        public string StatusMessage
        {
            get { return statusMessage; }
            set
            {
                statusMessage = value;
                Trace.WriteLine(value);
            }
        }

        public int ProgressPercentage
        {
            get { return progressPercentage; }
            set { progressPercentage = Math.Max(0, Math.Min(100, value)); }
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    /// <summary>Holds a drawing for the plot components' changes; the host stand-in has no document lock to take.</summary>
    public class PltDocumentLocker : IDisposable
    {
        public PltDocumentLocker(Document document, bool checkQuiescence, bool throwIfNotQuiescent)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (checkQuiescence && throwIfNotQuiescent && !document.Editor.IsQuiescent)
                throw new InvalidOperationException("The drawing is running a command.");
            Document = document;
        }

        public Document Document { get; private set; }

        public void Dispose()
        {
            Document = null;
        }
    }

    /// <summary>Handles the CAD host's errors met by the plot API: shows their message.</summary>
    public class PlotApiExceptionHandler : ExceptionHandlerBase
    {
        private static readonly PlotApiExceptionHandler sharedHandler = new PlotApiExceptionHandler();

        private PlotApiExceptionHandler()
            : base(false)
        {
        }

        public static IExceptionHandler GetHandler(bool newInstances)
        {
            return newInstances ? new PlotApiExceptionHandler() : sharedHandler;
        }

        protected override bool HandleDerived(System.Exception sysEx)
        {
            if (!(sysEx is Autodesk.AutoCAD.Runtime.Exception))
                return false;
            ShowError(sysEx.Message);
            return true;
        }
    }

    /// <summary>Checks made before plotting.</summary>
    public static class PltApiUtils
    {
        /// <summary>Checks that a plot to file can write its file: the folder must exist, and an existing
        /// file may only be overwritten when the plot says so.</summary>
        public static void VerifyPlotFileBeforeSinglePlot(Autodesk.Map.IM.Plot.Data.IPlotInfo plotInfo)
        {
            if (plotInfo == null)
                throw new ArgumentNullException("plotInfo");
            if (!plotInfo.PlotToFileActive)
                return;
            VerifyPlotFile(plotInfo);
        }

        /// <summary>Checks a batch item's plot file as <see cref="VerifyPlotFileBeforeSinglePlot"/>, when the batch honours
        /// plotting to file and the plotter can plot to a file.</summary>
        public static void VerifyPlotFileBeforeBatchPlot(PltPlotter plotter, Autodesk.Map.IM.Plot.Data.IPlotInfo plotInfo, bool honorPlotToFile)
        {
            if (plotInfo == null)
                throw new ArgumentNullException("plotInfo");
            if (!honorPlotToFile || !plotInfo.PlotToFileActive || (plotter != null && !plotter.SupportsPlotToFile))
                return;
            VerifyPlotFile(plotInfo);
        }

        private static void VerifyPlotFile(Autodesk.Map.IM.Plot.Data.IPlotInfo plotInfo)
        {
            string fileName = plotInfo.PlotToFileName;
            if (string.IsNullOrEmpty(fileName))
                throw new System.IO.IOException("No plot file is set.");
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
            if (!System.IO.Directory.Exists(folder))
                throw new System.IO.DirectoryNotFoundException(folder);
            if (System.IO.File.Exists(fileName) && !plotInfo.PlotToFileOverwrite)
                throw new System.IO.IOException("The plot file " + fileName + " exists already.");
        }
    }
}
