using System.Collections.Generic;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// A node that supplies its own unique constraints to the tree validator.
	/// </summary>
	public interface IWithUniqueConstraints
	{
		/// <summary>
		/// Gets the unique constraints of this node.
		/// </summary>
		ICollection<UniqueConstraint> Constraints { get; }
	}
}
