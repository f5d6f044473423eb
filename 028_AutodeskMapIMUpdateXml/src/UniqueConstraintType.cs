namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// The type of unique constraint.
	/// </summary>
	/// <remarks>
	/// This also translates the <c>PrimaryKeyType</c> enum from the dal that it replaces.
	/// </remarks>
	public enum UniqueConstraintType
	{
		/// <summary>
		/// The property or field should be global unique within a collection that is going to be validated.
		/// </summary>
		GlobalUniqueObjectName,

		/// <summary>
		/// The property or field should be unique to the type.
		/// </summary>
		UniquePerType,

		/// <summary>
		/// The property or field should be unique to the parent.
		/// </summary>
		UniquePerParent,

		/// <summary>
		/// Used for internal checks.
		/// </summary>
		UsedForExtendedCheck
	};
}
