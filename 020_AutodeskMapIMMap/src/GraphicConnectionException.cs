using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Map.Properties;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Throwed when there is serious problem in connecting 
    /// the Graphic Server. For example failed to connect or
    /// login to design database on the Graphic Server.
    /// </summary>
    [System.Serializable]
	public class GraphicConnectionException : IndustryModelException
	{
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="memberName">Name of the member that is thrown exception.</param>
        public GraphicConnectionException(string memberName)
            : base(memberName)
		{
		}

		/// <summary>
		/// Return a descriptive text about the exception.
		/// </summary>
		public override string Message
		{
			get
			{
                // The resource text gets the base message as argument {0}. A placeholder beyond
                // {0} in that text would throw FormatException.
                return string.Format(Resources.GraphicsServerConnectionCouldNotBeEstablished, base.Message);
			}
		}
	}
}
