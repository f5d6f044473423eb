namespace Autodesk.Map.IM.Profile.Administrator.Pages
{
	/// <summary>
	/// Contract shared by the designer pages for validation, reset and tracking changes.
	/// </summary>
	interface IDesignerPage
	{
		/// <summary>
		/// Common data between designer pages
		/// </summary>
		UiContextData UiContextData { get;}

		void Reset();

		bool Validate();

		string Identity { get;}

		bool Modified { get; } 
	}
}
