/*
 * Keeps the contextual toolbar in step with the current selection while the select tool is active,
 * and sends toolbar edits back to the selection as commands. SynchronizeToSelection asks the
 * selection provider for the selection type, then fires a batch of ToolbarFormat entries built by
 * GetFormatListFromSelectionSet. That batch is built in steps: group or item-plus-object
 * selections are turned away, label settings are gathered from the markups on the current section,
 * and items of one entity type add colour, opacity and hatch or symbol settings. Each shared
 * property is shown as the common value, or as a sentinel (-1, double.MinValue, transparent white,
 * null) when the selection disagrees. The mNoProperties flag set during synchronization gates the
 * later single-control ADRSetEnable and ADRSetValue calls, which UpdateToolbarControl also filters
 * by selection type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Interop;
using System.Drawing;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.Core.ADRTools
{
    class SelectTool : Tool, ITakeoffTool
    {
        #region nest
        /// <summary>
        /// Keeps one SelectTool in a static field, so every caller after the first gets that same
        /// object.
        /// </summary>
        public class Factory : Tool.Factory
        {
            private static Tool mTool = null;

            /// <summary>
            /// The takeoffInstance and toolsManager from the first call are fixed into the tool;
            /// arguments on later calls are ignored.
            /// </summary>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                {
                    mTool = new SelectTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }
        #endregion

        /// <summary>
        /// Sentinel for "values differ across the selection", sent for opacity, count symbol and
        /// symbol size.
        /// </summary>
        private const int INVALID = -1;
        /// <summary>
        /// Set by SynchronizeToSelection when the selection is mixed or yields no formats; while
        /// true, UpdateToolbarControl drops every single-control update.
        /// </summary>
        private bool mNoProperties = false;

        /// <summary>
        /// Runs base init and hooks entity change events before synchronizing, so the toolbar
        /// matches the focused entity at activation; a null focused entity leads to only the rapid
        /// toggle update being sent.
        /// </summary>
        public override void init()
        {
            base.init();
            this.BindingEntityChangeEvents();
            ITakeoffEntity takeoffEntity  = this.mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity;         
            this.SynchronizeToSelection(takeoffEntity);
        }

        /// <summary>
        /// This always returns true. mNoProperties is reset here and then decides whether later
        /// ADRSetEnable and ADRSetValue calls reach the toolbar at all. The rapid toggle button
        /// update is fired before any early return, so it goes out even for a
        /// mixed selection.
        /// </summary>
        public bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
        {

            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.OTHERS, ContextualToolbarControlIdentify.RapidToolbarToggleBtn, null);
            mToolsManager.FireUpdateUI(format);
            
            mNoProperties = false;
            SelectionType selectionType = this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideSelectionType(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable);
            // For a mixed selection, the contextual controls are left as they are
            // and later updates are blocked.
            if (SelectionType.Type_Mixed == selectionType)
            {
                mNoProperties = true;
                return true;
            }

            // With no focused entity nothing more is sent and mNoProperties stays false, so later
            // single-control updates still pass through UpdateToolbarControl's selection-type
            // filter.
            if (focusedEntity != null)
            {
               
                IList<ToolbarFormat> formatList= GetFormatListFromSelectionSet();
                if (formatList.Count > 0)
                {
                    mToolsManager.FireUpdateUI(formatList);
                }
                else
                {
                    // An empty list (for example a group is selected, or items and objects
                    // together) blocks ADRSetEnable and ADRSetValue, so they cannot reveal
                    // controls the batch left out.
                    mNoProperties = true;
                }
               
            }
            return true;
        }

        /// <summary>
        /// Applies one toolbar edit. Style controls go through ContextualToolbarADRCmd and label
        /// controls through LabelContextualToolbarADRCmd; LabelFillColorPV and LabelFontSize are in
        /// both lists, so both commands run for them, style first. UpdateEntityProperty is then
        /// called for every identify, matched or not.
        /// </summary>
        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            switch (identify)
            {
                case ContextualToolbarControlIdentify.HatchActivate:
                case ContextualToolbarControlIdentify.HatchDeactivate:
                case ContextualToolbarControlIdentify.HatchPV:
                case ContextualToolbarControlIdentify.HatchFillColorRB:
                case ContextualToolbarControlIdentify.HatchFillColorPV:
                case ContextualToolbarControlIdentify.HatchPatternPV:
                case ContextualToolbarControlIdentify.FillColorPV:
                case ContextualToolbarControlIdentify.OpacityRB:
                case ContextualToolbarControlIdentify.LabelFillColorPV:
                case ContextualToolbarControlIdentify.LabelFontSize:
                    ITakeoffCommandsManager takeoffCommandsManager = this.mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;
                    // With no command manager the command is skipped without error, but the label
                    // switch and UpdateEntityProperty below still run.
                    if (takeoffCommandsManager!=null)
                    {
                        takeoffCommandsManager.ExcuteCommand(CommandIdentifiers.ContextualToolbarADRCmd, new ContextualToolbarADRCmdContext(identify, value));
                    }
                    break;
                default:
                    break;
            }

            #region Label

            switch (identify)
            {
                case ContextualToolbarControlIdentify.LabelPosition:
                case ContextualToolbarControlIdentify.LabelFillColorPV:
                case ContextualToolbarControlIdentify.LabelFontSize:
                case ContextualToolbarControlIdentify.LabelStyle:
                    ITakeoffCommandsManager commandManager = this.mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;
                    if (commandManager != null)
                    {
                        commandManager.ExcuteCommand(CommandIdentifiers.LabelContextualToolbarADRCmd, new ContextualToolbarADRCmdContext(identify, value));
                    }
                    break;
                default:
                    break;
            }

            #endregion

            UpdateEntityProperty(identify, value);
        }

        /// <summary>
        /// The enabled flag is sent as a SetVisible format, so this shows or hides the control
        /// rather than greying it out.
        /// </summary>
        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            UpdateToolbarControl(controlIdentify, ToolbarFormat.FormatIdentify.SetVisible, enabled);
        }

        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            UpdateToolbarControl(controlIdentify, ToolbarFormat.FormatIdentify.SetValue, value);
        }

        /// <summary>
        /// Private, so instances come only from Factory.GetTool; mIdentify holds the tool's fixed
        /// identifier.
        /// </summary>
        private SelectTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "SELECTTOOL";

            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        /// <summary>
        /// The selection type decides which single-control updates reach the UI. With no selection
        /// or a multi-takeoff selection, every control is passed on. With a single takeoff, only
        /// label font size, opacity and fill colour are passed on. Drawing objects, markups, legends,
        /// zones and mixed selections pass nothing.
        /// </summary>
        private void UpdateToolbarControl(ContextualToolbarControlIdentify control, ToolbarFormat.FormatIdentify formatId, object value)
        {
            if (mNoProperties)
            {
                return;
            }

            bool needToUpdateUI = false;
            SelectionType selectionType = this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideSelectionType(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable);
            switch (selectionType)
            {
                case SelectionType.Type_None:
                    needToUpdateUI = true;
                    break;

                case SelectionType.Type_NativeObject:
                case SelectionType.Type_ADRmarkup:
                case SelectionType.Type_Legend:
                case SelectionType.Type_Zone:
                case SelectionType.Type_Mixed:
                    return;

                // This version has one takeoff selection type; a single takeoff is one selected entity.
                case SelectionType.Type_Takeoff:
                    // More than one selected object is treated like no selection: every control
                    // update passes. For example, with two selected takeoffs both OpacityRB and
                    // HatchPV reach the UI; with one takeoff HatchPV is dropped and OpacityRB
                    // passes.
                    if (this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable.Count > 1)
                    {
                        needToUpdateUI = true;
                        break;
                    }
                    switch (control)
                    {
                        case ContextualToolbarControlIdentify.LabelFontSize:
                        case ContextualToolbarControlIdentify.OpacityRB:
                        case ContextualToolbarControlIdentify.FillColorPV:
                            needToUpdateUI = true;
                            break;

                        default:
                            break;
                    }
                    break;
                // A selection type not listed above leaves needToUpdateUI false, so nothing is
                // fired.
                default:
                    break;
            }

            if (needToUpdateUI)
            {
                ToolbarFormat toolbarFormat = new ToolbarFormat(formatId, control, value);
                mToolsManager.FireUpdateUI(toolbarFormat);
            }
        }

       /// <summary>
       /// Builds the full toolbar batch. The order matters: a type conflict returns an empty list;
       /// label formats are added before the homogeneity check, so items of different types still
       /// get label controls; only items of one type get colour, opacity and type-specific
       /// controls. Label formats are skipped if any item is Undefined.
       /// </summary>
       private IList<ToolbarFormat> GetFormatListFromSelectionSet()
        {
            List<ToolbarFormat> toolbarFormatList = new List<ToolbarFormat>();
            
            if (TypeConflict())
            {
                return toolbarFormatList;
            }

            // A null or empty SelectedItemList yields an empty batch once the conflict check has
            // passed.
            IList<ITakeoffItem> takeoffItemList = this.SelectedItemList;
            if (takeoffItemList != null && takeoffItemList.Count > 0)
            {     
                bool containUndefinedItems = this.ContainUndefinedItem(takeoffItemList);
                if (!containUndefinedItems)
                {
                    this.GetLabelFormats(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity, ref toolbarFormatList);
                }

                if (!this.HomogeneousCheck(takeoffItemList))
                {
                    return toolbarFormatList;
                }

               this.UpdatePropertiesList(ref takeoffItemList, ref toolbarFormatList);
            }
            return toolbarFormatList;
       }

        /// <summary>
        /// Returns true when any group is selected, or when items and objects are selected
        /// together; a selection of only items or only objects is not a conflict.
        /// </summary>
        private bool TypeConflict()
        {
            IList<ITakeoffGroup> takeoffGroupList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffGroup(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffGroupList);
            //Group should not be mixed with other things
            IList<ITakeoffItem> takeoffItemList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffItem(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffItemList);

            IList<ITakeoffObject> takeoffObjectList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffObject(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffObjectList);

            if (takeoffGroupList.Count > 0 || (takeoffItemList.Count > 0 && takeoffObjectList.Count > 0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Expects itemList to be checked already as one entity type, because the type-specific
        /// controls are chosen from itemList[0].Type alone. Controls are appended as value,
        /// visible, then enable. For Undefined items the hatch controls get only a disable entry.
        /// </summary>
        private void UpdatePropertiesList(ref IList<ITakeoffItem> itemList, ref List<ToolbarFormat> formatList)
        {
            if (itemList.Count > 0)
            {
                // Alpha is forced to 255 so the swatch is opaque whatever alpha the item colour
                // holds; a mixed colour is shown as fully transparent white.
                Color fillColor = Color.FromArgb(255, itemList[0].Color);
                Color newFill = ColorUnified(itemList) ? fillColor: Color.FromArgb(0, Color.White);
                ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, (object)newFill);
                formatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.ItemColor, (object)true);
                formatList.Add(toolbarFormat);
              

                // Opacity is truncated to long: 45.7 on every item shows 45, while items at 40 and
                // 60 show -1.
                long opacity = OpacityUnified(itemList) ? (long)itemList[0].Opacity : INVALID;
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (object)opacity);
                formatList.Add(toolbarFormat);
                toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.Opacity, (object)true);
                formatList.Add(toolbarFormat);
                TakeoffEntityType entityType = itemList[0].Type;

                // Undefined items still show colour and opacity but with both disabled, and the
                // hatch controls are disabled without any value being sent.
                if (entityType == TakeoffEntityType.Undefined)
                {
                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, false);
                    formatList.Add(toolbarFormat);

                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, false);
                    formatList.Add(toolbarFormat);

                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchPattern, false);
                    formatList.Add(toolbarFormat);

                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchAngle, false);
                    formatList.Add(toolbarFormat);

                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchScale, false);
                    formatList.Add(toolbarFormat);
                }
                else
                {
                    // True only when no item is locked; a single locked item disables every
                    // editable control below.
                    bool takeoffItemLocked = !ContainLockedItem(itemList);

                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, takeoffItemLocked);
                    formatList.Add(toolbarFormat);

                    toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, takeoffItemLocked);
                    formatList.Add(toolbarFormat);


                    if (entityType == TakeoffEntityType.Area)
                    {
                        // Keeps only area items; if none cast, the unified checks return false and
                        // the sentinels are sent.
                        IList<IAreaTakeoffItem> areaList = this.GetAreaItems(itemList);

                        // Null tells the toolbar the hatch patterns differ or are missing.
                        ITakeoffHatchData hatchData = this.HatchUnified(areaList) ? areaList[0].Hatch.Data : null;
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchPattern, (object)hatchData);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchPattern, (object)true);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchPattern, (object)takeoffItemLocked);
                        formatList.Add(toolbarFormat);

                        // double.MinValue marks differing angles.
                        double angle = this.HatchAngleUnified(areaList) ? areaList[0].Hatch.Angle : double.MinValue;
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchAngle, angle);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchAngle, (object)true);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchAngle, (object)takeoffItemLocked);
                        formatList.Add(toolbarFormat);


                        // Scale is stored as a fraction and shown as a percentage, so 0.5 becomes
                        // 50; differing scales send double.MinValue with no multiplying.
                        double scale = this.HatchScaleUnified(areaList) ? areaList[0].Hatch.Scale * 100 : double.MinValue;
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.HatchScale, scale);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.HatchScale, (object)true);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.HatchScale, (object)takeoffItemLocked);
                        formatList.Add(toolbarFormat);
                    }
                    else if (entityType == TakeoffEntityType.Count)
                    {
                        // -1 (INVALID) marks differing symbols here and differing symbol sizes
                        // below.
                        int symbolIdentify = this.SymbolUnified(itemList) ? itemList[0].Symbol : INVALID;
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbol, symbolIdentify);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.CountSymbol, (object)true);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbol, (object)takeoffItemLocked);
                        formatList.Add(toolbarFormat);

                        int symbolSize = this.SymbolSizeUnified(itemList) ? itemList[0].SymbolSize : INVALID;
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbolSize, symbolSize);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.CountSymbolSize, (object)true);
                        formatList.Add(toolbarFormat);
                        toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbolSize, (object)takeoffItemLocked);
                        formatList.Add(toolbarFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the three formats for one control in a fixed order: value, then visible, then
        /// enable.
        /// </summary>
        private void SetToolbarFormat(ContextualToolbarControlIdentify identify, object val, bool bVisible, bool bEnable, ref List<ToolbarFormat> formatList)
        {
            //value
            ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, identify, val);
            formatList.Add(toolbarFormat);
            //visible
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, identify, (object)bVisible);
            formatList.Add(toolbarFormat);
            //enable
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, identify, (object)bEnable);
            formatList.Add(toolbarFormat);
        }

        /// <summary>
        /// Collects label settings from the markup each selected object has on the current section.
        /// Any entity that is not an ITakeoffObject, has no markup on this section, or has one on
        /// the model section ends the method with no label formats at all. Labels are therefore
        /// shown only when every selected object has a usable label here.
        /// </summary>
        private void GetLabelFormats(System.Collections.ObjectModel.ReadOnlyCollection<ITakeoffEntity> selectedEntities, ref List<ToolbarFormat> formatList)
        {
            if (selectedEntities == null || selectedEntities.Count == 0)
            {
                return;
            }

            // Labels are skipped when any selected entity is an item or an invisible object.
            if (this.HiddenTakeoffLabel())
            {
                return;
            }

            string sectionHref = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            List<Markup> labelList = new List<Markup>();
            List<IMarkup> autoLabelIMarkupList = new List<IMarkup>();
            // Stays true only while every labelled entity is an auto takeoff; LabelPosition is
            // enabled only in that case.
            bool isManualTakeoff = true;
            bool existLabelLocked = false;
            foreach (ITakeoffEntity entity in selectedEntities)
            {
                ITakeoffObject takeoffObject = entity as ITakeoffObject;
                if (takeoffObject == null)
                {
                    return;
                }

                bool existMarkup = false;
                if (takeoffObject.MarkupInstanceBrokerList.Count > 0)
                {
                    // Only the first markup whose URI equals the current section href is used for
                    // each object.
                    foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
                    {
                        if (string.Equals(markup.URI, sectionHref))
                        {
                            labelList.Add(markup);
                            if (!entity.IsAutoTakeoff)
                            {
                                isManualTakeoff = false;
                            }
                            else
                            {
                                // Only auto-takeoff labels placed automatically are gathered, to be
                                // refreshed by the viewer before their properties are read.
                                if (markup.LabelData.Position == eLabelPositionType.LabelPosition_Auto)
                                {
                                    autoLabelIMarkupList.Add(markup);
                                }
                            }
                            if (markup.IsOnModelSection)
                            {
                                return;
                            }
                            if (markup.Property.Locked)
                            {
                                existLabelLocked = true;
                            }
                            existMarkup = true;
                            break;
                        }
                    }
                }

                if (!existMarkup)
                {
                    return;
                }
            }
            if (labelList.Count == 0)
            {
                return;
            }

            // Automatically placed labels of auto takeoffs go to the viewer first; without a
            // CompositeViewer their stored data is read as it is.
            if (autoLabelIMarkupList.Count > 0)
            {
                CompositeViewer viewer = this.mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
                if (viewer != null)
                {
                    viewer.GetLabelInfo(autoLabelIMarkupList);
                }
            }
            
            #region check label property
            // Values start from the first label. Each field that differs in a later label switches
            // to its sentinel: transparent white for colour, -1 for size, position and style. For
            // example, font sizes 10, 10, 12 give -1, while all at 10 give 10.
            Markup firstLabel = labelList[0];
            Color fillColor = Color.FromArgb(firstLabel.LabelData.Color);
            int fontSize = firstLabel.LabelData.FontSize;
            int position =(int) firstLabel.LabelData.Position;
            int style = (int)firstLabel.LabelData.Style;
            bool sameColor = true, sameFontSize = true, samePosition = true, sameStyle = true;

            int i;
            // When any label is locked the comparison is skipped, so the first label's values are
            // shown with every label control disabled.
            if(!existLabelLocked)
            {
                for (i = 1; i < labelList.Count; i++)
                {
                    firstLabel = labelList[i];
                    // Label colour is compared as a full ARGB int, alpha included, unlike item
                    // colours in ColorUnified.
                    if (firstLabel.LabelData.Color != fillColor.ToArgb())
                    {
                        fillColor = Color.FromArgb(0, Color.White);
                        sameColor = false;
                    }

                    if (firstLabel.LabelData.FontSize != fontSize)
                    {
                        fontSize = -1;
                        sameFontSize = false;
                    }

                    if ((int)firstLabel.LabelData.Position != position)
                    {
                        position = -1;
                        samePosition = false;
                    }

                    if ((int)firstLabel.LabelData.Style != style)
                    {
                        style = -1;
                        sameStyle = false;
                    }

                    // Stops early once all four fields already differ, since no later label can
                    // change the result.
                    if (!sameColor && !sameFontSize && !samePosition && !sameStyle)
                    {
                        break;
                    }
                }
            }
            #endregion

            this.SetToolbarFormat(ContextualToolbarControlIdentify.LabelFillColorPV, fillColor, true, !existLabelLocked, ref formatList);
            this.SetToolbarFormat(ContextualToolbarControlIdentify.LabelFontSize, fontSize, true, !existLabelLocked, ref formatList);
            this.SetToolbarFormat(ContextualToolbarControlIdentify.LabelPosition, position, true, isManualTakeoff && !existLabelLocked, ref formatList);
            this.SetToolbarFormat(ContextualToolbarControlIdentify.LabelStyle, style, true, !existLabelLocked, ref formatList);
        }

        /// <summary>
        /// Exact double comparison on the raw stored scale; a null or empty list counts as not
        /// unified, so the caller sends the sentinel.
        /// </summary>
        private bool HatchScaleUnified(IList<IAreaTakeoffItem> areaList)
        {
            if (areaList == null || areaList.Count == 0)
            {
                return false;
            }

            double scale = areaList[0].Hatch.Scale;
            foreach (IAreaTakeoffItem areaItem in areaList)
            {
                if (areaItem.Hatch.Scale != scale)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as the scale check, on Hatch.Angle: exact equality, and a null or empty list
        /// gives false.
        /// </summary>
        private bool HatchAngleUnified(IList<IAreaTakeoffItem> areaList)
        {
            if (areaList == null || areaList.Count == 0)
            {
                return false;
            }

            double angle = areaList[0].Hatch.Angle;
            foreach (IAreaTakeoffItem areaItem in areaList)
            {
                if (areaItem.Hatch.Angle != angle)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Patterns match by Name only; a null Data on the first item or on any later one makes the
        /// result false.
        /// </summary>
        private bool HatchUnified(IList<IAreaTakeoffItem> areaList)
        {
            if (areaList == null || areaList.Count == 0)
            {
                return false;
            }

            ITakeoffHatchData hatchData = areaList[0].Hatch.Data;
            if (hatchData == null)
            {
                return false;
            }

            foreach (IAreaTakeoffItem areaItem in areaList)
            {
                if (areaItem.Hatch.Data == null || areaItem.Hatch.Data.Name != hatchData.Name)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Items that are not IAreaTakeoffItem are dropped; the order of the rest is kept.
        /// </summary>
        private IList<IAreaTakeoffItem> GetAreaItems(IList<ITakeoffItem> itemList)
        {
            List<IAreaTakeoffItem> areaList = new List<IAreaTakeoffItem>();
            IAreaTakeoffItem areaItem = null;
            foreach (ITakeoffItem takeoffItem in itemList)
            {
                areaItem = takeoffItem as IAreaTakeoffItem;
                if (areaItem != null)
                {
                    areaList.Add(areaItem);
                }
            }
            return areaList;
        }

        /// <summary>
        /// Compares each element's Type, read through a cast to ITakeoffEntity, with the first
        /// element's; an empty list passes. An element that does not implement ITakeoffEntity
        /// throws InvalidCastException.
        /// </summary>
        private bool HomogeneousCheck<T>(IList<T> tList)
        {
            if (tList.Count > 0)
            {
                TakeoffEntityType entityType = ((ITakeoffEntity)tList[0]).Type;
                foreach (T t in tList)
                {
                    if (((ITakeoffEntity)t).Type != entityType)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first item, or at the first object whose Visible is false; an empty
        /// selection returns false.
        /// </summary>
        private bool HiddenTakeoffLabel()
        {
            IList<ITakeoffEntity> takeoffEntityList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffEntity(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffEntityList);

            if (takeoffEntityList.Count > 0)
            {
                foreach (ITakeoffEntity takeoffEntity in takeoffEntityList)
                {
                    ITakeoffItem takeoffItem = takeoffEntity as ITakeoffItem;
                    if (takeoffItem != null)
                    {
                        return true;
                    }
                    
                    ITakeoffObject takeoffObject = takeoffEntity as ITakeoffObject;
                    if ((takeoffObject != null) && (!takeoffObject.Visible))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True if any selected entity is a count object or a count item; an empty selection gives
        /// false.
        /// </summary>
        private bool ContainCountTakeoff()
        {
            IList<ITakeoffEntity> takeoffEntityList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffEntity(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffEntityList);

            if (takeoffEntityList.Count > 0)
            {
                foreach (ITakeoffEntity takeoffEntity in takeoffEntityList)
                {
                    if (takeoffEntity is ICountTakeoffObject || takeoffEntity is ICountTakeoffItem)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True if any selected entity has Locked set; an empty selection gives false.
        /// </summary>
        private bool ContainLockedTakeoff()
        {
            IList<ITakeoffEntity> takeoffEntityList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffEntity(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffEntityList);

            if (takeoffEntityList.Count > 0)
            {
                foreach (ITakeoffEntity takeoffEntity in takeoffEntityList)
                {
                    if (takeoffEntity.Locked)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True if any markup's property is locked; an empty list gives false.
        /// </summary>
        private bool ContainLockedMarkup(IList<Markup> markupList)
        {
            foreach (Markup markup in markupList)
            {
                if (markup.Property.Locked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any selected entity is not an auto takeoff; an empty selection gives false.
        /// </summary>
        private bool ContainManualTakeoff()
        {
            IList<ITakeoffEntity> takeoffEntityList = null;
            this.mTakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideTakeoffEntity(this.mTakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable, ref takeoffEntityList);

            if (takeoffEntityList.Count > 0)
            {
                foreach (ITakeoffEntity takeoffEntity in takeoffEntityList)
                {
                    if (!takeoffEntity.IsAutoTakeoff)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True at the first locked item; an empty list gives false, which UpdatePropertiesList
        /// reads as all controls enabled.
        /// </summary>
        private bool ContainLockedItem(IList<ITakeoffItem> itemList)
        {
            foreach (ITakeoffItem takeoffItem in itemList)
            {
                if (takeoffItem.Locked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both sides get alpha 255, so only RGB is compared, and colours that differ only in alpha
        /// count as the same. An empty list counts as unified.
        /// </summary>
        private bool ColorUnified(IList<ITakeoffItem> itemList)
        {
            if (itemList.Count > 0)
            {
                Color fillColor = Color.FromArgb(255, itemList[0].Color);
                foreach (ITakeoffItem takeoffItem in itemList)
                {
                    Color newFillColor = Color.FromArgb(255, takeoffItem.Color);
                    if (newFillColor != fillColor)
                    {
                        return  false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Exact double equality, so 0.5 and 0.50000001 count as different; an empty list counts as
        /// unified.
        /// </summary>
        private bool OpacityUnified(IList<ITakeoffItem> itemList)
        {
            if (itemList.Count > 0)
            {
                double opacity = itemList[0].Opacity;
                foreach (ITakeoffItem takeoffItem in itemList)
                {
                    if (takeoffItem.Opacity != opacity)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// An empty list returns true, unlike the hatch checks, which return false.
        /// </summary>
        private bool SymbolUnified(IList<ITakeoffItem> itemList)
        {
            if (itemList.Count > 0)
            {
                int symbol = itemList[0].Symbol;
                foreach (ITakeoffItem takeoffItem in itemList)
                {
                    if (takeoffItem.Symbol != symbol)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as the symbol check: exact match with the first item, and an empty list
        /// returns true.
        /// </summary>
        private bool SymbolSizeUnified(IList<ITakeoffItem> itemList)
        {
            if (itemList.Count > 0)
            {
                int symbolSize = itemList[0].SymbolSize;
                foreach (ITakeoffItem takeoffItem in itemList)
                {
                    if (takeoffItem.SymbolSize != symbolSize)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first Undefined item; an empty list gives false.
        /// </summary>
        private bool ContainUndefinedItem(IList<ITakeoffItem> itemList)
        {
            if (itemList.Count > 0)
            {
                foreach (ITakeoffItem takeoffItem in itemList)
                {
                    if (((ITakeoffEntity)takeoffItem).Type == TakeoffEntityType.Undefined)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Item-based property updates act on the items of the current selection.
        /// </summary>
        protected override IList<ITakeoffItem> UpdatingItemList
        {
            get
            {
                return SelectedItemList;
            }
        }
    }

}
