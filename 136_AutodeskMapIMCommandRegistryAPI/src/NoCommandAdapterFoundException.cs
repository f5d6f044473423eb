/*
 * Command registry exception whose default message comes from the NoCommandAdapterServiceFound
 * resource; the other constructors hand their message, inner exception and parameters unchanged to
 * CommandRegistryException.
 */
using System;

using Autodesk.Map.IM.CommandRegistry.API.Properties;

namespace Autodesk.Map.IM.CommandRegistry.API
{
	public class NoCommandAdapterFoundException : CommandRegistryException
	{
		public NoCommandAdapterFoundException() : 
            base (Resources.NoCommandAdapterServiceFound) { }
        public NoCommandAdapterFoundException(string message) : 
            base(message) { }
        public NoCommandAdapterFoundException(string message, params string[] parameters) : 
            base(message, parameters) { }
        public NoCommandAdapterFoundException(string message, System.Exception innerException) : 
            base(message, innerException) { }
        /// <summary>
        /// The base formats the message with these parameters, so the placeholders must match the
        /// parameter count.
        /// </summary>
        public NoCommandAdapterFoundException(string message, System.Exception innerException, params string[] parameters) : 
            base(message, innerException, parameters) { }

	}
}
