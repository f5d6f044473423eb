/*
 * Wraps a native document object so managed callers can work with its selection, appearance
 * overrides, visibility, model transforms, tools, animation and simulation. Each method that calls
 * into NativeFunctions first runs NativeHandleImpl.RuntimeChecks on the wrapper, then reads its
 * native handle. It turns every wrapper argument into a raw native pointer, calls exactly one
 * native entry point and returns that call's bool unchanged. A null wrapper argument becomes a
 * null pointer, while a disposed one throws ArgumentException before any native call. Defining
 * CODE_ANALYSIS keeps the SuppressMessage attributes in the build, since that attribute only takes
 * effect when this symbol is defined.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop;

/// <summary>
/// Declares no fields of its own; the only state used is the native handle that
/// NativeHandleImpl.GetHandle reads from this object, and every method reads it again rather than
/// caching it.
/// </summary>
public class LcVwDocument : LcOpStateWatcher
{
   /// <summary>
   /// Protected and hidden from IntelliSense; the init struct is passed by reference straight on to
   /// the base constructor, which is why the CA1045 warning is suppressed here.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
   protected LcVwDocument(ref NativeHandleInit init) : base(ref init) { }
   /// <summary>
   /// Creates a wrapper from a NativeHandleInit and returns it typed as the base NativeHandle, so
   /// the caller gets no LcVwDocument-specific reference from this method.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
   public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
   {
      // The protected constructor is reachable here because this static method belongs to the same
      // class.
      LcVwDocument h = new LcVwDocument(ref reserved);
      // Ownership is registered before the wrapper is returned, so no caller ever receives a
      // wrapper that has not passed through GetOwnership.
      NativeHandleImpl.GetOwnership(h);
      return h;
   }

   /// <summary>
   /// Always reports false for this type, whatever state the native document is in.
   /// </summary>
   public override bool IsReadOnly
   {
      // U1 declares the bool as a single byte when it is marshaled, the same convention every bool
      // return and bool parameter in this class uses.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
   }

   /// <summary>
   /// Returns the raw pointer typed as the global-namespace native LcVwDocument; the global::
   /// qualifier is needed because inside this namespace the bare name resolves to this managed
   /// class. KeepAlive covers only this call, so a caller must keep the wrapper reachable for as
   /// long as it uses the pointer.
   /// </summary>
   internal unsafe global::LcVwDocument* GetNativePtr() { var p = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this); return (global::LcVwDocument*) p; }
   /// <summary>
   /// Hands this document's pointer and the selection's native pointer to NativeFunctions.wlt and
   /// returns its result. Passing null is allowed and reaches native code as a null pointer.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool GetCurrentSelectionImpl(ModelItemCollection selection)
   {
      // Runs before the handle is read, as in every method below, so whatever it rejects never
      // reaches native code.
      NativeHandleImpl.RuntimeChecks(this, false); 
      // This KeepAlive only holds the wrapper up to this point; the one after the native call is
      // what keeps it alive while the raw pointer is in use.
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      // ReferenceEquals bypasses any equality operator on the wrapper type. Null passes this
      // check; a disposed wrapper throws, naming the parameter.
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      // The pointer stays null when selection is null; otherwise the handle value is cast to
      // LcOpSelection, so native code receives the selection's own object and not a copy.
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      // The returned bool is passed back untouched; no managed code interprets a false result.
      var ret = NativeFunctions.wlt((global::LcVwDocument*) pnt_c, __local_selection); 
      // Both wrappers stay reachable until the native call has returned, because only raw pointers
      // crossed into it.
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Follows the same path as GetCurrentSelectionImpl, but the selection pointer goes to wlr
   /// instead of wlt.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SetCurrentSelectionImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      // Null handling matches the getter: a null collection becomes a null pointer for the native
      // call.
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wlr((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Takes no arguments and passes only this document's pointer to wlq. InvertCurrentSelectionImpl
   /// follows the identical path through wlp, so a change to one method does not reach the other.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool InvertCurrentSelection()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wlq((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Counterpart of InvertCurrentSelection that calls wlp.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool InvertCurrentSelectionImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wlp((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Checks selection before color, so when both are disposed the exception names selection.
   /// Either argument may be null and is then passed to wln as a null pointer.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool OverrideSelectionColorImpl(ModelItemCollection selection, Color color)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      // Color gets the same disposed check as selection, after it and before either handle is
      // read.
      if (!ReferenceEquals(color, null)  &&  color.IsDisposed) throw new ArgumentException("Argument 'color' has been Disposed", "color");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      // The color wrapper's handle is cast to LcLColor3f, the native type that matches the Color
      // parameter.
      LcLColor3f* __local_color = null; if ((NativeHandle) color != null) __local_color = (LcLColor3f*) NativeHandleImpl.GetHandle(color);
      var ret = NativeFunctions.wln((global::LcVwDocument*) pnt_c, __local_selection, __local_color); 
      // Selection, color and this are all kept alive past the call, since wln received only their
      // raw pointers.
      GC.KeepAlive(selection); GC.KeepAlive(color); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// The transparency double goes to wll unchanged. No range is enforced here, so values such as
   /// -1, 2 or NaN are left for native code to handle.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool OverrideSelectionTransparencyImpl(ModelItemCollection selection, double transparency)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wll((global::LcVwDocument*) pnt_c, __local_selection, transparency); 
      GC.KeepAlive(selection); GC.KeepAlive(transparency); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Passes only the selection pointer to wlj; there is no material argument to check.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool OverrideSelectionConsistentMaterialImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wlj((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// renderStyle is a plain int handed to wlh. Nothing here ties it to a set of allowed styles, so
   /// every int value reaches native code.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool OverrideSelectionRenderStyleImpl(ModelItemCollection selection, int renderStyle)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wlh((global::LcVwDocument*) pnt_c, __local_selection, renderStyle); 
      GC.KeepAlive(selection); GC.KeepAlive(renderStyle); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// The per-selection reset methods from here through ResetSelectionAppearanceImpl share one
   /// shape and differ only in their native function: wle, wlc, wla, wky, wkw and wku, in that
   /// order.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionColorImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      // A null selection still produces a native call, with a null pointer in place of the
      // selection.
      var ret = NativeFunctions.wle((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Same path as ResetSelectionColorImpl, calling wlc.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionTransparencyImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wlc((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Same path, calling wla. It is a separate native call, not a managed call to the color and
   /// transparency resets in turn.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionColorAndTransparencyImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wla((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Same path, calling wky.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionConsistentMaterialImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wky((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Same path, calling wkw.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionRenderStyleImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wkw((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Same path, calling wku. Like the others, it is a separate native entry point and does not
   /// chain the resets above.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionAppearanceImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wku((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// The ResetAll methods from here through ResetAllAppearanceImpl come in pairs, one with a plain
   /// name and one with an Impl name. Each pair calls two different native functions and passes
   /// only this document's pointer.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllColorAndTransparency()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkt((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Impl counterpart of ResetAllColorAndTransparency, calling wks instead of wkt.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllColorAndTransparencyImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wks((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Plain variant that calls wkr; ResetAllColorImpl calls wkq.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllColor()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkr((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllColorImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkq((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Plain variant that calls wkp; the Impl variant calls wko.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllConsistentMaterial()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkp((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllConsistentMaterialImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wko((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Plain variant that calls wkn; the Impl variant calls wkm.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllTransparency()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkn((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllTransparencyImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkm((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Plain variant that calls wkl; the Impl variant calls wkk.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllRenderStyle()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkl((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllRenderStyleImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkk((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Plain variant that calls wkj; the Impl variant calls wki.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllAppearance()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wkj((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllAppearanceImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wki((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Checks selection before box, so a disposed selection is reported first. The include_hidden
   /// flag is marshaled as one byte and passed to wka together with both pointers.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool GetSelectionBoundingBoxImpl(ModelItemCollection selection, [MarshalAs(UnmanagedType.U1)] bool include_hidden, BoundingBox3D box)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      if (!ReferenceEquals(box, null)  &&  box.IsDisposed) throw new ArgumentException("Argument 'box' has been Disposed", "box");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      // The box handle is cast to LcLBox3f, so wka receives the wrapper's own native box rather
      // than a copy of it.
      LcLBox3f* __local_box = null; if ((NativeHandle) box != null) __local_box = (LcLBox3f*) NativeHandleImpl.GetHandle(box);
      var ret = NativeFunctions.wka((global::LcVwDocument*) pnt_c, __local_selection, include_hidden, __local_box); 
      // The box has to outlive the native call just as the selection does, since wka holds only
      // its raw pointer.
      GC.KeepAlive(selection); GC.KeepAlive(include_hidden); GC.KeepAlive(box); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Works like GetSelectionBoundingBoxImpl without a selection: only the box is checked for
   /// disposal, and a null box becomes a null pointer for wjy.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool GetWorldBoundingBoxImpl([MarshalAs(UnmanagedType.U1)] bool include_hidden, BoundingBox3D box)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(box, null)  &&  box.IsDisposed) throw new ArgumentException("Argument 'box' has been Disposed", "box");
      LcLBox3f* __local_box = null; if ((NativeHandle) box != null) __local_box = (LcLBox3f*) NativeHandleImpl.GetHandle(box);
      var ret = NativeFunctions.wjy((global::LcVwDocument*) pnt_c, include_hidden, __local_box); 
      GC.KeepAlive(include_hidden); GC.KeepAlive(box); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// model_index goes to wjr unchanged. Negative or out-of-range indexes are not rejected here.
   /// UnloadModelImpl passes the index to wjq instead.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool UnloadModel(int model_index)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wjr((global::LcVwDocument*) pnt_c, model_index); 
      GC.KeepAlive(model_index); GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool UnloadModelImpl(int model_index)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wjq((global::LcVwDocument*) pnt_c, model_index); 
      GC.KeepAlive(model_index); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Clear calls wjp and ClearImpl calls wjo; both take only this document's pointer.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool Clear()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wjp((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ClearImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wjo((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Hands the selection to wje. A null selection is still sent, as a null pointer.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool HideSelectionImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wje((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Hands the selection to wjc; same argument handling as HideSelectionImpl.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ShowSelectionImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wjc((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Hands the selection to wiy; same argument handling as the two methods above.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetSelectionHiddenImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wiy((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// ResetAllHidden calls wix and ResetAllHiddenImpl calls wiw, with no selection argument.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllHidden()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wix((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ResetAllHiddenImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wiw((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// transformr is the managed LcOpTransform3fR wrapper. Its handle is cast to the
   /// global-namespace native struct of the same name, and without global:: the cast would name the
   /// managed type.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool GetModelTransformImpl(int model_index, LcOpTransform3fR transformr)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(transformr, null)  &&  transformr.IsDisposed) throw new ArgumentException("Argument 'transformr' has been Disposed", "transformr");
      global::LcOpTransform3fR* __local_transformr = null; if ((NativeHandle) transformr != null) __local_transformr = (global::LcOpTransform3fR*) NativeHandleImpl.GetHandle(transformr);
      // model_index is passed first and the transform pointer second, unchanged.
      var ret = NativeFunctions.wis((global::LcVwDocument*) pnt_c, model_index, __local_transformr); 
      GC.KeepAlive(model_index); GC.KeepAlive(transformr); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// model_index and units are both ints and are passed to wiq in that order before the transform
   /// pointer. Swapping them at a call site still compiles, so the order must be kept by hand.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SetModelUnitsAndTransformImpl(int model_index, int units, LcOpTransform3fR transformr)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(transformr, null)  &&  transformr.IsDisposed) throw new ArgumentException("Argument 'transformr' has been Disposed", "transformr");
      global::LcOpTransform3fR* __local_transformr = null; if ((NativeHandle) transformr != null) __local_transformr = (global::LcOpTransform3fR*) NativeHandleImpl.GetHandle(transformr);
      var ret = NativeFunctions.wiq((global::LcVwDocument*) pnt_c, model_index, units, __local_transformr); 
      GC.KeepAlive(model_index); GC.KeepAlive(units); GC.KeepAlive(transformr); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Sends the selection to wim. OverrideTransformResetAll below takes no selection and calls wil.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool OverrideTransformResetImpl(ModelItemCollection selection)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wim((global::LcVwDocument*) pnt_c, __local_selection); 
      GC.KeepAlive(selection); GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool OverrideTransformResetAll()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wil((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// This handle is an int from the caller, not this object's native handle. It goes to wih with
   /// the cancel and override_file_transform flags, each marshaled as one byte, in that order.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool EndInteractiveTransform(int handle, [MarshalAs(UnmanagedType.U1)] bool cancel, [MarshalAs(UnmanagedType.U1)] bool override_file_transform)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wih((global::LcVwDocument*) pnt_c, handle, cancel, override_file_transform); 
      GC.KeepAlive(handle); GC.KeepAlive(cancel); GC.KeepAlive(override_file_transform); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// tool is an int passed unchanged. SetTool calls wig and SetToolImpl calls wif.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SetTool(int tool)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wig((global::LcVwDocument*) pnt_c, tool); 
      GC.KeepAlive(tool); GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SetToolImpl(int tool)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wif((global::LcVwDocument*) pnt_c, tool); 
      GC.KeepAlive(tool); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// ClearMeasurement calls wic and ClearMeasurementImpl calls wib; neither takes arguments.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ClearMeasurement()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wic((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ClearMeasurementImpl()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wib((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// direction is an int passed unchanged. dir is checked for disposal and then handed to wht as a
   /// pointer to its native LcLUnitVec3f, or as null when dir is null.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool GetWorldDirectionImpl(int direction, UnitVector3D dir)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(dir, null)  &&  dir.IsDisposed) throw new ArgumentException("Argument 'dir' has been Disposed", "dir");
      LcLUnitVec3f* __local_dir = null; if ((NativeHandle) dir != null) __local_dir = (LcLUnitVec3f*) NativeHandleImpl.GetHandle(dir);
      var ret = NativeFunctions.wht((global::LcVwDocument*) pnt_c, direction, __local_dir); 
      GC.KeepAlive(direction); GC.KeepAlive(dir); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// command is an int passed unchanged. CurrentAnimationCommand calls whq and the Impl variant
   /// calls whp.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool CurrentAnimationCommand(int command)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.whq((global::LcVwDocument*) pnt_c, command); 
      GC.KeepAlive(command); GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool CurrentAnimationCommandImpl(int command)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.whp((global::LcVwDocument*) pnt_c, command); 
      GC.KeepAlive(command); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// position is a double passed without a range check. CurrentAnimationSetPosition calls whi and
   /// the Impl variant calls whh.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool CurrentAnimationSetPosition(double position)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.whi((global::LcVwDocument*) pnt_c, position); 
      GC.KeepAlive(position); GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool CurrentAnimationSetPositionImpl(double position)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.whh((global::LcVwDocument*) pnt_c, position); 
      GC.KeepAlive(position); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// findSpec is checked before found, so it is the one reported when both are disposed. The spec
   /// is passed as an LcOpFindSpec pointer and the found collection as an LcOpSelection pointer,
   /// the same way selection arguments are passed elsewhere.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool ExecuteFindSimilarModelItemsSearchImpl(Search findSpec, ModelItemCollection found)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(findSpec, null)  &&  findSpec.IsDisposed) throw new ArgumentException("Argument 'findSpec' has been Disposed", "findSpec");
      if (!ReferenceEquals(found, null)  &&  found.IsDisposed) throw new ArgumentException("Argument 'found' has been Disposed", "found");
      LcOpFindSpec* __local_findSpec = null; if ((NativeHandle) findSpec != null) __local_findSpec = (LcOpFindSpec*) NativeHandleImpl.GetHandle(findSpec);
      LcOpSelection* __local_found = null; if ((NativeHandle) found != null) __local_found = (LcOpSelection*) NativeHandleImpl.GetHandle(found);
      var ret = NativeFunctions.wgz((global::LcVwDocument*) pnt_c, __local_findSpec, __local_found); 
      // Both the search spec and the result collection stay reachable until wgz returns.
      GC.KeepAlive(findSpec); GC.KeepAlive(found); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// The selection pointer and the one-byte pruneResults flag go to wgt in that order. A null
   /// selection is passed as a null pointer.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool GetAllHiddenImpl(ModelItemCollection selection, [MarshalAs(UnmanagedType.U1)] bool pruneResults)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      if (!ReferenceEquals(selection, null)  &&  selection.IsDisposed) throw new ArgumentException("Argument 'selection' has been Disposed", "selection");
      LcOpSelection* __local_selection = null; if ((NativeHandle) selection != null) __local_selection = (LcOpSelection*) NativeHandleImpl.GetHandle(selection);
      var ret = NativeFunctions.wgt((global::LcVwDocument*) pnt_c, __local_selection, pruneResults); 
      GC.KeepAlive(selection); GC.KeepAlive(pruneResults); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// The Sim methods from here to the end have no Impl variants in this class. They call wgh, wfz,
   /// wfy, wfx, wfs and wfr in turn.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SimClearActions()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wgh((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SimStart()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wfz((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// position is handed to wfy unchanged; no range is enforced here.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SimJumpTo(double position)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wfy((global::LcVwDocument*) pnt_c, position); 
      GC.KeepAlive(position); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// position and scale are both doubles passed to wfx in that order without checks. Swapping them
   /// at a call site still compiles.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SimPlayTo(double position, double scale)
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wfx((global::LcVwDocument*) pnt_c, position, scale); 
      GC.KeepAlive(position); GC.KeepAlive(scale); GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Takes only this document's pointer and calls wfs.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SimStopPlaying()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wfs((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
   /// <summary>
   /// Takes only this document's pointer and calls wfr.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool SimFinish()
   {
      NativeHandleImpl.RuntimeChecks(this, false); 
      var pnt_c = (void*) NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
      var ret = NativeFunctions.wfr((global::LcVwDocument*) pnt_c); 
      GC.KeepAlive(this);      
      return ret;
   }
}
