namespace Autodesk.Map.IM.Tracing
{
    /// <summary>
    /// Temporary stop types, which are elements traces will not pass.
    /// 
    /// Used for values in <see cref="ITracing.TemporaryStopIdStates"/>.
    /// </summary>
    public enum TemporaryStopType
    {
        /// <summary>
        /// Forces the data types which have the respective feature ID as is to become a stop for the respective trace.
        /// </summary>
        IsStopItem,
        /// <summary>
        /// Forces the data types which have the respective feature ID to become no stop for the respective trace.
        /// If they aren't standard stops, they may or may not still be stops, depending if the trace internally ran into 
        /// their stop. If they are standard stops, they aren't stops anymore.
        /// </summary>
        NoStopItem
    }
}
