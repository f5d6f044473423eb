/*
 * Declares the exception raised when an operation needs a database administrator account; its
 * message comes from resources.
 */
using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security
{
	internal class Exceptions
	{
		public Exceptions()
		{
		}
    [Serializable()]
    public class RequiresDBAUserException : IndustryModelException
    {
      internal RequiresDBAUserException()
        : base(Resources.RequiresDBAUserException)
      {
      }
    }
    
  }
}
