/*
 * Abstract base for the command registry exceptions, built on the industry model exception; its
 * protected constructors pass message, inner exception and string parameters on to the base.
 */
using System;

namespace Autodesk.Map.IM.CommandRegistry.API
{
	public abstract class CommandRegistryException : Autodesk.Map.IM.Exception.IndustryModelException
	{
	    protected CommandRegistryException(string message) : base(message) { }

	    protected CommandRegistryException(string message, System.Exception innerException) : base(message, innerException) { }

	    protected CommandRegistryException(string message, params string[] parameters) : base(message, parameters) { }

	    /// <summary>
	    /// This overload formats the message itself with string.Format, so a placeholder without a
	    /// matching parameter throws FormatException here.
	    /// </summary>
	    protected CommandRegistryException(string message, System.Exception innerException, params string[] parameters) : base(string.Format(message, parameters), innerException) { }
	}
}
