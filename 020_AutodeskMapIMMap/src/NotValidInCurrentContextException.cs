using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Map.Properties;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Throwed when an operation is not valid in current context.
    /// For example when connected to a pre topology model 
    /// generating pre-topology documents is not valid.
    /// </summary>
    [System.Serializable]
    public class NotValidInCurrentContextException : IndustryModelException
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="memberName">Name of the member that is thrown exception.</param>
        public NotValidInCurrentContextException(string memberName)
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
                // The base message is passed as argument {0} of the resource text. An extra
                // placeholder there would throw FormatException.
                return string.Format(Resources.TheCallOfTheMemberIsNotValid, base.Message);
            }
        }

        /// <summary>
        /// Returns Ignore to tell the caller that there is no problem
        /// with the exception and caller can continue.
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                // Always Ignore, whatever the message. Every instance reports the same fixed
                // response.
                return Response.Ignore;
            }
        }
    }

}
