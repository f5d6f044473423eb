namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
	/// <summary>Identifies the state of an object.</summary>
	public enum State
	{
		/// <summary>A new created object.</summary>
		New = 0,
		/// <summary>A object that was attributes were modified.</summary>
		NewModified,
		/// <summary>A object that was created and deleted before it got persistent.</summary>
		NewDeleted,
		/// <summary>A persistent object that was loadedond not modified since creation.</summary>
		Persistent,
		/// <summary>A persistent object that its attributes were modified.</summary>
		PersistentModified,
		/// <summary>A persistent object that has been deleted.</summary>
		PersistentDeleted,
		/// <summary>A object that has been removed from the database after deletion.</summary>
		Deleted,
		/// <summary>An object that has not been loaded yet; Reset always reloads it.</summary>
		Initial
	};//State
}//namespace
