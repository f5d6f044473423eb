using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Jobs3.JobLocking;

/// <summary>
/// Provides a Temporary and permanent lock for a job.
/// 
/// A permanent lock prevents other job from being locked or selected.
/// A temporally prevents other users to lock the job and prevents the featureserivceCoordinator to release the 
/// latest released job.
/// When a new job is selected, a request is send to the featureserivceCoordinator. It will ask all the other 
/// sessions if there are any temporally locks.
/// </summary>
public interface ILock
{
    /// <summary>
    /// Throws when a job cannot be locked because of the persmanent lock.
    /// </summary>
    bool CanJobBeSelected([NotNull]Job job, out string message);

    /// <summary>
    /// gives an temporally lock on the job. 
    /// 
    /// This means that only this job can be locked or rollbacked/transactioned for the duration of the lock. 
    /// This automatically requests the featureservicecoordinator if there are any other temporally locks on the 
    /// jobs. 
    /// All interation should be communicated to the user.
    /// </summary>
    void LockJob([NotNull]Job job);

    /// <summary>
    /// Releases a temporary lock on the job.
    /// Only throws if there isn't a temporary lock.
    /// </summary>
    void ReleaseLastLockedJob();

    /// <summary>
    /// Request a temporary lock to release a possible job.
    /// This call the featureservice coordinator and requests that it will try to release 
    /// the temporary lock on the job.
    /// The features that are edited will be rollbacked, and can inform the application that the job
    /// data should be updated.
    /// 
    /// When this failed, a metal device keeps pinging the featureservicecoordinator, this is done because
    /// a transaction or rollback can cause remote locks taking a bit of time to expire.
    /// </summary>
    void RequestSwitchWithTemporaryLocking();

    /// <summary>
    /// Merges the locks this means that they will be treated as one.
    /// </summary>
    void SetPermanentLock();

    /// <summary>
    /// Splits the locks permanently into to seperate locks.
    /// </summary>
    void RemovePermanentLock();
}
