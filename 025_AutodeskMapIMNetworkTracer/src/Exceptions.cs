using System;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.NetworkTracer
{
  #region base
  /// <summary>
  /// A base class for all network tracer exceptions.
  /// </summary>
  [Serializable]
  public abstract class NetworkTracerException : IndustryModelException
  {
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="message">The exceptiopn message.</param>
    internal NetworkTracerException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance with serialized data.
    /// </summary>
    /// <param name="info">Holds the serialized object data.</param>
    /// <param name="context">Contains the context info.</param>
    internal NetworkTracerException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
  #endregion base

  #region UninitializedTopologyException
  /// <summary>
  /// An exception to be thrown when a topology is not initialized.
  /// </summary>
  [Serializable]
  public sealed class UninitializedTopologyException : NetworkTracerException
  {
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="topology">The affected toplogy.</param>
    internal UninitializedTopologyException(Topology topology)
      : base(String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextUninitializedTopology, topology.Name))
    {
    }

    /// <summary>
    /// Initializes a new instance with serialized data.
    /// </summary>
    /// <param name="info">Holds the serialized object data.</param>
    /// <param name="context">Contains the context info.</param>
    private UninitializedTopologyException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
  #endregion UninitializedTopologyException
}
