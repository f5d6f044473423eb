using AXDC = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region ISelection
	/// <summary>Represents an object selected in the host application.</summary>
	public interface ISelection
	{
		/// <summary>Programmatic name for the selection type.</summary>
		SelectionTypeId TypeId { get; }

		/// <summary>Name for the selection type.  Displayed in the UI.</summary>
		string Label { get; }

	    /// <summary>
	    /// Returns the ID of the selected object.
		/// </summary>
		/// <remarks>
		/// This ID is not stable and can change across the lifespan of the object.
		/// </remarks>
		long Id { get; }

	}
	#endregion ISelection
}
