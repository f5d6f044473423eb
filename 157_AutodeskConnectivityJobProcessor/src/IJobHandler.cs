/*
 * Handler contract: CanProcess accepts or declines a job type, Execute runs a job and reports its
 * outcome, and four hooks follow processor lifecycle events.
 */
namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
    public interface IJobHandler
    {
        JobOutcome Execute(IJobProcessorServices context, IJob job);
        bool CanProcess(string jobType);
        void OnJobProcessorStartup(IJobProcessorServices context);
        void OnJobProcessorShutdown(IJobProcessorServices context);
        void OnJobProcessorWake(IJobProcessorServices context);
        void OnJobProcessorSleep(IJobProcessorServices context);
    }
}
