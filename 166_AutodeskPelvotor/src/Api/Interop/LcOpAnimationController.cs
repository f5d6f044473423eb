/*
 * Wraps a native animation controller handle and forwards requests to give it either a single
 * animation or an animation set. Both SetAnimation overloads follow the same path. Each runs the
 * wrapper checks, reads this controller's native pointer and rejects a disposed argument. It then
 * maps a null argument to a null native pointer, calls the native SetAnimation and keeps both
 * wrappers reachable until the call returns. Instances are built through InternalFactory from a
 * NativeHandleInit that the constructor passes unchanged to the base class.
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
    /// Simple controller.
    /// </summary>
    public class LcOpAnimationController : LcOpAnimationControllerBase
    {
	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpAnimationController(ref NativeHandleInit init)
		    : base(ref init)
	    {            
	    }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	    {
		    // The ownership value returned by GetOwnership is discarded; the new wrapper is
		    // returned as a NativeHandle.
		    var p = new LcOpAnimationController(ref reserved);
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
			    // Constant for every instance; the getter never asks the native object.
			    return false;
		    }
        }
        
	    internal new unsafe global::LcOpAnimationController* GetNativePtr()
	    {
            global::LcOpAnimationController* value = (global::LcOpAnimationController*)NativeHandleImpl.GetHandle(this);
            // Keeps the wrapper reachable until the handle has been read, so it cannot be
            // collected mid-read.
            GC.KeepAlive(this);
            return value;
	    }


	    public unsafe void SetAnimation(LcOpAnimation anim)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
		    global::LcOpAnimationController* thisPtr = (global::LcOpAnimationController*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
		    // Null is accepted; only a non-null wrapper that is already disposed is rejected, and
		    // that happens before any native call.
		    if (anim != null && anim.IsDisposed)
		    {
			    throw new ArgumentException("Argument 'anim' has been Disposed", "anim");
		    }
		    global::LcOpAnimation* animPtr = 
				    (global::LcOpAnimation*)0L;
		    // Left as the zero pointer when anim is null, so the native call receives null.
		    if (anim != null)
		    {
			    animPtr = (global::LcOpAnimation*)NativeHandleImpl.GetHandle(anim);
		    }
            global::LcOpAnimationController.SetAnimation(thisPtr, animPtr);
            // Both wrappers must stay reachable until after the native call, or either could be
            // collected while its raw pointer is still in use.
            GC.KeepAlive(anim);
            GC.KeepAlive(this);
	    }

	    public unsafe void SetAnimation(LcOpAnimSet set)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
		    global::LcOpAnimationController* thisPtr = (global::LcOpAnimationController*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
		    // Same rule as the single-animation overload: null passes through as a null pointer, a
		    // disposed set throws.
		    if (set != null && set.IsDisposed)
		    {
			    throw new ArgumentException("Argument 'set' has been Disposed", "set");
		    }
		    global::LcOpAnimSet* setPtr = 
				    (global::LcOpAnimSet*)0L;
		    if (set != null)
		    {
			    setPtr = (global::LcOpAnimSet*)NativeHandleImpl.GetHandle(set);
		    }
            global::LcOpAnimationController.SetAnimation(thisPtr, setPtr);
            // Keeps the set and the controller alive across the native call that uses their raw
            // pointers.
            GC.KeepAlive(set);
            GC.KeepAlive(this);
	    }
    }
}
