/*
 * Sets the complexity of one or more takeoff objects to one value and restores each object's
 * earlier value on undo. The constructors record only objects whose current complexity differs
 * from the new value, keyed by object and holding the old value. Both directions write each change
 * to the database and raise a DataChangeed event that lists the objects touched.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperationAttribute()]
    public class ModifyComplexityCmd : AUndoableCommand
    {
        /// <summary>
        /// Target complexity applied to every recorded object.
        /// </summary>
        double mNewComplexity = -1;
        IDictionary<ITakeoffObject, double> mTakeoffObjects = new Dictionary<ITakeoffObject, double>();
        public ModifyComplexityCmd(ITakeoffInstance takeoffInstance, ITakeoffObject takeoffObject, double complexity)
            : base(takeoffInstance, false, true, false)
        {
            mNewComplexity = complexity;

            // Differences of at most 0.000001 count as equal. With a current 2.5 and a new
            // 2.5000005 the object is not recorded, so neither DoExecute nor Undo touches it.
            if (Math.Abs(mNewComplexity - takeoffObject.Complexity) > 0.000001)
                mTakeoffObjects.Add(takeoffObject, takeoffObject.Complexity);
        }

        public ModifyComplexityCmd(ITakeoffInstance takeoffInstance, IList<ITakeoffObject> takeoffObjects, double complexity)
            : base(takeoffInstance, false, true, false)
        {
            mNewComplexity = complexity;

            // Dictionary.Add throws ArgumentException if the same object appears twice with a
            // differing complexity.
            foreach (ITakeoffObject objTakeoff in takeoffObjects)
            {
                if (Math.Abs(mNewComplexity - objTakeoff.Complexity) > 0.000001)
                    mTakeoffObjects.Add(objTakeoff, objTakeoff.Complexity);
            }
        }

        #region Override Functions
        public override void Undo()
        {
            if (mTakeoffObjects == null) return;
            IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
            foreach (KeyValuePair<ITakeoffObject, double> kvp in mTakeoffObjects)
            {
                kvp.Key.Complexity = kvp.Value;
                kvp.Key.ModifyInDatabase();
                entityList.Add(kvp.Key);
            }

            this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", new DataChangeEventArgs(entityList));
        }

        public override void DoExecute()
        {

            if (mTakeoffObjects == null) return;
            IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
            // With no recorded objects the event still fires, carrying an empty list.
            foreach (ITakeoffObject objTakeoff in mTakeoffObjects.Keys)
            {
                objTakeoff.Complexity = mNewComplexity;
                objTakeoff.ModifyInDatabase();
                entityList.Add(objTakeoff);
            }
            this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", new DataChangeEventArgs(entityList));
        }
        #endregion
    }
}
