/*
 * Wraps three native object types as managed NativeHandle subclasses: a file-info record in the
 * Plugins namespace, and LcUSQLite and LcUSQLiteConnection in the Interop namespace. Each member
 * reads the raw pointer from NativeHandleImpl, calls one static function from NativeFunctions, and
 * converts the result to a managed bool, DateTime, ulong, int or string. Instances come from
 * InternalCreator or InternalFactory, which build the wrapper from a NativeHandleInit holding the
 * pointer, its ownership kind and a parent handle. InternalCleanup releases the native object
 * according to that ownership kind and then zeroes the stored handle. Public members run
 * NativeHandleImpl.RuntimeChecks before they touch the pointer.
 */
using static NativeFunctions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Plugins {
/////////////////////////////////////////////////////////////////////////////
// The managed wrapper class for LcUFileInfo                                    //

public
partial class FileMetadata: NativeHandle
{
  /// <summary>
  /// Releases the native file-info object. With queue set, owned pointers are handed to
  /// DCleanupQueue. Without it, they are released at once through DCleanupDeref. Weak references
  /// drop only their weak-reference handle, and any other ownership kind leaves the native object
  /// alone. The stored handle is zeroed on every path that does not throw.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected
  override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    // Queued cleanup is refused for eEXTERNAL ownership, so InvalidOperationException is raised
    // before anything is released or zeroed.
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      throw new InvalidOperationException(
        "Internal error: !Api::Plugins::FileMetadata should be supressed for eEXTERNAL");
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    // Keeps the wrapper reachable until the raw pointer has been read, so collecting this object
    // cannot start cleanup while the pointer is still in hand.
    GC.KeepAlive(this);
    // A handle that is already zero, for example after an earlier cleanup, skips every native
    // release call.
    if(ptr!=(void*)0)
    {
      switch(NativeHandleImpl.GetOwnership(this))
      {
      case NativeHandleOwnership.eWRAPPER:
      // Wrapper-owned and reference-counted pointers share one release path.
      case NativeHandleOwnership.eREF_COUNTED:
        if (queue)
          DCleanupQueue(ptr);
        else
          DCleanupDeref(ptr);
        break;
      // For a weak reference, only the weak-reference handle is released; the file-info object
      // itself is not passed to any release call.
      case NativeHandleOwnership.eWEAK_REFERENCE:
        if (queue)
        {
          LcUWeakReferenceHandle* weakRefPtr
            = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
          if(weakRefPtr!=(void*)0)
          {
            // The stored weak reference is cleared before DRelease runs, so the wrapper never
            // keeps a handle that has already been handed to DRelease.
            NativeHandleImpl.SetWeakRef(this, 0);
            LcUWeakReferenceHandle.DRelease(weakRefPtr);
          }
        }
        else
          NativeHandleImpl.CleanupAnyWeakRef(this);
        break;
      }
    }
    // Zeroing runs for every ownership kind, so a repeated cleanup or a later GetNativePtr sees a
    // null pointer.
    NativeHandleImpl.SetHandle(this, IntPtr.Zero);
    GC.KeepAlive(this);
  }

/// <summary>
/// Only forwards the init record to NativeHandle; the two static factories below are the public
/// ways to create an instance.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[SuppressMessage("Microsoft.Design",
  "CA1045:DoNotPassTypesByReference")]
  protected FileMetadata(ref NativeHandleInit init)
    : base(ref init)
  {}

  /// <summary>
  /// Builds a wrapper from a NativeHandleInit the caller has already prepared, and returns it typed
  /// as the base NativeHandle for factory-style callers.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design",
    "CA1045:DoNotPassTypesByReference")]
  public
  static
  NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    var nh = new FileMetadata(ref reserved);
    NativeHandleImpl.GetOwnership(nh);
    return nh;
  }

/// <summary>
/// Wraps an existing native pointer with the given ownership and parent. A null handleIn returns
/// null rather than an empty wrapper, so callers must check the result.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static
unsafe FileMetadata InternalCreator(
  IntPtr handleIn,
  NativeHandleOwnership ownership,
  NativeHandle parent)
{
  var ptr = (LcUFileInfo*)handleIn.ToPointer();
  if (ptr==(void*)0)
    return null;
  NativeHandleInit nhi =
    new NativeHandleInit { NativePtr = ptr, Ownership = ownership, Source = parent };
  FileMetadata finalResult = new FileMetadata(ref nhi);
  NativeHandleImpl.GetOwnership(finalResult);
  return finalResult;
}
  
