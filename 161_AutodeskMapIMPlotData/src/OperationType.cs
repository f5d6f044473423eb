namespace Autodesk.Map.IM.Plot.Data {
	/// <summary>
	/// Represents the type of the feature operation in the data model.
	/// </summary>
	public enum OperationType {
		/// <summary>
		/// Feature added 
		/// </summary>
		Add,

		/// <summary>
		/// Feature deleted
		/// </summary>
		Delete,

		/// <summary>
		/// Feature modified
		/// </summary>
		Modify,
	}
}
