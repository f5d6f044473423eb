using System;

namespace Autodesk.Map.IM.Tools.Delegates
{
	/// <summary>
	/// Implemented by delegates wrapped into <see cref="CachedDelegate"/> instances.
	/// </summary>
	public interface ICachedDelegate
	{
		/// <summary>
		/// Gets the original delegate inside the cached delegate wrapper.
		/// </summary>
		Delegate Unwrapped { get; }
	}
}
