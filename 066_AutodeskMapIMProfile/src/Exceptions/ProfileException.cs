/*
 * The base exception of the profile module, which forwards messages and format parameters to
 * IndustryModelException.
 */
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Profile.Exceptions
{
    /// <summary>
    /// Base exception of the profile module.
    /// </summary>
    public class ProfileException : IndustryModelException
    {
        public ProfileException()
        {
        }

        public ProfileException(string message, params string[] parameters)
            : base(message, parameters)
        {
        }

        /// <summary>
        /// The message is passed as the only parameter of a "{0}" pattern rather than as the
        /// pattern itself.
        /// </summary>
        public ProfileException(string message)
            : base("{0}", new string[] { message })
        {
        }
    }
}
