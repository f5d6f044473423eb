using System.Collections.Generic;
using System.Drawing.Printing;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Map.IM.Plot.Data;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Api
{
    /// <summary>
    /// The plot components' connection to the CAD host for one plot connection: its active drawing, the
    /// drawings rendered for plots, model/paper space, and the plotters and plot style sheets the host offers.
    /// The host's plotters are the system's installed printers; the host's plot style folder is not here, so
    /// no style sheet is offered.
    /// </summary>
    public class PltAutoCadConnector
    {
        private static readonly Dictionary<IPlotConnection, PltAutoCadConnector> connectors = new Dictionary<IPlotConnection, PltAutoCadConnector>();

        private readonly Dictionary<IPlotBase, PltPlotDwg> plotDwgs = new Dictionary<IPlotBase, PltPlotDwg>();
        private List<PltPlotter> plotters;

        private PltAutoCadConnector(IPlotConnection connection)
        {
            Connection = connection;
            ModelSpaceActive = true;
            ApplicationContext = true;
        }

        /// <summary>Gets the connector of the given plot connection, made on first use; null without a connection.</summary>
        public static PltAutoCadConnector GetCurrent(IPlotConnection connection)
        {
            if (connection == null)
                return null;
            lock (connectors)
            {
                PltAutoCadConnector connector;
                if (!connectors.TryGetValue(connection, out connector))
                {
                    connector = new PltAutoCadConnector(connection);
                    connectors.Add(connection, connector);
                }
                return connector;
            }
        }

        public IPlotConnection Connection { get; private set; }

        /// <summary>Gets the host's active drawing, if any.</summary>
        public Document ActiveDocument
        {
            get { return AcadApplication.DocumentManager.MdiActiveDocument; }
            set { AcadApplication.DocumentManager.MdiActiveDocument = value; }
        }

        /// <summary>Raised when the view of the active drawing changed (zoom, pan, twist).</summary>
        public static event System.EventHandler ViewChanged;

        /// <summary>Tells the listeners of <see cref="ViewChanged"/> that the active drawing's view changed.</summary>
        public static void OnViewChanged()
        {
            System.EventHandler handler = ViewChanged;
            if (handler != null)
                handler(null, System.EventArgs.Empty);
        }

        /// <summary>Raised after a plot was rendered into its drawing.</summary>
        public event System.EventHandler<PltPlotRenderedEventArgs> PlotRendered;

        /// <summary>Tells the listeners of <see cref="PlotRendered"/> that the plot's drawing was rendered.</summary>
        internal void OnPlotRendered(PltPlotDwg plotDwg)
        {
            System.EventHandler<PltPlotRenderedEventArgs> handler = PlotRendered;
            if (handler != null)
                handler(this, new PltPlotRenderedEventArgs(plotDwg));
        }

        /// <summary>Gets whether the model space (not a plot's paper space layout) is the current space.</summary>
        public bool ModelSpaceActive { get; private set; }

        /// <summary>Gets whether the code runs in the host's application context, where drawings can be opened.</summary>
        public bool ApplicationContext { get; private set; }

        public void SetModelSpaceActive()
        {
            ModelSpaceActive = true;
        }

        internal void SetLayoutActive()
        {
            ModelSpaceActive = false;
        }

        /// <summary>Opens a new drawing and makes it the active one.</summary>
        public Document OpenDocument()
        {
            Document document = new Document(new Database(true, false));
            AcadApplication.DocumentManager.MdiActiveDocument = document;
            return document;
        }

        /// <summary>Asks the active drawing's command line for the host's plot dialog.</summary>
        public void ShowPlotDialog()
        {
            Document document = ActiveDocument;
            if (document != null)
                document.SendStringToExecute("_PLOT\n", false, false, true);
        }

        /// <summary>Gets the drawing rendered for a plot that the given host drawing shows, or null.</summary>
        public PltPlotDwg GetPlotDwg(Document document)
        {
            foreach (PltPlotDwg plotDwg in plotDwgs.Values)
            {
                if (plotDwg.AcadDocument == document)
                    return plotDwg;
            }
            return null;
        }

        /// <summary>Gets the drawing rendered for the given plot, or null when none is open.</summary>
        public PltPlotDwg GetPlotDwg(IPlotBase plotBase)
        {
            PltPlotDwg plotDwg;
            if (plotBase != null && plotDwgs.TryGetValue(plotBase, out plotDwg))
                return plotDwg;
            return null;
        }

        internal PltPlotDwg CreatePlotDwg(IPlotBase plotBase)
        {
            PltPlotDwg plotDwg = new PltPlotDwg(this, plotBase, OpenDocument());
            plotDwgs[plotBase] = plotDwg;
            return plotDwg;
        }

        /// <summary>Gets the plotters, read again when asked to refresh.</summary>
        public IList<PltPlotter> GetPlotters(bool refresh)
        {
            if (plotters == null || refresh)
            {
                List<PltPlotter> list = new List<PltPlotter>();
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                    list.Add(new PltPlotter(printerName));
                plotters = list;
            }
            return plotters;
        }

        /// <summary>Forgets the plotters read so far; the next request reads the host's plotters again.</summary>
        public void ResetPlotters()
        {
            plotters = null;
        }

        /// <summary>Gets the plotter of the given name, or null.</summary>
        public PltPlotter GetPlotter(string plotterName, bool refresh)
        {
            foreach (PltPlotter plotter in GetPlotters(refresh))
            {
                if (plotter.PlotterName == plotterName)
                    return plotter;
            }
            return null;
        }

        public IList<PltStyleSheet> GetStyleSheets(bool refresh)
        {
            return new List<PltStyleSheet>();
        }
    }
}
