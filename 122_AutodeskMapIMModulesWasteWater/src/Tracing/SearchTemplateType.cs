/*
 * Two internal search template kinds, implicitly numbered zero and one.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.Tracing
{
	internal enum SearchTemplateType
	{
		FindConnected,
		CycleDetection
	}
}
