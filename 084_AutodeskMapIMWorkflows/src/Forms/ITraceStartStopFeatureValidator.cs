/*
 * Contract for checking whether a feature can serve as a trace start, stop or end feature. Each
 * check returns a bool and hands back an error message through an out parameter, and Data links
 * the validator to its TraceStartStopFeatureData.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Workflows.Forms
{
	public interface ITraceStartStopFeatureValidator
	{
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly"), SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		TraceStartStopFeatureData Data { get; set; }

		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
		bool IsValidStartFeature(Feature feature, out string errorMessage);

		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
		bool IsValidStopFeature(Feature feature, out string errorMessage);

		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
		bool IsValidEndFeature(Feature feature, out string errorMessage);
	}
}
