namespace Autodesk.Map.IM.Profile.Exceptions
{
    /// <summary>
    /// Thrown if the default axis could not be created.
    /// </summary>
    public class DefaultAxisNotCreatedException : ProfileException
    {
        public DefaultAxisNotCreatedException()
        {
        }

        public DefaultAxisNotCreatedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Forwards the message pattern and its parameters unchanged to ProfileException.
        /// </summary>
        public DefaultAxisNotCreatedException(string message, string[] parameters)
            : base(message, parameters)
        {
        }
    }
}
