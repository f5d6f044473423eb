/*
 * Turns the values edited in a takeoff item's properties dialog into child commands gathered under
 * one modify command. AddCommandsByData calls one builder per property group: cost, components,
 * drawing style, dimensions, quantities, time and catalog parameters. Each builder compares the
 * dialog data with the item's current state and, only where something differs, builds a child
 * command from cloned or new values and registers it through AddCommand. The item is captured once
 * in the constructor and shared by every builder. AddCommandsByData has to run after construction
 * so that the child commands exist before the command itself is used.
 */
namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Entities;
    using Autodesk.Takeoff.Core.Entities.UI;
    using Autodesk.Takeoff.Utilities.UOM;
    using Autodesk.Takeoff.Utilities.Parsers;
    using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
    using Autodesk.Takeoff.Core.Utilities;

    /// <summary>
    /// Take off Item Properties modify command
    /// </summary>
    public class TakeoffItemPropertiesModifyCommand : TakeoffEntityPropertyiesModifyCommand
    {
        /// <summary>
        /// The edited item, taken from the entity passed to the constructor; every builder reads
        /// its current values from here.
        /// </summary>
        private ITakeoffItem mTakeoffItem = null;
        /// <summary>
        /// Set in the constructor to the same reference as mTakeoffItem, not to a copy; the
        /// line-width step reads the old width through it.
        /// </summary>
        private ITakeoffItem mCloneItem = null;

        /// <summary>
        /// Constructor for TakeoffItemPropertiesModifyCommand
        /// </summary>
        /// <param name="takeoffInstance">Instance of ITakeoffInstance Class</param>
        /// <param name="takeoffEntity">Instance of ITakeoffEntity Class</param>
        /// <param name="isChatter">True to add chatter message</param>
        public TakeoffItemPropertiesModifyCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity takeoffEntity, bool isChatter)
            : base(takeoffInstance, takeoffEntity, isChatter)
        {
            // A direct cast, so an entity that is not an ITakeoffItem throws InvalidCastException
            // here rather than leaving the field null.
            this.mTakeoffItem = (ITakeoffItem)takeoffEntity;
            this.mCloneItem = mTakeoffItem;
        }

        /// <summary>
        /// Add child command for takeoff item properties modification.
        /// </summary>
        /// <param name="dlgData"> Properties dialog data</param>
        /// <returns>True if sucussfully add child command false otherwise</returns>
        public bool AddCommandsByData(TakeoffItemDialogData dlgData)
        {
            // Despite its name, this ends up true when any builder added a child command,
            // including those for name, remarks, WBS and catalog parameters.
            bool recomputingRequired = false;
            // The non-short-circuit | makes every builder run even after one has returned true;
            // with || the later groups would silently add no commands once an earlier group
            // reported a change.
            recomputingRequired = this.AddWBSModifyCmd(dlgData.WBS)
                                  | this.AddNameModifyCmd(dlgData.Name)
                                  | this.AddRemarksModifyCmd(this.mTakeoffItem, dlgData.Remarks)
                                  | this.AddTakeoffItemValueModifyCmd(this.mTakeoffInstance, this.mTakeoffItem, dlgData.ItemGeneralData)
                                  | this.AddDrawingPropertyModifyCmd(this.mTakeoffInstance, this.mTakeoffItem, dlgData.ItemGeneralData)
                                  | this.AddCostModifyCmd(this.mTakeoffItem, dlgData.CostComputationInfo)
                                  | this.AddTimeMoidfyCmd(this.mTakeoffInstance, this.mTakeoffItem, dlgData.TimeInfo)
                                  | this.AddQuantityModifyCmd(this.mTakeoffInstance, this.mTakeoffItem, dlgData.QuantityInfo)
                                  | this.AddComponentAddCmd(dlgData.AddComponents)
                                  | this.AddComponentModifyCmd(dlgData.ModifiedComponents)
                                  | this.AddComponentDeletedCmd(dlgData.DeletedComponents)
                                  | this.AddCatalogParameterCmd(this.mTakeoffInstance, this.mTakeoffItem,
                                      dlgData.CatalogParameters, dlgData.CatalogParametersChanged);

            // False means the dialog produced no differences and no child command was added.
            return recomputingRequired;
        }

        #region private method

        /// <summary>
        /// Adds command for basic financial cost values.
        /// </summary>
        /// <param name="takeoffItem">Modified takeoff item.</param>
        /// <param name="costComputationInfo">Information about rates</param>
        /// <returns>True if there are modifications</returns>
        private bool AddCostModifyCmd(ITakeoffItem takeoffItem, CostComputationInfo costComputationInfo)
        {
            bool hasModifications = false;
            // With no item there is nothing to compare against, so no cost command is built.
            if (takeoffItem == null)
            {
                return hasModifications;
            }

            // Keyed by (item, cost type), so each of the four cost kinds can appear at most once
            // and all changed costs go into a single command.
            Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> costs = new Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost>();
            // A cost counts as changed when either its unit cost or its quantity type differs from
            // the dialog. For example, a labor unit cost of 12.5 edited to 14 adds only a Labor
            // entry.
            if (!this.mTakeoffItem.MaterialCost.UnitCost.Equals(costComputationInfo.MaterialUnitCost)
                || takeoffItem.MaterialCost.QuantityType != costComputationInfo.MaterialCostQuantityType)
            {
                // The new value is set on a clone, so the item's own cost object is left as it is
                // until the child command applies it.
                ICost newCost = takeoffItem.MaterialCost.Clone() as ICost;
                if (newCost != null)
                {
                    newCost.UnitCost = costComputationInfo.MaterialUnitCost;
                    newCost.QuantityType = costComputationInfo.MaterialCostQuantityType;
                }

                costs.Add(new KeyValuePair<ITakeoffItem, CostType>(takeoffItem, CostType.Material), newCost);
            }

            if (!takeoffItem.LaborCost.UnitCost.Equals(costComputationInfo.LaborUnitCost)
                || takeoffItem.LaborCost.QuantityType != costComputationInfo.LaborCostQuantityType)
            {
                // The same compare, clone and update steps as for material cost, applied to labor
                // cost.
                ICost newCost = takeoffItem.LaborCost.Clone() as ICost;
                if (newCost != null)
                {
                    newCost.UnitCost = costComputationInfo.LaborUnitCost;
                    newCost.QuantityType = costComputationInfo.LaborCostQuantityType;

                    costs.Add(new KeyValuePair<ITakeoffItem, CostType>(takeoffItem, CostType.Labor), newCost);
                }
            }

            if (!takeoffItem.SubcontractorCost.UnitCost.Equals(costComputationInfo.SubcontractorUnitCost)
                || takeoffItem.SubcontractorCost.QuantityType != costComputationInfo.SubcontractorCostQuantityType)
            {
                // The same compare, clone and update steps, applied to subcontractor cost.
                ICost newCost = takeoffItem.SubcontractorCost.Clone() as ICost;
                if (newCost != null)
                {
                    newCost.UnitCost = costComputationInfo.SubcontractorUnitCost;
                    newCost.QuantityType = costComputationInfo.SubcontractorCostQuantityType;

                    costs.Add(new KeyValuePair<ITakeoffItem, CostType>(takeoffItem, CostType.Subcontractor), newCost);
                }
            }

            if (!takeoffItem.EquipmentCost.UnitCost.Equals(costComputationInfo.EquipmentUnitCost)
                || takeoffItem.EquipmentCost.QuantityType != costComputationInfo.EquipmentCostQuantityType)
            {
                // The same compare, clone and update steps, applied to equipment cost.
                ICost newCost = takeoffItem.EquipmentCost.Clone() as ICost;
                if (newCost != null)
                {
                    newCost.UnitCost = costComputationInfo.EquipmentUnitCost;
                    newCost.QuantityType = costComputationInfo.EquipmentCostQuantityType;

                    costs.Add(new KeyValuePair<ITakeoffItem, CostType>(takeoffItem, CostType.Equipment), newCost);
                }
            }

            // One command carries all changed cost kinds; with no differences nothing is added and
            // false is returned.
            if (costs.Count > 0)
            {
                TakeoffItemCostModifyCmd cmd = new TakeoffItemCostModifyCmd(this.mTakeoffInstance, costs);
                this.AddCommand(cmd);
                hasModifications = true;
            }

            return hasModifications;
        }

        /// <summary>
        /// Add component add child command for takeoff item properties modification.
        /// </summary>
        /// <param name="addComponentInfo">IList type value</param>
        /// <returns>True if components were added, false otherwise</returns>
        private bool AddComponentAddCmd(IList<ComponentInfo> addComponentInfo)
        {
            // The list must not be null: foreach over a null list throws before any component is
            // built.
            IList<ITakeoffComponent> componentList = new List<ITakeoffComponent>();
            foreach (ComponentInfo v in addComponentInfo)
            {
                ITakeoffComponent component = null;
                // An existing component for the same reference item is reused, and a new one is
                // created only when the lookup finds none.
                component = this.EntityProcessor.GetComponent(this.mTakeoffItem, v.ReferenceItem);
                if (component == null)
                {
                    component = this.EntityProcessor.CreateComponent(this.mTakeoffItem, v.ReferenceItem);
                }

                if (component != null)
                {
                    // The dialog's override flag decides which formula slot receives the text. An
                    // overridden quantity sets OveriddenFormula and leaves the default untouched;
                    // otherwise DefaultFormula is replaced.
                    if (v.IsQuantityOneOverridden)
                    {
                        component.Quantity1.OveriddenFormula = v.QuantityOneFormula;
                    }
                    else
                    {
                        component.Quantity1.DefaultFormula = v.QuantityOneFormula;
                    }

                    // The unit is applied in both cases, after the formula has been set.
                    component.Quantity1.UpdateUOM(v.QuantityOneUOM);

                    // Quantity two follows the same rule as quantity one, using its own override
                    // flag, formula and unit.
                    if (v.IsQuantityTwoOverridden)
                    {
                        component.Quantity2.OveriddenFormula = v.QuantityTwoFormula;
                    }
                    else
                    {
                        component.Quantity2.DefaultFormula = v.QuantityTwoFormula;
                    }

                    component.Quantity2.UpdateUOM(v.QuantityTwoUOM);

                    // Only components that could be found or created are collected; entries whose
                    // lookup and creation both gave null are skipped.
                    componentList.Add(component);
                }
            }

            // With an empty dialog list, or none resolved, no add command is built.
            if (componentList == null || componentList.Count == 0)
            {
                return false;
            }

            // All new or reused components go to the assembly in one add command.
            TakeoffAssemblyAddComponentCmd cmd = new TakeoffAssemblyAddComponentCmd(this.mTakeoffInstance, this.mTakeoffItem, componentList);
            this.AddCommand(cmd);
            return true;
        }

        /// <summary>
        /// Add component modify child command for takeoff item properties modification.
        /// </summary>
        /// <param name="modifiedComponentInfo">IList type value</param>
        /// <returns>True if add component modify command successfully, false otherwise</returns>
        private bool AddComponentModifyCmd(IList<ComponentInfo> modifiedComponentInfo)
        {
            bool isSuccess = false;
            // No comparison is done here: any non-empty list of modified components is handed as
            // it is to a single modify command.
            if (modifiedComponentInfo != null && modifiedComponentInfo.Count > 0)
            {
                TakeoffAssemblyModifyComponentCmd cmd = new TakeoffAssemblyModifyComponentCmd(this.mTakeoffInstance, this.mTakeoffItem, modifiedComponentInfo);
                this.AddCommand(cmd);
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Add component delete child command for takeoff item properties modification.
        /// </summary>
        /// <param name="deleteComponentInfo">IList type value</param>
        /// <returns>True if add component delete command successfully, false otherwise</returns>
        private bool AddComponentDeletedCmd(IList<ComponentInfo> deleteComponentInfo)
        {
            bool isSuccess = false;
            // Deletion happens in two passes. The first gathers the reference items named by the
            // dialog; the second resolves them to the item's existing components.
            IList<ITakeoffItem> deletedComponentList = new List<ITakeoffItem>();
            foreach (ComponentInfo v in deleteComponentInfo)
            {
                deletedComponentList.Add(v.ReferenceItem);
            }

            // Returns false at once when the dialog listed no deletions.
            if (deletedComponentList == null || deletedComponentList.Count == 0)
            {
                return isSuccess;
            }

            IList<ITakeoffComponent> deleteComponents = new List<ITakeoffComponent>();
            foreach (ITakeoffItem v in deletedComponentList)
            {
                // A reference item with no matching component on this item is ignored rather than
                // reported.
                ITakeoffComponent component = this.EntityProcessor.GetComponent(this.mTakeoffItem, v);
                if (component != null)
                {
                    deleteComponents.Add(component);
                }
            }

            // Only the components actually found are deleted, all in one command.
            if (deleteComponents.Count > 0)
            {
                TakeoffAssemblyDeleteComponentCmd cmd = new TakeoffAssemblyDeleteComponentCmd(this.mTakeoffInstance, this.mTakeoffItem, deleteComponents);
                this.AddCommand(cmd);
                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Add drawing properties takeoff item properties modification command.
        /// </summary>
        /// <param name="takeoffInstance">Instance of TakeoffInstance type object. </param>
        /// <param name="sourceItem">Instance of TakeoffItem type object.</param>
        /// <param name="newData">ITakeoffItemGeneralData type value</param>
        /// <returns>True if add drawing property modify command successfully, false otherwise</returns>
        private bool AddDrawingPropertyModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem sourceItem, ITakeoffItemGeneralData newData)
        {
            bool isSuccess = false;
            // Every drawing-style check below sits inside this test, so an empty opacity string
            // adds no color, line width, symbol or hatch command.
            if (!string.IsNullOrEmpty(newData.Opacity))
            {
                byte opacity = 0;
                // The text is a percentage in the current culture; byte.Parse throws on text that
                // is not a number or is above 255.
                opacity = byte.Parse(newData.Opacity, System.Globalization.CultureInfo.CurrentCulture);
                // Scales the percentage to the 0–255 alpha range. For example, 50 gives 50 * 255 =
                // 12750 before the division by 100.
                opacity = (byte)ValueParser.Divise(opacity * 255, 100);
                // Keeps the RGB of the dialog color and replaces only its alpha with the scaled
                // opacity.
                Color newObjectColor = Color.FromArgb(opacity, newData.Color);
                // The old color is passed along with the new one, so the child command holds both
                // values.
                if (sourceItem.Color != newObjectColor)
                {
                    TakeoffItemColorModifyCmd cmd = new TakeoffItemColorModifyCmd(this.mTakeoffInstance, sourceItem, sourceItem.Color, newObjectColor);
                    this.AddCommand(cmd);
                    isSuccess = true;
                }

                // -1 means the dialog supplied no line width, so that value never produces a
                // command.
                if (newData.LineWidth != -1 && sourceItem.LineWidth != newData.LineWidth)
                {
                    TakeoffLineWidthModifyCmd cmd = new TakeoffLineWidthModifyCmd(this.mTakeoffInstance, sourceItem, this.mCloneItem.LineWidth, newData.LineWidth);
                    this.AddCommand(cmd);
                    isSuccess = true;
                }

                ICountTakeoffItem countTakeoffItem = sourceItem as ICountTakeoffItem;
                // Symbol and symbol size apply only to count items; -1 again means no value, and
                // the old value is read from the count item itself.
                if (countTakeoffItem != null && newData.Symbol != -1 && sourceItem.Symbol != newData.Symbol)
                {
                    TakeoffItemSymbolModifyCmd cmd = new TakeoffItemSymbolModifyCmd(this.mTakeoffInstance, countTakeoffItem, countTakeoffItem.Symbol, newData.Symbol);
                    this.AddCommand(cmd);
                    isSuccess = true;
                }

                if (countTakeoffItem != null && newData.SymbolSize != -1 && sourceItem.SymbolSize != newData.SymbolSize)
                {
                    TakeoffItemSymbolSizeModifyCmd cmd = new TakeoffItemSymbolSizeModifyCmd(this.mTakeoffInstance, countTakeoffItem, countTakeoffItem.SymbolSize, newData.SymbolSize);
                    this.AddCommand(cmd);
                    isSuccess = true;
                }

                // The hatch checks only set a flag, so one hatch command covers any mix of angle,
                // scale and data changes.
                bool hatchModified = false;
                IAreaTakeoffItem areaTakeoffItem = sourceItem as IAreaTakeoffItem;
                // An area item that already has a hatch is modified when its angle, scale or data
                // differ from the dialog.
                if (areaTakeoffItem != null && areaTakeoffItem.Hatch != null)
                {
                    if (areaTakeoffItem.Hatch.Angle != newData.HatchAngle)
                    {
                        hatchModified = true;
                    }

                    if (areaTakeoffItem.Hatch.Scale != newData.HatchScale)
                    {
                        hatchModified = true;
                    }

                    if (areaTakeoffItem.Hatch.Data != newData.HatchData)
                    {
                        hatchModified = true;
                    }
                }
                else if (areaTakeoffItem != null && newData.HatchData != null)
                {
                    // An area item with no hatch yet is modified as soon as the dialog supplies
                    // hatch data.
                    hatchModified = true;
                }

                // The flag can only be set for area items, so the command below never receives a
                // null area item.
                if (hatchModified)
                {
                    ModifyAreaItemHatchCommand cmd = new ModifyAreaItemHatchCommand(mTakeoffInstance, areaTakeoffItem, newData.HatchData, newData.HatchScale, newData.HatchAngle);
                    this.AddCommand(cmd);
                    isSuccess = true;
                }
            }                      

            return isSuccess;
        }

        /// <summary>
        /// Add Catalog Parameters command for takeoff item properties modification.
        /// </summary>
        /// <param name="takeoffInstance">Instance of TakeoffInstance type object. </param>
        /// <param name="sourceItem">Instance of TakeoffItem type object.</param>
        /// <param name="newCatalogParameters">collection of translation specific parameters</param>
        /// <param name="changed">Boolean value to identify whether the Commnd is created or not</param>
        /// <returns>True if catalog parameters command successfully created, false otherwise</returns>
        private bool AddCatalogParameterCmd(ITakeoffInstance takeoffInstance, ITakeoffItem sourceItem, IList<CatalogParameter> newCatalogParameters, bool changed)
        {
            // Relies on the dialog's own changed flag; the parameter lists are not compared here.
            if (changed)
            {
                TakeoffItemCatalogParametersCmd cmd = new TakeoffItemCatalogParametersCmd(mTakeoffInstance, sourceItem, newCatalogParameters);
                this.AddCommand(cmd);
            }

            // Returns the dialog's flag unchanged, so a true flag always goes with an added
            // command.
            return changed;
        }

        /// <summary>
        /// Add command of takeoff value modify.
        /// </summary>
        /// <param name="takeoffInstance">Instance of TakeoffInstance type object. </param>
        /// <param name="sourceItem">Instance of TakeoffItem type object.</param>
        /// <param name="generalData">ITakeoffItemGeneralData type value</param>
        /// <returns>True if add command successfully, false otherwise</returns>
        private bool AddTakeoffItemValueModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem sourceItem, ITakeoffItemGeneralData generalData)
        {
            bool recomputingRequired = false;
            // A dimension is checked only when both its value text and unit text are present and
            // the item has a base value of that kind.
            if (generalData.HeightValue != null && generalData.HeighUOM != null)
            {
                IOverridableValue heightValue = sourceItem.GetBaseDimensionValue(TakeoffValueType.Height);
                if (heightValue != null)
                {
                    // The text is parsed with the current culture, and double.Parse throws on text
                    // that is not a number. Either a new number or a new unit marks a change; for
                    // example, 10 ft edited to 10 m differs by unit alone.
                    if (heightValue.Value != double.Parse(generalData.HeightValue, System.Globalization.CultureInfo.CurrentCulture)
                        || heightValue.UOM != UOMStringConverter.ConvertStringToUOM(generalData.HeighUOM))
                    {
                        recomputingRequired = true;
                    }
                }
            }

            // Width is checked the same way as height.
            if (generalData.WidthValue != null && generalData.WidthUOM != null)
            {
                IOverridableValue widthValue = sourceItem.GetBaseDimensionValue(TakeoffValueType.Width);
                if (widthValue != null)
                {
                    if (widthValue.Value != double.Parse(generalData.WidthValue, System.Globalization.CultureInfo.CurrentCulture)
                        || widthValue.UOM != UOMStringConverter.ConvertStringToUOM(generalData.WidthUOM))
                    {
                        recomputingRequired = true;
                    }
                }
            }

            // Thickness is checked the same way as height.
            if (generalData.ThicknessValue != null && generalData.ThicknessUOM != null)
            {
                IOverridableValue thicknessValue = sourceItem.GetBaseDimensionValue(TakeoffValueType.Thickness);
                if (thicknessValue != null)
                {
                    if (thicknessValue.Value != double.Parse(generalData.ThicknessValue, System.Globalization.CultureInfo.CurrentCulture)
                        || thicknessValue.UOM != UOMStringConverter.ConvertStringToUOM(generalData.ThicknessUOM))
                    {
                        recomputingRequired = true;
                    }
                }
            }

            // A change in any dimension gives one command that carries the whole general data, not
            // just the changed fields.
            if (recomputingRequired)
            {
                TakeoffItemValueModifyCmd cmd = new TakeoffItemValueModifyCmd(takeoffInstance, sourceItem, generalData);
                this.AddCommand(cmd);
            }

            return recomputingRequired;
        }

        /// <summary>
        /// Add Quantity child command for takeoff item properties modification.
        /// </summary>
        /// <param name="takeoffInstance">Instance of TakeoffInstance type object. </param>
        /// <param name="sourceItem">Instance of TakeoffItem type object.</param>
        /// <param name="quantityInfo">QuantityGroupBoxInfo type value</param>
        /// <returns>True if Quantities updated successfully, false otherwise</returns>
        private bool AddQuantityModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem sourceItem, QuantityGroupBoxInfo quantityInfo)
        {
            IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> newQuantities = new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity>();
            // Quantity 1 is compared by its default formula text and unit abbreviation string
            // against the dialog's measured-quantity fields.
            if (quantityInfo.MeasuredQuantityName != sourceItem.Quantity1.DefaultFormula || quantityInfo.MeasuredQuantityUOM != sourceItem.Quantity1.UomAbbreviation)
            {
                // Changes go onto a clone of the current quantity, and the command receives that
                // clone.
                IQuantity newMeasuredQuantity = sourceItem.Quantity1.Clone() as IQuantity;
                newMeasuredQuantity.DefaultFormula = quantityInfo.MeasuredQuantityName;

                // set uom type
                UnitType uomType = UnitType.Underfinded;
                // The converter also reports the unit type through the out argument. Both the unit
                // and its type are passed to the helper.
                UnitOfMeasurement measuredQuantityUom = UOMStringConverter.ConvertStringToUOM(quantityInfo.MeasuredQuantityUOM, out uomType);
                // The unit and the unit type returned by the converter are both passed on, so the
                // clone's unit is set from the parsed result and not from the raw text.
                QuantityModifyHelper.SetQuantityUnit(newMeasuredQuantity, measuredQuantityUom, uomType);
                // Keyed by (entity, quantity slot), so quantity 1 and quantity 2 can share a
                // single command.
                newQuantities.Add(new KeyValuePair<ITakeoffEntity, TakeoffQuantityType>(sourceItem, TakeoffQuantityType.Quantity1), newMeasuredQuantity);
            }

            // Quantity 2 is checked the same way, against the dialog's calculated-quantity fields.
            if (quantityInfo.CalculatedQuantityName != sourceItem.Quantity2.DefaultFormula || quantityInfo.CalculatedQuantityUOM != sourceItem.Quantity2.UomAbbreviation)
            {
                IQuantity newCalculatedQuantity = sourceItem.Quantity2.Clone() as IQuantity;
                newCalculatedQuantity.DefaultFormula = quantityInfo.CalculatedQuantityName;

                // set uom type
                UnitType uomType = UnitType.Underfinded;
                UnitOfMeasurement calculatedQuantityUom = UOMStringConverter.ConvertStringToUOM(quantityInfo.CalculatedQuantityUOM, out uomType);
                QuantityModifyHelper.SetQuantityUnit(newCalculatedQuantity, calculatedQuantityUom, uomType);
                newQuantities.Add(new KeyValuePair<ITakeoffEntity, TakeoffQuantityType>(sourceItem, TakeoffQuantityType.Quantity2), newCalculatedQuantity);
            }

            // One command applies whichever quantities changed; with no differences it returns
            // false.
            if (newQuantities.Count > 0)
            {
                TakeoffEntityQuantityModifyCmd cmd = new TakeoffEntityQuantityModifyCmd(this.mTakeoffInstance, newQuantities); 
                this.AddCommand(cmd);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Add Time child command for takeoff item properties modification.
        /// </summary>
        /// <param name="takeoffInstance">Instance of TakeoffInstance type object. </param>
        /// <param name="sourceItem">Instance of TakeoffItem type object.</param>
        /// <param name="timeInfo">TimeInfo type value</param>
        /// <returns>True if Time updated successfully, false otherwise</returns>
        private bool AddTimeMoidfyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem sourceItem, TimeInfo timeInfo)
        {
            bool recomputingRequired = false;
            // Time counts as changed when its unit time, quantity type or unit differs. The
            // dialog's unit text is converted before the comparison, so it is compared as a unit
            // rather than as a string.
            if (timeInfo.UnitTime != sourceItem.Time.UnitTime
                || timeInfo.QuantityType != sourceItem.Time.QuantityType
                || UOMStringConverter.ConvertStringToUOM(timeInfo.UOM) != sourceItem.Time.UOM)
            {
                // All three time fields are copied onto a clone, even when only one of them
                // changed, and the clone goes to the command.
                ITime newTime = sourceItem.Time.Clone() as ITime;
                newTime.UnitTime = timeInfo.UnitTime;
                newTime.UpdateUOM(timeInfo.UOM);
                newTime.QuantityType = timeInfo.QuantityType;

                TakeoffItemTimeModifyCmd cmd = new TakeoffItemTimeModifyCmd(this.mTakeoffInstance, sourceItem, newTime);
                this.AddCommand(cmd);
                recomputingRequired = true;
            }

            return recomputingRequired;
        }

        #endregion
    }
}
