/*
 * Wraps a native OpenGL-style graphics object in a managed handle, and lets it be written only
 * while a render is in progress. The read-only check asks the render handler status instead of the
 * handle's ownership, and IsReadOnly reports that check. Each property accessor runs the handle's
 * runtime checks, takes the raw native pointer from the handle, calls the native method and then
 * keeps the wrapper reachable. The polygon winding rule is cast directly between the managed and
 * native enum types in both directions, so the two enums must share numeric values.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;

  /// <summary>
  /// An abstraction of the apparatus that actually sends images to rendering devices.
  /// </summary>
  public partial class Graphics : Autodesk.Pelvotor.Api.NativeHandle
  {
    #region Internal Members

    /// <summary>Read-only unless a render is in progress.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override bool InternalIsReadOnlyByOwnership()
    {
      // Outside a render this is true, so the object reports read-only. During a render it is
      // false and the object reports writable.
      bool rc = !Autodesk.Pelvotor.Internal.ApiImplementation.RenderHandlerStatus.InRender;
      GC.KeepAlive(this); 
      return rc;
    }

    /// <exclude />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected Graphics(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    static public NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // The handle machinery calls this with an init record it has already filled in. The record
      // goes by reference to the protected constructor, and the new wrapper is returned as its
      // NativeHandle base type.
      Graphics handle = new Graphics(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    /// <summary>
    /// Get the read-only status of this object.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // This does not check ownership. It goes through the override above, which follows the
        // render status.
        return InternalIsReadOnlyByOwnership();
      }
    }

    /// <exclude />
    internal unsafe global::LcOglGraphics *GetNativePtr()
    {
      global::LcOglGraphics *ptr;
      System.IntPtr p = 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      // The stored handle is reinterpreted as the native graphics type without any check, so a
      // zeroed handle yields a null pointer.
      ptr = (global::LcOglGraphics*)(void*)p;
      // The wrapper stays reachable until the pointer has been read, but the caller must still
      // keep the wrapper alive while it uses the returned raw pointer.
      GC.KeepAlive(this);
      return ptr;
    } //  |------->  GetNativePtr

    #endregion

    #region VSD gen: 'Property' 

    /// <summary>
    /// Convenience access GetWindowWidth.
    /// </summary>
    public int WindowWidth
    {
      get
      {
        // Forwards to GetWindowWidth on every read.
        return 
          GetWindowWidth();
      }
    }

    /// <summary>
    /// Convenience access GetWindowHeight.
    /// </summary>
    public int WindowHeight
    {
      get
      {
        // Forwards to GetWindowHeight on every read.
        return 
          GetWindowHeight();
      }
    }

    private TessellationWindingRule GetPolygonTessWindingRule()
    {
      // The handle checks run before the raw pointer is taken.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        global::LcOglGraphics *thisptr =
          (global::LcOglGraphics*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // The native enum value is cast into the managed enum by number, so a native value with no
        // managed member still comes through as an unnamed enum value.
        Autodesk.Pelvotor.Api.TessellationWindingRule rc = 
          (Autodesk.Pelvotor.Api.TessellationWindingRule)thisptr->GetPolygonTessellationWindingRule();
        GC.KeepAlive(this); 
        return rc;
      }
    }

    
    private void SetPolygonTessWindingRule(TessellationWindingRule rule)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        global::LcOglGraphics *thisptr =
          (global::LcOglGraphics*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // The managed value is cast to the native enum as is. Any integer held in the enum, named
        // or not, reaches the native setter.
        thisptr->SetPolygonTessellationWindingRule((global::LcOglGraphics.TessellationWindingRule)rule);
        GC.KeepAlive(rule);
        GC.KeepAlive(this); 
      }
    }

    
    /// <summary>
    /// Convenience access GetPolygonTessellationWindingRule and SetPolygonTessellationWindingRule.
    /// </summary>
    public TessellationWindingRule PolygonTessellationWindingRule
    {
      get
      {
        return 
          GetPolygonTessWindingRule();
      }
      set
      {
        // Every assignment goes straight to the native setter, and reading the property asks the
        // native object again.
        SetPolygonTessWindingRule(value);
      }
    }
    #endregion

  }

}
