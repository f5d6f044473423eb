/*
 * Defines the exception thrown when an internal assertion fails; each public constructor passes a
 * fixed assertion-failed text, with or without the caller's message, to the base class.
 */
namespace Autodesk.Map.IM.Exception
{
  using System;
  using System.Runtime.Serialization;

  [Serializable]
  public sealed class AssertionException : IndustryModelException
  {
    public AssertionException() : base("Internal error: Assertion failed.")
    {
    }

    public AssertionException(string message) : base(
      "Internal error: Assertion failed: '{0}'", message)
    {
    }

    /// <summary>
    /// The caller's message is formatted with its parameters here, and that result is passed to the
    /// base constructor with the fixed prefix.
    /// </summary>
    public AssertionException(string message, params object[] parameters) : base(
        "Internal error: Assertion failed: '{0}'", string.Format(message, parameters))
    {
    }

    private AssertionException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
