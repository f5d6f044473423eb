using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Plugin.Abstracts
{
    /// <summary>
    /// A debugging plug-in: DbgTakeoffPluginExecuteCommand starts the one picked from the plug-in
    /// list on the running takeoff instance, and the plug-in defines what it then does.
    /// </summary>
    public abstract class TakeoffPluginDebug
    {
        public abstract void Start(ITakeoffInstance takeoffInstance);
    }
}
