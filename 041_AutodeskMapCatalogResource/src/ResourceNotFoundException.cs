/*
 * Exception carrying only a message, passed straight to the base class.
 */
using System;

namespace Autodesk.Map.Catalog.Resource
{
	public class ResourceNotFoundException : System.Exception
	{
		public ResourceNotFoundException( string message )
			: base( message )
		{
		}
	}
}
