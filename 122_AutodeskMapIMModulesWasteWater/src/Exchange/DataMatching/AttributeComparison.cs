namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	/// <summary>
	/// Outcome of comparing one attribute of an old and a new feature, also used as the chosen
	/// resolution of a conflict.
	/// </summary>
	public enum AttributeComparison
	{
		None = 0,
		Equal = 1,

		KeepOld = 2,

		/// <summary>
		/// use the attribute value of the new feature regardless what the comparison already discovered.
		/// </summary>
		KeepNew = 3,

		/// <summary>
		/// Values differ and no resolution has been chosen yet.
		/// </summary>
		Conflict = 4
	}
}