/// <summary>
/// Returns the raw pointer without RuntimeChecks, so the result is null after cleanup. The
/// KeepAlive here does not reach past the return, so the caller must keep the wrapper alive while
/// using the pointer.
/// </summary>
internal
unsafe LcUFileInfo* GetNativePtr()
{
  LcUFileInfo* ptr
    = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
  GC.KeepAlive(this);
  return ptr;
}

  /// <summary>
  /// Each Has check follows the getters' pattern: RuntimeChecks with true, read the pointer, make
  /// one native query, and keep the wrapper alive across that call.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  private
  unsafe bool HasFileModificationTime()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (bool)API_File_file_info_has_modification_time(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// Reports whether ModificationTime carries a value; the ModificationTime getter does not consult
  /// this flag itself.
  /// </summary>
  public bool HasModificationTime
  {
    [return: MarshalAs(UnmanagedType.U1)] get { return HasFileModificationTime(); }
  }

  [return: MarshalAs(UnmanagedType.U1)]
  private
  unsafe bool HasFileRevisionId()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (bool)API_File_file_info_has_revision_id(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// Presence flag for RevisionId, read fresh from native code on every access rather than cached.
  /// </summary>
  public bool HasRevisionId
  {
    [return: MarshalAs(UnmanagedType.U1)] get { return HasFileRevisionId(); }
  }

  [return: MarshalAs(UnmanagedType.U1)]
  private
  unsafe bool HasFileSize()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (bool)API_File_file_info_has_size(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// Presence flag for Size; like the other flags, each read crosses into native code.
  /// </summary>
  public bool HasSize
  {
    [return: MarshalAs(UnmanagedType.U1)] get { return HasFileSize(); }
  }

  /// <summary>
  /// Reads the native time as a long, converts it to .NET ticks with MarshalToDateTimeTicks, and
  /// always labels the result DateTimeKind.Utc.
  /// </summary>
  private
  unsafe DateTime GetFileModificationTime()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    DateTime local_result;
    {
      long value
        = (long)API_File_file_info_get_modification_time(ptr);
      local_result
        = new DateTime(MarshalToDateTimeTicks(value), DateTimeKind.Utc);
    }
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// Setters pass false to RuntimeChecks where getters pass true. The DateTime becomes ticks
  /// through NativeHandleImpl.MarshalToDateTimeTicks and then the native long through
  /// MarshalFromDateTimeTicks, the reverse of the getter's path.
  /// </summary>
  private
  unsafe void SetFileModificationTime(DateTime t)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    {
      long value
        = (long)MarshalFromDateTimeTicks(NativeHandleImpl.MarshalToDateTimeTicks(t));
      API_File_file_info_set_modification_time(ptr, value);
    }
    GC.KeepAlive(t);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// The getter returns Utc kind whatever kind was given to the setter.
  /// </summary>
  public DateTime ModificationTime
  {
     get{return GetFileModificationTime();}
     set{ SetFileModificationTime(value);}
  }

  /// <summary>
  /// Builds a new managed string from the native character pointer on each read.
  /// </summary>
  private
  unsafe string GetFileRevisionId()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = new string(API_File_file_info_get_revision_id(ptr));
    GC.KeepAlive(this);
    return local_result;
  }

  public string RevisionId
  {
     get{return GetFileRevisionId();}
     set{ SetFileRevisionId(value);}
  }

  /// <summary>
  /// The native size is cast straight to ulong, with no range check or use of HasSize.
  /// </summary>
  private
  unsafe ulong GetFileSize()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (ulong)API_File_file_info_get_size(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  private
  unsafe void SetFileSize(ulong file_size)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    LcUFileInfo* ptr
      = (LcUFileInfo*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    API_File_file_info_set_size(ptr, file_size);
    GC.KeepAlive(file_size);
    GC.KeepAlive(this);
  }

  public ulong Size
  {
     get{return GetFileSize();}
     set{ SetFileSize(value);}
  }
}
}
namespace Autodesk.Pelvotor.Api.Interop {
/////////////////////////////////////////////////////////////////////////////
// The managed wrapper class for ::LcUSQLite                               //

public
partial class LcUSQLite: NativeHandle
{
  /// <summary>
  /// Same release scheme as the file-info wrapper: eEXTERNAL queued cleanup throws, owned pointers
  /// are queued or released, weak references drop only their handle, and the handle is zeroed at
  /// the end.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected
  override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      throw new InvalidOperationException(
        "Internal error: !Api::Interop::LcUSQLite should be supressed for eEXTERNAL");
    global::LcUSQLite* ptr
      = (global::LcUSQLite*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    if(ptr!=(void*)0)
    {
      switch(NativeHandleImpl.GetOwnership(this))
      {
      case NativeHandleOwnership.eWRAPPER:
      case NativeHandleOwnership.eREF_COUNTED:
        // Unlike the other two wrappers, the non-queued owned path here calls DCleanupDelete on
        // the pointer cast to void*, not DCleanupDeref.
        if (queue)
          DCleanupQueue(ptr);
        else
          DCleanupDelete((void*)ptr);
        break;
      case NativeHandleOwnership.eWEAK_REFERENCE:
        if (queue)
        {
          LcUWeakReferenceHandle* weakRefPtr
            = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
          if(weakRefPtr!=(void*)0)
          {
            NativeHandleImpl.SetWeakRef(this, 0);
            LcUWeakReferenceHandle.DRelease(weakRefPtr);
          }
        }
        else
          NativeHandleImpl.CleanupAnyWeakRef(this);
        break;
      }
    }
    NativeHandleImpl.SetHandle(this, IntPtr.Zero);
    GC.KeepAlive(this);
  }

[EditorBrowsable(EditorBrowsableState.Never)]
[SuppressMessage("Microsoft.Design",
  "CA1045:DoNotPassTypesByReference")]
  protected LcUSQLite(ref NativeHandleInit init)
    : base(ref init)
  {}

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design",
    "CA1045:DoNotPassTypesByReference")]
  public
  static
  NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    var nh = new LcUSQLite(ref reserved);
    NativeHandleImpl.GetOwnership(nh);
    return nh;
  }

  /// <summary>
  /// Both Interop wrappers override IsReadOnly to return false unconditionally.
  /// </summary>
  public
    override
  bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)] get { return false; }
  }

