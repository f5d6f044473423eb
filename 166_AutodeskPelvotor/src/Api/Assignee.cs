using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Represents a project contact that can be assigned tasks and, optionally, receive notifications.
  /// </summary>
  /// <remarks>
  /// An assignee is either a user or a team. The entity being represented by an <see cref="Assignee"/>
  /// instance is identified by its <see cref="InternalId"/>. 
  /// <para>
  /// An assignee has a meaningful value only if it exists in the project. Otherwise
  /// it has no value and <see cref="Assigned"/> returns <see langword="false"/>.
  /// </para>
  /// </remarks>
  public partial class Assignee : NativeHandle
  {
    #region Object overrides

    /// <summary>
    /// Returns the display name associated with the assignee or "Disposed"
    /// </summary>
    /// <returns>The DisplayName if the instance is not disposed, else "Disposed"</returns>
    public override string ToString()
    {
      // A disposed instance has no native handle to read from, so a fixed text is returned
      // instead.
      if (IsDisposed) return "Disposed";
      return GetDisplayName();
    }

    /// <summary>
    /// Returns the hash of the InternalId
    /// </summary>
    /// <returns>The hash of the InternalId, or 0 if the instance is disposed</returns>
    public override int GetHashCode()
    {
      // Disposed instances all hash to 0, which is consistent with Equals never treating a
      // disposed instance as equal to anything.
      if (IsDisposed) return 0;
      // Hashes the internal id when one is present and falls back to the display name, with a null
      // name hashing as an empty string.
      if (!String.IsNullOrEmpty(GetInternalId()))
        return GetInternalId().GetHashCode();
      else
      return (GetDisplayName() ?? String.Empty).GetHashCode();
    }

    /// <summary>
    /// Handles the necessary cleanup of the unmanaged object
    /// </summary>
    /// <param name="queue">Pass True to enqueue the cleanup work if the NativeHandle instance
    /// owns the unmanaged object. This prevents the potentially expensive cleanup
    /// work from being performed during the Dispose phase.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([ MarshalAs(UnmanagedType.U1) ] bool queue)
    {
      // An externally owned native object is rewrapped by InternalFactory, so reaching here with
      // queue set and eEXTERNAL ownership breaks that rule and throws.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Assignee should be supressed for eEXTERNAL");
      }

      // A handle that is already null is skipped, so cleanup can run more than once; the handle is
      // always cleared at the end.
      if (null != (void*)NativeHandleImpl.GetHandle(this))
      {
        switch (NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // Queued cleanup hands the pointer to a native queue; otherwise one reference is
            // dropped right away, which may delete the object.
            if (queue)
              NativeFunctions.EnqueueAssigneeCleanup((LcOpAssignee*)(void*)NativeHandleImpl.GetHandle(this));
            else
            {
              LcOpAssignee* pThis = (LcOpAssignee*)(void*)NativeHandleImpl.GetHandle(this);
              if(null != pThis) NativeFunctions.DereferenceAndMaybeDelete(pThis, 1u);
            }
            break;
          case NativeHandleOwnership.eWEAK_REFERENCE:
            // For a weak reference the stored reference is cleared before it is dereferenced, so a
            // second cleanup finds null and does nothing.
            if (queue)
            {
              LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (null != weakRef)
              {
                NativeHandleImpl.SetWeakRef(this, null);
                NativeFunctions.DereferenceWeakReferenceHandle(weakRef);
              }
            }
            else
              NativeHandleImpl.CleanupAnyWeakRef(this);
            break;
          default:
            break;
        }
      }

      NativeHandleImpl.SetHandle(this, (IntPtr)0);
    }
    #endregion System overrides

    /// <summary>
    /// An Autodesk internal constructor used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="init">An Autodesk internal object used to initialize the NativeHandle.</param>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected Assignee(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// An Autodesk internal factory used by Pelvotor to wrap native resources.
    /// </summary>
    /// <param name="reserved">An Autodesk internal object used to initialize a new NativeHandle predecessor.</param>
    /// <returns>A new NativeHandle object.</returns>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // A native object owned elsewhere is wrapped in a new 16-byte ref-counted holder, and the
      // wrapper then owns that holder as eWRAPPER.
      if(NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
      {
        var pNativeHandleWrapper = (LcOpAssignee*)Module1.@new(16ul);
        bool objectAllowedToBeDeleted = false;
        try
        {
          if (null != pNativeHandleWrapper)
          {
            reserved.NativePtr = (void*)NativeFunctions.ConstructLcNwLcRefCounted((LcOpAssignee*)pNativeHandleWrapper, (LcOpAssignee*)reserved.NativePtr);
            // The flag is set on both branches, so the finally block frees the holder only when
            // the constructor call throws.
            objectAllowedToBeDeleted = true;
          }
          else
          {
            // When allocation returns null, the wrapper gets a null handle instead of the external
            // pointer.
            reserved.NativePtr = (void*)null;
            objectAllowedToBeDeleted = true;
          }
        }
        finally
        {
          if (!objectAllowedToBeDeleted)
          {
            Module1.delete((void*)pNativeHandleWrapper, 16ul);
          }
        }
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;
      }

      var assignee = new Assignee(ref reserved);

      NativeHandleImpl.GetOwnership(assignee);

      return assignee;
    }

    /// <summary>
    /// Indicates if this instance is read only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return InternalIsReadOnlyByOwnership();
      }
    }

    /// <summary>
    /// Responsible internally for instantiating a wrapper of the underlying native library class.
    /// </summary>
    /// <param name="handleIn">Internal native handle (pointer) to the wrapped class.</param>
    /// <param name="ownership">The ownership semantics used when deallocating the native structure memory.</param>
    /// <param name="parent">The parent in a family sense under which the own native structure memory goes.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe Assignee InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A null native pointer gives a null result instead of a wrapper.
      var pHandle = (LcOpAssignee*)handleIn.ToPointer();
      if (null == pHandle) return null;

      NativeHandleInit init = new NativeHandleInit();
      init.NativePtr = (void*)pHandle;
      init.Ownership = ownership;
      init.Source = parent;
      return (Assignee)Assignee.InternalFactory(ref init);
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>
    /// </summary>
    /// <param name="obj">The object to compare with the current object. </param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object; otherwise, <see langword="false"/>.
    /// </returns>
    [return:MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      // Equality checks run in order: a null or non-Assignee argument is false, then either side
      // being disposed is false, then the same reference, then the same handle, and only after
      // that the native comparison.
      if (null == obj) return false;

      var other = obj as Assignee;

      if (null == other) return false;

      if (IsDisposed) return false;

      if(other.IsDisposed)
      {
        GC.KeepAlive(this);
        return false;
      }

      if (Object.ReferenceEquals(this, other)) return true;

      var otherHandle = (LcOpAssignee*)(void*)NativeHandleImpl.GetHandle(other);

      // Two wrappers over the same native pointer are equal without calling native code.
      if ((IntPtr)GetNativePtr() == (IntPtr)otherHandle)
      {
        return true;
      }

      bool retVal = NativeFunctions.LcOpAssignee_Eq(GetNativePtr(), otherHandle);

      GC.KeepAlive(this);

      return retVal;
    }
    
    internal unsafe LcOpAssignee* GetNativePtr()
    {
      var retval = (LcOpAssignee*)(void*)NativeHandleImpl.GetHandle(this);

      GC.KeepAlive(this);

      return retval;
    }


    /// <summary>
    /// Reads the id as a char pointer stored at the start of the native object, so this depends on
    /// the native layout keeping that field first.
    /// </summary>
    private unsafe string GetInternalId()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpAssignee* pThis = (LcOpAssignee*)(void*)NativeHandleImpl.GetHandle(this);
      var retVal = new string(*(char**)pThis);

      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// The instance's unique identifier.
    /// </summary>
    /// <remarks>
    /// The value is implementation specific. The Pelvotor Api does not guarantee anything
    /// about the format of this string.
    /// </remarks>
    public string InternalId
    {
      get { return GetInternalId(); }
      set { SetInternalId(value); }
    }

    /// <summary>
    /// The display name.
    /// </summary>
    public string DisplayName
    {
      get { return GetDisplayName(); }
      set { SetDisplayName(value); }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsAssigned()
    {
      // Reports whether the native object holds an assigned entity; a contact that is not in the
      // project reads as false.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpAssignee* pThis = (LcOpAssignee*)(void*)NativeHandleImpl.GetHandle(this);
      var retVal = NativeFunctions.LcOpAssignee_IsAssigned(pThis);

      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Indicates whether the instance represents an assigned entitity. Enitties must
    /// always have an identifier and optionally a value for display name.
    /// </summary>
    /// <returns><see langword="true"/> if this instance has an assigned entity; otherwise, <see langword="false"/>.</returns>
    public bool Assigned
    {
      [return:MarshalAs(UnmanagedType.U1)]
      get
      {
        return IsAssigned();
      }
    }
  }
}
