using System;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// The exception that is thrown when an Graph Lib class could not be instantiated.
	/// </summary>
	[Serializable]
	public class MapClassInstantiationException : MapException
	{
		/// <summary>
		/// Only message constructors exist, so no inner exception can be attached.
		/// </summary>
		public MapClassInstantiationException()
		{ }

		public MapClassInstantiationException(string message) : base(message)
		{ }
	}
}
