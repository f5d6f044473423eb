/*
 * Wraps a native vector of search conditions as a managed handle whose read-only state follows its
 * ownership. InternalCreator turns a zero pointer into a null collection and otherwise fills a
 * NativeHandleInit with the pointer, the ownership and the parent, then builds the wrapper through
 * InternalFactory. Count asks the native vector for its size after the handle checks.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The conditions of a search, held in a native vector of find conditions.
  /// </summary>
  public class SearchConditionCollection : NativeHandle
  {
    protected SearchConditionCollection(ref NativeHandleInit init) : base(ref init)
    {
    }

    public override bool IsReadOnly
    {
      // Marshals the result as a one-byte bool wherever the getter crosses into native code.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    /// <summary>
    /// The number of conditions in the search.
    /// </summary>
    public unsafe int Count
    {
      get
      {
        NativeHandleImpl.RuntimeChecks(this, true);
        int count = NativeMethods.ConditionVectorSize(NativeHandleImpl.GetHandle(this).ToPointer());
        GC.KeepAlive(this);
        return count;
      }
    }

    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      return new SearchConditionCollection(ref reserved);
    }

    public static unsafe SearchConditionCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle gives null rather than a wrapper around nothing.
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = handleIn.ToPointer();
      init.Ownership = ownership;
      init.Source = parent;
      return (SearchConditionCollection)InternalFactory(ref init);
    }
  }
}
