/*
 * Signals an invalid topology definition with a fixed resource message. Only this assembly can
 * raise it, and the protected constructor supports deserialization.
 */
namespace Autodesk.Map.IM.Tracing;

using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing.Properties;

[Serializable]
public class InvalidTopologyDefinitionException : IndustryModelException
{
  internal InvalidTopologyDefinitionException()
    : base(Resources.TopologyDefinitionInvalid)
  {
  }

  protected InvalidTopologyDefinitionException(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }
}
