/*
 * Sets or restores override values on object properties, writes the changed properties to the
 * database in one batch grouped by object, then raises ObjectPropertyModify and stamps the
 * objects' modified time. The constructor records each property's native value beside the
 * requested new one, and DoModify applies the new value on execute and the old one on undo.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperationAttribute]
    public class ObjectPropertyModifyCommand : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// The key pairs an object with one of its properties; the value pairs the native value
        /// read at construction with the requested override.
        /// </summary>
        private IDictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, KeyValuePair<double, double>> mTakeoffObjects =
           new Dictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, KeyValuePair<double, double>>();

        private String mOldOverrideValue = String.Empty;

        public ObjectPropertyModifyCommand(ITakeoffInstance takeoffInstance, IDictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, double> takeoffObjects)
            :base(takeoffInstance,false,true,false)
        {
            foreach (var entry in takeoffObjects)
            {
                InstanceDwfProperty instanceProp = entry.Key.Value;
                double oldOverrideValue = 0;
                // Parsed once, before any change, so the value undo writes back stays fixed.
                QuantityModifyHelper.ParseToDouble(instanceProp.NativeValue, out oldOverrideValue, true);
                mTakeoffObjects.Add(entry.Key, new KeyValuePair<double,double>(oldOverrideValue, entry.Value));
            }
        }

        public override void Undo()
        {
            DoModify(true);
        }

        public override void DoExecute()
        {
            DoModify();
        }

        /// <summary>
        /// Runs for both directions; bUndo picks which stored value becomes the override.
        /// </summary>
        private void DoModify(bool bUndo = false)
        {
            IList<ITakeoffEntity> takeoffEntities = new List<ITakeoffEntity>();
            IDictionary<string, IList<InstanceDwfProperty>> takeoffID2Properties = new Dictionary<string, IList<InstanceDwfProperty>>();
            foreach (var entry in mTakeoffObjects)
            {
                ITakeoffObject takeoffObject = entry.Key.Key;
                InstanceDwfProperty instanceProp = entry.Key.Value;
                double oldOverrideValue = entry.Value.Key;
                double newOverrideValue = entry.Value.Value;

                bool bPropOverrideHandled = false;
                // An overridden property whose requested value equals its native value within the
                // property's precision loses its override instead; e.g. native 10 and new 10 clear
                // the override on execute and on undo.
                if (instanceProp.IsOverridden &&
                    MathUtilities.CompareDoubleWithPrecision(oldOverrideValue, newOverrideValue, instanceProp.Precision ) == 0)
                {
                    instanceProp.ClearOverrideValue();
                    bPropOverrideHandled = true;
                }

                // Otherwise the chosen value is written as text in US formatting, so 12.5 is
                // stored with a dot whatever the user's locale; e.g. native 10, new 12.5 writes
                // 12.5 and undo writes 10.
                if (!bPropOverrideHandled)
                {
                    if (bUndo)
                    {
                        instanceProp.OverrideNativeValue = oldOverrideValue.ToString(QuantityModifyHelper.GetUSLocale());
                    }
                    else
                    {
                        instanceProp.OverrideNativeValue = newOverrideValue.ToString(QuantityModifyHelper.GetUSLocale());
                    }
                    bPropOverrideHandled = true;
                }

                // Always true by this point, so every entry is applied and collected.
                if (bPropOverrideHandled)
                {
                    UpdateTakeoffObject(takeoffObject, instanceProp);

                    IList<InstanceDwfProperty> props = null;
                    // Groups properties by object Guid so the database call gets one list per
                    // object.
                    if (!takeoffID2Properties.TryGetValue(takeoffObject.Guid, out props))
                    {
                        props = new List<InstanceDwfProperty>();
                        takeoffID2Properties.Add(takeoffObject.Guid, props);
                    }
                    props.Add(instanceProp);

                    // Each object is listed once for the event and timestamp even when several of
                    // its properties changed.
                    if (!takeoffEntities.Contains(takeoffObject))
                    {
                        takeoffEntities.Add(takeoffObject);
                    }
                }
            }

            // Only a command built from an empty map reaches this; then no database call or event
            // happens.
            if (takeoffID2Properties.Count == 0)
            {
                return;
            }

            mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.ModifyObjectProperties(takeoffID2Properties);

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<ObjectPropertyModifyEventArgs>("ObjectPropertyModify",
                new ObjectPropertyModifyEventArgs(takeoffEntities));

            UpdateLastModifiedTime(takeoffEntities, DateTime.Now);
        }

        /// <summary>
        /// Copies onto the first property with the same name; an object with no property map or no
        /// match is left as it is.
        /// </summary>
        private void UpdateTakeoffObject(ITakeoffObject takeoffObject, InstanceDwfProperty prop)
        {
            if (takeoffObject.ObjectProperties == null)
            {
                return;
            }

            foreach (var pair in takeoffObject.ObjectProperties)
            {
                InstanceDwfProperty tempProp = pair.Value;

                if (tempProp != null && string.Equals(tempProp.Name, prop.Name))
                {
                    prop.AssignTo(tempProp);
                    break;
                }
            }
        }
    }
}
