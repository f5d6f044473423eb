using System;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// The exception that is thrown when a connection to the graphics server could not be established.
	/// </summary>
	[Serializable]
	public class CouldNotConnectToGSException : MapException
	{
		/// <summary>
		/// memberName becomes the base message, and Message quotes it in front of the fixed text.
		/// </summary>
		public CouldNotConnectToGSException(string memberName)
			: base (memberName)
		{
		}

		public override string Message 
		{
			get 
			{ 
				return string.Format("\"{0}\":  connection to the graphics server could not be established.", base.Message); 
			}
		}
	}
}
