/*
 * Wraps a native graphics object in a managed handle and forwards context, query, drawing and
 * render-state calls to entry points on NativeFunctions. New instances come from InternalFactory,
 * which builds the wrapper from a NativeHandleInit and passes it to NativeHandleImpl.GetOwnership
 * before returning it. Each public method follows one sequence: NativeHandleImpl.RuntimeChecks on
 * this, fetch this object's pointer through NativeHandleImpl.GetHandle, reject null or disposed
 * LcVwData2f/LcVwData3f arguments, resolve their pointers the same way, call the native function,
 * then keep the managed objects reachable until it returns. The class declares no fields of its
 * own, so any state lives behind the handle.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  
  /// <summary>
  /// Managed face of the native global::LcVwGraphics type; callers never see raw pointers, only the
  /// LcVwData2f and LcVwData3f wrappers that carry the coordinates.
  /// </summary>
  public class LcVwGraphics : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Hidden from editor completion so that code outside the wrapper layer goes through
    /// InternalFactory; the NativeHandleInit is passed by reference, which the CA1045 suppression
    /// permits, and is forwarded unchanged to the base constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcVwGraphics(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base( ref init)
    {
    }

    /// <summary>
    /// Declared with new, so it hides the base class's InternalFactory of the same shape and
    /// returns an LcVwGraphics typed as NativeHandle; the reserved argument is the same init block
    /// the constructor consumes.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static new Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) 
    {  
      // The init block reaches the base constructor here, so the handle is set before the
      // ownership step below.
      LcVwGraphics ret =  new LcVwGraphics(ref reserved);
      // Ownership is taken before the object escapes this method, so no caller ever holds an
      // instance that skipped this step.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    /// <summary>
    /// Always false, whatever the native object holds, so anything that consults IsReadOnly on the
    /// base type treats this wrapper as writable.
    /// </summary>
    public override bool IsReadOnly
    {
      // The return bool is declared as a one-byte value for any interop path that marshals it,
      // matching the one-byte form used on the bool parameters further down.
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Unlike the public methods, this does not call RuntimeChecks first; it only converts the
    /// handle to a typed pointer to the native global::LcVwGraphics struct, which is a different
    /// type from this managed class.
    /// </summary>
    internal unsafe global::LcVwGraphics* GetNativePtr()
    {
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      // KeepAlive protects this object only up to this point; once the raw pointer is returned,
      // the caller must keep the wrapper reachable for as long as it uses the pointer, or the
      // handle behind it may be released.
      System.GC.KeepAlive(this);
      return ((global::LcVwGraphics*)thisPtr);
    }
    
    /// <summary>
    /// Forwards to NativeFunctions.wda with no other arguments; it returns nothing, so any failure
    /// inside the native call is not reported here.
    /// </summary>
    public unsafe void BeginWorldContext()
    {
      // Checks run against this wrapper before its handle is read, with false as the second
      // argument, the same value every method in this class passes.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // The handle is fetched only after the checks, so a wrapper that fails them never has its
      // pointer taken.
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      // Once the pointer is in a local, the runtime could consider this object unused; this call
      // and the one after the native call keep it reachable across the whole call.
      System.GC.KeepAlive(this);
      // Only the pointer crosses into native code; the managed wrapper itself is never passed.
      NativeFunctions.wda(((global::LcVwGraphics*)thisPtr));
      // Placing KeepAlive after the native call is what stretches the object's lifetime over it;
      // removing it would let the wrapper be collected while native code still uses its pointer.
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Counterpart of BeginWorldContext, forwarding to NativeFunctions.wcz; nothing here tracks
    /// whether a matching Begin call was made, so pairing is left to the caller or to native code.
    /// </summary>
    public unsafe void EndWorldContext()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcz(((global::LcVwGraphics*)thisPtr));
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Forwards to NativeFunctions.wcy with the same check, pointer and lifetime sequence as the
    /// world-context pair.
    /// </summary>
    public unsafe void BeginWindowContext()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcy(((global::LcVwGraphics*)thisPtr));
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Counterpart of BeginWindowContext through NativeFunctions.wcx; as with the world pair, the
    /// managed side keeps no flag for which context is open.
    /// </summary>
    public unsafe void EndWindowContext()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcx(((global::LcVwGraphics*)thisPtr));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Returns the int from NativeFunctions.wcw unchanged; zero or negative values are passed
    /// through without checking.
    /// </summary>
    public unsafe int GetWindowWidth()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      // The result is held in a local so the trailing KeepAlive can run after the native call and
      // before the method returns.
      int result = NativeFunctions.wcw(((global::LcVwGraphics*)thisPtr));
      System.GC.KeepAlive(this);
      return result;
    }
    
    /// <summary>
    /// Same shape as GetWindowWidth, reading through NativeFunctions.wcv; callers wanting an aspect
    /// ratio should guard against a zero height themselves, since none is rejected here.
    /// </summary>
    public unsafe int GetWindowHeight()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      int result = NativeFunctions.wcv(((global::LcVwGraphics*)thisPtr));
      System.GC.KeepAlive(this);
      return result;
    }
    
    /// <summary>
    /// The four channels reach NativeFunctions.wcu in the order r, g, b, a, without clamping or
    /// range checks; for example Color(1.5, 0, 0, 1) arrives as 1.5, 0, 0, 1.
    /// </summary>
    public unsafe void Color(double r, double g, double b, double a)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcu(((global::LcVwGraphics*)thisPtr), r, g, b, a);
      System.GC.KeepAlive(r);
      System.GC.KeepAlive(g);
      System.GC.KeepAlive(b);
      System.GC.KeepAlive(a);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// The width is forwarded as given through NativeFunctions.wct; zero or negative widths are not
    /// rejected on the managed side.
    /// </summary>
    public unsafe void LineWidth(double width)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wct(((global::LcVwGraphics*)thisPtr), width);
      System.GC.KeepAlive(width);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Forwards size to NativeFunctions.wcs unchecked, the same way LineWidth treats its width.
    /// </summary>
    public unsafe void PointSize(double size)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcs(((global::LcVwGraphics*)thisPtr), size);
      System.GC.KeepAlive(size);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// image_id is passed straight to NativeFunctions.wcr; the managed code does not check that it
    /// names an existing image, and negative values pass through.
    /// </summary>
    public unsafe void SetTexture(int image_id)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcr(((global::LcVwGraphics*)thisPtr), image_id);
      System.GC.KeepAlive(image_id);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// u and v go to NativeFunctions.wcq in that order, so swapping them swaps the two scale
    /// factors; no zero or sign check is made.
    /// </summary>
    public unsafe void ScaleTexture(double u, double v)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wcq(((global::LcVwGraphics*)thisPtr), u, v);
      System.GC.KeepAlive(u);
      System.GC.KeepAlive(v);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Draws through NativeFunctions.wcp with index, a 2D position and alpha; only point is
    /// validated, while index and alpha pass through as given.
    /// </summary>
    public unsafe void Bitmap2D(int index, LcVwData2f point, double alpha)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      // Validation happens after this wrapper's checks and handle fetch but before any native
      // call, so a bad argument throws without touching the native graphics object.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point", "Argument 'point' is null");
      }
      else if ((((LcVwData2f)(point)) != null) && (((LcVwData2f)(point)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      }
      // The argument's pointer is resolved only after both checks pass.
      System.IntPtr pointHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point)));
      void * pointPtr = pointHandle.ToPointer();
      NativeFunctions.wcp(((global::LcVwGraphics*)thisPtr), index,  ((global::LcVwData2f*)pointPtr), alpha);
      System.GC.KeepAlive(index);
      // point is kept reachable past the native call so its native data stays valid while wcp
      // reads it.
      System.GC.KeepAlive(point);
      System.GC.KeepAlive(alpha);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Both endpoints are checked before either handle is resolved; start is checked first, so when
    /// both are null the exception names start.
    /// </summary>
    public unsafe void Line2D(LcVwData2f start, LcVwData2f end)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(start))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("start", "Argument 'start' is null");
      }
      else if ((((LcVwData2f)(start)) != null) && (((LcVwData2f)(start)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'start' has been Disposed", "start");
      }
      // Reached only when start is valid; end gets the same null and disposed checks.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(end))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("end", "Argument 'end' is null");
      }
      else if ((((LcVwData2f)(end)) != null) && (((LcVwData2f)(end)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'end' has been Disposed", "end");
      }
      // Pointers are taken in start, end order after all validation, so a rejected argument never
      // has its handle read.
      System.IntPtr startHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(start)));
      void * startPtr = startHandle.ToPointer();
      System.IntPtr endHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(end)));
      void * endPtr = endHandle.ToPointer();
      // The native function receives pointers to the callers' own LcVwData2f objects, in start,
      // end order.
      NativeFunctions.wco(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData2f*)startPtr),  ((global::LcVwData2f*)endPtr));
      // Both point wrappers and this are kept alive until wcn-style native work has returned;
      // dropping any of these would let a point's native data be released mid-call.
      System.GC.KeepAlive(start);
      System.GC.KeepAlive(end);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// The three vertices are validated in order point1, point2, point3, so the first bad one named
    /// in an exception is the earliest in that order; filled is passed as a one-byte bool.
    /// </summary>
    public unsafe void Triangle2D(LcVwData2f point1, LcVwData2f point2, LcVwData2f point3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point1))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point1", "Argument 'point1' is null");
      }
      else if ((((LcVwData2f)(point1)) != null) && (((LcVwData2f)(point1)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point1' has been Disposed", "point1");
      }
      // Checked only after point1 has passed, following the parameter order.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point2))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point2", "Argument 'point2' is null");
      }
      else if ((((LcVwData2f)(point2)) != null) && (((LcVwData2f)(point2)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point2' has been Disposed", "point2");
      }
      // The last vertex check; after this all three arguments are known to be non-null and not
      // disposed.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point3))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point3", "Argument 'point3' is null");
      }
      else if ((((LcVwData2f)(point3)) != null) && (((LcVwData2f)(point3)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point3' has been Disposed", "point3");
      }
      // Pointer resolution mirrors the validation order and happens only once all three checks
      // have passed.
      System.IntPtr point1Handle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point1)));
      void * point1Ptr = point1Handle.ToPointer();
      System.IntPtr point2Handle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point2)));
      void * point2Ptr = point2Handle.ToPointer();
      System.IntPtr point3Handle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point3)));
      void * point3Ptr = point3Handle.ToPointer();
      // Vertices reach NativeFunctions.wcn in parameter order followed by the filled flag; winding
      // order is whatever the caller supplied.
      NativeFunctions.wcn(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData2f*)point1Ptr),  ((global::LcVwData2f*)point2Ptr),  ((global::LcVwData2f*)point3Ptr), filled);
      System.GC.KeepAlive(point1);
      System.GC.KeepAlive(point2);
      System.GC.KeepAlive(point3);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Takes two opposite corners and a fill flag; no check is made that bottomLeft actually lies
    /// below and left of topRight, so reversed corners are passed on as given.
    /// </summary>
    public unsafe void Rectangle2D(LcVwData2f bottomLeft, LcVwData2f topRight, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(bottomLeft))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("bottomLeft", "Argument 'bottomLeft' is null");
      }
      else if ((((LcVwData2f)(bottomLeft)) != null) && (((LcVwData2f)(bottomLeft)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'bottomLeft' has been Disposed", "bottomLeft");
      }
      // topRight is checked only after bottomLeft passes, so when both are bad the exception names
      // bottomLeft.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(topRight))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("topRight", "Argument 'topRight' is null");
      }
      else if ((((LcVwData2f)(topRight)) != null) && (((LcVwData2f)(topRight)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'topRight' has been Disposed", "topRight");
      }
      System.IntPtr bottomLeftHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(bottomLeft)));
      void * bottomLeftPtr = bottomLeftHandle.ToPointer();
      System.IntPtr topRightHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(topRight)));
      void * topRightPtr = topRightHandle.ToPointer();
      // Corners go to NativeFunctions.wcm as bottomLeft, topRight, filled.
      NativeFunctions.wcm(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData2f*)bottomLeftPtr),  ((global::LcVwData2f*)topRightPtr), filled);
      System.GC.KeepAlive(bottomLeft);
      System.GC.KeepAlive(topRight);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Only centre is a wrapper and needs validation; radius is forwarded without a sign or zero
    /// check.
    /// </summary>
    public unsafe void Circle2D(LcVwData2f centre, double radius, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(centre))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("centre", "Argument 'centre' is null");
      }
      else if ((((LcVwData2f)(centre)) != null) && (((LcVwData2f)(centre)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'centre' has been Disposed", "centre");
      }
      System.IntPtr centreHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(centre)));
      void * centrePtr = centreHandle.ToPointer();
      // Argument order at the native call is centre pointer, radius, filled, matching the
      // parameter order.
      NativeFunctions.wcl(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData2f*)centrePtr), radius, filled);
      System.GC.KeepAlive(centre);
      System.GC.KeepAlive(radius);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Single-argument 2D draw through NativeFunctions.wck; point goes through the same null and
    /// disposed checks as the other 2D methods.
    /// </summary>
    public unsafe void Point2D(LcVwData2f point)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point", "Argument 'point' is null");
      }
      else if ((((LcVwData2f)(point)) != null) && (((LcVwData2f)(point)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      }
      System.IntPtr pointHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point)));
      void * pointPtr = pointHandle.ToPointer();
      NativeFunctions.wck(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData2f*)pointPtr));
      System.GC.KeepAlive(point);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// The 3D counterpart of Line2D, taking LcVwData3f endpoints; validation order and error
    /// messages follow the same pattern, with start checked first.
    /// </summary>
    public unsafe void Line3D(LcVwData3f start, LcVwData3f end)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(start))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("start", "Argument 'start' is null");
      }
      else if ((((LcVwData3f)(start)) != null) && (((LcVwData3f)(start)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'start' has been Disposed", "start");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(end))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("end", "Argument 'end' is null");
      }
      else if ((((LcVwData3f)(end)) != null) && (((LcVwData3f)(end)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'end' has been Disposed", "end");
      }
      System.IntPtr startHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(start)));
      void * startPtr = startHandle.ToPointer();
      System.IntPtr endHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(end)));
      void * endPtr = endHandle.ToPointer();
      // Pointers to the two LcVwData3f objects go to NativeFunctions.wcg in start, end order.
      NativeFunctions.wcg(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)startPtr),  ((global::LcVwData3f*)endPtr));
      System.GC.KeepAlive(start);
      System.GC.KeepAlive(end);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Same validation and pointer sequence as Triangle2D, but with LcVwData3f vertices, forwarded
    /// to NativeFunctions.wcf.
    /// </summary>
    public unsafe void Triangle3D(LcVwData3f point1, LcVwData3f point2, LcVwData3f point3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point1))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point1", "Argument 'point1' is null");
      }
      else if ((((LcVwData3f)(point1)) != null) && (((LcVwData3f)(point1)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point1' has been Disposed", "point1");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point2))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point2", "Argument 'point2' is null");
      }
      else if ((((LcVwData3f)(point2)) != null) && (((LcVwData3f)(point2)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point2' has been Disposed", "point2");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point3))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point3", "Argument 'point3' is null");
      }
      else if ((((LcVwData3f)(point3)) != null) && (((LcVwData3f)(point3)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point3' has been Disposed", "point3");
      }
      System.IntPtr point1Handle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point1)));
      void * point1Ptr = point1Handle.ToPointer();
      System.IntPtr point2Handle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point2)));
      void * point2Ptr = point2Handle.ToPointer();
      System.IntPtr point3Handle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point3)));
      void * point3Ptr = point3Handle.ToPointer();
      // Vertex order is preserved exactly as passed, followed by the filled flag.
      NativeFunctions.wcf(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)point1Ptr),  ((global::LcVwData3f*)point2Ptr),  ((global::LcVwData3f*)point3Ptr), filled);
      System.GC.KeepAlive(point1);
      System.GC.KeepAlive(point2);
      System.GC.KeepAlive(point3);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Takes an origin and two vectors rather than two corners; the managed side does not check
    /// that the vectors are non-zero or perpendicular.
    /// </summary>
    public unsafe void Rectangle3D(LcVwData3f origin, LcVwData3f xVector, LcVwData3f yVector, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(origin))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("origin", "Argument 'origin' is null");
      }
      else if ((((LcVwData3f)(origin)) != null) && (((LcVwData3f)(origin)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'origin' has been Disposed", "origin");
      }
      // xVector is checked only after origin passes, and yVector after xVector, so the first
      // failing argument in that order is the one reported.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(xVector))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("xVector", "Argument 'xVector' is null");
      }
      else if ((((LcVwData3f)(xVector)) != null) && (((LcVwData3f)(xVector)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'xVector' has been Disposed", "xVector");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(yVector))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("yVector", "Argument 'yVector' is null");
      }
      else if ((((LcVwData3f)(yVector)) != null) && (((LcVwData3f)(yVector)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'yVector' has been Disposed", "yVector");
      }
      System.IntPtr originHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(origin)));
      void * originPtr = originHandle.ToPointer();
      System.IntPtr xVectorHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(xVector)));
      void * xVectorPtr = xVectorHandle.ToPointer();
      System.IntPtr yVectorHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(yVector)));
      void * yVectorPtr = yVectorHandle.ToPointer();
      // Arguments reach NativeFunctions.wce as origin, xVector, yVector, filled.
      NativeFunctions.wce(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)originPtr),  ((global::LcVwData3f*)xVectorPtr),  ((global::LcVwData3f*)yVectorPtr), filled);
      System.GC.KeepAlive(origin);
      System.GC.KeepAlive(xVector);
      System.GC.KeepAlive(yVector);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// centre and normal are both LcVwData3f wrappers and both validated; radius is a plain double
    /// and is not checked.
    /// </summary>
    public unsafe void Circle3D(LcVwData3f centre, LcVwData3f normal, double radius, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(centre))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("centre", "Argument 'centre' is null");
      }
      else if ((((LcVwData3f)(centre)) != null) && (((LcVwData3f)(centre)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'centre' has been Disposed", "centre");
      }
      // normal is validated after centre; a zero-length normal is not detected here because only
      // nullness and disposal are checked.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(normal))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("normal", "Argument 'normal' is null");
      }
      else if ((((LcVwData3f)(normal)) != null) && (((LcVwData3f)(normal)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'normal' has been Disposed", "normal");
      }
      System.IntPtr centreHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(centre)));
      void * centrePtr = centreHandle.ToPointer();
      System.IntPtr normalHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(normal)));
      void * normalPtr = normalHandle.ToPointer();
      // Native order is centre, normal, radius, filled, the same order as the parameters.
      NativeFunctions.wcd(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)centrePtr),  ((global::LcVwData3f*)normalPtr), radius, filled);
      System.GC.KeepAlive(centre);
      System.GC.KeepAlive(normal);
      System.GC.KeepAlive(radius);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// 3D counterpart of Point2D, forwarding one validated LcVwData3f to NativeFunctions.wcc.
    /// </summary>
    public unsafe void Point3D(LcVwData3f point)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(point))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("point", "Argument 'point' is null");
      }
      else if ((((LcVwData3f)(point)) != null) && (((LcVwData3f)(point)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'point' has been Disposed", "point");
      }
      System.IntPtr pointHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(point)));
      void * pointPtr = pointHandle.ToPointer();
      NativeFunctions.wcc(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)pointPtr));
      System.GC.KeepAlive(point);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Takes an origin plus three edge vectors and a fill flag; all four wrappers are validated in
    /// order origin, x_vector, y_vector, z_vector before any pointer is taken.
    /// </summary>
    public unsafe void Cuboid(LcVwData3f origin, LcVwData3f x_vector, LcVwData3f y_vector, LcVwData3f z_vector, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool filled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(origin))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("origin", "Argument 'origin' is null");
      }
      else if ((((LcVwData3f)(origin)) != null) && (((LcVwData3f)(origin)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'origin' has been Disposed", "origin");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(x_vector))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("x_vector", "Argument 'x_vector' is null");
      }
      else if ((((LcVwData3f)(x_vector)) != null) && (((LcVwData3f)(x_vector)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'x_vector' has been Disposed", "x_vector");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(y_vector))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("y_vector", "Argument 'y_vector' is null");
      }
      else if ((((LcVwData3f)(y_vector)) != null) && (((LcVwData3f)(y_vector)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'y_vector' has been Disposed", "y_vector");
      }
      // The last of the four checks; only after it passes does pointer resolution begin.
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(z_vector))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("z_vector", "Argument 'z_vector' is null");
      }
      else if ((((LcVwData3f)(z_vector)) != null) && (((LcVwData3f)(z_vector)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'z_vector' has been Disposed", "z_vector");
      }
      System.IntPtr originHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(origin)));
      void * originPtr = originHandle.ToPointer();
      System.IntPtr x_vectorHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(x_vector)));
      void * x_vectorPtr = x_vectorHandle.ToPointer();
      System.IntPtr y_vectorHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(y_vector)));
      void * y_vectorPtr = y_vectorHandle.ToPointer();
      System.IntPtr z_vectorHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(z_vector)));
      void * z_vectorPtr = z_vectorHandle.ToPointer();
      // Pointers are passed to NativeFunctions.wcb in parameter order followed by filled; the
      // vectors are not checked for length or orientation.
      NativeFunctions.wcb(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)originPtr),  ((global::LcVwData3f*)x_vectorPtr),  ((global::LcVwData3f*)y_vectorPtr),  ((global::LcVwData3f*)z_vectorPtr), filled);
      System.GC.KeepAlive(origin);
      System.GC.KeepAlive(x_vector);
      System.GC.KeepAlive(y_vector);
      System.GC.KeepAlive(z_vector);
      System.GC.KeepAlive(filled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Takes two end points and one radius; identical or swapped top and bottom points are not
    /// detected on the managed side.
    /// </summary>
    public unsafe void Cylinder(LcVwData3f top, LcVwData3f bottom, double radius)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(top))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("top", "Argument 'top' is null");
      }
      else if ((((LcVwData3f)(top)) != null) && (((LcVwData3f)(top)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'top' has been Disposed", "top");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(bottom))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("bottom", "Argument 'bottom' is null");
      }
      else if ((((LcVwData3f)(bottom)) != null) && (((LcVwData3f)(bottom)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'bottom' has been Disposed", "bottom");
      }
      System.IntPtr topHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(top)));
      void * topPtr = topHandle.ToPointer();
      System.IntPtr bottomHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(bottom)));
      void * bottomPtr = bottomHandle.ToPointer();
      // Native order is top, bottom, radius, matching the parameters.
      NativeFunctions.wca(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)topPtr),  ((global::LcVwData3f*)bottomPtr), radius);
      System.GC.KeepAlive(top);
      System.GC.KeepAlive(bottom);
      System.GC.KeepAlive(radius);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Unlike Cylinder, each end carries its own radius; the parameter order interleaves points and
    /// radii as top, top_radius, bottom, bottom_radius.
    /// </summary>
    public unsafe void Cone(LcVwData3f top, double top_radius, LcVwData3f bottom, double bottom_radius)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(top))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("top", "Argument 'top' is null");
      }
      else if ((((LcVwData3f)(top)) != null) && (((LcVwData3f)(top)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'top' has been Disposed", "top");
      }
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(bottom))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("bottom", "Argument 'bottom' is null");
      }
      else if ((((LcVwData3f)(bottom)) != null) && (((LcVwData3f)(bottom)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'bottom' has been Disposed", "bottom");
      }
      System.IntPtr topHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(top)));
      void * topPtr = topHandle.ToPointer();
      System.IntPtr bottomHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(bottom)));
      void * bottomPtr = bottomHandle.ToPointer();
      // The native call keeps the same interleaved order; for example Cone(a, 2.0, b, 0.0) reaches
      // NativeFunctions.wbz as a, 2.0, b, 0.0, with no check that either radius is positive.
      NativeFunctions.wbz(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)topPtr), top_radius,  ((global::LcVwData3f*)bottomPtr), bottom_radius);
      System.GC.KeepAlive(top);
      System.GC.KeepAlive(top_radius);
      System.GC.KeepAlive(bottom);
      System.GC.KeepAlive(bottom_radius);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Validates centre only and forwards radius unchecked to NativeFunctions.wby.
    /// </summary>
    public unsafe void Sphere(LcVwData3f centre, double radius)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      if ((((Autodesk.Pelvotor.Api.NativeHandle)(centre))) == ((Autodesk.Pelvotor.Api.NativeHandle)null))
      {
        throw new ArgumentNullException("centre", "Argument 'centre' is null");
      }
      else if ((((LcVwData3f)(centre)) != null) && (((LcVwData3f)(centre)).IsDisposed == true))
      {
        throw new ArgumentException("Argument 'centre' has been Disposed", "centre");
      }
      System.IntPtr centreHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(((Autodesk.Pelvotor.Api.NativeHandle)(centre)));
      void * centrePtr = centreHandle.ToPointer();
      NativeFunctions.wby(((global::LcVwGraphics*)thisPtr),  ((global::LcVwData3f*)centrePtr), radius);
      System.GC.KeepAlive(centre);
      System.GC.KeepAlive(radius);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Lighting, Blend, DepthTest and DepthMask share one shape: a single bool declared as a
    /// one-byte value and forwarded to its own native entry point, here NativeFunctions.wbx.
    /// </summary>
    public unsafe void Lighting([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wbx(((global::LcVwGraphics*)thisPtr), enabled);
      System.GC.KeepAlive(enabled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Same one-flag toggle as Lighting, forwarding enabled to NativeFunctions.wbw.
    /// </summary>
    public unsafe void Blend([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wbw(((global::LcVwGraphics*)thisPtr), enabled);
      System.GC.KeepAlive(enabled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Forwards enabled to NativeFunctions.wbv; the managed side does not record the last value
    /// set, so there is no getter to read it back.
    /// </summary>
    public unsafe void DepthTest([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wbv(((global::LcVwGraphics*)thisPtr), enabled);
      System.GC.KeepAlive(enabled);
      System.GC.KeepAlive(this);
    }
    
    /// <summary>
    /// Forwards enabled to NativeFunctions.wbu, a separate entry point from DepthTest, so the two
    /// flags are set independently.
    /// </summary>
    public unsafe void DepthMask([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      System.IntPtr thisHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      void * thisPtr = thisHandle.ToPointer();
      System.GC.KeepAlive(this);
      NativeFunctions.wbu(((global::LcVwGraphics*)thisPtr), enabled);
      System.GC.KeepAlive(enabled);
      System.GC.KeepAlive(this);
    }
  }
}
