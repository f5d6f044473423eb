/*
 * States run from one to sixteen without gaps; Other and TBD are fixed at 10000 and 10001.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.Tracing
{
	public enum DispositionStateId
	{
		Unknown = 1,
		AbandonedInPlace = 2,
		Blocked = 3,
		Buried = 4,
		Fictive = 5,
		InServiceAndBeingUsed = 6,
		IncompleteOrUnfinished = 7,
		Natural = 8,
		Permanent = 9,
		PermanentlyRetired = 10,
		Proposed = 11,
		Temporary = 12,
		Open = 13,
		Close = 14,
		Planned = 15,
		Notional = 16,
		Other=10000,
		TBD=10001
	}
}
