using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Interfaces
{
	/// <summary>
	/// A set of components owned by one takeoff item.
	/// </summary>
	public interface ITakeoffAssembly
	{
		/// <summary>
		/// Return all components in this assembly.
		/// </summary>
		IEnumerable<ITakeoffComponent> Components { get;}
		
		/// <summary>
		/// Returns the count of components in this assembly.
		/// </summary>
		int ComponentCount { get; }

		/// <summary>
		/// Add new component to this assembly
		/// </summary>
		/// <param name="component"></param>
		void AddComponent(ITakeoffComponent component);

		/// <summary>
		/// remove a component from this assembly
		/// </summary>
		/// <param name="component"></param>
		/// <returns>true if sunccess.</returns>
		bool RemoveComponent(ITakeoffComponent component);

		/// <summary>
		/// clear all the components
		/// </summary>
		void Clear();

		/// <summary>
		/// Clone the assembly
		/// </summary>
		/// <returns></returns>
		ITakeoffAssembly Clone();
	}
}
