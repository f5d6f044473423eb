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
        /// <summary>Holds the drawing without checking that it is quiescent.</summary>
        public PltDocumentLocker(Document document)
            : this(document, false, false)
        {
        }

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

    /// <summary>Checks made before plotting, and the display-model map of a plot map.</summary>
    public static class PltApiUtils
    {
        /// <summary>Loads the display-model map that a plot map shows, from the display-model repository of the
        /// graphics generator; null when the map names none, or no generator or model is there.</summary>
        public static Autodesk.Map.IM.Display.DisplayModelManagement.IDisplayModelMap LoadDisplayModelMap(Autodesk.Map.IM.Plot.Data.IPlotMap plotMap)
        {
            if (plotMap == null)
                throw new ArgumentNullException("plotMap");
            Autodesk.Map.IM.Plot.Data.IPlotDisplayModelInfo info = plotMap.DisplayModel;
            if (info == null || string.IsNullOrEmpty(info.DisplayModel) || string.IsNullOrEmpty(info.DisplayModelMap))
                return null;
            Autodesk.Map.IM.Display.GraphicsGeneration.IGraphicsGenerator generator =
                ((Autodesk.Map.IM.Plot.Data.IPlotEntity)plotMap).Connection.Document.ApplicationObject.Services.GetService<Autodesk.Map.IM.Display.GraphicsGeneration.IGraphicsGenerator>();
            if (generator == null || generator.DisplayModelRepository == null)
                return null;
            try
            {
                return generator.DisplayModelRepository.Load(info.DisplayModel)[info.DisplayModelMap];
            }
            catch (Autodesk.Map.IM.Display.DisplayModelManagement.DisplayModelException)
            {
                return null;
            }
        }

        /// <summary>Reads the coordinate system code of a display-model map; the unit stays as given. False when the
        /// map names no coordinate system.</summary>
        public static bool GetCsInfoFromDisplayModelMap(Autodesk.Map.IM.Display.DisplayModelManagement.IDisplayModelMap displayModelMap, ref string csCode, ref Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit lengthUnit)
        {
            if (displayModelMap == null)
                throw new ArgumentNullException("displayModelMap");
            Autodesk.Map.IM.Display.DisplayModelManagement.Schema.DisplayModelMapType definition =
                displayModelMap.Definition as Autodesk.Map.IM.Display.DisplayModelManagement.Schema.DisplayModelMapType;
            if (definition == null || string.IsNullOrEmpty(definition.CoordinateSystem))
                return false;
            csCode = definition.CoordinateSystem;
            return true;
        }

        /// <summary>Reads the coordinate system code of a display-model map, as the three-argument form does, and gives
        /// the length unit of its coordinates: the plot connection's default length unit.</summary>
        public static bool GetCsInfoFromDisplayModelMap(Autodesk.Map.IM.Display.DisplayModelManagement.IDisplayModelMap displayModelMap, Autodesk.Map.IM.Plot.Data.IPlotConnection plotConnection, ref string csCode, ref Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit lengthUnit)
        {
            if (plotConnection == null)
                throw new ArgumentNullException("plotConnection");
            bool found = GetCsInfoFromDisplayModelMap(displayModelMap, ref csCode, ref lengthUnit);
            lengthUnit = plotConnection.GetDefaultLengthUnit();
            return found;
        }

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
