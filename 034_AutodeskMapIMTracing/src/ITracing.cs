using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing
{
    /// <summary>
    /// One configurable tracing session; Direction, IncludeStopFeatures, CancelRequested and
    /// TemporaryStopIdStates apply to the next trace run with the selected TraceType.
    /// </summary>
    public interface ITracing : IDisposable
    {
        /// <summary>
		/// The tracing algorithms available and/or additional configuration.
		/// </summary>
		TracingAlgorithms TracingAlgorithms { get; }
		/// <summary>
		/// The type of tracing that will be performed on calls on <see cref="Trace"/>.
		/// </summary>
		TraceType TraceType { get; set; }
		/// <summary>
		/// The direction in which the tracing will be limited to for the next respective trace.
		/// See <see cref="Tracing.Direction"/> on the specific meaning of this value.
		/// </summary>
		Direction Direction { get; set; }
		/// <summary>
		/// Determines if the <see cref="ITracing"/> object will return features that were marked as stop features in the analysis region.
		/// </summary>
		/// <remarks>
		/// If it is set to <c>true</c> then the trace will stop at the stop features; however, the <see cref="TracingResult"/> 
		/// output that is generated will show the stop features in the output.
		/// 
		/// This value does not apply to features that are in the stop list in the analysis region, or to the features supplied as start items to the trace.
		/// </remarks>
		bool IncludeStopFeatures { get; set; }
		/// <summary>
		/// Gets or sets a delegate that determines whether the trace (and enumeration of results, see <see cref="TracingResult.Children"/>)
		/// has been canceled prematurely.
		/// </summary>
		/// <remarks>
		/// This delegate will be called regularly from the tracing algorithm. If the return value is <see langword="true" />,
		/// the algorithm while abort as soon as possible.
		/// </remarks>
		TracingAlgorithm.IsCancelRequested CancelRequested { get; set; }
		/// <summary>
		/// Gets a generic dictionary of temporary stops currently set.
		/// </summary>
		/// <remarks>
		/// To add or remove temporary stops, simple insert or drop the respective feature IDs, like:
		/// <c>TemporaryStopIdStates[id] = TemporaryStopType.IsStopItem</c>
		/// </remarks>
		IDictionary<long, TemporaryStopType> TemporaryStopIdStates { get; }
    }
}
