/*
 * Lists and creates cross-section decoration features of the single class "EL_CS_DECORATION" in a
 * feature container grid. The three "new" menu entries go through NewDecoration_Handler to
 * DigitizeCsDecoration. That method stores the chosen geometry type in SelectedType and calls
 * CreateNew over and over, so the user can digitize one feature after another until the map
 * returns nothing. CreateNew reads SelectedType when it asks the map to digitize, and replaces it
 * with the geometry of a history feature when one is passed. GetFeatureImage picks each row's icon
 * from its geometry, and the delete and highlight entries hand the container to base-class
 * helpers.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    public class DecorationContainerItem : FeatureContainerItem
    {
        public const string MENU_KEY_NEW_DECORATION_LINE = "NEW_DECORATION_LINE";
        public const string MENU_KEY_NEW_DECORATION_POINT = "NEW_DECORATION_POINT";
        public const string MENU_KEY_NEW_DECORATION_POLYGON = "NEW_DECORATION_POLYGON";

        public const string FEATURE_CONTAINER_DECORATION = "DECORATION_FEATURE_CONTAINER";
        /// <summary>
        /// Column names in display order; SetDisplayColumns in the container controls shows only
        /// these and skips names that have no matching grid column.
        /// </summary>
        private static readonly string[] displayColumns = new[] { "FeatureImage", "FID", "PlaceHolder" };

        /// <summary>
        /// The class is looked up by name on every read and returned in a new one-element array;
        /// CreateNew and GetFeatureImage use only element 0.
        /// </summary>
        public override Data.FeatureClass[] FeatureClasses
        {
            get
            {
                return new[]
                    {
                        Document.Connection.FeatureClasses.Get("EL_CS_DECORATION")
                    };
            }
        }

        public override string Key
        {
            get { return FEATURE_CONTAINER_DECORATION; }
        }

        public override string[] DisplayColumns
        {
            get { return displayColumns; }
        }

        /// <summary>
        /// Complete once at least one decoration is in the container; with zero features the owning
        /// FeatureContainersData also reports incomplete.
        /// </summary>
        public override bool DataComplete
        {
            get { return FeatureCount > 0; }
        }
        
        /// <summary>
        /// Geometry type handed to the map digitizer. DigitizeCsDecoration sets it before its loop
        /// and CreateNew overwrites it when given a history feature, so it carries across the
        /// repeated CreateNew calls.
        /// </summary>
        private FeatureClassType SelectedType { get; set; }

        public DecorationContainerItem(WorkflowSupport workflowSupport)
            : base(workflowSupport)
        {
        }

        private void DigitizeCsDecoration(IFeatureContainer featureContainer, FeatureClassType type)
        {
                SelectedType = type;
                Feature feature;
                // Digitizing repeats with the same type and stops only when CreateNew returns
                // null, that is when DigitizeFeatures yields null or an empty list.
                do
                {
                    feature = CreateNew(featureContainer, null);
                } while (feature != null);
        }

        protected override Feature CreateNew(IFeatureContainer featureContainer, Feature historyFeature)
        {
            // A history feature's geometry decides the type: Point, Polygon and LineString map to
            // the matching type and any other geometry falls back to Point. Without a history
            // feature the value set by DigitizeCsDecoration is kept.
            if (historyFeature != null)
            {
                if (historyFeature.Geometry is Point)
                {
                    SelectedType = FeatureClassType.Point;
                }
                else if (historyFeature.Geometry is Polygon)
                {
                    SelectedType = FeatureClassType.Polygon;

                }
                else if (historyFeature.Geometry is LineString)
                {
                    SelectedType = FeatureClassType.LineString;
                }
                else
                {
                    SelectedType = FeatureClassType.Point;
                }
            }
            // Only the first digitized feature is registered with the container and returned; any
            // further features in the list are not added here.
            var features = Document.Map.DigitizeFeatures(FeatureClasses[0], SelectedType, Resources.DigitizeCsDecoration, null, true);

            if (features == null || features.Count == 0)
                return null;

            AddNewCreatedFeature(featureContainer, features[0], historyFeature);
            return features[0];
        }

        protected override string GetFeatureImage(Feature feature)
        {
            // Features of any other class get the empty icon instead of a decoration icon.
            if (feature.FeatureClass.ID != FeatureClasses[0].ID)
                return EMPTY_ICON_NAME;
            
            if (feature.Geometry is Point)
            {
                
                return IconNames.csdecoration.ToString();
            }


            if (feature.Geometry is Polygon)
            {
                return IconNames.csdecoration_polygon.ToString();
            }

            if (feature.Geometry is LineString)
            {
                return IconNames.csdecoration_polyline.ToString();
            }

            // A geometry that is neither point, polygon nor line string also gets the polygon
            // icon.
            return IconNames.csdecoration_polygon.ToString();
        }

        [FeatureContainerNewMenuItemAttribute(MENU_KEY_NEW_DECORATION_POINT,
                                              "MenuItemDecorationPoint",
                                              FEATURE_CONTAINER_DECORATION, TBGridViewContextMenuItemState.AlwaysEnabled,
                                              DisplayIndex = 0)]
        [FeatureContainerNewMenuItemAttribute(MENU_KEY_NEW_DECORATION_LINE,
                                              "MenuItemDecorationLine",
                                              FEATURE_CONTAINER_DECORATION, TBGridViewContextMenuItemState.AlwaysEnabled,
                                              DisplayIndex = 1)]
        [FeatureContainerNewMenuItemAttribute(MENU_KEY_NEW_DECORATION_POLYGON,
                                              "MenuItemDecorationPolygon",
                                              FEATURE_CONTAINER_DECORATION, TBGridViewContextMenuItemState.AlwaysEnabled,
                                              DisplayIndex = 2)]
        private void NewDecoration_Handler(object sender, MenuItemEventArgs args)
        {
            // Outside the desktop product the menu does nothing while another command is active.
            if (Config.Product.Desktop != Config.ProductInfo.CurrentlyRunning && IsThereActiveCommand())
            {
                return;
            }

            var featureContainer = sender as IFeatureContainer;
            if (featureContainer == null)
                return;

            // The clicked entry's key picks the geometry type; any key other than the three
            // constants is ignored.
            switch (args.MenuItemAttribute.Key)
            {
                case MENU_KEY_NEW_DECORATION_LINE:
                    DigitizeCsDecoration(featureContainer, FeatureClassType.LineString);
                    break;
                case MENU_KEY_NEW_DECORATION_POLYGON:
                    DigitizeCsDecoration(featureContainer, FeatureClassType.Polygon);
                    break;
                    case MENU_KEY_NEW_DECORATION_POINT:
                    DigitizeCsDecoration(featureContainer, FeatureClassType.Point);
                    break;
            }
        }

        [FeatureContainerMoreMenuItemAttribute("DELETE_SELECTED",
                                           "FunctionNameDelete",
                                           FEATURE_CONTAINER_DECORATION, TBGridViewContextMenuItemState.EnableWhenItemsSelected,
                                           DisplayIndex = 1, HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItemAttribute("DELETE_SELECTED",
                                          "FunctionNameDelete",
                                          FEATURE_CONTAINER_DECORATION, TBGridViewContextMenuItemState.EnableWhenItemsSelected,
                                          DisplayIndex = 1, HideIfMapNotAvailable = true)]
        protected void DeleteSelected(object sender, MenuItemEventArgs args)
        {
            // The wrapper supplies the container that the menu belongs to; removing the selected
            // rows is left to the base-class DeleteSelectedItems.
            var menuEventArgs = new ElectricMenuEventArgs(args);

            DeleteSelectedItems(menuEventArgs.FeatureContainer);
        }

       
        [FeatureContainerMoreMenuItemAttribute("HIGHLIGHT_SELECTED",
                                               "FunctionNameHighlight",
                                               FEATURE_CONTAINER_DECORATION,
                                               TBGridViewContextMenuItemState.EnableWhenItemsSelected,
                                               DisplayIndex = 0, HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItemAttribute("HIGHLIGHT_SELECTED",
                                                "FunctionNameHighlight",
                                                FEATURE_CONTAINER_DECORATION,
                                                TBGridViewContextMenuItemState.EnableWhenItemsSelected,
                                                DisplayIndex = 0, HideIfMapNotAvailable = true)]
        protected void HighlightSelected(object sender, MenuItemEventArgs args)
        {
            // Highlighting of the selected rows is done by the base-class HighlightSelectedItems
            // on the container taken from the wrapper.
            var menuEventArgs = new ElectricMenuEventArgs(args);

            HighlightSelectedItems(menuEventArgs.FeatureContainer);
        }
    }
}
