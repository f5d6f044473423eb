/*
 * Starts at 1: Qty1 is 1, Qty2 is 2, Both is 3, and 0 has no name.
 */
namespace Autodesk.Takeoff.Core.Legend
{
	public enum ShowQuantityType
	{
		Qty1 = 1,
		Qty2,
		Both
	}
}
