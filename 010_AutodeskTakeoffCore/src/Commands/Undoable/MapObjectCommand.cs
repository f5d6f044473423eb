/*
 * Maps the dimensions of measured takeoff objects to published object properties as an undoable
 * command. DoExecute applies each mapping through DoMapping, using properties fetched once for all
 * keys. For each applied dimension it records the previous property name and value for undo and
 * writes the new value back into the request. Failed dimensions are dropped from the request so
 * Redo replays only what succeeded. Undo and Redo both go through ChangeDimensionValue, and then
 * HookEvent refreshes the canvas, raises MappingChanged and updates modified times.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Commands.UI;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Lets the user map the measured object to the published system.
    /// </summary>
    [DataOperation]
    public class MapObjectCommand : AChangeModifiedTimeCmd
    {
        #region Class Data Members

        /// <summary>
        /// Mapping info dictionary: Key : takeoff object, Value : mapping info
        /// </summary>
        private Dictionary<ITakeoffObject, IList<TeltaTro>> mTeltaTroDictionary;
        /// <summary>
        /// Per object, the mapping name and value that each successfully mapped dimension held
        /// before DoExecute. Undo replays it.
        /// </summary>
        private Dictionary<ITakeoffObject, IList<TeltaTro>> mOldTeltaTroDictionary;

        #endregion
        /// <summary>
        /// Objects whose default dimension value changed during DoExecute; HookEvent uses it to
        /// refresh their canvas measurements on Do, Undo and Redo.
        /// </summary>
        private IList<ITakeoffObject> mDefaultMeasurementChangedObjects;
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        /// <param name="teltaTroDictionary">
        /// Mapping info dictionary:
        /// Key: takeoff object, Value: mapping info
        ///  </param>
        public MapObjectCommand(ITakeoffInstance takeoffInstance,
            Dictionary<ITakeoffObject, IList<TeltaTro>> teltaTroDictionary)
            : base(takeoffInstance, false, true,false)
        {
            this.mTeltaTroDictionary = teltaTroDictionary;
            // Both collections are created only for a non-empty request; with an empty or null
            // one, DoExecute and HookEvent return before touching them.
            if (mTeltaTroDictionary != null && mTeltaTroDictionary.Count > 0)
            {
                this.mOldTeltaTroDictionary = new Dictionary<ITakeoffObject, IList<TeltaTro>>();
                mDefaultMeasurementChangedObjects = new List<ITakeoffObject>();
            }
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// Autodesk.Takeoff.Common.AUndoableCommand.DoExecute
        /// </summary>
        public override void DoExecute()
        {
            if (mTeltaTroDictionary == null || mTeltaTroDictionary.Count == 0)
            {
                return;
            }
            // The undo record is rebuilt from scratch on every DoExecute.
            if (mOldTeltaTroDictionary != null) 
            {
                mOldTeltaTroDictionary.Clear();
            }
            // PreGetObjectProperties runs before the mappable properties are read, and
            // ClearPreObjectProperties is called after the loop to close that step.
            this.mTakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.PreGetObjectProperties(
                new List<ITakeoffObject>(mTeltaTroDictionary.Keys));
            IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> propertyDictionary =
                this.mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetMappableObjectProperties(
                mTeltaTroDictionary.Keys);

            List<ITakeoffObject> removedObjects = new List<ITakeoffObject>();
            Dictionary<ITakeoffObject, IList<TeltaTro>> partialObjects = new Dictionary<ITakeoffObject, IList<TeltaTro>>();
            foreach (KeyValuePair<ITakeoffObject, IList<TeltaTro>> iter in mTeltaTroDictionary)
            {
                ITakeoffObject takeoffObject = iter.Key;
                if (null == takeoffObject)
                {
                    continue;
                }
                IOverridableValue defaultMeasurement = takeoffObject.DefaultDimensionValue;
                IList<TeltaTro> oldTeltaTroList = new List<TeltaTro>();
                List<TeltaTro> failedTeltaTroList = new List<TeltaTro>();
                foreach (TeltaTro dimensionInfo in iter.Value)
                {
                    bool applied = false;
                    TakeoffValueType dimensionType =
                        TakeoffValueConverter.StringToValueType(dimensionInfo.DimensionName);
                    // Dimension names that do not convert to a value type are skipped. They count
                    // as neither applied nor failed, so they remain in the request.
                    if (dimensionType != TakeoffValueType.Undefined)
                    {
                        // The undo entry keeps the dimension name, the current map item for that
                        // dimension and the value's OriginalValue, read before DoMapping can
                        // change them.
                        TeltaTro oldTeltaTro = new TeltaTro();
                        oldTeltaTro.DimensionName = dimensionInfo.DimensionName; // keep the same
                        oldTeltaTro.MappingPropertyName = takeoffObject.EntityHelper.GetMapItem(takeoffObject,
                            dimensionType);

                        IOverridableValue value = takeoffObject.GetValue(dimensionType);
                        if (value != null)
                        {
                            oldTeltaTro.MappingPropertyVaue = value.OriginalValue;
                        }

                        // try to perform mapping on takeoff object
                        applied = takeoffObject.DoMapping(dimensionInfo.DimensionName,
                            dimensionInfo.MappingPropertyName, propertyDictionary[takeoffObject]);

                        if (applied)
                        {
                            oldTeltaTroList.Add(oldTeltaTro);
                            // The value is read again after DoMapping, so the request now holds
                            // the mapped value that Redo will reapply; with no value object it
                            // becomes 0.0.
                            dimensionInfo.MappingPropertyVaue = value != null ? value.OriginalValue : 0.0; // update with new value
                        }
                        else
                        { // try to mapping failed, remove it for mapping info dictionary
                            // A failed dimension is dropped from the redo set; the object stays if
                            // other dimensions on it were applied and recorded for undo.
                            failedTeltaTroList.Add(dimensionInfo);
                        }

                        // whether the dimension type is default measurement and which's value has been changed
                        if (defaultMeasurement != null && defaultMeasurement == value && defaultMeasurement.OriginalValue != oldTeltaTro.MappingPropertyVaue)
                        {
                            mDefaultMeasurementChangedObjects.Add(takeoffObject);
                        }
                    }
                }
                // Example: Length applied and Area failed gives a kept list of [Length], so the
                // object is partial. Only Area, and failing, means nothing was applied, so the
                // whole object is removed. Entries that were skipped are not in the failed list
                // and stay in the kept list.
                if (failedTeltaTroList.Count > 0)
                {
                    List<TeltaTro> keptTeltaTroList = new List<TeltaTro>(iter.Value);
                    keptTeltaTroList.RemoveAll(failedTeltaTroList.Contains);
                    if (oldTeltaTroList.Count > 0)
                    {
                        partialObjects.Add(takeoffObject, keptTeltaTroList);
                    }
                    else
                    {
                        removedObjects.Add(takeoffObject);
                    }
                }
                // Only objects with at least one applied dimension get an undo entry; the others
                // have nothing to restore.
                if (oldTeltaTroList.Count > 0)
                {
                    mOldTeltaTroDictionary.Add(takeoffObject, oldTeltaTroList);
                }
            }

            // remove mapping failed objects
            foreach (ITakeoffObject takeoffObject in removedObjects)
            {
                // Removed after the loop because a dictionary cannot change while it is being
                // enumerated.
                mTeltaTroDictionary.Remove(takeoffObject);
            }
            // Partial objects get their trimmed lists here, after enumeration ends, for the same
            // reason removals are deferred.
            foreach (KeyValuePair<ITakeoffObject, IList<TeltaTro>> partial in partialObjects)
            {
                mTeltaTroDictionary[partial.Key] = partial.Value;
            }
            // The item type history is saved to XML after each DoExecute.
            mTakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.ClearPreObjectProperties();
            base.TakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.SaveToXML(); //save the TakeoffItemType history
            // hook event
            HookEvent(mTeltaTroDictionary);
        }

        /// <summary>
        /// Autodesk.Takeoff.Common.AUndoableCommand.Undo
        /// </summary>
        public override void Undo()
        {
            // With nothing recorded, Undo does nothing at all and raises no events.
            if (mOldTeltaTroDictionary != null && mOldTeltaTroDictionary.Count > 0)
            {
                foreach (KeyValuePair<ITakeoffObject, IList<TeltaTro>> iter in mOldTeltaTroDictionary)
                {
                    ITakeoffObject takeoffObject = iter.Key;
                    foreach (TeltaTro dimensionInfo in iter.Value)
                    {
                        ChangeDimensionValue(takeoffObject, dimensionInfo);
                    }
                }
                // hook event
                HookEvent(mOldTeltaTroDictionary);
            }
        }

        /// <summary>
        /// Autodesk.Takeoff.Common.AUndoableCommand.Redo
        /// </summary>
        public override void Redo()
        {
            // Redo does not call DoMapping again. It replays the trimmed request, whose values
            // were updated to the mapped results during DoExecute.
            if (mTeltaTroDictionary != null)
            {
                foreach (KeyValuePair<ITakeoffObject, IList<TeltaTro>> iter in mTeltaTroDictionary)
                {
                    ITakeoffObject takeoffObject = iter.Key;
                    foreach (TeltaTro dimensionInfo in iter.Value)
                    {
                        ChangeDimensionValue(takeoffObject, dimensionInfo);
                    }
                }
                // hook event
                HookEvent(mTeltaTroDictionary);
            }
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Changes the dimension value.
        /// </summary>
        /// <param name="takeoffObject">The takeoff object.</param>
        /// <param name="teltaTro">The teltatro.</param>
        /// <returns></returns>
        private bool ChangeDimensionValue(ITakeoffObject takeoffObject,
            TeltaTro teltaTro)
        {
            // The dimension name chooses which map property receives the mapping name and which
            // value gets MappingPropertyVaue. For example, "Area" sets MapArea and then Area's
            // OriginalValue.
            TakeoffValueType dimensionType;
            
            // find the dimension being mapped
            switch (teltaTro.DimensionName)
            {
            case "Length":
                takeoffObject.MapLength = teltaTro.MappingPropertyName;
                dimensionType = TakeoffValueType.Length;
                break;
            case "Area":
                takeoffObject.MapArea = teltaTro.MappingPropertyName;
                dimensionType = TakeoffValueType.Area;
                break;
            case "Height":
                takeoffObject.MapHeight = teltaTro.MappingPropertyName;
                dimensionType = TakeoffValueType.Height;
                break;
            case "Thickness":
                takeoffObject.MapThickness = teltaTro.MappingPropertyName;
                dimensionType = TakeoffValueType.Thickness;
                break;
            case "Perimeter":
                takeoffObject.MapPerimeter = teltaTro.MappingPropertyName;
                dimensionType = TakeoffValueType.Perimeter;
                break;
            case "Volume":
                takeoffObject.MapVolume = teltaTro.MappingPropertyName;
                dimensionType = TakeoffValueType.Volume;
                break;
            // Count has no map property to set; only its value is updated.
            case "Count":
                dimensionType = TakeoffValueType.Count;
                break;
            // An unknown dimension name changes nothing and returns false.
            default:
                return false;
            }

            IOverridableValue value = takeoffObject.GetValue(dimensionType);

            // update value to takeoff object
            if (value != null)
            {
                value.OriginalValue = teltaTro.MappingPropertyVaue;
            }

            return true;
        }


        private void HookEvent(Dictionary<ITakeoffObject, IList<TeltaTro>> teltaTroDictionary)
        {
            if (teltaTroDictionary == null || teltaTroDictionary.Count == 0)
            {
                return;
            }
            // The canvas update runs before the UI is notified, and only when a default dimension
            // value changed during DoExecute.
            if (mDefaultMeasurementChangedObjects.Count > 0)
            {
                var updateCmd = new UpdateCanvasMeasurementCommand(mTakeoffInstance, mDefaultMeasurementChangedObjects);
                updateCmd.Execute();
            }
            // notify UI
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<MappingChangedEventArgs>(
                "MappingChanged", 
                new MappingChangedEventArgs(teltaTroDictionary));

            IList<ITakeoffEntity> notifiedEntityList = new List<ITakeoffEntity>();
            // The foreach casts every key to ITakeoffEntity so its last-modified time can be
            // stamped with the current time.
            foreach (ITakeoffEntity entity in teltaTroDictionary.Keys)
            {
                notifiedEntityList.Add(entity);
            }
            UpdateLastModifiedTime(notifiedEntityList, System.DateTime.Now);
        }

        #endregion
    }
}
