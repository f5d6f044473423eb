/*
 * Builds a composite property-edit command for a takeoff object by queuing child commands through
 * the base class's AddCommand. Each Add method decides whether a child command is needed and
 * returns true when it queues one. A caller can combine complexity, mapping and dimension-value
 * changes into one command before it runs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Core.Utilities;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class TakeoffObjectPropertiesModifyCmd : TakeoffEntityPropertyiesModifyCommand
    {
        /// <summary>
        /// The same object passed to the base constructor, kept here for building child commands.
        /// </summary>
        ITakeoffObject mTakeoffObject;

        public TakeoffObjectPropertiesModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffObject takeoffObject,bool isChatter)
            : base(takeoffInstance, takeoffObject, isChatter)
		{
            mTakeoffObject = takeoffObject;
        }

        public bool AddComplexityCommand(double complexity)
        {
            // Uses an exact double comparison, so a complexity of 1.0 against 1.0000001 still
            // queues a command, while an equal value queues nothing.
            if (mTakeoffObject.Complexity!= complexity)
            {
                ModifyComplexityCmd modifyComplexityCmd = new ModifyComplexityCmd(mTakeoffInstance, mTakeoffObject, complexity);
                AddCommand(modifyComplexityCmd);
                return true;
            }
            return false;
        }

        public bool AddMapObjectCommand(IList<TeltaTro> teltaTroList)
        {
            // Returns false, queuing nothing, for a null object or a null or empty list.
            if (mTakeoffObject != null && teltaTroList != null && teltaTroList.Count > 0)
            {
                
                // Builds a one-entry map keyed by this object, which is the form MapObjectCommand
                // accepts.
                Dictionary<ITakeoffObject, IList<TeltaTro>> mapingInfo = new Dictionary<ITakeoffObject, IList<TeltaTro>>();
                mapingInfo.Add(mTakeoffObject, teltaTroList);
                MapObjectCommand mapObjectCommand = new MapObjectCommand(mTakeoffInstance, mapingInfo);                
                AddCommand(mapObjectCommand);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add Command only for dimension changed
        /// </summary>
        public bool AddTakeoffValueModifyCommand(IDictionary<TakeoffValueType, IOverridableValue> overridableValueInfoList)
        {
            bool hasDimensionChanged = false;
            // Returns true for any non-empty input, even when no entry passes the change check; in
            // that case the queued command gets an empty list.
            if (overridableValueInfoList != null && overridableValueInfoList.Count > 0)
            {                
                IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> takeoffValueList
                    = new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue>();
                foreach (KeyValuePair<TakeoffValueType,IOverridableValue> entry in overridableValueInfoList)
                {
                    // An entry is kept only when the object already has a value of that type, the
                    // new value is non-null, and the helper reports a change.
                    IOverridableValue takeoffValue = mTakeoffObject.GetValue(entry.Key);
                    IOverridableValue newValue = entry.Value;
                    if (takeoffValue != null && newValue != null && QuantityModifyHelper.IsDimensionValueChanged(newValue, takeoffValue))
                    {
                        // Stores a clone of the caller's value rather than the instance itself,
                        // keyed by this object and the value type.
                        takeoffValueList.Add(
                            new KeyValuePair<ITakeoffEntity, TakeoffValueType>(mTakeoffObject, entry.Key),
                            (entry.Value as ICloneable).Clone() as IOverridableValue);
                    }
                }
                
                // One command covers every changed dimension found by the loop.
                TakeoffValueModifyCommand takeoffValueModifyCommand 
                    = new TakeoffValueModifyCommand(mTakeoffInstance, takeoffValueList);
                AddCommand(takeoffValueModifyCommand);
                hasDimensionChanged = true;
            }
            return hasDimensionChanged;
        }  

    }
}
