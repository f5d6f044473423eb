namespace Autodesk.Map.IM.Tools.Extensions
{
	/// <summary>
	/// Defines the location of a value compared to another.
	/// </summary>
	public enum ValueLocation
	{
		/// <summary>
		/// Value is undefined.
		/// </summary>
		Undefined = int.MinValue,

		/// <summary>
		/// Value is smaller than.
		/// </summary>
		Smaller = -2,

		/// <summary>
		/// Value is equal to.
		/// </summary>
		EqualsFirstSecond = 0,

		/// <summary>
		/// Value is inside.
		/// </summary>
		Inside = 1,

		/// <summary>
		/// Value is bigger than.
		/// </summary>
		Bigger = 2
	}

}
