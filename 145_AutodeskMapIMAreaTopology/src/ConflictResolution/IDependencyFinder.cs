/*
 * Declares job lookups: the predecessor and successor jobs of a given job, and four conflict
 * searches that also take the id of a target state; implementations are disposable.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.AreaTopology.ConflictResolution
{
    public interface IDependencyFinder : IDisposable
    {
        List<Job> FindPredecessorJobs(Job job);

        List<Job> FindSuccessorJobs(Job job);

        List<Job> FindConflictsForwardSamePredecessor(Job job, long targetStateID);

        List<Job> FindConflictsForwardOvertake(Job job, long targetStateID);

        List<Job> FindConflictsBackwardOvertake(Job job, long targetStateID);

        List<Job> FindConflictsSameStateInvisible(Job job, long targetStateID);
    }
}
