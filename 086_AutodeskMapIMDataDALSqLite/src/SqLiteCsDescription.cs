/*
 * Describes a coordinate system by id, name and WKT, fetching the WKT through a delegate only when
 * Wkt is read. Equality compares the name and the WKT ordinally and ignores the id. The hash uses
 * only the name, so any two equal instances share a hash.
 */
using System;
using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Data.DAL.SqLite
{
#pragma warning disable 659
  public class SqLiteCsDescription : ICsDescription
#pragma warning restore 659
  {
    private readonly long id;
    private readonly string name;
    private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<string> wkt;

    public SqLiteCsDescription(long id, [NotNull] ICoordinateSystem coordinateSystem)
    {
      if (coordinateSystem == null) throw new ArgumentNullException("coordinateSystem");
      this.id = id;
      name = coordinateSystem.Name;
      // Delay work to figure WKT
      wkt = new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => coordinateSystem.WKT);
    }

    internal SqLiteCsDescription(long id, string name, Autodesk.Map.IM.Tools.Delegates.Lazy<string> wkt)
    {
      this.id = id;
      this.name = name;
      this.wkt = wkt;
    }

    public long Id { get { return id; } }

    public string Name { get { return name; } }

    /// <summary>
    /// Runs the delegate on every read; any caching depends on the delegate supplied, for example
    /// the GetCached wrapper that SqLiteDatabaseInfo passes in.
    /// </summary>
    public string Wkt { get { return wkt(); } }

    public bool Equals(ICsDescription other)
    {
      if (other == null) return false;
      // Because Id is not compared, descriptions with different ids but the same name and WKT are
      // equal; reading Wkt here may trigger the lazy WKT lookup on both sides.
      return ReferenceEquals(this, other) || (
                                               name.Equals(other.Name, StringComparison.Ordinal) &&
                                               Wkt.Equals(other.Wkt, StringComparison.Ordinal));
    }

    public override bool Equals(object obj)
    {
      var other = obj as ICsDescription;
      return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
      // Hashing the name alone keeps the hash consistent with Equals, since equal instances have
      // ordinally equal names; a null or empty name hashes to 0.
      return string.IsNullOrEmpty(this.name) ? 0 : this.name.GetHashCode();
    }
  }
}
