/*
 * Applies properties-palette edits to takeoff entities as one undoable command made of embedded
 * sub-commands. The constructor takes name and remarks edits out of the incoming list and turns
 * them into dedicated commands. SaveProperties turns dimension edits into a
 * TakeoffValueModifyCommand and formula-quantity edits into a TakeoffEntityQuantityModifyCmd.
 * DoExecute, Undo and Redo each run the embedded commands in list order and then refresh the
 * properties palette once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette;
using Autodesk.Takeoff.Core.PropertiesPalette.Resources;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands
{
    /// <summary>
    /// Commands of property value modified
    /// </summary>
    class TakeoffPropertyModifyCmd : PropertyValueModifyCmd
    {       
        /// <summary>
        /// command list submitted to
        /// </summary>
        protected List<AUndoableCommand> mEmbeddedCommandList;
          
        /// <summary>
        /// Constructor..
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="propertyList"></param>
        public TakeoffPropertyModifyCmd(ITakeoffInstance takeoffInstance, List<PropertyChangedData> propertyList)
            : base(takeoffInstance, propertyList)
        {
            // Name and remarks edits are removed from propertyList in place, and base(...) has
            // already received this same list object. RemoveAt(i--) keeps the index on the element
            // that slid into the freed slot. For [Remarks, Height], i=0 removes Remarks, i drops
            // to -1, and the loop's ++ brings it back to 0, so Height is still checked.
            for (int i = 0; i < propertyList.Count; i++)
            {
                PropertyChangedData data = propertyList[i];
                if (data.OriginalProprty.Name == Property.TakeoffObjectRemarks)
                {                    
                    ITakeoffEntity entity = takeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(data.AggregatePropertySetID);
                    // The new value is cast to string, so a non-string value throws
                    // InvalidCastException here; null passes through.
                    AUndoableCommand modifyRemarkCmd = new TakeoffEntityRemarksModifyCommand(takeoffInstance, entity, (string)data.NewProperty.Value);
                    EmbeddedCommandList.Add(modifyRemarkCmd);
                    propertyList.RemoveAt(i--);
                }
                else if (data.OriginalProprty.Name == Property.TakeoffObjectName)
                {                   
                    ITakeoffEntity entity = takeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(data.AggregatePropertySetID);
                    AUndoableCommand modifyRemarkCmd = new TakeoffEntityNameModifyCommand(takeoffInstance, entity, (string)data.NewProperty.Value);
                    EmbeddedCommandList.Add(modifyRemarkCmd);
                    propertyList.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// embedded command list
        /// </summary>
        public List<AUndoableCommand> EmbeddedCommandList
        {
            get
            {
                // Created on first use, so the constructor and SaveProperties can add commands
                // without separate setup; the protected field stays null until then.
                if (mEmbeddedCommandList == null)
                {
                    mEmbeddedCommandList = new List<AUndoableCommand>();
                }
                return mEmbeddedCommandList;
            }
        }

        public override void DoExecute()
        {
            // The base runs first, then the embedded commands in the order they were added, with
            // the constructor's name and remarks commands ahead of any added later.
            base.DoExecute();

			foreach( AUndoableCommand cmds in EmbeddedCommandList )
			{
                cmds.DoExecute();
			}


            // One refresh after all sub-commands have run; the value command from SaveProperties
            // is created with IsDelayRefreshPropertyPaletteUI set.
            base.TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();
        }

        public override void Undo()
        {

			// Reverts the embedded commands in the same order they were added, then refreshes the
			// palette once.
			foreach( AUndoableCommand cmds in EmbeddedCommandList )
			{
					cmds.Undo();
			}

            base.TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();
        }

        public override void Redo()
        {
            foreach (AUndoableCommand cmds in EmbeddedCommandList)
            {
                cmds.Redo();
            }

            base.TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();
        }


        /// <summary>
        /// Save the properties for undoable
        /// </summary>
        /// <param name="changedPropCollection"></param>
        protected override void SaveProperties(List<PropertyValueModifyCmd.PropertyData> changedPropCollection)
        {
            // Null or empty input adds no command.
            if (changedPropCollection == null)
                return;

            if (changedPropCollection.Count < 1)
                return;

            IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> dimensionEntities = new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue>();
            IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> quantityEntities = new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity>();
            Collection<string> strings = new Collection<string>();
           
            // Entries with no data, no property, an empty name or no entity are skipped. PropField
            // chooses which string is read, Value or OverrideNativeValue, and any other field is
            // skipped.
            foreach (PropertyValueModifyCmd.PropertyData pd in changedPropCollection)
            {
                if (pd == null)
                    continue;
                InstanceDwfProperty insProperty = pd.Property;
                if (insProperty == null)
                    continue;
                if (insProperty.Name == null || insProperty.Name.Length < 1)
                    continue;

                ITakeoffEntity entity = pd.TakeoffEntity;
                if (entity == null)
                    continue;
                string val = null;
                if (pd.PropField == PropertyField.Value)
                {
                    val = insProperty.Value;
                }
                else if (pd.PropField == PropertyField.OverideNativeValue)
                {
                    val = insProperty.OverrideNativeValue;
                }
                else
                {
                    continue;
                }

                IQuantity IQuantity = null;
                // The trimmed name is matched against the palette's column captions: seven
                // captions map to a TakeoffValueType dimension and two map to formula quantities;
                // any other name is ignored.
                string propName = insProperty.Name.Trim();
                if (propName == PropertiesPaletteResources.STR_HEIGHTCOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Height, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_THICKNESSCOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Thickness, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_LENGTHCOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Length, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_PERIMETERCOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Perimeter, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_COUNTCOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Count, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_AREACOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Area, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_VOLUMECOLUMN)
                {
                    SetDimension(entity, TakeoffValueType.Volume, val, ref dimensionEntities);
                }
                else if (propName == PropertiesPaletteResources.STR_QUANTITY1)
                {
                    TakeoffQuantityType qtType = TakeoffQuantityType.Quantity1;
                    // The helper reports whether the formula changed, returns the new quantity
                    // through the out argument, and appends any messages to strings, which are
                    // shown together after the loop.
                    bool isQtChanged = QuantityModifyHelper.GetFormulaChangedQuantity(mTakeoffInstance, entity, qtType, val, out IQuantity, ref strings);
                    if (isQtChanged && IQuantity != null)
                    {
                        // Dictionary.Add throws ArgumentException if the same entity and quantity
                        // type appear twice in one call.
                        quantityEntities.Add(new KeyValuePair<ITakeoffEntity, TakeoffQuantityType>(entity, TakeoffQuantityType.Quantity1), IQuantity);
                    }
                }
                else if (propName == PropertiesPaletteResources.STR_QUANTITY2)
                {
                    TakeoffQuantityType qtType = TakeoffQuantityType.Quantity2;
                    bool isQtChanged = QuantityModifyHelper.GetFormulaChangedQuantity(mTakeoffInstance, entity, qtType, val, out IQuantity,ref strings);
                    if (isQtChanged && IQuantity != null)
                    {
                        quantityEntities.Add(new KeyValuePair<ITakeoffEntity, TakeoffQuantityType>(entity, qtType), IQuantity);
                    }
                }

            }

            // Commands are appended after the constructor's, dimension command first and quantity
            // command second; the formula messages are shown before the quantity command is added.
            if (dimensionEntities.Count > 0)
            {
                TakeoffValueModifyCommand cmd = new TakeoffValueModifyCommand(mTakeoffInstance, dimensionEntities);
                cmd.IsDelayRefreshPropertyPaletteUI = true;
                EmbeddedCommandList.Add(cmd);
            }

            if (strings.Count > 0)
            {
                QuantityModifyHelper.ShowFormulaMsgBox(strings);                
            }

            if (quantityEntities.Count > 0)
            {
                TakeoffEntityQuantityModifyCmd cmd = new TakeoffEntityQuantityModifyCmd(base.TakeoffInstance, quantityEntities);
                EmbeddedCommandList.Add(cmd);
            }            
        }

        /// <summary>
        /// An empty override, so the base notification does not run here; the palette is refreshed
        /// through RefreshUI in DoExecute, Undo and Redo instead.
        /// </summary>
        protected override void NotifyUI(List<PropertyValueChangedEventAgrs.PropertyValueChangedData> changedPropValues)
        { }

        /// <summary>
        /// 设置takeoffentity 的尺寸
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="dimensionEntities"></param>
        /// <returns></returns>
        private bool SetDimension(ITakeoffEntity entity, TakeoffValueType type, object value, ref IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> dimensionEntities)
        {
            // Returns false and records nothing when the entity has no value of this type; callers
            // ignore the return value.
            IOverridableValue overrideValue = entity.GetValue(type);
            if (overrideValue == null)
            {
                return false;
            }

            // Null counts as 0.0, and text that TryParse rejects also becomes 0.0 because TryParse
            // sets its out value to zero on failure. An empty string therefore sets the override
            // to 0.
            if (value == null)
                value = 0.0;

            double doubleValue = 0.0;
            Double.TryParse(value.ToString(), out doubleValue);

            if(Double.IsNaN(doubleValue))
                return false;
                        
            // An edit equal to the current override at the value's own precision is no change.
            // With a current value of 0 and a null input, nothing is recorded.
            if (MathUtilities.CompareDoubleWithPrecision(overrideValue.OverrideValue, doubleValue, overrideValue.Precision) == 0)
                return false;


            // The entity's own value object is left untouched; the clone carries the new override
            // into the command, keyed by (entity, type). Add throws ArgumentException if that pair
            // was already recorded in this call.
            IOverridableValue newValue = overrideValue.Clone() as IOverridableValue;
            newValue.OverrideValue = doubleValue;

            dimensionEntities.Add(new KeyValuePair<ITakeoffEntity, TakeoffValueType>(entity, type), newValue);
            return true;
        }
    }
}
