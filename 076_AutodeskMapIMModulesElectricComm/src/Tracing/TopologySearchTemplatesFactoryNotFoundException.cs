using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing
{
  /// <summary>
  /// An TopologySearchTemplatesFactory instance is identified by its Unique Id in Connection user tags, therefor it must be registered
  /// </summary>
  public class TopologySearchTemplatesFactoryNotFoundException : IndustryModelException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TopologySearchTemplatesFactoryNotFoundException" /> class.
    /// </summary>
    public TopologySearchTemplatesFactoryNotFoundException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TopologySearchTemplatesFactoryNotFoundException" /> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public TopologySearchTemplatesFactoryNotFoundException([NotNull] string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TopologySearchTemplatesFactoryNotFoundException" /> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    public TopologySearchTemplatesFactoryNotFoundException([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
