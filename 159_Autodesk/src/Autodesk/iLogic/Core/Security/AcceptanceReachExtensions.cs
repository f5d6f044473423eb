namespace Autodesk.iLogic.Core.Security
{
	/// <summary>
	/// Picks the tighter of two <see cref="AcceptanceReach"/> values.
	/// </summary>
	internal static class AcceptanceReachExtensions
	{
		internal static AcceptanceReach Tighter( this AcceptanceReach a, AcceptanceReach b )
		{
			// The larger enum value counts as tighter; on a tie either value is the same.
			return (a <= b) ? b : a;
		}
	}
}
