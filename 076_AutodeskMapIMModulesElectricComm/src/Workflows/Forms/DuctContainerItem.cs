/*
 * Adds ducts to a feature container by having the user pick snap points on the map. Each pick
 * creates a duct, a segment duct that takes the snap point's position number, and a cross-section
 * duct placed at the snap point's geometry and linked to both. Picking repeats until the user
 * cancels the prompt. Subscribers to SnappointSelected can reject a pick, which sends the user
 * back to pick again. The delete and highlight menu actions take the container from the menu
 * arguments and pass it to base class helpers.
 */
using System;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.GridView;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    public class DuctContainerItem : FeatureContainerItem
    {
        #region Public Constants
        public const String MENU_KEY_NEW_DUCT = "NEW_DUCT";
        public const String FEATURE_CONTAINER_DUCT = "Duct";
        public const String DUCT_ICON_NAME = "Conduit";
        /// <summary>
        /// The columns shown in the container grid, held in one static array shared by every
        /// instance.
        /// </summary>
        private static readonly String[] displayColumns = new[] { COLUMN_IMAGE, "FID", 
                                                                  "MODELFC_SELECTOR",  "FID_TEMPLATE",
                                                                  COLUMN_PLACE_HODLER };
        #endregion

        #region Events
        public event EventHandler<SnappointSelectedEventArgs> SnappointSelected;
        #endregion

        public override FeatureClass[] FeatureClasses
        {
            // A new one-element array is built on each read. GetFeatureImage compares feature
            // classes against element 0.
            get { return new[] { Document.Connection.FeatureClasses.Get("EL_DUCT") }; }
        }

        public override String Key
        {
            get { return FEATURE_CONTAINER_DUCT; }
        }

        public override String[] DisplayColumns
        {
            get { return displayColumns; }
        }

        public override Boolean DataComplete
        {
            // Always reports complete, whatever the container holds.
            get { return true; }
        }

        public DuctContainerItem(WorkflowSupport workflowSupport)
            : base(workflowSupport)
        {
        }

        private Snappoint SelectSnappointFromMap()
        {
            FeatureClass snappointClass = Document.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            MapPromptFeatureResult result;
            SnappointSelectedEventArgs args;
            // Prompts again while SelectionSucceed is still false after the event is raised. A
            // cancelled prompt, or one that returns no feature, ends the method with null.
            do
            {
                result = ElectricHelper.SelectFeatureFromMap(new[] { snappointClass }, null, Resources.PromptChooseSnapPoint);
                if (result.Status != MapPromptStatus.OK || result.Feature == null)
                {
                    return null;
                }
                args = new SnappointSelectedEventArgs(result.Feature.FeatureClass, result.Feature.FID);
                OnSnappointSelected(args);
            } while (!args.SelectionSucceed);
            // The feature is read from the class and FID held in the event args, not from the
            // prompt result.
            Feature snappointFeature = args.FeatureClass.GetFeature(args.FID);
            return new Snappoint(snappointFeature);
        }
        #region Overriden Methods
        protected override Feature CreateNew(IFeatureContainer featureContainer, Feature historyFeature)
        {
            Snappoint snappoint = SelectSnappointFromMap();
            // Null means the user cancelled the snap point prompt. CreateNew_Duct's loop stops on
            // this null.
            if (snappoint == null)
            {
                return null;
            }

            IDuct duct = ElectricHelper.FeatureItemFetcher.CreateNew<IDuct>();
            // The duct is inserted before its FID is copied into the segment. In the same way, the
            // segment is inserted before its FID goes into the cross-section duct.
            duct.Insert();

            SegmentDuct segment = SegmentDuct.CreateNew(Document.Connection);
            // The segment takes its position number from the chosen snap point.
            segment.PositionNumber = snappoint.PositionNumber;
            segment.DuctFID = duct.FID;
            segment.Insert();

            CrossSectionDuct crossDuct = CrossSectionDuct.CreateNew(Document.Connection);
            crossDuct.SnappointFID = snappoint.FID;
            crossDuct.Geometry = snappoint.Geometry;
            crossDuct.SegmentDuctFID = segment.FID;
            crossDuct.Insert();

            // Only the duct is added to the container. The segment and cross-section duct are
            // stored but not listed.
            AddNewCreatedFeature(featureContainer, duct.Feature, historyFeature);
            return duct.Feature;
        }

        protected override String GetFeatureImage(Feature feature)
        {
            // Rows from any feature class other than the duct class get the empty icon.
            if (feature.FeatureClass.ID != FeatureClasses[0].ID)
            {
                return DuctContainerItem.EMPTY_ICON_NAME;
            }
            return DUCT_ICON_NAME;
        }
        #endregion
        protected virtual void OnSnappointSelected(SnappointSelectedEventArgs e)
        {
            // Raising the event only when a handler is attached avoids calling a null delegate.
            if (SnappointSelected != null)
            {
                SnappointSelected(this, e);
            }
        }
        #region Constructor menus
        [FeatureContainerNewMenuItem(MENU_KEY_NEW_DUCT, "MenuItemCrossSectionDuct", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.DuctContainerItem.FEATURE_CONTAINER_DUCT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 0)]
        #endregion
        protected void CreateNew_Duct(Object sender, MenuItemEventArgs args)
        {
            // The active command check is skipped on the web product.
            if (ProductInfo.CurrentlyRunning != Product.Web &&
                IsThereActiveCommand())
            {
                return;
            }

            IFeatureContainer featureContainer = sender as IFeatureContainer;
            if (featureContainer == null)
            {
                return;
            }
            Feature feature = null;
            // Creates one duct per loop, with no history feature, until CreateNew returns null
            // because the user cancelled.
            do
            {
                feature = CreateNew(featureContainer, null);

            } while (feature != null);
        }

        #region Data Management Menu Item
        [FeatureContainerMoreMenuItem("DELETE_SELECTED", "FunctionNameDelete", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.DuctContainerItem.FEATURE_CONTAINER_DUCT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 1, HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("DELETE_SELECTED", "FunctionNameDelete", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.DuctContainerItem.FEATURE_CONTAINER_DUCT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 1, HideIfMapNotAvailable = true)]
        #endregion
        protected void DeleteSelected(Object sender, MenuItemEventArgs args)
        {
            // Wraps the menu args to reach the container that holds the selected rows.
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            DeleteSelectedItems(eventArgs.FeatureContainer);
        }

        #region Map Menu Item
        [FeatureContainerMoreMenuItem("HIGHLIGHT_SELECTED", "FunctionNameHighlight", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.DuctContainerItem.FEATURE_CONTAINER_DUCT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 0, HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("HIGHLIGHT_SELECTED", "FunctionNameHighlight", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.DuctContainerItem.FEATURE_CONTAINER_DUCT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 0, HideIfMapNotAvailable = true)]
        #endregion
        protected void HighlightSelected(Object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            HighlightSelectedItems(eventArgs.FeatureContainer);
        }

    }
}
