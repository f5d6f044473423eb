namespace Autodesk.Map.IM.JobManager
{
    /// <summary>
    /// The kind of move a job topic makes to a new state, as JobSupport.GetJobStateChangeType reads it from the
    /// topic's state transition: none, a merge backward or forward, a delete, or a transition of no known kind.
    /// </summary>
    internal enum StateChangeType
    {
        nothing,
        forward,
        backward,
        delete,
        undefined
    }
}
