using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     Valid Topobase Document Exception.
/// </summary>
[Serializable]
public class ValidTopobaseDocumentException : IndustryModelException
{
    /// <summary>
    ///     A constructor.
    /// </summary>
    public ValidTopobaseDocumentException()
    {
    }

    /// <summary>
    ///     A constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public ValidTopobaseDocumentException(string message) : base(message)
    {
    }

    /// <summary>
    ///     A constructor.
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    protected ValidTopobaseDocumentException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
