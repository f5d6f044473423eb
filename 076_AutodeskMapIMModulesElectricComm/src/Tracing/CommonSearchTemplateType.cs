/*
 * Names the electric tracing searches: connectivity, open devices, fed devices, feeders,
 * alternative supply and reconfiguration.
 */
namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing
{
	public enum CommonSearchTemplateType
	{
		FindOpenDevices,
		FindAllConnectedElectric,
		FindAllConnectedStructural,
		ReconfigureCircuitAndFlow,
		ReconfigurePhase,
		FindFedDevices,
		FindFeeders,
		FindAlternativeSupply,
	}
}
