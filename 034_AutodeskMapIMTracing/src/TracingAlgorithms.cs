/*
 * Keeps a per-instance registry that maps each trace type to an algorithm class, and creates a
 * fresh algorithm object from that class on every lookup. All access to the map is locked on the
 * map itself. The static default table supplies the built-in classes that RegisterDefaultAlgorithm
 * and RegisterDefaultAlgorithms copy in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tracing.Algorithms;

namespace Autodesk.Map.IM.Tracing;

public class TracingAlgorithms
{
  private static KeyValuePair<TraceType, Type>[] defaultAlgorithms =
  [
    new KeyValuePair<TraceType, Type>(TraceType.ShortestPath, typeof (BidirectionalDijkstraShortestPath)),
    new KeyValuePair<TraceType, Type>(TraceType.Reachability, typeof (Reachability)),
    new KeyValuePair<TraceType, Type>(TraceType.MinSpanningTree, typeof (PrimSpanningTree)),
    new KeyValuePair<TraceType, Type>(TraceType.CycleDetection, typeof (FindCyclesDFS)),
    new KeyValuePair<TraceType, Type>(TraceType.AdvancedDepthFirstSearch, typeof (AdvancedDepthFirstSearch))
  ];

  /// <summary>
  /// Starts empty, and nothing is registered until one of the Register methods runs.
  /// </summary>
  private HashMap<TraceType, Type> algorithms;

  public TracingAlgorithms() => this.algorithms = new HashMap<TraceType, Type>();

  public bool IsAlgorithmRegistered(TraceType traceType)
  {
    lock (this.algorithms)
      return this.algorithms.ContainsKey(traceType);
  }

  /// <summary>
  /// Only subclasses of TracingAlgorithm are accepted. Registering a type that is already present
  /// replaces its class.
  /// </summary>
  public void RegisterAlgorithm(TraceType type, Type algorithmType)
  {
    if (algorithmType == null)
      throw new ArgumentNullException(nameof (algorithmType));
    if (!algorithmType.IsSubclassOf(typeof (TracingAlgorithm)))
      throw new ArgumentOutOfRangeException(nameof (algorithmType));
    lock (this.algorithms)
    {
      if (this.algorithms.ContainsKey(type))
        this.algorithms[type] = algorithmType;
      else
        this.algorithms.Add(type, algorithmType);
    }
  }

  /// <summary>
  /// Throws NotImplementedException when the type has no entry in the default table.
  /// </summary>
  public void RegisterDefaultAlgorithm(TraceType type)
  {
    foreach (KeyValuePair<TraceType, Type> defaultAlgorithm in TracingAlgorithms.defaultAlgorithms)
    {
      if (defaultAlgorithm.Key == type)
      {
        this.RegisterAlgorithm(type, defaultAlgorithm.Value);
        return;
      }
    }

    throw new NotImplementedException();
  }

  public void RegisterDefaultAlgorithms()
  {
    foreach (KeyValuePair<TraceType, Type> defaultAlgorithm in TracingAlgorithms.defaultAlgorithms)
      this.RegisterAlgorithm(defaultAlgorithm.Key, defaultAlgorithm.Value);
  }

  public void UnregisterAlgorithm(TraceType traceType)
  {
    lock (this.algorithms)
      this.algorithms.Remove(traceType);
  }

  /// <summary>
  /// The lock covers only the lookup, and construction runs outside it. Each call returns a new
  /// instance, so CancelChecker and DataHints set on one instance do not carry over to the next.
  /// </summary>
  public TracingAlgorithm GetAlgorithm(TraceType traceType)
  {
    Type algorithmType;
    lock (this.algorithms)
    {
      if (!this.algorithms.TryGetValue(traceType, out algorithmType))
        throw new ArgumentOutOfRangeException(nameof (traceType));
    }

    return this.Instantiate(algorithmType);
  }

  /// <summary>
  /// GetAlgorithm takes the same lock again from inside this one. That works because the lock is
  /// re-entrant for the thread that holds it. The array holds one new instance per registered type.
  /// </summary>
  public TracingAlgorithm[] GetAlgorithms()
  {
    lock (this.algorithms)
    {
      TracingAlgorithm[] algorithms = new TracingAlgorithm[this.algorithms.Count];
      int index = 0;
      foreach (TraceType key in this.algorithms.Keys)
        algorithms[index++] = this.GetAlgorithm(key);
      return algorithms;
    }
  }

  /// <summary>
  /// Needs a public parameterless constructor, found by reflection, or throws
  /// NotImplementedException. Override this to create algorithms another way.
  /// </summary>
  protected virtual TracingAlgorithm Instantiate(Type algorithmType)
  {
    if (!algorithmType.IsSubclassOf(typeof (TracingAlgorithm)))
      throw new ArgumentOutOfRangeException(nameof (algorithmType));
    ConstructorInfo constructor = algorithmType.GetConstructor(Type.EmptyTypes);
    if (constructor == null)
      throw new NotImplementedException();
    return (TracingAlgorithm) constructor.Invoke((object[]) null);
  }
}
