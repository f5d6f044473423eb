/*
 * Command registry exception with no parameterless constructor, so a message is always required;
 * each constructor hands its message, inner exception and parameters unchanged to
 * CommandRegistryException.
 */
using System;

namespace Autodesk.Map.IM.CommandRegistry.API
{
	public class TopobaseNotConnectedException : CommandRegistryException
	{
		public TopobaseNotConnectedException(string message) : base(message) {}
		public TopobaseNotConnectedException(string message, params string[] parameters) : base(message, parameters) {}
		public TopobaseNotConnectedException(string message, System.Exception innerException) : base(message, innerException) {}
		public TopobaseNotConnectedException(string message, System.Exception innerException, params string[] parameters) : base(message, innerException, parameters) {}
	}
}
