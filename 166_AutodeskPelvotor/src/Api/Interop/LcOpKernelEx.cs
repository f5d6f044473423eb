/*
 * Wraps a native kernel object so managed callers can set, reset and query per-item display
 * overrides (color, transparency, material, transform), the hidden, required and ignore-pick
 * flags, selection state and saved-view attributes. Each method that reaches native code follows
 * one sequence: run NativeHandleImpl.RuntimeChecks, read this wrapper's raw handle, reject
 * disposed argument wrappers (and null ones where the call requires a value), turn each wrapper
 * into its native pointer, make one NativeFunctions call, then call GC.KeepAlive on everything
 * used. An optional collection that is null becomes a null native pointer, and most ResetAll
 * methods pass an explicit null pointer to the same native entry their per-selection reset uses.
 * Instances come from InternalFactory, which registers the new wrapper with
 * NativeHandleImpl.GetOwnership before returning it. The class declares no fields, so every piece
 * of state it touches sits behind the native handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Extends LcOpKernelTool without adding fields; every member below reads the handle kept by the
  /// base wrapper through NativeHandleImpl.GetHandle, so the whole class depends on that handle
  /// having been set by the constructor chain.
  /// </summary>
  public class LcOpKernelEx : Autodesk.Pelvotor.Api.Interop.LcOpKernelTool
  {
    /// <summary>
    /// Only forwards the init structure to the base constructor by reference; it is protected, so
    /// outside code reaches a new instance through InternalFactory rather than through this
    /// constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpKernelEx(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds the wrapper from the reserved init data, then passes it to
    /// NativeHandleImpl.GetOwnership before handing it back. The return type is the NativeHandle
    /// base, so callers that need the members of this class must cast the result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Construction must come before the ownership call, since GetOwnership is given the finished
      // wrapper object.
      global::Autodesk.Pelvotor.Api.Interop.LcOpKernelEx o = new global::Autodesk.Pelvotor.Api.Interop.LcOpKernelEx(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    
    /// <summary>
    /// Always reports false; the U1 marshalling attribute makes the getter's bool travel as a
    /// single byte if it is marshalled to native code.
    /// </summary>
    public override bool IsReadOnly  { [return: MarshalAs(UnmanagedType.U1)] get {return false;} }
    
    /// <summary>
    /// Reinterprets this wrapper's handle as an LcOpKernelEx pointer without calling RuntimeChecks.
    /// The KeepAlive inside only keeps this object reachable up to that point, so a caller holding
    /// the returned pointer must keep the wrapper alive itself for as long as it uses the pointer.
    /// </summary>
    internal unsafe global::LcOpKernelEx* GetNativePtr() {
      global::LcOpKernelEx*  result;
      {void *ptr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      // GC.KeepAlive keeps the wrapper reachable at least until here, so the collector cannot
      // finalize it, and run any cleanup it has, between reading the handle and using the pointer.
      GC.KeepAlive(this);
      result = (global::LcOpKernelEx*) ptr; }
      return result;
    }
    
    /// <summary>
    /// This is the only method in the class that passes true to RuntimeChecks; every other one
    /// passes false. The pointer returned by uqt is wrapped through SavedItem.InternalCreator with
    /// the eEXTERNAL ownership flag and this kernel as the third argument, whereas
    /// CreateViewRuntimeExAttributes uses eWRAPPER.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.SavedItem GetCurrentSavedView() {
      NativeHandleImpl.RuntimeChecks(this, true);
      Autodesk.Pelvotor.Api.SavedItem  result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      // The keep-alive follows straight after the handle is read, and the whole native call stays
      // on the next line inside the same block that uses intPtr.
      GC.KeepAlive(this);
      result = Autodesk.Pelvotor.Api.SavedItem.InternalCreator((System.IntPtr)(NativeFunctions.uqt((global::LcOpKernelEx*)intPtr)), NativeHandleOwnership.eEXTERNAL, this); }
      return result;
    }
    
    /// <summary>
    /// The view argument is optional: null leaves the native pointer at its default of null, which
    /// uqs receives unchanged. A view that is not null but has already been disposed is rejected
    /// before its handle is read.
    /// </summary>
    public unsafe void SetCurrentSavedView(Autodesk.Pelvotor.Api.SavedItem view) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      // The disposed test comes before GetHandle(view), so the handle of a released wrapper is
      // never read or passed on.
      if(null!=view && view.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'view' has been Disposed", "view");
        throw __outEx;
      }
      
      global::LcOpSavedItem* _view = default(global::LcOpSavedItem*);
      
      // With a null view this branch is skipped and _view stays at its default null, so
      // SetCurrentSavedView(null) calls uqs(handle, null).
      if(view!=(NativeHandle)null) {_view = (global::LcOpSavedItem*)((System.IntPtr) NativeHandleImpl.GetHandle(view));}
      NativeFunctions.uqs((global::LcOpKernelEx*)intPtr, _view);
      // The argument is kept alive until after uqs returns, because the native call works with its
      // raw pointer and not with the managed object.
      GC.KeepAlive(view);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// The selection is optional and the color is required. For example, OverrideColor(null, c)
    /// passes a null selection pointer together with c's pointer to uqq, while OverrideColor(sel,
    /// null) throws ArgumentNullException before any native call.
    /// </summary>
    public unsafe void OverrideColor(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, Autodesk.Pelvotor.Api.Color color) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      // The null test runs first. That is why the null!=color clause in the next check is always
      // true by the time it is reached.
      if(((NativeHandle)null) == (NativeHandle)color) {
            System.ArgumentNullException __nullArgEx = new System.ArgumentNullException("color", "Argument 'color' is null");
        throw __nullArgEx;
      }
      if(null!=color && color.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'color' has been Disposed", "color");
        throw __outEx;
      }
      
      // Starts as a null pointer and is replaced only when a selection was given, which is how an
      // omitted selection reaches native code.
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}

      // The color's handle is read without a guard because the checks above have already ruled out
      // null and disposed colors.
      global::LcLColor3f* _color = (global::LcLColor3f*) ((System.IntPtr) NativeHandleImpl.GetHandle(color));
      // The native call comes after all argument validation, so an invalid argument throws before
      // any native state has changed.
      NativeFunctions.uqq((global::LcOpKernelEx*)intPtr, _p_selection, _color);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(color);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// The transparency value is passed to uqp exactly as given. No managed range check is made, so
    /// negative values, values above one or NaN all reach native code unchanged.
    /// </summary>
    public unsafe void OverrideTransparency(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, double transp) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      // A null selection stays a null pointer here, the same as in the other selection-taking
      // methods.
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqp((global::LcOpKernelEx*)intPtr, _p_selection, transp);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(transp);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Follows the same contract as OverrideColor, with the selection optional and the color
    /// required, but calls uqo instead of uqq.
    /// </summary>
    public unsafe void OverrideTempColor(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, Autodesk.Pelvotor.Api.Color color) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      if(((NativeHandle)null) == (NativeHandle)color) {
            System.ArgumentNullException __nullArgEx = new System.ArgumentNullException("color", "Argument 'color' is null");
        throw __nullArgEx;
      }
      if(null!=color && color.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'color' has been Disposed", "color");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}

      // The color's handle is read without a guard because null and disposed colors were rejected
      // above.
      global::LcLColor3f* _color = (global::LcLColor3f*) ((System.IntPtr) NativeHandleImpl.GetHandle(color));
      NativeFunctions.uqo((global::LcOpKernelEx*)intPtr, _p_selection, _color);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(color);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Follows the same contract as OverrideTransparency, with an optional selection and an
    /// unchecked double, but calls uqn.
    /// </summary>
    public unsafe void OverrideTempTransparency(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, double transp) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqn((global::LcOpKernelEx*)intPtr, _p_selection, transp);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(transp);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// A null selection becomes a null pointer, so OverrideMaterialReset(null) ends up as
    /// uqm(handle, null), the same native call that OverrideMaterialResetAll makes.
    /// </summary>
    public unsafe void OverrideMaterialReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqm((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through the same uqm entry as the per-selection version, with the selection pointer
    /// fixed to null.
    /// </summary>
    public unsafe void OverrideMaterialResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // Casting the literal 0 to the pointer type yields a null pointer, which stands in for "no
      // selection".
      NativeFunctions.uqm((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uql; a null selection gives the same native call as
    /// OverrideTempMaterialResetAll.
    /// </summary>
    public unsafe void OverrideTempMaterialReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uql((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uql with a null selection pointer, the same call OverrideTempMaterialReset(null)
    /// produces.
    /// </summary>
    public unsafe void OverrideTempMaterialResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uql((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Both arguments are optional: a null selection or a null asset each become a null pointer for
    /// uqk. Only disposed wrappers are rejected, and the selection is checked before the asset.
    /// </summary>
    public unsafe void OverrideProteinMaterial(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, Autodesk.Pelvotor.Api.Interop.LcOglJsonProteinAsset asset) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      if(null!=asset && asset.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'asset' has been Disposed", "asset");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}

      // The asset's handle is reinterpreted as an LcOglJsonProteinAsset pointer only when an asset
      // was given.
      global::LcOglJsonProteinAsset* _asset = default(global::LcOglJsonProteinAsset*);
      
      if(asset!=(NativeHandle)null) {_asset = (global::LcOglJsonProteinAsset*)((System.IntPtr) NativeHandleImpl.GetHandle(asset));}
      // The native call receives the kernel pointer, the selection pointer and the asset pointer
      // in that order, and either of the last two may be null.
      NativeFunctions.uqk((global::LcOpKernelEx*)intPtr, _p_selection, _asset);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(asset);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqj; passing null makes this the same call as OverrideColorResetAll.
    /// </summary>
    public unsafe void OverrideColorReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqj((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqj with a null selection pointer, the same native call that OverrideColorReset(null)
    /// makes.
    /// </summary>
    public unsafe void OverrideColorResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqj((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqi; a null selection gives the same call as OverrideTransparencyResetAll.
    /// </summary>
    public unsafe void OverrideTransparencyReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqi((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqi with a null selection pointer.
    /// </summary>
    public unsafe void OverrideTransparencyResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqi((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqh; a null selection gives the same native call as
    /// OverrideTempColorResetAll.
    /// </summary>
    public unsafe void OverrideTempColorReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqh((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqh with a null selection pointer.
    /// </summary>
    public unsafe void OverrideTempColorResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqh((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqg; a null selection gives the same call as
    /// OverrideTempTransparencyResetAll.
    /// </summary>
    public unsafe void OverrideTempTransparencyReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqg((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqg with a null selection pointer.
    /// </summary>
    public unsafe void OverrideTempTransparencyResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqg((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqf; a null selection gives the same native call as
    /// OverrideProteinMaterialResetAll.
    /// </summary>
    public unsafe void OverrideProteinMaterialReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqf((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqf with a null selection pointer.
    /// </summary>
    public unsafe void OverrideProteinMaterialResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqf((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqe; a null selection gives the same call as OverrideTempPolygonModeResetAll.
    /// </summary>
    public unsafe void OverrideTempPolygonModeReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqe((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqe with a null selection pointer.
    /// </summary>
    public unsafe void OverrideTempPolygonModeResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqe((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqd; a null selection gives the same native call as
    /// OverrideAppearanceResetAll.
    /// </summary>
    public unsafe void OverrideAppearanceReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqd((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uqd with a null selection pointer.
    /// </summary>
    public unsafe void OverrideAppearanceResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uqd((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through uqc. This class has no matching ResetAll method, so passing null is the only
    /// way shown here to send uqc a null selection pointer.
    /// </summary>
    public unsafe void OverridePermTempMaterialReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uqc((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns the double from uqb without any managed post-processing. A null selection is allowed
    /// and is sent as a null pointer.
    /// </summary>
    public unsafe double GetCurrentTransparency(Autodesk.Pelvotor.Api.ModelItemCollection selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      double result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=selection && selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _selection = default(global::LcOpSelection*);
      
      if(selection!=(NativeHandle)null) {_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(selection));}
      // The result is stored inside the block and returned after the keep-alive calls, so the
      // wrappers stay reachable until the native call has finished.
      result = NativeFunctions.uqb((global::LcOpKernelEx*)intPtr, _selection);
      GC.KeepAlive(selection);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Unlike OverrideColor, both arguments are optional here: a null color is not rejected and
    /// becomes a null pointer for uqa. The bool that uqa returns is passed back unchanged and
    /// marshals as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetCurrentColor(Autodesk.Pelvotor.Api.ModelItemCollection selection, Autodesk.Pelvotor.Api.Color color) {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=selection && selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
        throw __outEx;
      }
      if(null!=color && color.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'color' has been Disposed", "color");
        throw __outEx;
      }
      
      global::LcOpSelection* _selection = default(global::LcOpSelection*);
      
      if(selection!=(NativeHandle)null) {_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(selection));}

      // The color pointer starts as null and is filled in only when a color wrapper was given.
      global::LcLColor3f* _color = default(global::LcLColor3f*);
      
      if(color!=(NativeHandle)null) {_color = (global::LcLColor3f*)((System.IntPtr) NativeHandleImpl.GetHandle(color));}
      result = NativeFunctions.uqa((global::LcOpKernelEx*)intPtr, _selection, _color);
      GC.KeepAlive(selection);
      GC.KeepAlive(color);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Has the same argument rules as OverrideColor, with an optional selection and a required,
    /// undisposed color, but sends them to upz.
    /// </summary>
    public unsafe void OverrideColorWithTempColorReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, Autodesk.Pelvotor.Api.Color color) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      if(((NativeHandle)null) == (NativeHandle)color) {
            System.ArgumentNullException __nullArgEx = new System.ArgumentNullException("color", "Argument 'color' is null");
        throw __nullArgEx;
      }
      if(null!=color && color.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'color' has been Disposed", "color");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}

      // The color's handle is read without a guard because the checks above have already ruled out
      // null and disposed colors.
      global::LcLColor3f* _color = (global::LcLColor3f*) ((System.IntPtr) NativeHandleImpl.GetHandle(color));
      NativeFunctions.upz((global::LcOpKernelEx*)intPtr, _p_selection, _color);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(color);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Has the same argument rules as OverrideTransparency, with an optional selection and an
    /// unchecked double, but calls upy.
    /// </summary>
    public unsafe void OverrideTransparencyWithTempTransparencyReset(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, double transp) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.upy((global::LcOpKernelEx*)intPtr, _p_selection, transp);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(transp);
      GC.KeepAlive(this); }
    }

    /// <summary>
    /// Unlike most methods here, both the selection and the transform are required: either one
    /// being null throws ArgumentNullException. The override_file_transform flag is passed to upx
    /// as given and marshals as a single byte.
    /// </summary>
    public unsafe void OverrideTransform(Autodesk.Pelvotor.Api.ModelItemCollection selection, Transform3D mat, [MarshalAs(UnmanagedType.U1)]bool override_file_transform) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      // The selection is checked for null first, then for disposal, and only then is the transform
      // checked, so a call with both arguments null reports the selection.
      if(((NativeHandle)null) == (NativeHandle)selection) {
            System.ArgumentNullException __nullArgEx = new System.ArgumentNullException("selection", "Argument 'selection' is null");
        throw __nullArgEx;
      }
      if(null!=selection && selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
        throw __outEx;
      }
      if(((NativeHandle)null) == (NativeHandle)mat) {
            System.ArgumentNullException __nullArgEx = new System.ArgumentNullException("mat", "Argument 'mat' is null");
        throw __nullArgEx;
      }
      if(null!=mat && mat.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'mat' has been Disposed", "mat");
        throw __outEx;
      }
      
      // Neither handle read is guarded, because null and disposed wrappers were rejected above.
      global::LcOpSelection* _selection = (global::LcOpSelection*) ((System.IntPtr) NativeHandleImpl.GetHandle(selection));

      global::LcLTransform3f* _mat = (global::LcLTransform3f*) ((System.IntPtr) NativeHandleImpl.GetHandle(mat));
      NativeFunctions.upx((global::LcOpKernelEx*)intPtr, _selection, _mat, override_file_transform);
      GC.KeepAlive(selection);
      GC.KeepAlive(mat);
      GC.KeepAlive(override_file_transform);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// The selection is required here, so this method cannot be used to reset everything; that job
    /// falls to OverrideTransformResetAll.
    /// </summary>
    public unsafe void OverrideTransformReset(Autodesk.Pelvotor.Api.ModelItemCollection selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(((NativeHandle)null) == (NativeHandle)selection) {
            System.ArgumentNullException __nullArgEx = new System.ArgumentNullException("selection", "Argument 'selection' is null");
        throw __nullArgEx;
      }
      if(null!=selection && selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
        throw __outEx;
      }
      // The handle is read without a guard, because null and disposed selections were rejected
      // above.
      global::LcOpSelection* _selection = (global::LcOpSelection*) ((System.IntPtr) NativeHandleImpl.GetHandle(selection));
      NativeFunctions.upw((global::LcOpKernelEx*)intPtr, _selection);
      GC.KeepAlive(selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Unlike the other ResetAll methods, this one calls a separate native entry, upv, which takes
    /// only the kernel pointer and no selection.
    /// </summary>
    public unsafe void OverrideTransformResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.upv((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns the bool from upu as it is. A null selection is sent as a null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsSelectionHidden(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      result = NativeFunctions.upu((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Passes the selection pointer and the flag to upt. A null selection becomes a null pointer
    /// and is not rejected.
    /// </summary>
    public unsafe void SetSelectionHidden(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, [MarshalAs(UnmanagedType.U1)]bool flag) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.upt((global::LcOpKernelEx*)intPtr, _p_selection, flag);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(flag);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls ups, which takes only the kernel pointer, rather than sending upt a null selection.
    /// </summary>
    public unsafe void HiddenItemsResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.ups((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Resets through upr; a null selection gives the same native call as
    /// HiddenItemsResetAllToInitialState.
    /// </summary>
    public unsafe void HiddenItemsResetToInitialState(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.upr((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls upr with a null selection pointer.
    /// </summary>
    public unsafe void HiddenItemsResetAllToInitialState() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.upr((global::LcOpKernelEx*)intPtr, (global::LcOpSelection*)0);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// This and GetAllHiddenAtModelState pass this wrapper's handle typed as an LcOpKernel pointer
    /// rather than an LcOpKernelEx pointer; no other call in the class does so.
    /// </summary>
    public unsafe void HiddenItemsResetAllToModelState() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.upq((global::LcOpKernel*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns nothing to managed code. Apart from the kernel handle, the only thing upp receives
    /// is the selection's pointer, which is null when the selection is null.
    /// </summary>
    public unsafe void GetAllHiddenAtModelState(Autodesk.Pelvotor.Api.ModelItemCollection selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=selection && selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _selection = default(global::LcOpSelection*);
      
      if(selection!=(NativeHandle)null) {_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(selection));}
      NativeFunctions.upp((global::LcOpKernel*)intPtr, _selection);
      GC.KeepAlive(selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns upo's bool unchanged. A null selection is sent as a null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsSelectionRequired(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      result = NativeFunctions.upo((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Passes the selection pointer and the flag to upn. A null selection becomes a null pointer
    /// and is not rejected.
    /// </summary>
    public unsafe void SetSelectionRequired(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, [MarshalAs(UnmanagedType.U1)]bool flag) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.upn((global::LcOpKernelEx*)intPtr, _p_selection, flag);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(flag);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls upm with only the kernel pointer; it is not routed through upn.
    /// </summary>
    public unsafe void RequiredItemsResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.upm((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns upl's bool unchanged. A null selection is sent as a null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsSelectionIgnorePick(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      result = NativeFunctions.upl((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Passes the selection pointer and the flag to upk. A null selection becomes a null pointer
    /// and is not rejected.
    /// </summary>
    public unsafe void SetSelectionIgnorePick(Autodesk.Pelvotor.Api.ModelItemCollection p_selection, [MarshalAs(UnmanagedType.U1)]bool flag) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.upk((global::LcOpKernelEx*)intPtr, _p_selection, flag);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(flag);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls upj with only the kernel pointer.
    /// </summary>
    public unsafe void IgnorePickItemsResetAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.upj((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// The scene index and id go to upa without any managed validation, so negative indexes are not
    /// caught here. The results collection is optional and becomes a null pointer when omitted, and
    /// upa's uint is returned unchanged.
    /// </summary>
    public unsafe uint FindModelItemsById(int scene_index, ulong id, Autodesk.Pelvotor.Api.ModelItemCollection results) {
      NativeHandleImpl.RuntimeChecks(this, false);
      uint result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=results && results.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'results' has been Disposed", "results");
        throw __outEx;
      }
      
      global::LcOpSelection* _results = default(global::LcOpSelection*);
      
      if(results!=(NativeHandle)null) {_results = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(results));}
      result = NativeFunctions.upa((global::LcOpKernelEx*)intPtr, scene_index, id, _results);
      GC.KeepAlive(scene_index);
      GC.KeepAlive(id);
      GC.KeepAlive(results);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Passes the scene index to uoy without a range check and converts the native enum it returns.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Interop.SceneItemIdType GetSceneItemIdType(int scene_index) {
      NativeHandleImpl.RuntimeChecks(this, false);
      Autodesk.Pelvotor.Api.Interop.SceneItemIdType result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      global::LcOpSceneConstants.SceneItemIdType ret = NativeFunctions.uoy((global::LcOpKernelEx*)intPtr, scene_index);
      GC.KeepAlive(scene_index);
      GC.KeepAlive(this);
      // The cast maps the value by number: whatever integer the native enum holds becomes the
      // managed SceneItemIdType with that same value, even if no named member matches.
      result = (Autodesk.Pelvotor.Api.Interop.SceneItemIdType)(ret); }
      return result;
    }
    
    /// <summary>
    /// Calls uox with the kernel pointer and the sel pointer. SelectAll(null) therefore sends a
    /// null pointer, which is a different call from the parameterless overload below.
    /// </summary>
    public unsafe void SelectAll(Autodesk.Pelvotor.Api.ModelItemCollection sel) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=sel && sel.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'sel' has been Disposed", "sel");
        throw __outEx;
      }
      
      global::LcOpSelection* _sel = default(global::LcOpSelection*);
      
      if(sel!=(NativeHandle)null) {_sel = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(sel));}
      NativeFunctions.uox((global::LcOpKernelEx*)intPtr, _sel);
      GC.KeepAlive(sel);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls the one-argument form of uox, so its behaviour is not shown to match SelectAll(null),
    /// which uses the two-argument form.
    /// </summary>
    public unsafe void SelectAll() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uox((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns uow's bool unchanged. A null sel is sent as a null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsSelectAll(Autodesk.Pelvotor.Api.ModelItemCollection sel) {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=sel && sel.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'sel' has been Disposed", "sel");
        throw __outEx;
      }
      
      global::LcOpSelection* _sel = default(global::LcOpSelection*);
      
      if(sel!=(NativeHandle)null) {_sel = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(sel));}
      result = NativeFunctions.uow((global::LcOpKernelEx*)intPtr, _sel);
      GC.KeepAlive(sel);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Calls uov with only the kernel pointer.
    /// </summary>
    public unsafe void SelectNone() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uov((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Calls uou with the kernel pointer and the sel pointer. InvertSelection(null) uses this
    /// two-argument form with a null pointer, which differs from the parameterless overload.
    /// </summary>
    public unsafe void InvertSelection(Autodesk.Pelvotor.Api.ModelItemCollection sel) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=sel && sel.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'sel' has been Disposed", "sel");
        throw __outEx;
      }
      
      global::LcOpSelection* _sel = default(global::LcOpSelection*);
      
      if(sel!=(NativeHandle)null) {_sel = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(sel));}
      NativeFunctions.uou((global::LcOpKernelEx*)intPtr, _sel);
      GC.KeepAlive(sel);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Uses the one-argument form of uou, which differs from the call InvertSelection(null) makes.
    /// </summary>
    public unsafe void InvertSelection() {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uou((global::LcOpKernelEx*)intPtr);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Returns uot's bool unchanged. A null sel is sent as a null pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsUnselectedHidden(Autodesk.Pelvotor.Api.ModelItemCollection sel) {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=sel && sel.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'sel' has been Disposed", "sel");
        throw __outEx;
      }
      
      global::LcOpSelection* _sel = default(global::LcOpSelection*);
      
      if(sel!=(NativeHandle)null) {_sel = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(sel));}
      result = NativeFunctions.uot((global::LcOpKernelEx*)intPtr, _sel);
      GC.KeepAlive(sel);
      GC.KeepAlive(this); }
      return result;
    }
    
    /// <summary>
    /// Sends the selection pointer to uos, or a null pointer when no selection is given.
    /// </summary>
    public unsafe void ZoomInCurViewOnSel(Autodesk.Pelvotor.Api.ModelItemCollection p_selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_selection && p_selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_selection' has been Disposed", "p_selection");
        throw __outEx;
      }
      
      global::LcOpSelection* _p_selection = default(global::LcOpSelection*);
      
      if(p_selection!=(NativeHandle)null) {_p_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(p_selection));}
      NativeFunctions.uos((global::LcOpKernelEx*)intPtr, _p_selection);
      GC.KeepAlive(p_selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// Wraps the pointer returned by uor with the eWRAPPER ownership flag, unlike
    /// GetCurrentSavedView, which uses eEXTERNAL. Both pass this kernel as the third argument to
    /// InternalCreator.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.SavedViewpoint CreateViewRuntimeExAttributes() {
      NativeHandleImpl.RuntimeChecks(this, false);
      Autodesk.Pelvotor.Api.SavedViewpoint  result;
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      result = Autodesk.Pelvotor.Api.SavedViewpoint.InternalCreator((System.IntPtr)(NativeFunctions.uor((global::LcOpKernelEx*)intPtr)), NativeHandleOwnership.eWRAPPER, this); }
      return result;
    }
    
    /// <summary>
    /// The SavedViewpoint's handle is reinterpreted as an LcOpView pointer. Both arguments are
    /// optional, and each becomes a null pointer when omitted.
    /// </summary>
    public unsafe void GetViewSavedAttibuteHidden(Autodesk.Pelvotor.Api.SavedViewpoint view, Autodesk.Pelvotor.Api.ModelItemCollection selection) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=view && view.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'view' has been Disposed", "view");
        throw __outEx;
      }
      if(null!=selection && selection.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'selection' has been Disposed", "selection");
        throw __outEx;
      }
      
      // The view wrapper is typed as SavedViewpoint, but uop receives its handle as an LcOpView
      // pointer.
      global::LcOpView* _view = default(global::LcOpView*);
      
      if(view!=(NativeHandle)null) {_view = (global::LcOpView*)((System.IntPtr) NativeHandleImpl.GetHandle(view));}

      global::LcOpSelection* _selection = default(global::LcOpSelection*);
      
      if(selection!=(NativeHandle)null) {_selection = (global::LcOpSelection*)((System.IntPtr) NativeHandleImpl.GetHandle(selection));}
      NativeFunctions.uop((global::LcOpKernelEx*)intPtr, _view, _selection);
      GC.KeepAlive(view);
      GC.KeepAlive(selection);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// The view's handle becomes an LcOpView pointer and the results vector's handle becomes the
    /// pointer type that uoo expects. Either argument may be null, and each then becomes a null
    /// pointer.
    /// </summary>
    public unsafe void GetViewSavedAttibuteMaterial(Autodesk.Pelvotor.Api.SavedViewpoint view, LcOpMaterialOverrideVec results) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=view && view.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'view' has been Disposed", "view");
        throw __outEx;
      }
      if(null!=results && results.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'results' has been Disposed", "results");
        throw __outEx;
      }
      
      global::LcOpView* _view = default(global::LcOpView*);
      
      if(view!=(NativeHandle)null) {_view = (global::LcOpView*)((System.IntPtr) NativeHandleImpl.GetHandle(view));}

      ii* _results = default(ii*);
      
      if(results!=(NativeHandle)null) {_results = (ii*)((System.IntPtr) NativeHandleImpl.GetHandle(results));}
      NativeFunctions.uoo((global::LcOpKernelEx*)intPtr, _view, _results);
      GC.KeepAlive(view);
      GC.KeepAlive(results);
      GC.KeepAlive(this); }
    }
    
    /// <summary>
    /// The two flags marshal as single bytes, and the view is optional and becomes a null pointer
    /// when null. The native qib call also receives a trailing 0L that this method always supplies.
    /// </summary>
    public unsafe void SetViewSavedAttributeStatus(Autodesk.Pelvotor.Api.SavedViewpoint p_view, [MarshalAs(UnmanagedType.U1)]bool save_hide, [MarshalAs(UnmanagedType.U1)]bool save_material, SaveAttributeSource source) {
      NativeHandleImpl.RuntimeChecks(this, false);
      {void *intPtr = (void*)(System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      
      if(null!=p_view && p_view.IsDisposed) {
            System.ArgumentException __outEx = new System.ArgumentException("Argument 'p_view' has been Disposed", "p_view");
        throw __outEx;
      }
      
      global::LcOpView* _p_view = default(global::LcOpView*);
      
      if(p_view!=(NativeHandle)null) {_p_view = (global::LcOpView*)((System.IntPtr) NativeHandleImpl.GetHandle(p_view));}
      // The managed SaveAttributeSource is cast by value to the native
      // LcOpKernelEx.SaveAttributeSource, so the two enums must share numbering for the intended
      // source to arrive.
      NativeFunctions.qib((global::LcOpKernelEx*)intPtr, _p_view, save_hide, save_material, (global::LcOpKernelEx.SaveAttributeSource)source, 0L);
      GC.KeepAlive(p_view);
      GC.KeepAlive(save_hide);
      GC.KeepAlive(save_material);
      GC.KeepAlive(source);
      GC.KeepAlive(this); }
    }
  }
}
