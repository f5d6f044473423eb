/*
 * Drives the single-click auto takeoff tool. While this tool is active, a section or node clicked
 * in the composite viewer is passed on to the auto-takeoff processor, and the contextual toolbar
 * is kept in step with the grouping option and the selected item. The nested factory creates one
 * instance lazily, and its constructor subscribes to the mediator's click event. init shows and
 * enables the toolbar controls, then calls SynchronizeToSelection, which runs again whenever the
 * grouping option changes and starts each time with Reset. Other toolbar edits reach the selected
 * item through UpdateEntityProperty, and only when exactly one item is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Core.Properties;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.ADRTools
{
    class SingleClickAutoTakeoffTool : Tool, ITakeoffTool
    {
        public class Factory : Tool.Factory
        {

            /// <summary>
            /// Returns one shared instance held in a static field. Only the first call's arguments
            /// are used; later calls get the same tool whatever they pass.
            /// </summary>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if(mTool == null)
                    mTool = new SingleClickAutoTakeoffTool(takeoffInstance, toolsManager);
                return mTool;
            }

            private static Tool mTool = null;
        };

        /// <summary>
        /// Private, so instances come only from Factory.GetTool.
        /// </summary>
        private SingleClickAutoTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "SINGLECLICKAUTOTAKEOFFTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
            // The click event is subscribed only when the viewer is a CompositeViewer. With any
            // other viewer, clicks never reach this tool.
            CompositeViewer sectionViewer = mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (sectionViewer != null)
            {
                sectionViewer.AutoTakeoffMediator.OnAutoTakeoffFired += new EventHandler<ObjectPropertiesChangedMessageEventArgs>(AutoTakeoffMediator_OnAutoTakeoffFired);
            }
        }

        private void AutoTakeoffMediator_OnAutoTakeoffFired(object sender, ObjectPropertiesChangedMessageEventArgs e)
        {
            // The subscription does not depend on which tool is active, so this check drops clicks
            // made while another tool is in use.
            if (mToolsManager.ActiveTool != Identify)
                return;
            else
            {
                // A click is rejected only when both the section href and the node id are empty.
                // Either one alone is enough, and the other is passed on empty.
                if (e == null || (string.IsNullOrEmpty(e.SectionHREF)
                    && string.IsNullOrEmpty(e.SelectedNodeID)))
                {
                    MessageBox.Show(mTakeoffInstance.TakeoffForm.Form,
                        Resources.STR_AUTOTAKEOFF_INVALIDSELECTION, string.Empty);
                    return;
                }
                mTakeoffInstance.TakeoffCore.AutoTakeoffProcessor.StartSingleClickTakeoff(e.SectionHREF, e.SelectedNodeID);
            }
        }

        public override void init()
        {
            base.init();

            BindingEntityChangeEvents();

            // Shows the grouping selector with the processor's current option and enables the
            // hatch and count controls. SynchronizeToSelection then sets visibility, values and
            // enable states for the focused entity.
            List<ToolbarFormat> formatList = new List<ToolbarFormat>();
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.GroupSingleClickAutoObjectsBy, true));
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.GroupSingleClickAutoObjectsBy, mTakeoffInstance.TakeoffCore.AutoTakeoffProcessor.GroupSingleClickObjectsBy));
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchAngle, true));
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchPattern, true));
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchScale, true));
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbol, true));
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbolSize, true));
            mToolsManager.FireUpdateUI(formatList);

            // Runs after the enables above, so the sync's own SetEnable messages, which follow the
            // item's lock state, are sent later.
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }


        #region IContextualTool Members

        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // A grouping change is stored on the processor and the toolbar is rebuilt, because the
            // grouping option decides whether item settings are shown at all.
            if (identify == ContextualToolbarControlIdentify.GroupSingleClickAutoObjectsBy)
            {
                mTakeoffInstance.TakeoffCore.AutoTakeoffProcessor.GroupSingleClickObjectsBy = (SingleClickAutoTakeoffOption)value;
                SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
            }
            else
            {
                ReadOnlyCollection<ITakeoffEntity> entities = mTakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;
                // The first selected entity, or null when nothing is selected.
                ITakeoffEntity focusedEntity = entities.Count > 0 ? entities[0] : null;
                if (focusedEntity == null)
                    return;

                // A selected object is resolved to its parent item. Any other entity counts only
                // if it is itself an item.
                ITakeoffItem takeoffItem = focusedEntity is ITakeoffObject ? focusedEntity.Parent as ITakeoffItem : focusedEntity as ITakeoffItem;
                // Edits apply only when exactly one selected entity resolves to an item. With
                // several selected, nothing is changed.
                if (entities.Count != 1 || takeoffItem == null)
                    return;

                UpdateEntityProperty(identify, value);
            }
            
        }

        /// <summary>
        /// Returns false only when a single selection that is not a group, assembly, component or
        /// root fails to resolve to an item. Every other path returns true, including those that
        /// skip the item controls.
        /// </summary>
        public bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
        {
            // Reset runs before any early return, so every call sends its reset messages, even one
            // with no focused entity.
            Reset();
            if (focusedEntity == null)
                return true;

            // Grouping by family name makes items of its own, so the selected item's settings do not apply.
            bool isGroupByNone = mTakeoffInstance.TakeoffCore.AutoTakeoffProcessor.GroupSingleClickObjectsBy == SingleClickAutoTakeoffOption.GroupByFamilyName;
            ReadOnlyCollection<ITakeoffEntity> entities = mTakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;
            // Example: with three entities selected this is true, so the method returns with only
            // the reset applied. With exactly one, the outcome depends on the entity type checked
            // next.
            bool isValidItems = (entities.Count > 1) || (entities.Count == 0);
            
            if (!isValidItems)
            {
                // A single group, assembly, component or root is treated like a multiple
                // selection, so no item settings are shown.
                if (focusedEntity is ITakeoffGroup || focusedEntity is ITakeoffAssembly || focusedEntity is ITakeoffComponent
                    || focusedEntity is ITakeoffRoot)
                {
                    isValidItems = true;
                }
            }
            if (isGroupByNone || isValidItems)
                return true;

            ITakeoffItem takeoffItem = focusedEntity is ITakeoffObject ? focusedEntity.Parent as ITakeoffItem : focusedEntity as ITakeoffItem; 
            if (takeoffItem == null)
                return false;

            IList<ToolbarFormat> formats = new List<ToolbarFormat>();
            formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.ItemColor, true));
            // FromArgb(255, color) keeps the item color's RGB but sets full alpha, so the color
            // swatch is opaque; opacity is shown by its own control.
            formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, Color.FromArgb(255, takeoffItem.Color)));

            formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.Opacity, true));
            formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)takeoffItem.Opacity));

            // An undefined item shows color and opacity but with both disabled, and gets no hatch
            // or count controls.
            if (takeoffItem is IUndefinedTakeoffItem)
            {
                formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, false));
                formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, false));
            }
            else
            {
                // Locked items show their settings read-only, because every SetEnable below uses
                // this flag.
                bool hasPermission = !takeoffItem.Locked;
                formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, hasPermission));
                formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, hasPermission));

                if (takeoffItem is IAreaTakeoffItem)
                {
                    IAreaTakeoffItem areaItem = takeoffItem as IAreaTakeoffItem;
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchAngle, true));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchAngle, areaItem.Hatch.Angle));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchAngle, hasPermission));

                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchPattern, true));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchPattern, areaItem.Hatch.Data));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchPattern, hasPermission));

                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchScale, true));
                    // Scale is stored as a fraction and shown as a percentage: 0.75 becomes 75.
                    double sizePercent = areaItem.Hatch.Scale * 100;
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchScale, sizePercent));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchScale, hasPermission));
                }
                else if (takeoffItem is ICountTakeoffItem)
                {
                    ICountTakeoffItem countItem = takeoffItem as ICountTakeoffItem;
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.CountSymbol, true));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbol, countItem.Symbol));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbol, hasPermission));

                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.CountSymbolSize, true));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbolSize, countItem.SymbolSize));
                    formats.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbolSize, hasPermission));
                }
            }
            // All formats go out in one FireUpdateUI call, after the reset messages sent at the
            // start.
            mToolsManager.FireUpdateUI(formats);
            
            return true;
        }

        #endregion

        #region IRibbonTool Members
        /// <summary>
        /// Returns the inherited SelectedItemList, so the items updated are the currently selected
        /// ones.
        /// </summary>
        protected override IList<ITakeoffItem> UpdatingItemList
        {
            get
            {
                return SelectedItemList;
            }
        }

        #endregion


        /// <summary>
        /// Sends a Utility message for the transfer control with a null value. A separate call then
        /// marks the grouping selector visible again, so it is shown whatever the first message
        /// changed.
        /// </summary>
        private void Reset()
        {
            mToolsManager.FireUpdateUI(new ToolbarFormat(ToolbarFormat.FormatIdentify.Utility, ContextualToolbarControlIdentify.ContextualToolbarControlIdentify_Transfer, null));
            List<ToolbarFormat> formatList = new List<ToolbarFormat>();
            formatList.Add(new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.GroupSingleClickAutoObjectsBy, true));
            mToolsManager.FireUpdateUI(formatList);
        }

    }
}
