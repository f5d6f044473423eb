/*
 * Run states numbered 0 to 4, with Started as the default zero.
 */
namespace Autodesk.Takeoff.Core
{
	internal enum TakeoffState
	{
		Started,
		Canceled,
		Completed,
		Failed,
		Idle
	}
}
