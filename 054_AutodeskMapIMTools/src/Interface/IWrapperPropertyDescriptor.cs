using System;

namespace Autodesk.Map.IM.Tools.Interface
{
	/// <summary>
	/// Gives you access to the original type.
	/// </summary>
	public interface IWrapperPropertyDescriptor
	{
		/// <summary>
		/// Gets the type of the original component.
		/// </summary>
		/// <value>The type of the original component.</value>
		Type OriginalComponentType { get; }
	}
}
