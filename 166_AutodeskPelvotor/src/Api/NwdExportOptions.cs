/*
 * Wraps a native LcOpNwdExportOptions object as part of the partial NwdExportOptions class and
 * exposes its export flags and FileVersion as properties. Each boolean property goes through a
 * private getter and setter pair. The pair reads or writes one boolean slot of the native object
 * through GetBool or SetBool, chosen by a constant index of 0, 1 or 2. Getters call
 * RuntimeChecks(true) and setters call RuntimeChecks(false). Instances come from InternalFactory
 * or InternalCreator. IsReadOnly follows ownership, and InternalCleanup frees the native object by
 * ownership before nulling the handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  public partial class NwdExportOptions
    : NativeHandle
  {
    /// <summary>
    /// Follows the same ownership rules as the other wrappers. One difference: non-queued cleanup
    /// of ref-counted or wrapper handles calls DeleteDirect instead of a destruct.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // The queued path refuses externally owned handles by throwing before any native call.
      if (queue == true && NativeHandleOwnership.eEXTERNAL == this.GetOwnership())
      {
        throw new InvalidOperationException("Internal error: !Api::NwdExportOptions should be supressed for eEXTERNAL");
      }
      unsafe
      {
        IntPtr handle = this.GetHandle();
        GC.KeepAlive(this);

        void* p = (LcOpNwdExportOptions*)handle.ToPointer();
        // Cleanup is skipped when the pointer is null, but the handle is still reset afterwards.
        if (p != null)
        {
          switch (this.GetOwnership())      
          {
          case NativeHandleOwnership.eREF_COUNTED:
          case NativeHandleOwnership.eWRAPPER:
            {
              // Queued cleanup drops a reference, while non-queued cleanup deletes the native
              // object outright.
              if (queue == true)
              {
                void* hdl = (LcOpNwdExportOptions*)this.GetHandle().ToPointer();
                GC.KeepAlive(this);
                Marshal.MarshalLcOpNwdExportOptions_Release((LcOpNwdExportOptions*)hdl);
              }
              else
              {
                void* hdl = (LcOpNwdExportOptions*)this.GetHandle().ToPointer();
                GC.KeepAlive(this);
                Marshal.MarshalLcOpNwdExportOptions_DeleteDirect(hdl);
              }
              break;
            }
            // Weak-reference handles release only the weak-reference object, zeroing the field
            // first so it is released once.
            case NativeHandleOwnership.eWEAK_REFERENCE:
            {
              if (queue == true)
              {
                LcUWeakReferenceHandle* wr = (LcUWeakReferenceHandle*)this.GetWeakRef().ToPointer();
                if (wr != null)
                {
                  this.SetWeakRef(new IntPtr(0));
                  Marshal.MarshalLcUWeakReferenceHandle_Release(wr);
                }
              }
              else
              {
                this.CleanupAnyWeakRef();
              }
              break;
            }
          // default: NativeHandleOwnership.eEXTERNAL, NativeHandleOwnership.eMANAGED -- do nothing
          }
        }
        // mark handle as null to ensure cleanup is only done once
        this.SetHandle(new IntPtr(0));
        GC.KeepAlive(this);

      }
    }

#pragma warning disable 1591 // disable warning info for undocumented API

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected NwdExportOptions(ref NativeHandleInit init)
    : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) 
    {
      NwdExportOptions instance = new NwdExportOptions(ref reserved);
      instance.GetOwnership();
      return (NativeHandle)instance;
    }

    public override bool IsReadOnly 
    { 
      // Unlike the other wrappers, read-only status comes from the ownership of the handle,
      // through the base class helper.
      get { return this.InternalIsReadOnlyByOwnership(); }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe NwdExportOptions InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
    {
      unsafe
      { 
        LcOpNwdExportOptions* p = (LcOpNwdExportOptions*)handleIn.ToPointer();
        // A null pointer returns null, so no wrapper ever holds a null native object at creation.
        if (p == null) 
        {
          return null;
        }
        NativeHandleInit init;
        init.NativePtr = p;
        init.Ownership = ownership;
        init.Source = parent;

        NwdExportOptions instance = new NwdExportOptions(ref init);
        instance.GetOwnership();
        return instance;
      }
    }

    internal unsafe LcOpNwdExportOptions* GetNativePtr()
    {
        IntPtr hdl = this.GetHandle();
        GC.KeepAlive(this);
        return (LcOpNwdExportOptions*)hdl.ToPointer();
    }
    /// <summary>
    /// Reads boolean slot 2. SetEmbedTextures writes the same index, so the getter and setter must
    /// keep matching indexes.
    /// </summary>
    private unsafe bool GetEmbedTextures() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = Marshal.MarshalLcOpNwdExportOptions_GetBool((LcOpNwdExportOptions*)handle.ToPointer(),2);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Writes slot 2, with the setter-side RuntimeChecks(false).
    /// </summary>
    private unsafe void SetEmbedTextures( bool boolVal) 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      Marshal.MarshalLcOpNwdExportOptions_SetBool((LcOpNwdExportOptions*)handle.ToPointer(),2,boolVal);
      GC.KeepAlive(boolVal);
      GC.KeepAlive(this);
    }

 #pragma warning restore 1591

    /// <summary>
    /// Reads and writes boolean slot 2 through the EmbedTextures accessors.
    /// </summary>
    public bool EmbedXrefs
    {
      get
      {
        return this.GetEmbedTextures();
      }

      set
      {
        this.SetEmbedTextures(value);
      }
    }

#pragma warning disable 1591 // disable warning info for undocumented API
    /// <summary>
    /// Slot 1 backs PreventObjectPropertyExport in both the getter and the setter.
    /// </summary>
    private unsafe bool GetPreventObjectPropertyExport() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = Marshal.MarshalLcOpNwdExportOptions_GetBool((LcOpNwdExportOptions*)handle.ToPointer(),1);
      GC.KeepAlive(this);
      return result;
    }

    private unsafe void SetPreventObjectPropertyExport( bool boolVal) 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      Marshal.MarshalLcOpNwdExportOptions_SetBool((LcOpNwdExportOptions*)handle.ToPointer(),1,boolVal);
      GC.KeepAlive(boolVal);
      GC.KeepAlive(this);
    }

 #pragma warning restore 1591

    public bool PreventObjectPropertyExport
    {
      get
      {
        return this.GetPreventObjectPropertyExport();
      }

      set
      {
        this.SetPreventObjectPropertyExport(value);
      }
    }

#pragma warning disable 1591 // disable warning info for undocumented API
    /// <summary>
    /// Slot 0 backs ExcludeHiddenItems, even though these accessors are named for hidden objects.
    /// </summary>
    private unsafe bool GetExcludeHiddenObjects() 
    {
      this.RuntimeChecks(true);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      bool result = Marshal.MarshalLcOpNwdExportOptions_GetBool((LcOpNwdExportOptions*)handle.ToPointer(),0);
      GC.KeepAlive(this);
      return result;
    }

    private unsafe void SetExcludeHiddenObjects( bool boolVal) 
    {
      this.RuntimeChecks(false);
      IntPtr handle = this.GetHandle();
      GC.KeepAlive(this);
      Marshal.MarshalLcOpNwdExportOptions_SetBool((LcOpNwdExportOptions*)handle.ToPointer(),0,boolVal);
      GC.KeepAlive(boolVal);
      GC.KeepAlive(this);
    }

 #pragma warning restore 1591

    public bool ExcludeHiddenItems
    {
      get
      {
        return this.GetExcludeHiddenObjects();
      }

      set
      {
        this.SetExcludeHiddenObjects(value);
      }
    }

    /// <summary>
    /// Adds no validation of its own; reads and writes go straight to GetFileVersion and
    /// SetFileVersion.
    /// </summary>
    public int FileVersion 
    {
      get 
      {
        return this.GetFileVersion();
      }
      set
      {
        this.SetFileVersion(value);
      }
    }
  }
}
