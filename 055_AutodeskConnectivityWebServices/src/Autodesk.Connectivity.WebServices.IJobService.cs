/*
 * Declares the job service as an interface: adding one-off and scheduled jobs, reserving and
 * un-reserving them, recording success or failure, priorities and the queue's on/off switch.
 * Priority is a plain int in AddJob, AddScheduledJob and UpdateJobPriority. The repeat interval of
 * AddScheduledJob is an int count of minutes, given next to a DateTime start.
 */
namespace Autodesk.Connectivity.WebServices
{
    public interface IJobService
    {
        Job AddJob(string type, string desc, JobParam[] paramArray, int priority);
        SchedJob AddScheduledJob(string type, string desc, JobParam[] paramArray, int priority, System.DateTime execDate, int execFreqInMinutes);
        bool[] CheckRolePermissions(string[] svcMethods);
        void DeleteJobById(long id);
        void DeleteScheduledJob(long id);
        void EnableChangeObservation(string type, string desc, bool enabled);
        bool GetJobQueueEnabled();
        Job[] GetJobsByDate(int maxCount, System.DateTime startDate);
        SchedJob GetScheduledJob(long id);
        SchedJob[] GetScheduledJobs();
        Job ReserveNextJob(string[] jobTypes, string clientName);
        Job ResubmitJob(long jobId);
        void SetJobQueueEnabled(bool enabled);
        Job UnReserveJobById(long id);
        void UnReserveJobsByClientName(string clientName);
        void UpdateJobFailure(long id, string statusMsg, bool allowRetry);
        void UpdateJobPriority(long id, int priority);
        void UpdateJobSuccess(long id);
    }
}
