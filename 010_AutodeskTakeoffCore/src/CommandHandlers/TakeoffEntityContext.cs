using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Names the entity a command acts on, in place of the focused one (the properties command
    /// shows the dialog of this entity).
    /// </summary>
    public class TakeoffEntityContext : CmdContext
    {
        private ITakeoffEntity mTakeoffEntity;

        public TakeoffEntityContext(ITakeoffEntity takeoffEntity)
        {
            mTakeoffEntity = takeoffEntity;
        }

        public ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        }
    }
}
