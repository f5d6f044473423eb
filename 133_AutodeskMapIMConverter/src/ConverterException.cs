using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     Converter exception class.
/// </summary>
[Serializable]
public class ConverterException : IndustryModelException
{
    /// <summary>
    ///     A constructor.
    /// </summary>
    public ConverterException()
    {
    }

    /// <summary>
    ///     A constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public ConverterException(string message) : base(message)
    {
    }

    /// <summary>
    ///     A constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">Inner exception.</param>
    public ConverterException([NotNull] string message, [CanBeNull] System.Exception innerException) : base(message,
        innerException)
    {
    }

    /// <summary>
    ///     A constructor   .
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    protected ConverterException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
