using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Device type used for snappoint classification.
    /// </summary>
    public enum DeviceType : long
    {
        /// <summary>
        /// Switching device.
        /// </summary>
        [LRKeyDescription("DeviceType_Switchable")]
        Switchable = 1,

        /// <summary>
        /// Protective device.
        /// </summary>
        [LRKeyDescription("DeviceType_Protective")]
        Protective = 2,

        /// <summary>
        /// Feeder device.
        /// </summary>
        [LRKeyDescription("DeviceType_Feeder")]
        Feeder = 3,

        /// <summary>
        /// Conductor device.
        /// </summary>
        [LRKeyDescription("DeviceType_Conductor")]
        Conductor = 4,

        /// <summary>
        /// Load device.
        /// </summary>
        [LRKeyDescription("DeviceType_Load")]
        Load = 5,

        /// <summary>
        /// Undefined device.
        /// </summary>
        [LRKeyDescription("DeviceType_Undefined")]
        Undefined = int.MinValue,

        /// <summary>
        /// Not supported device type (none of the electric device groups).
        /// </summary>
        [LRKeyDescription("DeviceType_NotSupported")]
        NotSupported = int.MaxValue,
    }
}
