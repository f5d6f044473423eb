using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Water.Tracing
{
    /// <summary>
    /// Specifies the value of the <see cref="FeatureClassNode.DispositionStateId">FeatureClassNode.DispositionStateId</see> 
    /// and <see cref="SiteNode.DispositionStateId">SiteNode.DispositionStateId</see> property.
    /// <para>Disposition states describe the purpose or use of the feature and the estimated life expectancy of it.</para>
    /// </summary>
    public enum DispositionStateId
    {
        /// <summary>
        /// The utility customer is unable to determine the structure integrity of the feature. Life cycle information is unknown for that feature.
        /// </summary>
        Unknown = 1,
        /// <summary>
        /// The asset has not been completely installed. 
        /// If left incomplete, the asset might have limited life of which the utility needs to be aware.
        /// </summary>
        IncompleteOrUnfinished = 2,
        /// <summary>
        /// The asset has been replaced, but is known to remain in place. 
        /// Its structural integrity is known to be weakened, such that the utility will not consider reenergizing it. 
        /// The length of expected life for this asset class is being ignored.
        /// </summary>
        AbandonedInPlace = 3,
        /// <summary>
        /// The asset has been installed or operates as a permanent asset with expectations that it will remain for decades or until it no longer meets its intended service need.
        /// The length of expected life for this asset class is assumed.
        /// </summary>
        Permanent = 4,
        /// <summary>
        /// The asset is scheduled for reuse. The length of expected life for this asset class is assumed. 
        /// </summary>
        Temporary = 5,
        /// <summary>
        /// The asset has not yet been installed or used in the work environment. 
        /// The length of expected life for this asset class is ignored.
        /// </summary>
        Proposed = 6,
        /// <summary>
        /// The asset is buried in the ground, abandoned-in-place, or hidden in structure. Important to consider hierarchical relationships.
        /// </summary>
        Buried = 7,
        /// <summary>
        /// The asset is being used in the standard manner for that type of asset and is in the service. 
        /// The length of expected life for this asset class is assumed.
        /// </summary>
        InServiceAndBeingUsed = 8,
        /// <summary>
        /// The asset has been allowed to remain in place, but is no longer considered part of the access network. (Think of this as the opposite of abandoned-in-place.) 
        /// Backward feeds available. This is also used when mapping in as a permanent feature an asset that is installed in an existing above-ground structure, such as a pole.
        /// </summary>
        PermanentlyRetired = 9,
        /// <summary>
        /// The status of the asset is natural; pending determination of the correct status and removal. (This status is used when importing data.)  
        /// </summary>
        Natural = 10,
        /// <summary>
        /// The asset is considered an eventual spare.
        /// </summary>
        Spare = 11,
        /// <summary>
        /// A value set by the user to indicate an alternative to the default DispositionState values.
        /// </summary>
        Other = 10000,
        /// <summary>
        /// Pending the installation of another piece of equipment.
        /// </summary>
        TBD = 10001
    }

    /// <summary>
    /// Specifies the value of the <see cref="FeatureClassNode.ValveStateId">FeatureClassNode.ValveStateId</see> property.
    /// <para> ValveStateIds define whether the valve is either open or closed.</para>
    /// </summary>
    public enum ValveStateId
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 1,
        /// <summary>
        /// A valve that allows the passage of fluid or gas.
        /// </summary>
        Open = 2,
        /// <summary>
        /// A valve that blocks the passage of fluid or gas.
        /// </summary>
        Closed = 3,
        /// <summary>
        /// A user-defined value used when the value of the valve ID does not match any of the existing values.
        /// </summary>
        Other = 10000,
        /// <summary>
        /// The valve does not currently have a state and needs to be determined.
        /// </summary>
        TBD = 10001
    }

    /// <summary>
    /// Specifies the kind of trace search.
    /// </summary>
    internal enum SearchTemplateType
    {
        /// <summary>
        /// Finds every network element reachable from the start point, following the connections of
        /// the network.
        /// </summary>
        FindConnected,
        /// <summary>
        /// Finds a single shortest route between the given points. The two values are left without
        /// explicit numbers, so reordering them changes their underlying integers; unlike the state
        /// enums above, their values are not fixed to stored ids.
        /// </summary>
        FindShortestPath
    }
}
