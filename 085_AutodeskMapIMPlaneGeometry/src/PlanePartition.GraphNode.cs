/*
 * Represents one loop in the containment graph built by AssemblePolygons. Key indexes the traced
 * loop, Children lists hole loops lying inside it, and ParentKeys collects the keys of loops
 * containing it, so a hole reached more than once from a face can be left out.
 */
using System;
using System.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.PlaneGeometry
{
  using Autodesk.Map.IM.Collections.Generic;

  public partial class PlanePartition<T>
  {
    /// <summary>
    /// represnts an ierarchical node for an polygon (hole or face)
    /// </summary>
    internal class GraphNode
    {
      private readonly Int32 key;
      private Int32 level;
      private readonly List<GraphNode> children;
      private readonly HashSet<Int32> parentKeys;

      public GraphNode(Int32 key)
      {
        this.key = key;
        this.children = new List<GraphNode>();
        // Keys are Int32 loop indexes, so an Int32 comparer is used; adding the same parent key
        // twice keeps one entry.
        this.parentKeys = new HashSet<Int32>(EqualityComparers.Int32EqualityComparer.Instance);
      }

      public Int32 Key
      {
        get
        {
          return this.key;
        }
      }

      public Int32 Level
      {
        get
        {
          return this.level;
        }
        set
        {
          this.level = value;
        }
      }

      public List<GraphNode> Children
      {
        get
        {
          return this.children;
        }
      }

      public HashSet<Int32> ParentKeys
      {
        get
        {
          return parentKeys;
        }
      }
    }
  }
}
