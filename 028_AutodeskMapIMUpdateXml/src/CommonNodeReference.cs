/*
 * A concrete node reference that adds nothing to its base except a hash code mixing in a fixed
 * type marker.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Node to reference ValueObject</summary>
  [Serializable]
  public class CommonNodeReference : NodeReference
  {
    /// <summary>Constructor</summary>
    public CommonNodeReference()
    {
    }

    /// <summary>Protected Constructor</summary>
    protected CommonNodeReference([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    
    /// <summary>Returns hash code</summary>
    public override int GetHashCode()
    {
      // The base hash is 0 for a null or empty referenced name, so such a reference hashes to the
      // marker string's hash alone.
      return base.GetHashCode() ^ "CommonNodeReference".GetHashCode();
    }
  }
}
