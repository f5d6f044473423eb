/*
 * Wraps the native saved-view animation controller and adds a record action and access to its
 * saved-view animation. The SetAnimation overloads inherited from LcOpAnimationController remain
 * available. OnRecord forwards straight to the native OnRecord with this controller's pointer.
 * GetSavedViewAnimation wraps the native result as an externally owned object whose source handle
 * is this controller.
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
	/// Specialized controller for SavedView animations and playback
	/// </summary>
	public class LcOpSavedViewAnimationController : LcOpAnimationController
	{
		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSavedViewAnimationController(ref NativeHandleInit init)
			: base(ref init)
		{            
		}

		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// Creates the derived wrapper; the ownership value read afterwards is discarded.
			var p = new LcOpSavedViewAnimationController(ref reserved);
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
				return false;
			}
		}
        
		/// <summary>
		/// Hides the inherited GetNativePtr so callers get the saved-view native pointer type.
		/// </summary>
		internal new unsafe global::LcOpSavedViewAnimationController* GetNativePtr()
		{
            global::LcOpSavedViewAnimationController* value = (global::LcOpSavedViewAnimationController*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
		}


		public unsafe void OnRecord()
		{
            NativeHandleImpl.RuntimeChecks(this, false);
			global::LcOpSavedViewAnimationController* thisPtr = (global::LcOpSavedViewAnimationController*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
			// No arguments cross the boundary; only this controller's pointer is passed.
			global::LcOpSavedViewAnimationController.OnRecord(thisPtr);
            GC.KeepAlive(this);
		}

	    public unsafe LcOpSavedViewAnimation GetSavedViewAnimation()
        {
		    var instance = this;
		    // Passes true where the other wrapper methods pass false; what the flag changes is
		    // decided inside NativeHandleImpl.
		    NativeHandleImpl.RuntimeChecks(instance, true);
		    global::LcOpSavedViewAnimationController* p = (global::LcOpSavedViewAnimationController*)NativeHandleImpl.GetHandle(instance);
            GC.KeepAlive(instance);
		    // eEXTERNAL marks the returned animation as not owned by its new wrapper, and this
		    // controller is given as its parent handle.
		    return LcOpSavedViewAnimation.InternalCreator((IntPtr)global::LcOpSavedViewAnimationController.GetSavedViewAnimation(p), NativeHandleOwnership.eEXTERNAL, instance);
	    }
	}
}
