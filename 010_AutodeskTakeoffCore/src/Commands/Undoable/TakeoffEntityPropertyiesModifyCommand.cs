/*
 * Groups several property edits of an entity into one composite command. Each Add method compares
 * a proposed value with the current one and queues a sub-command through AddCommand only when it
 * differs. It returns true when a sub-command was queued, so callers can tell whether the group
 * holds any change.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Command for modify the properties of a TakeoffEntity
    /// </summary>
    [DataOperation]
    public class TakeoffEntityPropertyiesModifyCommand : GroupCommand
    {
        #region member variables
        /// <summary>
        /// the entity to be modified
        /// </summary>
        protected ITakeoffEntity mTakeoffEntity;
        #endregion

        #region member functions
        /// <summary>
        /// constructor
        /// </summary>
        public TakeoffEntityPropertyiesModifyCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity takeoffEntity, bool isChatter)
            : base(takeoffInstance, isChatter,true,false)
        {
            mTakeoffEntity = takeoffEntity;
        }

        /// <summary>
        /// A null newWBS, or one equal to the current WBS under case-sensitive string Equals,
        /// queues nothing and returns false; "A1" against "a1" does queue a command.
        /// </summary>
        public bool AddWBSModifyCmd(string newWBS)
        {
            if (newWBS != null && !(mTakeoffEntity.WBS.Equals(newWBS)))
            {
                // The WBS command receives both the old and new values, while the name and remarks
                // commands receive only the new one.
                TakeoffEntityWBSModifyCommand cmd = new TakeoffEntityWBSModifyCommand(mTakeoffInstance, mTakeoffEntity, mTakeoffEntity.WBS, newWBS);
                AddCommand(cmd);
                return true;
            }
            return false;
        }

        public bool AddNameModifyCmd(string newName)
        {
            if (newName != null && !(mTakeoffEntity.Name.Equals(newName)))
            {
                TakeoffEntityNameModifyCommand cmd = new TakeoffEntityNameModifyCommand(mTakeoffInstance, mTakeoffEntity, newName);

                AddCommand(cmd);

                return true;
            }
            return false;
        }

        /// <summary>
        /// This method edits the entity passed in rather than mTakeoffEntity, so remarks of another
        /// entity can join this group. A null entity or null text returns false.
        /// </summary>
        public bool AddRemarksModifyCmd(ITakeoffEntity takeoffEntity, string newRemarks)
        {
            if (newRemarks != null && takeoffEntity != null && !(takeoffEntity.Remarks.Equals(newRemarks)))
            {
                TakeoffEntityRemarksModifyCommand cmd = new TakeoffEntityRemarksModifyCommand(mTakeoffInstance, takeoffEntity, newRemarks);
                AddCommand(cmd);
                return true;
            }
            return false;
        }
        #endregion
    }
}
