/*
 * Read-only contract for a job: its id, vault name, type, description, string parameters and
 * priority.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
	public interface IJob
	{
		long Id { get; }
		string VaultName { get; }
		string JobType { get; }
		string Description { get; }
		Dictionary<string, string> Params { get; }
        int Priority { get; }
	}
}
