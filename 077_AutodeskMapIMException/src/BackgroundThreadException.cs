/*
 * Wraps an exception raised on a background thread, with a resource string as the default message.
 * It exposes that one inner exception to the checks that walk inner exceptions.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Exception
{
  [Serializable]
  public class BackgroundThreadException : IndustryModelException, IWrapperException
  {
    public BackgroundThreadException([NotNull] System.Exception inner)
      : this(Resources.BackgroundThreadException, inner)
    {
    }

    public BackgroundThreadException([NotNull] string message, [NotNull] System.Exception inner) : base(message, inner)
    {
    }

    protected BackgroundThreadException([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Each read builds a new one-element array holding InnerException, so the walker in Extensions
    /// examines the wrapped exception.
    /// </summary>
    protected internal override System.Exception[] InnerExceptionsToTest => new[] {this.InnerException};
  }
}
