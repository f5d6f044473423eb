/*
 * Wraps a native polygon-walk utility object in a managed handle and exposes static values that
 * are read from the native module on every access. A separate enumerator walks a
 * TakeoffVariableCollection by position, re-reading its cell count at each step. It must be
 * advanced with MoveNext before Current can be read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {
  /// <summary>
  /// The LcTkPolygonWalkUtility class
  /// </summary>
  public class LcTkPolygonWalkUtility : NativeHandle {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcTkPolygonWalkUtility(ref NativeHandleInit init) : base(ref init) {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      LcTkPolygonWalkUtility newObj = new LcTkPolygonWalkUtility(ref reserved);
      NativeHandleImpl.GetOwnership(newObj);
      return newObj;
    }

    public override bool IsReadOnly { get { return false; } }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkPolygonWalkUtility InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
      var native_internal = (global::LcTkPolygonWalkUtility*)handleIn.ToPointer();
      if (native_internal == null) {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit(native_internal, ownership, parent);
      return (LcTkPolygonWalkUtility)LcTkPolygonWalkUtility.InternalFactory(ref init);
    }

    internal unsafe global::LcTkPolygonWalkUtility* GetNativePtr() {
      // Reads back the handle stored for this wrapper and casts it to the native pointer type.
      return (global::LcTkPolygonWalkUtility*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
    }

    private static int GetDefaultMaxPointNumOfPolygon() {
      return global::NativeModule.GetDefaultMaxPointNumOfPolygon();
    }

    /// <summary>
    /// Get the default maximum point number of the polygon.
    /// </summary>
    public static int DefaultMaxPointNumOfPolygon { get { return GetDefaultMaxPointNumOfPolygon(); } }

    private static unsafe string GetMaxPointNumOfPolygonOptionString() {
      // Every call builds a new managed string from the pointer the native module returns.
      return new string(global::NativeModule.GetMaxPointNumOfPolygonOptionString());
    }

    /// <summary>
    /// Get the option string of maximum point number of polygon.
    /// </summary>
    public static string MaxPointNumOfPolygonOptionString { get { return GetMaxPointNumOfPolygonOptionString(); } }

    private static unsafe string GetToleranceOptionString() {
      return new string(global::NativeModule.GetToleranceOptionString());
    }

    /// <summary>
    /// Get the option string of tolerance value.
    /// </summary>
    public static string ToleranceOptionString { get { return GetToleranceOptionString(); } }
  }
}

internal class TakeoffVariableCollectionEnumerator : IEnumerator<TakeoffVariable>
{
  private int m_index = -1;
  private TakeoffVariableCollection m_collection = null;

  /// <summary>
  /// The index moves before the bounds check, so the first call goes from -1 to 0. On an empty
  /// collection the first call returns false. Because the cell count is read on each call, a
  /// collection that changes size changes where iteration ends.
  /// </summary>
  public virtual bool MoveNext()
  {
    m_index += 1;
    return (m_index < m_collection.GetNumCells());
  }

  public virtual TakeoffVariable Current
  {
    get
    {
      // Before the first MoveNext (index -1), or once the index reaches the cell count, no item is
      // returned and InvalidOperationException is thrown.
      if (m_index >= 0)
      {
        Int32 i = m_index;
        if (i < m_collection.GetNumCells())
        {
          return m_collection.GetItem(i);
        }
      }
      throw new System.InvalidOperationException();
    }
  }

  object System.Collections.IEnumerator.Current
  {
    get
    {
      if (m_index >= 0)
      {
        Int32 i = m_index;
        if (i < m_collection.GetNumCells())
        {
          return m_collection.GetItem(i);
        }
      }
      throw new System.InvalidOperationException();
    }
  }

  public virtual void Reset()
  {
    m_index = -1;
  }

  internal TakeoffVariableCollectionEnumerator(TakeoffVariableCollection collection)
  {
    m_collection = collection;
    // Reset sets the index to -1, so a new enumerator needs MoveNext before Current.
    Reset();
  }

  public void Dispose()
  {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Nothing is held that needs releasing, so disposing has no effect.
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
  }
}
