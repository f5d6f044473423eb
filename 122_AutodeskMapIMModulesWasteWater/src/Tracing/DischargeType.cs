/*
 * Discharge kinds start at one; Other and TBD sit at 10000 and 10001.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.Tracing
{
	public enum DischargeType
	{
		Unknown = 1,
		DrainageField = 2,
		OffSite = 3,
		OpenDischargePoint = 4,
		OpenDischargeToSurface = 5,
		Overflow = 6,
		Other=10000,
		TBD = 10001
	}
}
