/*
 * Declares a series item with an ID, an optional topology payload and its tracing results.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
	interface ISeriesItem
	{
		long ID { get; }

		[CanBeNull]
		ITopologyItem Payload { get; }

		[NotNull]
		TracingResult GetTracingResult();

		/// <summary>
		/// The out parameter carries the end node's result and may be null.
		/// </summary>
		[NotNull]
		ICollection<TracingResult> GetResolvedChildTracingResult([CanBeNull] out TracingResult endNodeTracingResult);
	}
}
