using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// The exception that is thrown when a CS operation fails as a result of an invalid configuration.
	/// </summary>
	[Serializable]
	public class CurrentConfigInvalidException : MapException
	{
		/// <summary>
		/// Left at the enum default when the parameterless constructor is used.
		/// </summary>
		private MapInterface.InvalidConfig configError;

		#region Constructors
		public CurrentConfigInvalidException()
		{}
		
		/// <summary>
		/// Creates a new instance of the CurrentConfigInvalidException class.
		/// </summary>
		/// <param name="errorType">the error type to encapsulate in the ConfigurationError property</param>
		public CurrentConfigInvalidException(MapInterface.InvalidConfig errorType) : base("The current configuration of all Topobase documents and the globally assigned coordinate system is invalid") 
		{
			// CsTransformation localizes this value and adds one message per configuration error
			// it yields.
			this.configError = errorType;
		}

		#endregion

		/// <summary>
		/// Gets the actual error that caused this exception to be thrown.
		/// </summary>
		public MapInterface.InvalidConfig ConfigurationError
		{
			get
			{
				return configError;
			}
		}
	}
}
