/*
 * Forms a tree of trace results. Each node holds an optional topology item and a child array that
 * is never null, which Graph.GetTopologyItemsFor walks.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Tracing;

using System;
using System.Diagnostics;
using System.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

[DebuggerDisplay(
  "{Item ==null ? \"Item is null\" : Item.Id.ToString(), nq} ({Item ==null ? \"\" :Item.GetType().Name, nq}), Children: {Children.Length}, Cost: {Item ==null ? \"Item is null\" : Item.Cost.ToString(), nq}, IsStopFeature: {Item ==null ? \"Item is null\" : Item.IsStopFeature.ToString(), nq}")]
public class TracingResult
{
  private readonly ITopologyItem item;
  private TracingResult[] children;

  /// <summary>
  /// children may be empty but not null, and item may be null.
  /// </summary>
  public TracingResult([CanBeNullAttribute] ITopologyItem item, [NotNullAttribute] TracingResult[] children)
  {
    this.item = item;
    this.children = children ?? throw new ArgumentNullException(nameof (children));
  }

  [CanBeNullAttribute]
  public ITopologyItem Item => this.item;

  [NotNullAttribute]
  public TracingResult[] Children
  {
    get => this.children;
    set => this.children = value ?? throw new ArgumentNullException(nameof (value));
  }

  /// <summary>
  /// Counts this node plus every descendant with an explicit stack instead of recursion. Example: a
  /// root with two children, each with one child, gives 5. A result reachable through two parents
  /// is counted once for each path.
  /// </summary>
  public int RecursiveCount()
  {
    int count = 0;
    Stack<TracingResult> tracingResultStack = new Stack<TracingResult>();
    tracingResultStack.Push(this);
    while (tracingResultStack.Count > 0)
    {
      ++count;
      TracingResult tracingResult = tracingResultStack.Pop();
      TracingResult[] children = tracingResult.Children;
      for (int index = 0; index < children.Length; ++index)
        tracingResultStack.Push(children[index]);
    }

    return count;
  }
}
