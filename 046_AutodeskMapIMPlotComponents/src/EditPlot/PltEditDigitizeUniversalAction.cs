/*
 * Shows, hides, enables and runs one digitize command in the plot editor; the constructor's
 * showForm flag picks its name, caption and tooltip and whether a feature form opens afterwards.
 * Both adapt overrides pass the selected plot or template to one helper that decides visibility,
 * caption and enabled state from the type of the selected tree node. Running the command registers
 * an exclusive plot operation, then branches on the same node types: it picks a map placeholder
 * rectangle, places a label, or digitizes features of the chosen class. In the feature-class
 * branch the controller, parent plot feature and a class flag are stored in fields first, because
 * InternalInsertFeature reads them when the map logic calls back for each new feature.
 */
using System;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Map;
using ImageNames = Autodesk.Map.IM.ImageResources.Desktop.IconNames;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Plot editor action to digitize a plot addin feature into the map or into the plot.
    /// </summary>
    [PltOperationAction(PltOperationModeType.Exclusive)]
    [PltEditActionRequiredPrivilege(Privilege=PrivilegeType.Update)]
    public class PltEditDigitizeUniversalAction : PltEditActionBase
    {
        #region Public members

        /// <summary>
        /// The action name used to identify the action for universal controller.
        /// </summary>
        internal const string DigitizeActionName = "ACT_PLT_DIGITIZE";

        /// <summary>
        /// The action name used to identify action with form creation for universal controller.
        /// </summary>
        internal const string DigitizeWithFormActionName = "ACT_PLT_DIGITIZEWITHFORM";

        /// <summary>
        /// The image name to be used the the digitize cursor.
        /// </summary>
        internal const string DigitizeImage = "Digitize";

        /// <summary>
        /// Constructor of the action to digitize plot features into the map or plot.
        /// </summary>
        /// <param name="editPlotController">The controller of the action.</param> 
        /// <param name="showForm">True to open the form after digitization, false otherwise.</param>
        public PltEditDigitizeUniversalAction(PltEditPlotController editPlotController, bool showForm)
            : base(editPlotController , showForm 
                    ? DigitizeWithFormActionName : DigitizeActionName
                , showForm ? Resources.menu_DigitizeWithForm : Resources.menu_Digitize
                , showForm ? Resources.menu_DigitizeWithForm_Tooltip : Resources.menu_Digitize_Tooltip
                , DigitizeImage
                , true
                , editPlotController.AdaptPltEditAction
                , null)
        {
            //the delegate which is responsible to perform action
            ExecuteAction = OnDigitizeAction;
            // Read later in two places: AdaptActionToPlotBase picks the "with form" tooltip texts
            // from it, and DigitizeAction opens the feature dialog only when it is true.
            this.showForm = showForm;
        }
        /// <summary>
        /// Determines whether this action is visible in general, depended of selected plot template.
        /// </summary>
        /// <param name="controller">The plot controller.</param>
        /// <param name="selectedTemplate">The template to adapt to.</param>
        /// <param name="selectedNode">The selected editor node</param>
        public override void AdaptActionToTemplate(PltEditPlotController controller, IPlotTemplate selectedTemplate, INodeInformation selectedNode)
        {
            // IPlotTemplate is passed where IPlotBase is expected, so templates and plots share
            // one visibility rule; the helper's IPlot cast fails for a template, which keeps the
            // action enabled.
            this.AdaptActionToPlotBase(selectedTemplate, selectedNode);
        }

        /// <summary>
        /// Determines whether this action is visible in general, depended of selected plot.
        /// </summary>
        /// <param name="controller">The plot controller.</param>
        /// <param name="selectedPlot">The plot to adapt to.</param>
        /// <param name="selectedNode">The selected editor node</param>
        public override void AdaptActionToPlot(PltEditPlotController controller,IPlot selectedPlot, INodeInformation selectedNode)
        {
            this.AdaptActionToPlotBase(selectedPlot, selectedNode);
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Determines whether this action is visible in general, depended of selected plot or selected template or plot node.
        /// </summary>
        /// <param name="selectedPlot">The plot or template to adapt to.</param>
        /// <param name="selectedNode">The selected editor node</param>
        private void AdaptActionToPlotBase(IPlotBase selectedPlot, INodeInformation selectedNode)
        {
            // Hidden and disabled first, so a node type that matches no branch below leaves the
            // action unavailable.
            Enabled = false;
            Visible = false;



            string newToolTip = null;
            bool visible = false;

            // PltEditMapCategoryNodeInformation derives from FeatureClassCategoryNodeInformation,
            // so it must be tested before that branch; otherwise the map placeholder node would be
            // handled as an ordinary feature class node.
            if (selectedNode is PltEditMapCategoryNodeInformation)
            {
                visible = true;
                newToolTip = showForm ? Resources.menu_Digitize_MapPlaceholder_WithForm : Resources.menu_Digitize_MapPlaceholder;
            }
            else if (selectedNode is LabelDefNodeInformation)
            {
                visible = true;
                newToolTip = showForm ? Resources.menu_DigitizeWithForm : Resources.menu_Digitize;
                LabelDefNodeInformation labelDefEditorNode = (LabelDefNodeInformation)selectedNode;
                LabelDef labelDef = labelDefEditorNode.LabelDef;
                Label label = labelDef.Label;
                FeatureClass labelFeatureClass = label.LabelFeatureClass;
                // Visible is set to true above and cleared here, so a label definition without a
                // label feature class hides the action.
                if (labelFeatureClass == null)
                {
                    visible = false;
                }
            }
            else if (selectedNode is FeatureClassCategoryNodeInformation)
            {
                FeatureClass featureClass = ((FeatureClassCategoryNodeInformation)selectedNode).FeatureClass;
                // The plot feature class itself is excluded here with a case-sensitive name check,
                // and a null feature class also leaves the action hidden.
                if (featureClass != null && featureClass.Name != "PLT_PLOT")
                {
                    FeatureClassType featureClassType = featureClass.Type;
                    // Only point, polyline and polygon classes can be digitized; classes of any
                    // other geometry type keep visible false.
                    bool typeSwitch = featureClassType == FeatureClassType.Point || FeatureClassType.Polyline == featureClassType || FeatureClassType.Polygon == featureClassType;
                    if (typeSwitch)
                    {
                        visible = true;
                        switch (featureClassType)
                        {
                            case FeatureClassType.Point:
                                newToolTip = showForm ? Resources.menu_Digitize_Point_WithForm : Resources.menu_Digitize_Point;
                                break;
                            case FeatureClassType.Polygon:
                                newToolTip = showForm ? Resources.menu_Digitize_Polygon_WithForm : Resources.menu_Digitize_Polygon;
                                break;
                            case FeatureClassType.Polyline:
                                newToolTip = showForm ? Resources.menu_Digitize_LineString_WithForm : Resources.menu_Digitize_LineString;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            if (visible)
            {
                Visible = true;

                ContextMenuCaption = newToolTip;
                TooltipText = newToolTip;
                IPlot plot = selectedPlot as IPlot;
                // Only reached when visible. Enabled when the selection is not an IPlot (for
                // example a template) or when the plot has no template, so a plot made from a
                // template shows the command disabled.
                Enabled = plot == null || plot.PlotTemplate == null;
            }
        }


        /// <summary>
        /// Handles options for digitize action.
        /// </summary>
        protected void OnDigitizeAction(UniversalController ctrl, UniversalAction action)
        {
            // The using block disposes the registration even if digitizing throws; if
            // InitiateOperation returns false, nothing is digitized.
            using (PltOperationRegistrator operationRegistration = new PltOperationRegistrator(new PltOperationImpl(Resources.txt_DigitizePlotFeatures)))
            {
                if (operationRegistration.InitiateOperation())
                {
                    try
                    {
                        DigitizeAction((PltEditPlotController) ctrl);
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions the global handler does not accept are rethrown with
                        // "throw;", keeping the original stack trace.
                        PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                        if (!handler.Handle(ex))
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// Execute action to digitize a plot addin feature into the map or into the plot.
        /// </summary>
        /// <param name="controller">The controller of the action.</param> 
        private void DigitizeAction(PltEditPlotController controller)
        {
            INodeInformation selectedNode = controller.Selected;
            // With nothing selected the command ends silently.
            if(selectedNode == null) return;
            IPlotBase activeItem;
            // If the drawing prerequisites fail the method returns before anything is created; the
            // out value is not used afterwards.
            if(!controller.VerifyDwgPrerequisites(true, true, out activeItem)) 
                return;
            // Collects every feature created by the chosen branch; it stays empty when a branch
            // cancels or fails, so no form opens.
            FeatureList newActivitiesFeatureList = new FeatureList();
            if (selectedNode is PltEditMapCategoryNodeInformation)
            {
                try
                {
                    // The AutoCAD implied selection is cleared before the rectangle prompt; if
                    // that fails and the handler accepts the exception, the command stops without
                    // picking.
                    PltAutoCadConnector acDocument = PltAutoCadConnector.GetCurrent(controller.ActivePlot.Connection);
                    acDocument.ClearImpliedSelection();
                }
                catch (System.Exception ex)
                {
                    PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                    if (!handler.Handle(ex))
                        throw;
                    return;
                }
                // The draw burst covers the rectangle prompt and the placeholder creation and is
                // ended by the using block.
                using (controller.Document.Map.InitiateDrawBurst(true))
                {
                    // The user picks the lower-left and upper-right corners; a null result skips
                    // creation without an error message.
                    Polygon placeHolderRect = controller.Document.Map.GetRectangle(Resources.action_DigitizieLowerLeftPoint, Resources.action_DigitizieUpperRight);
                    if (placeHolderRect != null)
                    {
                        TBConnection connection = controller.Document.Connection;
                        FeatureClass placeHolderFeatureClass = connection.FeatureClasses["PLT_PLOT_MAP"];
                        // This exception leaves DigitizeAction and reaches the global handler in
                        // OnDigitizeAction.
                        if(placeHolderFeatureClass == null)
                            throw new PlotDataModelMissingException(MissingDataModelPart.MissingFeatureClass, "PLT_PLOT_MAP");
                        bool insertMapPlaceHolder = false;
                        // A placeholder is created only if the polygon is valid within the class
                        // tolerance and its bounds have finite, positive width and height; for
                        // example, two corner picks with the same X give width 0 and end in the
                        // error message below.
                        if(placeHolderRect.IsValid(placeHolderFeatureClass.SDOTolerance))
                        {
                            BoundingCube cube = placeHolderRect.Bounds;
                            double width = cube.Width;
                            double height = cube.Height;
                            if (!Double.IsNaN(width) && !Double.IsInfinity(width) && width > 0 &&
                                !Double.IsNaN(height) && !Double.IsInfinity(height) && height > 0)
                            {
                                // CreateMap returns a plot map object; only its feature goes into
                                // the result list.
                                newActivitiesFeatureList.Add(controller.ActivePlot.CreateMap(placeHolderRect).Feature);
                                insertMapPlaceHolder = true;
                            }
                        }
                        if(!insertMapPlaceHolder)
                            PltTools.ShowError(Resources.error_PlaceHolderRectangleInvalid);
                    }
                }
            }
            else if (selectedNode is LabelDefNodeInformation)
            {
                LabelDefNodeInformation labelDefNodeInformation = (LabelDefNodeInformation) selectedNode;
                IPlotBase plotBase = controller.ActivePlot;

                Feature plotFeature = plotBase.Feature;
                MapLogic mapLogic = controller.Document.Map;
                LabelDef labelDef = labelDefNodeInformation.LabelDef;
                // The plot feature itself, or a feature the user chooses; null (cancel or missing
                // input) ends the command without a message.
                Feature parentFeature = GetLabelParentFeature(plotFeature ,mapLogic, labelDef);
                if (parentFeature == null)
                    return;

                try
                {
                    // Either the user supplies position and orientation, or CreateLabel gets no
                    // position and a NaN orientation.
                    if(labelDef.UserSelectsPosition)
                    {
                        MeasuringUnit measuringUnit = controller.Document.Connection.GetUnit(MeasuringUnitType.Angle);
                        Point labelPosition = mapLogic.GetPoint(Resources.msg_SelectPlotLabelPos);
                        double relativeOrientation;
                        // A label is created only if both a point and an orientation are supplied;
                        // cancelling either prompt creates nothing.
                        if(labelPosition != null && mapLogic.GetOrientation(Resources.msg_SelectRelativeLabelOrientation, labelPosition, new MeasuringUnitOptions.MeasuringUnitDoubleOption(measuringUnit, Conversion.FromUnitToUnit(100, MeasuringUnit.Degree, measuringUnit)), out relativeOrientation))
                        {
                            double plotRotation = plotBase.Rotation;
                            // Plot rotation is converted from the connection angle unit to a
                            // normalized azimuth in gon, the unit GetOrientation returns and
                            // CreateLabel takes, before being added. The picked
                            // orientation is thus made relative to the plot; for example, 30 plus
                            // a plot rotation of 90 gives 120.
                            double plotRotationAzimuth = Conversion.NormalizeAzimuth(Conversion.FromUnitToUnit(plotRotation, measuringUnit, MeasuringUnit.GonClockwise), MeasuringUnit.GonClockwise);
                            relativeOrientation += plotRotationAzimuth;
                            Feature label = mapLogic.CreateLabel(parentFeature, labelDef, labelPosition, relativeOrientation);
                            if(label != null)
                            {
                                newActivitiesFeatureList.Add(label);
                            }
                        }
                    }
                    else
                    {
                        Feature label = mapLogic.CreateLabel(parentFeature, labelDef, null, Double.NaN);
                        if(label != null)
                        {
                            newActivitiesFeatureList.Add(label);
                        }
                    }
                }
                catch (IMException ex)
                {
                    // Only a missing parent feature is turned into a message for the user; every
                    // other IMException goes on to the handler in OnDigitizeAction.
                    if(ex.Type == FlagsDefinition.PARENT_FEATURE_NULL)
                        PltTools.ShowError(Resources.error_SelectParentFeatureForLabelDef);
                    else 
                        throw;
                }
            }
            else if (selectedNode is FeatureClassCategoryNodeInformation)
            {
                FeatureClassCategoryNodeInformation featureClassNode = (FeatureClassCategoryNodeInformation)selectedNode;
                FeatureClass featureClass = featureClassNode.FeatureClass;
                IPlotBase plotBase = controller.ActivePlot;
                // These three fields must be set before DigitizeFeatures runs, because the insert
                // callback reads them; they keep their values until the next feature-class
                // digitize.
                this.controller = controller;
                parentPlotFeature = plotBase.Feature;
                var mapLogic = controller.Document.Map;
                // Compared without case, unlike the case-sensitive PLT_PLOT check in
                // AdaptActionToPlotBase.
                isPlotNAFeatureClass = "PLT_PLOT_NA".Equals(featureClass.Name,
                    StringComparison.InvariantCultureIgnoreCase);
                MapLogic.InsertFeatureDelegate insertHandler = InternalInsertFeature;

                // The returned list replaces the empty list created above, so the features
                // digitized here decide whether the form opens.
                newActivitiesFeatureList = mapLogic.DigitizeFeatures(featureClass, featureClass.Type, string.Format(Resources.action_DigitizeFeature, featureClass.Caption), null, false, null, insertHandler);

            }
            
            // The dialog opens only if something was created and the action was built with
            // showForm set.
            if (newActivitiesFeatureList.Count > 0)
            {
                if (showForm)
                {
                    controller.Document.OpenDialog(newActivitiesFeatureList);
                }
            }
        }

        // Some action handlers are delegated to the map logic
        
        #region Handler of map logic callback
        private PltEditPlotController controller;
        /// <summary>
        /// Feature of the active plot whose FID is written into FID_PARENT_PLOT of every feature
        /// inserted by the callback.
        /// </summary>
        private Autodesk.Map.IM.Data.Feature parentPlotFeature;
        private bool isPlotNAFeatureClass;

        /// <summary>
        /// Callback for each digitized feature: links it to the parent plot, fixes or rotates its
        /// ORIENTATION value, then inserts it through its own feature class and returns that insert
        /// result.
        /// </summary>
        private bool InternalInsertFeature(ref Feature toBeInserted, bool readGeometryAfterInsert)
        {
            Autodesk.Map.IM.Data.Attribute parentPlotFeatureId = toBeInserted.Attributes["FID_PARENT_PLOT"];
            // Classes without FID_PARENT_PLOT are inserted without a plot link.
            if(parentPlotFeatureId != null)
                parentPlotFeatureId.Value = parentPlotFeature.FID;

            if (isPlotNAFeatureClass)
            {
                Autodesk.Map.IM.Data.Attribute orientationAttribute = toBeInserted.Attributes["ORIENTATION"];
                if (null == orientationAttribute)
                {
                    // PLT_PLOT_NA must carry ORIENTATION; a missing attribute throws and aborts
                    // the insert.
                    throw new PlotDataModelMissingException(MissingDataModelPart.MissingAttribute, "PLT_PLOT_NA", "ORIENTATION");
                }
                // Features of this class always get orientation 0, whatever was digitized.
                orientationAttribute.Value = 0;
            }
            else
            {
                Autodesk.Map.IM.Data.Attribute ornAttribute = toBeInserted.Attributes["ORIENTATION"];
                // Only a non-null double ORIENTATION is adjusted; other types and DB nulls are
                // inserted unchanged.
                if (null != ornAttribute && !ornAttribute.IsDBNull &&
                    (ornAttribute.Type == DataType.DT_DOUBLE))
                {
                    double ornDouble = ornAttribute.ValueDouble;
                    if(!Double.IsNaN(ornDouble) && !Double.IsInfinity(ornDouble))
                    {
                        // The plot rotation is added to the feature orientation in degrees and
                        // converted back. Example with a gon connection unit: rotation 100 gon =
                        // 90°, orientation 50 gon = 45°, sum 135° = 150 gon. The sum is not
                        // normalized, so it can exceed a full turn.
                        MeasuringUnit angleUnit = controller.Document.Connection.GetUnit(MeasuringUnitType.Angle);
                        IPlotBase activeItem = controller.ActivePlot;
                        double plotRotation = activeItem.Rotation;
                        double plotRotationAzimuth = Conversion.FromUnitToUnit(plotRotation, angleUnit, MeasuringUnit.Degree);
                        double labelRotAzimuth = Conversion.FromUnitToUnit(ornDouble, angleUnit, MeasuringUnit.Degree);
                        labelRotAzimuth += plotRotationAzimuth;
                        ornDouble = Conversion.FromUnitToUnit(labelRotAzimuth, MeasuringUnit.Degree, angleUnit);
                        ornAttribute.Value = ornDouble;
                    }
                }
            }
            
            return toBeInserted.FeatureClass.InsertFeature(ref toBeInserted, readGeometryAfterInsert, true);
        }
        #endregion
        private bool showForm;
        
        /// <summary>
        /// Gets the parent feature for a plot label definition.
        /// </summary>
        /// <param name="plotFeature">The plot feature.</param>
        /// <param name="mapLogic">Logic</param>
        /// <param name="labelDef">The selected label definition.</param>
        /// <returns>The parent feature matching the label definition or null it can't be found.</returns>
        private Feature GetLabelParentFeature(Feature plotFeature, MapLogic mapLogic, LabelDef labelDef)
        {
            // Any null argument yields null, which DigitizeAction treats as a silent stop.
            if(plotFeature == null || mapLogic == null || labelDef == null)
                return null;
            FeatureClass plotFIfeatureClass = plotFeature.FeatureClass;
            Feature parentFeature;
            // If the label's parent class is the plot's own class (compared with ==), the plot is
            // the parent and the user is not asked.
            if(plotFIfeatureClass == labelDef.Label.ParentFeatureClass)
            {
                return plotFeature;
            }
            FeatureClass fc;
            int startRange;
            int endRange;
            // Otherwise the user picks a feature; the returned class and range values are not
            // used, and cancelling returns null.
            if(mapLogic.ChooseFeature(Resources.action_SelectParentFeatureForLabelDef, out parentFeature, out fc, out startRange, out endRange))
            {
                return parentFeature;
            }
            return null;
        }
        #endregion
    }
}