/// <summary>
/// As with FileMetadata, a null native pointer yields null instead of a wrapper.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static
unsafe LcUSQLite InternalCreator(
  IntPtr handleIn,
  NativeHandleOwnership ownership,
  NativeHandle parent)
{
  var ptr = (global::LcUSQLite*)handleIn.ToPointer();
  if (ptr==(void*)0)
    return null;
  NativeHandleInit nhi =
    new NativeHandleInit { NativePtr = ptr, Ownership = ownership, Source = parent };
  LcUSQLite finalResult = new LcUSQLite(ref nhi);
  NativeHandleImpl.GetOwnership(finalResult);
  return finalResult;
}
  
internal
unsafe global::LcUSQLite* GetNativePtr()
{
  global::LcUSQLite* ptr
    = (global::LcUSQLite*)NativeHandleImpl.GetHandle(this).ToPointer();
  GC.KeepAlive(this);
  return ptr;
}
}

/////////////////////////////////////////////////////////////////////////////
// The managed wrapper class for ::LcUSQLiteConnection                     //

public
partial class LcUSQLiteConnection: NativeHandle
{
  /// <summary>
  /// Connection cleanup matches the file-info wrapper, including DCleanupDeref on the non-queued
  /// owned path.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected
  override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      throw new InvalidOperationException(
        "Internal error: !Api::Interop::LcUSQLiteConnection should be supressed for eEXTERNAL");
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    if(ptr!=(void*)0)
    {
      switch(NativeHandleImpl.GetOwnership(this))
      {
      case NativeHandleOwnership.eWRAPPER:
      case NativeHandleOwnership.eREF_COUNTED:
        if (queue)
          DCleanupQueue(ptr);
        else
          DCleanupDeref(ptr);
        break;
      case NativeHandleOwnership.eWEAK_REFERENCE:
        if (queue)
        {
          LcUWeakReferenceHandle* weakRefPtr
            = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
          if(weakRefPtr!=(void*)0)
          {
            NativeHandleImpl.SetWeakRef(this, 0);
            LcUWeakReferenceHandle.DRelease(weakRefPtr);
          }
        }
        else
          NativeHandleImpl.CleanupAnyWeakRef(this);
        break;
      }
    }
    NativeHandleImpl.SetHandle(this, IntPtr.Zero);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Supplies this connection's weak-reference handle by reinterpreting the native connection
  /// pointer as an LcUWeakReferenceTarget* and passing it to API_WR. Of the three wrappers here,
  /// only this class overrides InternalWR.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected
  override unsafe void* InternalWR()
  {
    LcUWeakReferenceHandle* local_result
      = (LcUWeakReferenceHandle*)LcUWeakReferenceTarget.API_WR((LcUWeakReferenceTarget*)GetNativePtr());
    GC.KeepAlive(this);
    return (void*)local_result;
  }

[EditorBrowsable(EditorBrowsableState.Never)]
[SuppressMessage("Microsoft.Design",
  "CA1045:DoNotPassTypesByReference")]
  protected LcUSQLiteConnection(ref NativeHandleInit init)
    : base(ref init)
  {}

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design",
    "CA1045:DoNotPassTypesByReference")]
  public
  static
  NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    var nh = new LcUSQLiteConnection(ref reserved);
    NativeHandleImpl.GetOwnership(nh);
    return nh;
  }

  public
    override
  bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)] get { return false; }
  }

