using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Forms;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Lists the snap points of a cross section in the feature container, including those produced
    /// by an array control that are not yet added to the container.
    /// </summary>
    public class SnappointContainerItem : FeatureContainerItem
    {
        public const string MENU_KEY_NEW_SNAPPOINT_SINGLE = "NEW_SNAPPOINT_SINGLE";
        public const string MENU_KEY_NEW_SNAPPOINT_ARRAY = "NEW_SNAPPOINT_ARRAY";
        public const string FEATURE_CONTAINER_SNAPPOINT = "FEATURE_CONTAINER_SNAPPOINT";
        public const string ASSIGNED_SNAPOINT_ICON_NAME = "SnappointAssigned";
        public const string UNASSIGNED_SNAPPOINT_ICON_NAME = "SnappointUnassigned";
        private static readonly String[] defaultDisplayColumns = new[] { COLUMN_IMAGE, "FID", Snappoint.ATTRIBUTE_IS_ASSIGNED, Snappoint.ATTRIBUTE_POSITION_NUMBER, COLUMN_PLACE_HODLER };
        private readonly SnappointArrayData snappontArrayData;
        private String[] displayColumns;

        /// <summary>
        /// Row number, counting from 1, of the last assigned snap point, taken as its position
        /// number divided by 1000 plus one. For example, position 2005 gives row 3. With no
        /// assigned snap points the result is 1.
        /// </summary>
        public long CurAssignedRow
        {
            get
            {
                var sortedSnappoints = GetSortedSnappoints(true);
                if (sortedSnappoints.Count == 0)
                {
                    return 1;
                }
                // The sorted list is keyed by position number, so the last entry holds the highest
                // one.
                var positionNumber = sortedSnappoints[sortedSnappoints.Count - 1].PositionNumber.Value;
                return positionNumber / 1000 + 1;
            }
        }

        /// <summary>
        /// Next free number for an unassigned snap point, one above the highest existing position
        /// number, or 1 when none exist.
        /// </summary>
        public long CurUnAssignedNumber
        {
            get
            {
                var sortedSnappoints = GetSortedSnappoints(false);
                if (sortedSnappoints.Count == 0)
                {
                    return 1;
                }
                var positionNumber = sortedSnappoints[sortedSnappoints.Count - 1].PositionNumber.Value;
                return positionNumber + 1;
            }
        }

        public override FeatureClass[] FeatureClasses
        {
            get { return new[] { Document.Connection.FeatureClasses.Get("EL_SNAPPOINT") }; }
        }

        public override String Key
        {
            get { return FEATURE_CONTAINER_SNAPPOINT; }
        }

        public override String[] DisplayColumns
        {
            get
            {
                if (displayColumns == null)
                {
                    return SnappointContainerItem.defaultDisplayColumns;
                }
                return displayColumns;
            }
        }

        public override Boolean DataComplete
        {
            // The container counts as complete once it holds at least one snap point.
            get { return FeatureCount != 0; }
        }

        public SnappointContainerItem(WorkflowSupport workflowSupport, Boolean onlyCreateUnassigned)
            : base(workflowSupport)
        {
            // Created once per container item, so settings, pending array snap points and the
            // counters are all shared across every menu action.
            snappontArrayData = new SnappointArrayData(workflowSupport, onlyCreateUnassigned);
            FeatureClass snappointClass = Document.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            snappointClass.Deleted += new FidEventHandler(Snappoint_Deleted);
        }

        public override void RetrieveSettings(string settingThema, string settingKey, Dependency dependency)
        {
            base.RetrieveSettings(settingThema, settingKey, dependency);
            snappontArrayData.RetrieveSettings(settingThema, settingKey, dependency);
        }

        public override void SaveSettings(string settingThema, string settingKey, Dependency dependency)
        {
            base.SaveSettings(settingThema, settingKey, dependency);
            snappontArrayData.SaveSettings(settingThema, settingKey, dependency);
        }

        /// <summary>
        /// Passing null returns every snap point. Passing true or false returns only those whose
        /// IsAssigned matches, and snap points with no IsAssigned value are then left out.
        /// </summary>
        public List<Snappoint> GetSnappoints(Boolean? isAssigned)
        {
            FeatureList snappointList = GetFeatures();
            List<Snappoint> snappoints = new List<Snappoint>(snappointList.Count);
            foreach (Feature feature in snappointList)
            {
                Snappoint snappoint = new Snappoint(feature);
                if (!isAssigned.HasValue)
                {
                    snappoints.Add(snappoint);
                }
                else
                {
                    Boolean? sa = snappoint.IsAssigned;
                    if (sa.HasValue)
                    {
                        Boolean snappointIsAssigned = snappoint.IsAssigned.Value;
                        if (snappointIsAssigned == isAssigned && isAssigned.HasValue)
                        {
                            snappoints.Add(snappoint);
                        }
                    }
                }
            }
            return snappoints;
        }

        public void SetDisplayColumn(String[] columns)
        {
            displayColumns = columns;
        }

        /// <summary>
        /// Merges container snap points with pending array snap points, ordered ascending by
        /// position number. When a position number occurs more than once, only the first one seen
        /// is kept, and container features are seen before array ones. The capacity is only a
        /// presize hint.
        /// </summary>
        public IList<Snappoint> GetSortedSnappoints(Boolean isAssigned)
        {
            List<Snappoint> snappointList = GetSnappoints(isAssigned);
            SortedList<Int64, Snappoint> sortedSnappoints = new SortedList<Int64, Snappoint>(snappointList.Count + snappontArrayData.Snappoints.Count);
            foreach (Snappoint snappoint in snappointList)
            {
                // IsAssigned.Value throws if a snap point has no assigned flag. The container list
                // was already filtered, but array snap points are not.
                if (isAssigned == snappoint.IsAssigned.Value)
                {
                    if (!sortedSnappoints.ContainsKey(snappoint.PositionNumber.Value))
                    {
                        sortedSnappoints.Add(snappoint.PositionNumber.Value, snappoint);
                    }
                }
            }
            foreach (Snappoint snappoint in snappontArrayData.Snappoints)
            {
                if (isAssigned == snappoint.IsAssigned.Value)
                {
                    if (!sortedSnappoints.ContainsKey(snappoint.PositionNumber.Value))
                    {
                        sortedSnappoints.Add(snappoint.PositionNumber.Value, snappoint);
                    }
                }
            }
            return sortedSnappoints.Values;
        }
        #region Events

        /// <summary>
        /// Keeps the array data in step when a snap point is deleted anywhere, not only from this
        /// container. The event stays subscribed for the lifetime of the snap point class.
        /// </summary>
        private void Snappoint_Deleted(object sender, FidEventArgs e)
        {
            if (snappontArrayData.Snappoints.Contains(e.FID))
            {
                foreach (Snappoint snappoint in snappontArrayData.Snappoints)
                {
                    if (snappoint.FID == e.FID)
                    {
                        // The removal is followed by a break, so the foreach never continues over
                        // the modified collection.
                        snappontArrayData.Snappoints.Remove(snappoint);
                        break;
                    }
                }
            }
            // Only one counter is refreshed per deletion. The unassigned number is checked only
            // when the assigned row is unchanged.
            Int64 curAssignedRow = CurAssignedRow;
            if (curAssignedRow != snappontArrayData.CurAssignedRow)
            {
                snappontArrayData.CurAssignedRow = curAssignedRow;
            }
            else
            {
                Int64 curUnassingedNumber = CurUnAssignedNumber;
                if (curUnassingedNumber != snappontArrayData.CurUnassignedNumber)
                {
                    snappontArrayData.CurUnassignedNumber = CurUnAssignedNumber;
                }
            }
        }
        #endregion
        #region Digitize Snappoints
        /// <summary>
        /// Repeats digitizing until the user cancels, which makes CreateNew return null.
        /// </summary>
        private void DigitizeSingleSnappoint(IFeatureContainer featureContainer)
        {
            Feature snappoint = null;
            do
            {
                snappoint = CreateNew(featureContainer, null);
            } while (snappoint != null);
        }
        #endregion
        #region Overriden Methods
        /// <summary>
        /// New snap points always start unassigned, and their position number and order both take
        /// the next unassigned number. The number must be read before AddNewCreatedFeature so the
        /// new point does not count itself.
        /// </summary>
        protected override Feature CreateNew(IFeatureContainer featureContainer, Feature historyFeature)
        {
            // Only the first digitized point is used, even if several are returned.
            FeatureList selectedFeatures = Document.Map.DigitizeFeatures(FeatureClasses[0], FeatureClassType.Point, Resources.DigitizeSnappoint, null, true);
            if (selectedFeatures == null || selectedFeatures.Count <= 0)
                return null;
            Snappoint snappoint = new Snappoint(selectedFeatures[0]);
            snappoint.IsAssigned = false;
            snappoint.PositionNumber = CurUnAssignedNumber;
            snappoint.PositionOrder = snappoint.PositionNumber;
            snappoint.DocumentOrientation = DocumentOrientation.FromMathOrientation(Document.Connection, MathOrientation.ReferenceDirection);
            snappoint.Update();
            AddNewCreatedFeature(featureContainer, snappoint.Feature, historyFeature);
            return snappoint.Feature;
        }
        protected override String GetFeatureImage(Feature feature)
        {
            if (feature.FeatureClass.ID != FeatureClasses[0].ID)
            {
                return SnappointContainerItem.EMPTY_ICON_NAME;
            }
            Snappoint snappoint = new Snappoint(feature);
            if (!snappoint.IsAssigned.HasValue)
            {
                return SnappointContainerItem.EMPTY_ICON_NAME;
            }
            if (snappoint.IsAssigned.Value)
            {
                return ASSIGNED_SNAPOINT_ICON_NAME;
            }
            return UNASSIGNED_SNAPPOINT_ICON_NAME;
        }
        #endregion

        #region New Methods

        #region Constructor menus
        [FeatureContainerNewMenuItem(MENU_KEY_NEW_SNAPPOINT_SINGLE, "MenuItemSnapPointSingle", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.SnappointContainerItem.FEATURE_CONTAINER_SNAPPOINT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 0)]
        [FeatureContainerNewMenuItem(MENU_KEY_NEW_SNAPPOINT_ARRAY, "MenuItemSnapPointArray", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.SnappointContainerItem.FEATURE_CONTAINER_SNAPPOINT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 1)]
        #endregion
        protected void CreateNew_SnapPoint(Object sender, MenuItemEventArgs args)
        {
            try
            {
                // The active command check is skipped on the web product.
                if (ProductInfo.CurrentlyRunning != Product.Web &&
                    IsThereActiveCommand())
                {
                    return;
                }

                if (!ElectricHelper.CheckActionStartConditions(true))
                {
                    return;
                }
                IFeatureContainer featureContainer = sender as IFeatureContainer;
                if (featureContainer == null)
                {
                    return;
                }
                // The array control's Closed handler reads this container, so it must be set
                // before the control is shown.
                snappontArrayData.FeatureContainer = featureContainer;
                switch (args.MenuItemAttribute.Key)
                {
                    case MENU_KEY_NEW_SNAPPOINT_SINGLE:
                        DigitizeSingleSnappoint(featureContainer);
                        break;
                    case MENU_KEY_NEW_SNAPPOINT_ARRAY:
                        // Seeds the array control with the current counters so its numbering
                        // continues after the existing snap points.
                        snappontArrayData.CurAssignedRow = CurAssignedRow;
                        snappontArrayData.CurUnassignedNumber = CurUnAssignedNumber;

#if SNAPPOINT_ARRAY_CONTROLS // the array controls stay out: SnappointArrayCtrlDesktop is in no part, and the web half names ImageNames and Label.TextAlignHorizontal of another version
                        if (ProductInfo.CurrentlyRunning != Product.Web)
                        {
                            SnappointArrayCtrlDesktop snappointArrayCtrl = new SnappointArrayCtrlDesktop(snappontArrayData);
                            WorkflowSupport.WorkflowExplorerFlyIn.ShowControl(snappointArrayCtrl, true);
                            // The handler is attached after ShowControl, so it relies on the
                            // control not closing while it is being shown.
                            snappointArrayCtrl.Closed += SnappointArrayCtrl_Closed;

                        }
                        else
                        {
                            SnappointArrayCtrlWeb snappointArrayCtrl = new SnappointArrayCtrlWeb(snappontArrayData);
                            WorkflowSupport.WorkflowExplorerFlyIn.ShowControl(snappointArrayCtrl, true);
                            snappointArrayCtrl.Closed += SnappointArrayCtrl_Closed;
                        }
#endif
                        break;
                }
            }
            catch(System.Exception e)
            {
                // Rethrows only when the shared handler does not take the exception.
                if (!e.HandleException(Document, Electric.Common.Properties.Resources.ModuleName, ElectricHelper.CustomExceptionHandler))
                {
                    throw;
                }
            }
        }

        #region Data Management Menu Item
        [FeatureContainerMoreMenuItem("DELETE_SELECTED", "FunctionNameDelete", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.SnappointContainerItem.FEATURE_CONTAINER_SNAPPOINT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 1, HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("DELETE_SELECTED", "FunctionNameDelete", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.SnappointContainerItem.FEATURE_CONTAINER_SNAPPOINT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 1, HideIfMapNotAvailable = true)]
        #endregion
        protected void DeleteSelected(Object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            DeleteSelectedItems(eventArgs.FeatureContainer);
        }

        #region Map Menu Item
        [FeatureContainerMoreMenuItem("HIGHLIGHT_SELECTED", "FunctionNameHighlight", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.SnappointContainerItem.FEATURE_CONTAINER_SNAPPOINT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 0, HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("HIGHLIGHT_SELECTED", "FunctionNameHighlight", Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms.SnappointContainerItem.FEATURE_CONTAINER_SNAPPOINT, TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 0, HideIfMapNotAvailable = true)]
        #endregion
        protected void HighlightSelected(Object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            HighlightSelectedItems(eventArgs.FeatureContainer);
        }

        #endregion

        /// <summary>
        /// Moves the snap points built by the array control into the container, or adds them
        /// directly when no container was recorded, then empties the pending list so they are not
        /// merged twice.
        /// </summary>
        private void SnappointArrayCtrl_Closed(Object sender, EventArgs e)
        {
            IFeatureContainer container = snappontArrayData.FeatureContainer;
            // Batches map redraws while the features are added.
            using (Document.Map.InitiateDrawBurst(true))
            {
                foreach (Snappoint snappoint in snappontArrayData.Snappoints)
                {
                    if (container == null)
                        AddFeature(snappoint.Feature);

                    else
                        AddNewCreatedFeature(container, snappoint.Feature, null);
                }
                snappontArrayData.Snappoints.Clear();
            }
            WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls(false);
        }
    }
}
