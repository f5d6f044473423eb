using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
using Autodesk.Takeoff.Utilities.Color;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// The super class of contextual tools, such as Stamp, takeoff
    /// </summary>
    internal abstract class Tool
    {
        protected string mIdentify;
        protected ITakeoffInstance mTakeoffInstance;
        protected ToolsManager mToolsManager;

        /// <summary>
        /// Abstract factory creating engineering specific tool objects
        /// </summary>
        public class Factory
        {
            /// <summary>
            /// Construct a tool, the caller must override this method, that can invoking specific engineering takeoff tool object
            /// </summary>
            /// <param name="takeoffInstance">TakeoffInstance object</param>
            /// <param name="toolsManager">Tools manager reference</param>
            /// <returns>An takeoff engineering specific tool instance</returns>
            [Obsolete("You should create a new method in derived class to create tool", true)]
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                return null;
            }
        }

        /// <summary>
        /// Identify name of this tool. A unique string identify attribute representing this tool
        /// </summary>
        public string Identify
        {
            get { return mIdentify; }
        }

        /// <summary>
        /// Initialize tool with specific options
        /// </summary>
        public virtual void init()
        {
            mToolsManager.FireToolInitializing(mIdentify);
        }

        /// <summary>
        /// Executing when any value changed of context toolbar controls
        /// </summary>
        /// <param name="identify">Control identify</param>
        /// <param name="value">Control value</param>
        public virtual void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            return;
        }

        /// <summary>
        /// Set the enable/disable status of context control
        /// </summary>
        /// <param name="controlIdentify">Identify of context control</param>
        /// <param name="enabled">Specify whether the control is enable or disabled</param>
        internal virtual void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
        }

        /// <summary>
        /// Set the value of context control
        /// </summary>
        /// <param name="controlIdentify">Identify of context control, which exactly identify which toolbar item will be updated</param>
        /// <param name="value">Represent the value of a toolbar item</param>
        internal virtual void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
        }

        #region Protected methods

        /// <summary>
        /// Bind TakeoffEvent
        /// </summary>
        protected void BindingEntityChangeEvents()
        {
            ITakeoffEventManager eventManager = mTakeoffInstance.TakeoffCore.TakeoffEventManager;

            // Handlers are added on each call with no matching removal, so calling this more than
            // once delivers each event several times.
            if (eventManager != null)
            {
                eventManager.OnEntityMoved += new EventHandler<MoveEntityEventArgs>(HandleTakeoffChangeEvent);
                eventManager.OnEntitiesLockedChanged += new EventHandler<StatesChangedEntitiesArgs>(HandleTakeoffChangeEvent);
                eventManager.OnEntitiesVisibleChanged += new EventHandler<StatesChangedEntitiesArgs>(HandleTakeoffChangeEvent);
            }
        }

        /// <summary>
        /// Handling any Takeoff event
        /// </summary>
        /// <param name="sender">Event trigger</param>
        /// <param name="e">event args</param>
        protected void HandleTakeoffChangeEvent(object sender, EventArgs e)
        {
            // Only tools that implement ITakeoffTool react. Move, lock and visibility changes then
            // resync the tool to the current focus.
            if (e != null)
            {
                ITakeoffEntity focusedEntity = mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity;
                ITakeoffTool selectTool = this as ITakeoffTool;
                if (selectTool != null)
                {
                    selectTool.SynchronizeToSelection(focusedEntity);
                }
            }
        }

        /// <summary>
        /// Get target item of specified entity
        /// </summary>
        /// <param name="focusedEntity">An ITakeoffEntity object</param>
        /// <returns>ITakeoffItem object</returns>
        protected ITakeoffItem GetTargetItem(ITakeoffEntity focusedEntity)
        {
            ITakeoffItem item = null;
            // An object resolves to its parent item, and an item resolves to itself. Any other
            // entity, or null, falls through to the uncategorized item.
            if ((focusedEntity is ITakeoffObject) && (focusedEntity.Parent != null))
            {
                item = focusedEntity.Parent as ITakeoffItem;
            }
            else if (focusedEntity is ITakeoffItem)
            {
                item = focusedEntity as ITakeoffItem;
            }

            // When the focused entity does not lead to an item of this tool's type, the
            // uncategorized item of that type is used instead. With the base type None this is
            // the path always taken.
            if ((item == null) || (item.Type != TargetEntityType))
            {
                item = mTakeoffInstance.ActiveProject.EntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(TargetEntityType) as ITakeoffItem;
            }

            return item;
        }

        /// <summary>
        /// Get target item type what we need to process
        /// </summary>
        protected virtual TakeoffEntityType TargetEntityType
        {
            get { return TakeoffEntityType.None; }
        }

        /// <summary>
        /// Get selected item list, the object which is visible should be classified to its parent
        /// </summary>
        protected IList<ITakeoffItem> SelectedItemList
        {
            get
            {
                List<ITakeoffItem> itemList = new List<ITakeoffItem>();

                //seek selected itemList
                IList<ITakeoffItem> selectedItems = null;
                // Items come from the selection provider first, then the parents of selected
                // objects are added. Duplicates are dropped, so an item selected both directly and
                // through its objects appears once. The order follows the selection order.
                mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffItem(mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref selectedItems);
                if ((selectedItems != null) && (selectedItems.Count > 0))
                {
                    foreach (ITakeoffItem item in selectedItems)
                    {
                        if (!itemList.Contains(item))
                        {
                            itemList.Add(item);
                        }
                    }
                }

                //seek selected object list
                ITakeoffItem parentItem;
                IList<ITakeoffObject> selectedObjects = null;
                mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffObject(mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref selectedObjects);
                if ((selectedObjects != null) && (selectedObjects.Count > 0))
                {
                    foreach (ITakeoffObject obj in selectedObjects)
                    {
                        parentItem = obj.Parent as ITakeoffItem;
                        // The parent may be null when the cast fails, and a single null entry can
                        // then be added to the list.
                        if (!itemList.Contains(parentItem))
                        {
                            itemList.Add(parentItem);
                        }
                    }
                }

                return itemList;
            }
        }

        /// <summary>
        /// Investigate whether the target item is focused(the focused entity is target item or target item's visible object) or not
        /// </summary>
        /// <param name="target">An ITakeoffItem instance</param>
        /// <returns>true if is focused, otherwise false</returns>
        protected bool IsTargetFocused(ITakeoffItem target)
        {
            ITakeoffEntity focusedEntity = mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity;

            // A null target matches a null focused entity here and counts as focused.
            if (target == (focusedEntity as ITakeoffItem))
            {
                return true;
            }

            // An item also counts as focused when one of its objects holds the focus.
            if ((focusedEntity != null) && (focusedEntity.Parent != null) && (target == (focusedEntity.Parent as ITakeoffItem)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the updating itemList it should be updated the tool properties from ContextualToolbar/Ribbonbar property value to QTO data.
        /// </summary>
        protected virtual IList<ITakeoffItem> UpdatingItemList
        {
            get
            {
                // By default only the item resolved from the focused entity is updated, so the
                // list always has exactly one entry, which may be null.
                return new List<ITakeoffItem> { GetTargetItem(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity) };
            }
        }

        /// <summary>
        /// Update(set new value) QTO data from ContextualToolbar/Ribbonbar property
        /// </summary>
        /// <param name="identify">Identify of specific ContextualToolbar/Ribbonbar filed</param>
        /// <param name="value">Value</param>
        protected void UpdateEntityProperty(ContextualToolbarControlIdentify identify, object value)
        {
            IList<ITakeoffItem> itemList = UpdatingItemList;
            // A null or empty list means there is nothing to change, and no command block is
            // created.
            if (itemList == null || itemList.Count == 0)
            {
                return;
            }

            // All per-item changes go into one block, so a single toolbar change over several
            // items is undone as one step.
            UndoableCommandBlock commandBlock = new UndoableCommandBlock();
            foreach (ITakeoffItem item in itemList)
            {
                switch (identify)
                {
                    case ContextualToolbarControlIdentify.ItemColor:
                    case ContextualToolbarControlIdentify.Opacity:
                        // The casts in this switch assume the toolbar sends the matching boxed
                        // type for each identifier. A mismatched type throws InvalidCastException.
                        // The swatch sends a Color; the opacity control sends its percent as a
                        // long, as it is shown, which is turned into an alpha here.
                        Color newRGB = (identify == ContextualToolbarControlIdentify.ItemColor) ? (Color)value : Color.FromArgb(OpacityConvertor.OpacityToAlpha((byte)(long)value), item.Color);
                        // Colour and opacity edit the same Color value. A swatch change keeps the
                        // item's alpha and takes only the RGB, while an opacity change keeps the
                        // item's RGB and takes only the alpha. For example, an item of (A=128,
                        // R=10, G=20, B=30) given a red swatch becomes (128, 255, 0, 0), and given
                        // opacity 100 becomes (255, 10, 20, 30).
                        Color newColor = (identify == ContextualToolbarControlIdentify.ItemColor) ? Color.FromArgb(item.Color.A, newRGB) : Color.FromArgb(newRGB.A, item.Color);
                        // A command is queued only when the value really differs, so re-sending
                        // the current value adds no undo step.
                        if (item.Color != newColor)
                        {
                            TakeoffItemColorModifyCmd cmd = new TakeoffItemColorModifyCmd(mTakeoffInstance, item, item.Color, newColor);
                            commandBlock.AddCommand(cmd);
                        }
                        break;
                    case ContextualToolbarControlIdentify.CountSymbol:
                        int newSymbol = (int)value;
                        if (item.Symbol != newSymbol)
                        {
                            TakeoffItemSymbolModifyCmd cmd = new TakeoffItemSymbolModifyCmd(mTakeoffInstance, item, item.Symbol, newSymbol);
                            commandBlock.AddCommand(cmd);
                        }
                        break;
                    case ContextualToolbarControlIdentify.CountSymbolSize:
                        int newSize = (int)value;
                        if (item.SymbolSize != newSize)
                        {
                            TakeoffItemSymbolSizeModifyCmd cmd = new TakeoffItemSymbolSizeModifyCmd(mTakeoffInstance, item, item.SymbolSize, newSize);
                            commandBlock.AddCommand(cmd);
                        }
                        break;
                    case ContextualToolbarControlIdentify.HatchAngle:
                        IAreaTakeoffItem atItem = item as IAreaTakeoffItem;
                        // Hatch edits apply only to area items that already have a hatch. Other
                        // items in the list are skipped without a command.
                        if ((atItem != null) && (atItem.Hatch != null))
                        {
                            double newAngle = (double)value;
                            if (newAngle != atItem.Hatch.Angle)
                            {
                                // The hatch command always takes data, scale and angle together,
                                // so the values not being edited are passed through unchanged.
                                ModifyAreaItemHatchCommand cmd = new ModifyAreaItemHatchCommand(mTakeoffInstance, atItem, atItem.Hatch.Data, atItem.Hatch.Scale, newAngle);
                                commandBlock.AddCommand(cmd);
                            }
                        }
                        break;
                    case ContextualToolbarControlIdentify.HatchScale:
                        IAreaTakeoffItem atItem2 = item as IAreaTakeoffItem;
                        if ((atItem2 != null) && (atItem2.Hatch != null))
                        {
                            double newScale = (double)value / 100;
                            if (newScale != atItem2.Hatch.Scale)
                            {
                                ModifyAreaItemHatchCommand cmd = new ModifyAreaItemHatchCommand(mTakeoffInstance, atItem2, atItem2.Hatch.Data, newScale, atItem2.Hatch.Angle);
                                commandBlock.AddCommand(cmd);
                            }
                        }
                        break;
                    case ContextualToolbarControlIdentify.HatchPattern:
                        IAreaTakeoffItem atItem3 = item as IAreaTakeoffItem;
                        if ((atItem3 != null) && (atItem3.Hatch != null))
                        {
                            ITakeoffHatchData newData = value as ITakeoffHatchData;
                            // Hatch data is compared by reference here, not by content.
                            if (newData != atItem3.Hatch.Data)
                            {
                                ModifyAreaItemHatchCommand cmd = new ModifyAreaItemHatchCommand(mTakeoffInstance, atItem3, newData, atItem3.Hatch.Scale, atItem3.Hatch.Angle);
                                commandBlock.AddCommand(cmd);
                            }
                        }
                        break;
                }
            }

            // Nothing is sent when every item already held the value, which leaves the undo
            // history and the toolbar untouched.
            if (commandBlock.CommandList.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.OnCommandEvent(commandBlock);

                ITakeoffTool selectTool = this as ITakeoffTool;
                if (selectTool != null && itemList.Count > 0)
                {
                    // Only the first updated item is used to refresh the tool and toolbar after
                    // the change.
                    selectTool.SynchronizeToSelection(itemList[0]);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Stamp engineering specific tool, declared as a singleton
    /// </summary>
    internal class StampTool : Tool
    {
        public new class Factory : Tool.Factory
        {
            private static Tool mTool;

            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // The first call fixes the instance, and later calls return it even when they pass
                // a different takeoff instance or manager.
                if (mTool == null)
                {
                    mTool = new StampTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }

        /// <summary>
        /// Construct a stamp tool, private, stamp tool is a singleton
        /// </summary>
        /// <param name="takeoffInstance">TakeoffInstance object</param>
        /// <param name="toolsManager">Tools manager reference</param>
        private StampTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            // This identifier is passed to FireToolInitializing when init runs.
            this.mIdentify = "STAMPTOOL";

            this.mTakeoffInstance = takeoffInstance;
            this.mToolsManager = toolsManager;
        }

        public override void init()
        {
            // The base init announces initialization before the stamp colour editor is shown.
            base.init();

            //set context tool bar color editor
            List<ToolbarFormat> toolbarFormatList = new List<ToolbarFormat>();
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.ItemColor, true);
            toolbarFormatList.Add(toolbarFormat);
            mToolsManager.FireUpdateUI(toolbarFormatList);
        }

        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // Only these identifiers are forwarded to the shared command handler, and all others
            // are ignored. If no command manager is present, the change is dropped.
            switch (identify)
            {
                case ContextualToolbarControlIdentify.Stamp:
                case ContextualToolbarControlIdentify.ItemColor:
                    ITakeoffCommandsManager cmdMgr = mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;
                    if (cmdMgr != null)
                    {
                        cmdMgr.ExcuteCommand(CommandIdentifiers.ContextualToolbarADRCmd, new ContextualToolbarADRCmdContext(identify, value));
                    }
                    break;
            }
        }

        /// <summary>
        /// Set the enable/disable status of context control
        /// </summary>
        /// <param name="controlIdentify">Identify of context control</param>
        /// <param name="enabled">Specify whether the control is enable or disabled</param>
        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            // The format is FormatVisible, so "enabled" here shows or hides the control rather
            // than greying it out.
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, controlIdentify, enabled);
            mToolsManager.FireUpdateUI(toolbarFormat);
        }

        /// <summary>
        /// Set the value of context control
        /// </summary>
        /// <param name="controlIdentify">Identify of context control, which exactly identify which toolbar item will be updated</param>
        /// <param name="value">Represent the value of a toolbar item</param>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);
            mToolsManager.FireUpdateUI(toolbarFormat);
        }
    }

    /// <summary>
    /// CommonAreaTakeoffTool will be the base specific-engineering tool
    /// </summary>
    internal class CommonAreaTakeoffTool : Tool, ITakeoffTool
    {
        #region Internal methods

        /// <summary>
        /// Initialize tool with specific options
        /// </summary>
        public override void init()
        {
            // The order matters here. The base init announces the tool, then the event handlers
            // are bound, and only then is the initial sync run so the toolbar reflects the current
            // focus.
            base.init();
            BindingEntityChangeEvents();

            UpdateToolProperties();
        }

        /// <summary>
        /// Synchronize tool properties to specified entity
        /// </summary>
        /// <param name="focusedEntity">Focused entity in selection set</param>
        /// <returns>Always true</returns>
        public virtual bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
        {
            ITakeoffItem targetItem = GetTargetItem(focusedEntity);

            // The editor is updated before the toolbar. Both use the same resolved item, which may
            // be the uncategorized one.
            UpdateTool(targetItem);
            UpdateContextualToolBar(targetItem);

            // The return value carries no information, because the method always returns true.
            return true;
        }

        /// <summary>
        /// Update tool properties from selection set
        /// </summary>
        public virtual void UpdateToolProperties()
        {
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        /// <summary>
        /// Executing when any value changed of context toolbar controls
        /// </summary>
        /// <param name="identify">Control identify</param>
        /// <param name="value">Control value</param>
        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            UpdateEntityProperty(identify, value);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Get target item type what we need to process
        /// </summary>
        protected override TakeoffEntityType TargetEntityType
        {
            get
            {
                return TakeoffEntityType.Area;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Update contextural toolbar from specified item
        /// </summary>
        /// <param name="targetItem">Target item</param>
        private void UpdateContextualToolBar(ITakeoffItem targetItem)
        {
            List<ToolbarFormat> toolbarFormatList = new List<ToolbarFormat>();

            //for tool serial control visibles
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.ItemColor, true);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.Opacity, true);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchPattern, true);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchAngle, true);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchScale, true);
            toolbarFormatList.Add(toolbarFormat);

            if (targetItem == null)
            {
                // With no item, the toolbar shows the default colour fully opaque, the default
                // opacity, no pattern, angle 0 and scale 100. All controls are then disabled.
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, Color.FromArgb(255, TakeoffUISettings.Colors.DefaultColor));
                toolbarFormatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)TakeoffUISettings.Colors.DefaultOpacity);
                toolbarFormatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchPattern, null);
                toolbarFormatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchAngle, 0d);
                toolbarFormatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchScale, 100d);
                toolbarFormatList.Add(toolbarFormat);
                // The enabled states are sent in their own update, before the value list is sent
                // below.
                EnableContextualToolBar(false);
            }
            else
            {
                // Alpha is forced to 255 so the swatch shows the pure colour. Opacity is reported
                // separately as a long.
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, Color.FromArgb(255, targetItem.Color));
                toolbarFormatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)targetItem.Opacity);
                toolbarFormatList.Add(toolbarFormat);

                IAreaTakeoffItem ODATargetItem = targetItem as IAreaTakeoffItem;
                // With no hatch, the pattern, angle and scale values are left as they were on the
                // toolbar.
                if ((ODATargetItem != null) && (ODATargetItem.Hatch != null))
                {
                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchPattern, ODATargetItem.Hatch.Data);
                    toolbarFormatList.Add(toolbarFormat);
                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchAngle, ODATargetItem.Hatch.Angle);
                    toolbarFormatList.Add(toolbarFormat);
                    // The toolbar shows the scale as a percentage. For example, a hatch scale of
                    // 1.5 is shown as 150.
                    double scale = ODATargetItem.Hatch.Scale * 100;
                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchScale, scale);
                    toolbarFormatList.Add(toolbarFormat);
                }

                // Editing is allowed only when the item is unlocked and it, or one of its objects,
                // is focused. An uncategorized fallback item is therefore disabled.
                bool enabled = !targetItem.Locked && IsTargetFocused(targetItem);
                EnableContextualToolBar(enabled);
            }

            mToolsManager.FireUpdateUI(toolbarFormatList);
        }

        /// <summary>
        /// Update tool from target item
        /// </summary>
        /// <param name="targetItem">Target item</param>
        private void UpdateTool(ITakeoffItem targetItem)
        {
            if (targetItem == null)
            {
                // Without an item, the editor falls back to the default fill, no hatch pattern,
                // angle 0 and scale 1, which matches the toolbar's 100.
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(TakeoffUISettings.Colors.DefaultColor);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(string.Empty);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(0);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(1);
            }
            else
            {
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(targetItem.Color);
                IAreaTakeoffItem atItem = targetItem as IAreaTakeoffItem;
                // A hatch whose data is null is treated like no hatch, and the editor is reset to
                // the no-pattern defaults.
                if ((atItem != null) && (atItem.Hatch != null) && (atItem.Hatch.Data != null))
                {
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(atItem.Hatch.Data.ToADRString());
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(atItem.Hatch.Angle);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(atItem.Hatch.Scale);
                }
                else
                {
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(string.Empty);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(0);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(1);
                }
            }
        }

        /// <summary>
        /// Enable/Disable toolbar after context changed event handler
        /// </summary>
        /// <param name="enble">Enable/Disable the toolbar</param>
        private void EnableContextualToolBar(bool enble)
        {
            List<ToolbarFormat> toolbarFormatList = new List<ToolbarFormat>();
            // FormatEnabled greys controls in or out without changing their visibility.
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, enble);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, enble);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchPattern, enble);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchAngle, enble);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchScale, enble);
            toolbarFormatList.Add(toolbarFormat);

            mToolsManager.FireUpdateUI(toolbarFormatList);
        }

        #endregion
    }
}