[EditorBrowsable(EditorBrowsableState.Never)]
public static
unsafe LcUSQLiteConnection InternalCreator(
  IntPtr handleIn,
  NativeHandleOwnership ownership,
  NativeHandle parent)
{
  var ptr = (global::LcUSQLiteConnection*)handleIn.ToPointer();
  if (ptr==(void*)0)
    return null;
  NativeHandleInit nhi =
    new NativeHandleInit { NativePtr = ptr, Ownership = ownership, Source = parent };
  LcUSQLiteConnection finalResult = new LcUSQLiteConnection(ref nhi);
  NativeHandleImpl.GetOwnership(finalResult);
  return finalResult;
}
  
internal
unsafe global::LcUSQLiteConnection* GetNativePtr()
{
  global::LcUSQLiteConnection* ptr
    = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
  GC.KeepAlive(this);
  return ptr;
}

  /// <summary>
  /// Calls DCloseImpl and returns its result cast to LcUSQLiteStatus. The stored handle is left as
  /// it is, so native release still happens only through InternalCleanup.
  /// </summary>
  public
  unsafe LcUSQLiteStatus Close()
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (LcUSQLiteStatus)DCloseImpl(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// GetChanges passes false to RuntimeChecks, like Close and the setters, while the error queries
  /// below pass true.
  /// </summary>
  public
  unsafe int GetChanges()
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (int)DGetChangesImpl(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// Returns the native error code as a plain int, with no mapping to LcUSQLiteStatus.
  /// </summary>
  public
  unsafe int GetError()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (int)DGetErrorImpl(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// Builds a new managed string from the native message pointer on every call.
  /// </summary>
  public
  unsafe string GetErrorMsg()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = new string(DGetErrorMsgImpl(ptr));
    GC.KeepAlive(this);
    return local_result;
  }

  /// <summary>
  /// The user error code and message come from native calls separate from GetError and GetErrorMsg,
  /// with the same pointer-read and KeepAlive steps.
  /// </summary>
  public
  unsafe int GetUserErrorCode()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = (int)DGetUserErrorCodeImpl(ptr);
    GC.KeepAlive(this);
    return local_result;
  }

  public
  unsafe string GetUserErrorMsg()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    global::LcUSQLiteConnection* ptr
      = (global::LcUSQLiteConnection*)NativeHandleImpl.GetHandle(this).ToPointer();
    GC.KeepAlive(this);
    var local_result
      = new string(DGetUserErrorMsgImpl(ptr));
    GC.KeepAlive(this);
    return local_result;
  }
}
}
