using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Exception that is thrown when an MapException error occurs.
	/// </summary>	
	[Serializable]
	public class MapException : Autodesk.Map.IM.Exception.IndustryModelException
	{
		public MapException(string message)
			: base(message)
		{ }

		public MapException(string message, System.Exception systemException)
			: base(message, systemException)
		{ }

		public MapException()
		{ }

		/// <summary>
		/// Lets serialized instances of this type and its subclasses be deserialized.
		/// </summary>
		protected MapException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
