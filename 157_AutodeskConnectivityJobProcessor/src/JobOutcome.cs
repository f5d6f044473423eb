/*
 * Result of running a job: either Success or Failure.
 */
namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
	public enum JobOutcome
	{
		Success,
		Failure
	}
}
