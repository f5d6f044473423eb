using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Capture map action
    /// </summary>
    [PltOperationAction(PltOperationModeType.Exclusive)]
    [PltEditActionNodeTypeEnabler(ValidNodeInformationType = typeof (PltEditMapNodeInformation))]
    [PltEditActionNodeTypeEnabler(Visible = false, Enabled = false, ValidNodeInformationType = null)]
    [PltEditActionTemplatePlotEnablerAttrtibue(EnabledOnTemplateInstance = true)]
    [PltEditActionRequiredPrivilege(Privilege = PrivilegeType.Update)]
    public class PltEditCaptureMapUniversalAction : PltEditActionBase
    {
        /// <summary>
        /// Key identifying the capture action.
        /// </summary>
        internal const string CaptureMapActionName = "ACT_PLT_CAPTUREMAP";
        /// <summary>
        /// The image name is also used as the action's icon.
        /// </summary>
        private const string DigitizeImage = "Digitize";
        /// <summary>
        /// The handler is kept in a static field so the last capture stays referenced after this
        /// call returns; a new capture replaces it.
        /// </summary>
        private static PltCaptureMapHandler captureHandler;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="editPlotController">Plot Editpan.</param>
        public PltEditCaptureMapUniversalAction(PltEditPlotController editPlotController)
            : base(editPlotController, CaptureMapActionName, Properties.Resources.menu_CaptureMap, Properties.Resources.menu_Digitize_Tooltip, DigitizeImage, true, editPlotController.AdaptPltEditAction, null)
        {
            ExecuteAction = OnCaptureMapAction;
        }

        /// <summary>
        /// Stipulates the action's availability on plot template based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedTemplate">The plot template selected</param>
        /// <param name="selectedNode">The selected node</param>
        public override void AdaptActionToTemplate(PltEditPlotController controller, IPlotTemplate selectedTemplate, INodeInformation selectedNode)
        {
            // Templates and plots share one availability rule.
            AdaptActionToPlotBase(controller, selectedTemplate, selectedNode);
        }

        /// <summary>
        /// Stipulates the action's availability on plot based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedPlot">The plot selected</param>
        /// <param name="selectedNode">The selected node</param>
        public override void AdaptActionToPlot(PltEditPlotController controller, IPlot selectedPlot, INodeInformation selectedNode)
        {
            AdaptActionToPlotBase(controller, selectedPlot, selectedNode);
        }

        /// <summary>
        /// Stipulates the action's availability on plot based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedPlot">The plot selected</param>
        /// <param name="selectedNode">The selected node</param>
        private void AdaptActionToPlotBase(PltEditPlotController controller, IPlotBase selectedPlot, INodeInformation selectedNode)
        {
            // The action is always visible; only enabling depends on the template check below.
            Visible = true;

            //Get tempalte
            var plot = selectedPlot as IPlot;
            // Only plot instances have a template; for a template itself this stays null and
            // capture is enabled.
            IPlotTemplate template = plot == null ? null : plot.PlotTemplate;

            // Get map
            PltEditMapNodeInformation methodCall = ((PltEditMapNodeInformation) selectedNode);
            Feature mapFeature = methodCall.Feature;

            // If there is no template this is a new plot so enable
            if (template == null)
            {
                Enabled = true;
                return;
            }

            // The map feature's DRAWORDER attribute is matched against the DrawIndex of the
            // template's maps.
            long mapDrawIndex = mapFeature.Attributes["DRAWORDER"].ValueLong;
            // Check to make sure the selected map can be found in the the template
            bool foundIndex = false;
            bool isCaptureFlagDefined = false;
            foreach (IPlotMap m in template.Maps)
            {
                long index = m.DrawIndex;
                if (mapDrawIndex == index)
                {
                    //Get if we can capture
                    isCaptureFlagDefined = !m.IsCaptureDefined(CaptureDefinitions.CreatedFromRefDwgFile | CaptureDefinitions.VisualSettings);
                    foundIndex = true;
                    break;
                }
            }

            //Set the result
            Enabled = foundIndex && isCaptureFlagDefined;

            //If the map is not found in the template show error
            if (!foundIndex)
            {
                // A plot map with no counterpart in its template is reported, and the action stays
                // disabled.
                PltTools.ShowError(string.Format(Properties.Resources.MsgMapNotFoundInTemplate, template.Name, mapDrawIndex));
            }
        }

        /// <summary>
        /// Handler of the execute action delegate
        /// </summary>
        /// <param name="ctrl">ctrl</param>
        /// <param name="action">action</param>
        protected void OnCaptureMapAction(UniversalController ctrl, UniversalAction action)
        {
            // Capture is not started while a conflicting operation is running.
            if(!PltTools.VerifyRunningOperations(GetType())) return;
            try
            {
                CaptureMapAction(ctrl);
            }
            catch (System.Exception exception)
            {
                PltGlobalExceptionHandler globalExceptionHandler = new PltGlobalExceptionHandler(true);
                if (!globalExceptionHandler.Handle(exception))
                {
                    // Unhandled exceptions are rethrown; handled ones end the action quietly.
                    throw;
                }
            }
        }

        private void CaptureMapAction(UniversalController ctrl)
        {
            //Get active plot and feature
            var pltEditController = ctrl as PltEditPlotController;
            // Works on the active plot, not on the plot of the selected node.
            IPlotBase plot = pltEditController == null ? null : pltEditController.ActivePlot;
            if (plot == null)
                return;

            // The selected node must carry a feature, namely the plot map to capture.
            var nodeInfo = pltEditController.Selected as FeatureNodeInformation;
            if (nodeInfo == null)
                return;

            Feature plotMapFeature = nodeInfo.Feature;
            if (plotMapFeature == null)
                return;

            //Derive map
            IPlotMap plotMap = GetMap(plot, plotMapFeature);
            // A null map means it was not found or not capturable; any error was already shown in
            // GetMap.
            if (plotMap != null)
                RunCapture(ctrl.Document.ApplicationObject, plotMap);
        }

        /// <summary>
        /// gets the <see cref="IPlotMap"/> from the given <see cref="IPlotBase"/> and the currently selected 
        /// Feature
        /// </summary>
        /// <param name="plotBase">Currently selected plotbase</param>
        /// <param name="plotMapFeature">Currently selected Feature</param>
        /// <returns><see cref="IPlotMap"/>.Null if not found or not valid.</returns>
        internal static IPlotMap GetMap(IPlotBase plotBase, Feature plotMapFeature)
        {
            //Derive the selected map
            IPlotMap plotMap = null;
            foreach (var pltMap in plotBase.Maps)
            {
                // Maps are matched by feature FID; the first match wins.
                if (pltMap.Feature.FID == plotMapFeature.FID)
                {
                    plotMap = pltMap;
                    break;
                }
            }

            if (plotMap == null)
            {
                return null;
            }

            //If this is a plot-instance - Get the right map (and validate existing from template) and return it
            var digitPlot = plotBase as IPlot;
            if (digitPlot == null)
            {
                // Templates and stand-alone plots are captured without checking a template.
                return plotMap;
            }

            var digitTemplate = digitPlot.PlotTemplate;

            if (digitTemplate == null)
            {
                return plotMap;
            }

            long mapDrawIndex = plotMap.DrawIndex;
            // A plot instance's map must exist in its template under the same draw index.
            IPlotMap templateMap = digitTemplate.GetMap(mapDrawIndex);
            if (templateMap == null)
            {
                PltTools.ShowError(string.Format(Properties.Resources.MsgMapNotFoundInTemplate, digitTemplate.Name, plotMap.DrawIndex));
                return null;
            }

            //Check if we can capture
            if (templateMap.IsCaptureDefined(CaptureDefinitions.CreatedFromRefDwgFile | CaptureDefinitions.VisualSettings))
            {
                PltTools.ShowError(Properties.Resources.msg_MapAlreadyCapturedInTemplate);
                return null;
            }
            return plotMap;
        }

        internal static void RunCapture(Application application, IPlotMap plotMap)
        {
            // Null maps are ignored, so callers need not check GetMap's result.
            if (plotMap == null) return;

            PltAutoCadConnector apiController = PltAutoCadConnector.GetCurrent(plotMap.Connection);
            // Without a drawing for the plot there is nothing to capture into.
            PltPlotDwg plotDwg = apiController.GetPlotDwg(plotMap.Parent);
            if (plotDwg == null)
                return;

            //Get the display model
            IPlotMap displaysMap = plotMap.DrawIndex != 0 ? (IPlotMap)plotMap.Parent.MainMap : plotMap;
            IPlotDisplayModelInfo displayModel = displaysMap.DisplayModel;
            if (displayModel != null)
            {
                //Set active document
                IMapDocumentManager multiDocumentService = application.Services.GetService<IMapDocumentManager>();
                if (multiDocumentService != null)
                {
                    IMapDocumentManager documentManager = multiDocumentService;
                    var displayModelMaps = new List<string>();
                    displayModelMaps.Add(displayModel.DisplayModelMap);
                    IEnumerable<IMapDocument> enumerable = documentManager.GetAssociatedDocuments(displayModelMaps);
                    foreach (IMapDocument document in enumerable)
                    {
                        // The first document associated with the display model map is activated;
                        // the rest are ignored.
                        if (apiController.ActiveDocument != document.AutoCadDocument)
                        {
                            apiController.ActiveDocument = document.AutoCadDocument;
                        }
                        break;
                    }
                }
            }
            // Capturing starts even if no display model or document was found.
            captureHandler = new PltCaptureMapHandler(plotMap);
            captureHandler.RunCapturing();
        }
    }
}
