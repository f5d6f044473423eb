/*
 * Command registry exception whose default message comes from the NoCommandRegistryServiceFound
 * resource; the other constructors hand their message, inner exception and parameters unchanged to
 * CommandRegistryException.
 */
using System;

using Autodesk.Map.IM.CommandRegistry.API.Properties;

namespace Autodesk.Map.IM.CommandRegistry.API
{
	public class NoCommandRegistryServiceFoundException : CommandRegistryException
	{
		public NoCommandRegistryServiceFoundException() : 
            base (Resources.NoCommandRegistryServiceFound) { }
        public NoCommandRegistryServiceFoundException(string message) : 
            base(message) { }
        public NoCommandRegistryServiceFoundException(string message, params string[] parameters) : 
            base(message, parameters) { }
        public NoCommandRegistryServiceFoundException(string message, System.Exception innerException) : 
            base(message, innerException) { }
        /// <summary>
        /// The base runs string.Format on the message with these parameters, so the placeholders in
        /// the message must match the parameter count.
        /// </summary>
        public NoCommandRegistryServiceFoundException(string message, System.Exception innerException, params string[] parameters) : 
            base(message, innerException, parameters) { }

	}
}
