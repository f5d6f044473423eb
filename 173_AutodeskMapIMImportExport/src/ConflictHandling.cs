namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// The handling options for conflicting situations during data import
	/// </summary>
	public enum ConflictHandling
	{
		/// <summary>
		/// The import fails
		/// </summary>
		Fail = 1,
		/// <summary>
		/// Skip the conflicting date
		/// </summary>
		Skip = 2,
		/// <summary>
		/// Create a new feature for conflicting feature data
		/// </summary>
		CreateNew = 4,
		/// <summary>
		/// Overwrite the already existing data
		/// </summary>
		Overwrite = 8,
		/// <summary>
		/// Consult a callback
		/// </summary>
		Callback = 22
	}
}
