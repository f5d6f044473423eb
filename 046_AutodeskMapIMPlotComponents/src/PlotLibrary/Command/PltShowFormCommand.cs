using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    /// <summary>
    /// The show form command shows a form as a AutoCAD Map 3D dialog.
    /// </summary>
    [PltOperationAction(Int32.MaxValue, OverridesBase = true)]    
    public class PltShowFormCommand : PltCommand
    {
        private readonly IPlotBase plotBaseToSelect;
        private readonly bool showAllPlotMaps;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltShowFormCommand"/> class with the specified plot library.
        /// </summary>
        public PltShowFormCommand(PltPlotLibrary library)
            : base(library, Resources.menu_ShowForm)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltShowFormCommand"/> class with the specified plot library and feature.
        /// </summary>
        public PltShowFormCommand(PltPlotLibrary library, IPlotBase plotBase)
            : this(library, plotBase, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltShowFormCommand"/> class with the specified plot library and feature and specifies whether all plot maps should be opened as well.
        /// </summary>
        public PltShowFormCommand(PltPlotLibrary library, IPlotBase plotBase, bool showAllPlotMapsArg)
            : this(library)
        {
            plotBaseToSelect = plotBase;
            showAllPlotMaps = showAllPlotMapsArg;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Without a given plot, the forms for the current tree selection are opened instead.
            if (plotBaseToSelect == null)
            {
                OpenFormForSelectedNodes();
                return;
            }
            OpenFormForPlotBase(plotBaseToSelect);
        }

        /// <summary>
        /// Opens the forms which are displaying the given plotBase.
        /// </summary>
        /// <param name="plotBaseToSelect">The plot base to select.</param>
        private void OpenFormForPlotBase(IPlotBase plotBaseToSelect)
        {
            if (plotBaseToSelect == null)
            {
                throw new ArgumentNullException("plotBaseToSelect");
            }
            Feature plotFeature = plotBaseToSelect.Feature;
            var plotFc = plotFeature.FeatureClass;
            // The plot's own form opens first; its maps follow only if showAllPlotMaps is set.
            PlotLibrary.Connection.Document.OpenDialog(plotFc.Name, new[] { plotFeature.FID }, true);
            if (!showAllPlotMaps)
            {
                return;
            }
            var mapFids = new List<long>();
            foreach (IPlotMap pMap in plotBaseToSelect.Maps)
            {
                mapFids.Add(pMap.Feature.FID);
            }
            // With no maps, no empty map dialog is opened.
            if (mapFids.Count == 0)
            {
                return;
            }
            PlotLibrary.Connection.Document.OpenDialog("PLT_PLOT_MAP", mapFids.ToArray(), true);
        }

        /// <summary>
        /// Opens the form which are displaying the selected plot library item.
        /// </summary>
        private void OpenFormForSelectedNodes()
        {
            // Feature ids are grouped by feature class so each class opens one dialog showing all
            // its selected features.
            var filteredNodes = new MultiHashMap<FeatureClass, long, List<long>>(ContainerManipulators.ListManipulator<long>.Instance);
            var selectedNodes = PlotLibrary.PlotTree.SelectedNodes;
            foreach (var node in selectedNodes)
            {
                var tag = node.Tag as PltTreeNodeTag;
                if (tag != null)
                {
                    var item = tag.NodeItem as IPlotLibraryItem;
                    if (item != null)
                    {
                        filteredNodes.PutValue(item.Feature.FeatureClass, item.Feature.FID);
                    }
                }
            }
            foreach (var key in filteredNodes.Keys)
            {
                var dlg = PlotLibrary.Connection.Document.Dialogs.Item(key);
                // Classes without a registered dialog are skipped silently.
                if (dlg != null)
                {
                    var fids = new long[filteredNodes[key].Count];
                    filteredNodes[key].CopyTo(fids, 0);
                    PlotLibrary.Connection.Document.OpenDialog(key.Name, fids, true);
                }
            }
        }
    }
}
