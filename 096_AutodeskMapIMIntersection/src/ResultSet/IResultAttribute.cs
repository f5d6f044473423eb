using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet
{
	/// <summary>
	/// Zugriff auf die Sachdaten.
	/// </summary>
	internal interface IResultAttribute
	{
		/// <summary>
		/// Ermittelt den Spaltenwert.
		/// </summary>
		[CanBeNull]
		object Value { get; }

		/// <summary>
		/// Ermittelt die Spaltenname.
		/// </summary>
		[NotNull]
		string Name { get; }
	}
}
