using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Api
{
    /// <summary>What the renderer draws besides the plain geometry.</summary>
    [Flags]
    public enum RenderingModeOptions
    {
        None = 0,
        RenderAnnotationScaleMatchingOnly = 1,
        TruncateHatchesRegardingMapProperties = 2,
        RenderNonObjectScaledHatches = 4
    }

    /// <summary>
    /// Renders a plot into a drawing of the CAD host: it opens the plot's drawing through the plot
    /// connection's <see cref="PltAutoCadConnector"/>, makes its paper space layout when asked and switches to it,
    /// and marks the plot as rendered. The drawing itself is the host's (here a drawing over the host stand-in's
    /// database); which display models are loaded is recorded for the host.
    /// </summary>
    public class PltPlotRenderer
    {
        private readonly Dictionary<IPlotMap, bool> loadMapDisplayModels = new Dictionary<IPlotMap, bool>();
        private bool loadAllMapDisplayModels = true;

        public PltPlotRenderer(IPlotBase plotBase)
        {
            if (plotBase == null)
                throw new ArgumentNullException("plotBase");
            PlotBase = plotBase;
            LoadPlotDisplayModel = true;
            ShowProgressBar = true;
        }

        public IPlotBase PlotBase { get; private set; }

        public bool MarkPlotRendered { get; set; }

        public bool CreatePaperspaceLayout { get; set; }

        public bool SwitchToLayout { get; set; }

        public bool ShowProgressBar { get; set; }

        public bool LoadPlotDisplayModel { get; set; }

        public RenderingModeOptions GlobalRenderingSettings { get; set; }

        /// <summary>Gets or sets the order in which the plot's entities are drawn on the layout; null draws them in library order.</summary>
        public IList<IPlotEntity> LayoutRenderingOrder { get; set; }

        /// <summary>Gets or sets the paper the layout is made for; null keeps the plot's own paper.</summary>
        public PltPaper PlotPaper { get; set; }

        public double? PlotMarginOffsetX { get; set; }

        public double? PlotMarginOffsetY { get; set; }

        /// <summary>Gets the drawing of the last rendering, or null before it.</summary>
        public PltPlotDwg PlotDwg { get; private set; }

        public void SetLoadAllMapDisplayModels(bool load)
        {
            loadAllMapDisplayModels = load;
            loadMapDisplayModels.Clear();
        }

        public void SetLoadMapDisplayModel(IPlotMap map, bool load)
        {
            loadMapDisplayModels[map] = load;
        }

        /// <summary>Gets whether the display model of the given map is loaded for rendering.</summary>
        public bool GetLoadMapDisplayModel(IPlotMap map)
        {
            bool load;
            return loadMapDisplayModels.TryGetValue(map, out load) ? load : loadAllMapDisplayModels;
        }

        /// <summary>Checks that the plot can be rendered: it must belong to a connection.</summary>
        public bool InspectDisplayModels()
        {
            string errorMessage;
            return InspectDisplayModels(false, out errorMessage);
        }

        /// <summary>Checks that the plot can be rendered, and tells why not.</summary>
        public bool InspectDisplayModels(bool collectErrors, out string errorMessage)
        {
            errorMessage = PlotBase.Connection == null ? "The plot belongs to no connection." : null;
            return errorMessage == null;
        }

        /// <summary>Renders the plot into its drawing (a new one, or the one already open for it).</summary>
        public void Render()
        {
            PltAutoCadConnector connector = PltAutoCadConnector.GetCurrent(PlotBase.Connection);
            if (connector == null)
                throw new InvalidOperationException("The plot has no connection to render through.");

            PltPlotDwg plotDwg = connector.GetPlotDwg(PlotBase) ?? connector.CreatePlotDwg(PlotBase);
            using (PltProgressBar progressBar = ShowProgressBar ? new PltProgressBar(false) : null)
            {
                if (CreatePaperspaceLayout)
                    plotDwg.CreatePlotLayout();
                if (SwitchToLayout && plotDwg.GetPlotLayout(false) != null)
                    connector.SetLayoutActive();
                else
                    connector.SetModelSpaceActive();
            }

            if (MarkPlotRendered)
                PlotBase.InUse = true;
            PlotDwg = plotDwg;
            connector.OnPlotRendered(plotDwg);
        }
    }

    /// <summary>Names the drawing a plot was rendered into.</summary>
    public class PltPlotRenderedEventArgs : EventArgs
    {
        public PltPlotRenderedEventArgs(PltPlotDwg plotDwg)
        {
            PlotDwg = plotDwg;
        }

        public PltPlotDwg PlotDwg { get; private set; }
    }

    /// <summary>The drawing a plot was rendered into.</summary>
    public class PltPlotDwg
    {
        private PltPlotLayout plotLayout;

        internal PltPlotDwg(PltAutoCadConnector connector, IPlotBase plotBase, Document acadDocument)
        {
            Connector = connector;
            PlotBase = plotBase;
            AcadDocument = acadDocument;
        }

        public PltAutoCadConnector Connector { get; private set; }

        public IPlotBase PlotBase { get; private set; }

        public Document AcadDocument { get; private set; }

        /// <summary>Whether the drawing's view is turned to the plot's coordinate system (the captured map's
        /// orientation), so that the captured area shows upright.</summary>
        public bool PlotUcsView { get; set; }

        internal void CreatePlotLayout()
        {
            if (plotLayout == null)
                plotLayout = new PltPlotLayout(this);
        }

        /// <summary>Gets the plot's paper space layout, made when asked and missing; null when there is none.</summary>
        public PltPlotLayout GetPlotLayout(bool create)
        {
            if (create)
                CreatePlotLayout();
            return plotLayout;
        }

        /// <summary>Gets the plot's layout as <see cref="GetPlotLayout(bool)"/>, set up for the given paper when one is given.</summary>
        public PltPlotLayout GetPlotLayout(bool create, PltPaper paper)
        {
            PltPlotLayout layout = GetPlotLayout(create);
            if (layout != null && paper != null)
                layout.Paper = paper;
            return layout;
        }
    }

    /// <summary>A plot's paper space layout in its drawing.</summary>
    public class PltPlotLayout
    {
        internal PltPlotLayout(PltPlotDwg plotDwg)
        {
            PlotDwg = plotDwg;
        }

        public PltPlotDwg PlotDwg { get; private set; }

        /// <summary>Gets the paper the layout is set up for; null while it keeps the plot's own paper.</summary>
        public PltPaper Paper { get; internal set; }

        /// <summary>Plots the layout with the plot's settings through the host's command line.</summary>
        public void SendToPlotter(bool showProgress)
        {
            SendToPlotter(showProgress, 1, true);
        }

        /// <summary>Plots the given number of copies; without <paramref name="honorPlotToFile"/> they go to the plotter even when the plot asks for a file.</summary>
        public void SendToPlotter(bool showProgress, int copies, bool honorPlotToFile)
        {
            for (int i = 0; i < copies; i++)
                PlotDwg.AcadDocument.SendStringToExecute(honorPlotToFile ? "_-PLOT\n" : "_-PLOT _N\n", false, false, showProgress);
        }
    }
}
