/*
 * Pairs a selection type with a full name to describe a place to navigate to; both values are
 * fixed at construction and not checked.
 */
namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Summary description for LocationContext.</summary>
	public class LocationContext
	{
		public LocationContext (SelectionTypeId selectionTypeId, string fullName)
		{
			this.SelectionTypeId = selectionTypeId;
			this.FullName = fullName;
		}

		public SelectionTypeId SelectionTypeId { get; private set; }

		public string FullName  { get; private set; }
	}
}
