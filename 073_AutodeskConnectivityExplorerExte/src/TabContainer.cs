namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>
	/// Specifies where the tab resides.
	/// </summary>
	public enum TabContainer
	{
		/// <summary>
		/// A file
		/// </summary>
		File = 0,
		/// <summary>
		/// A folder
		/// </summary>
		Folder = 1,
		/// <summary>
		/// An item
		/// </summary>
		Item = 2,
        /// <summary>
		/// A ChangeOrder
		/// </summary>
		ChangeOrder = 3
	}
}
