/*
 * Wraps the native base type shared by animation controllers and exposes removal of a controller
 * observer. RemoveObserver reads this wrapper's native pointer and rejects an observer that is
 * already disposed. It then maps a null observer to a null pointer, passes both to the native
 * RemoveObserver and keeps both wrappers reachable until that call returns. The class derives from
 * LcOpAnimationObserver, so a controller can be passed wherever that type is expected.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Base Class for all Animation Controllers.
    /// </summary>
    public class LcOpAnimationControllerBase : LcOpAnimationObserver
    {
	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpAnimationControllerBase(ref NativeHandleInit init)
		    : base(ref init)
	    {            
	    }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	    {
		    // Builds the wrapper from the caller's init data; the GetOwnership result is not used.
		    var p = new LcOpAnimationControllerBase(ref reserved);
		    NativeHandleImpl.GetOwnership(p);
		    return p;
	    }

        /// <summary>
        /// Returns <see langword="true"/> if the element is not able to be modified or deleted.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Can be thrown by the getter.</exception>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
		    get
		    {
			    // Always false for this class, without asking the native object.
			    return false;
		    }
        }
        
	    /// <summary>
	    /// Not marked new; the GetNativePtr of LcOpAnimationController hides this one and returns
	    /// its own native pointer type.
	    /// </summary>
	    internal unsafe global::LcOpAnimationControllerBase* GetNativePtr()
	    {
            global::LcOpAnimationControllerBase* value = (global::LcOpAnimationControllerBase*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
	    }


	    public unsafe void RemoveObserver(LcOpAnimationControllerObserver p)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
		    global::LcOpAnimationControllerBase* thisPtr = (global::LcOpAnimationControllerBase*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
		    // A disposed observer throws before the native call; a null observer reaches the
		    // native side as a null pointer.
		    if (p != null && p.IsDisposed)
		    {
			    throw new ArgumentException("Argument 'p' has been Disposed", "p");
		    }
		    global::LcOpAnimationControllerObserver* pPtr = 
				    (global::LcOpAnimationControllerObserver*)0L;
		    if (p != null)
		    {
			    pPtr = (global::LcOpAnimationControllerObserver*)NativeHandleImpl.GetHandle(p);
		    }
            global::LcOpAnimationControllerBase.RemoveObserver(thisPtr, pPtr);
            // The observer and this controller stay reachable until the native removal has
            // returned.
            GC.KeepAlive(p);
            GC.KeepAlive(this);
	    }
    }
}
