/*
 * Exposes a native animation engine to managed code. Static calls set up, shut down and query the
 * engine; instance calls query playback state, look up animations, capture key frames and compute
 * an interpolated tool transform. Each instance call first runs NativeHandleImpl.RuntimeChecks and
 * reads the native handle. It then validates any wrapper arguments, passes their raw pointers to a
 * NativeFunctions entry, and keeps the wrappers alive with GC.KeepAlive until the native call has
 * returned. Objects the engine returns are wrapped with eEXTERNAL ownership and record the engine
 * as their source.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpAnimationEngine : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationEngine(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpAnimationEngine lcOpAnimationEngine = new LcOpAnimationEngine(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationEngine);
			return (NativeHandle)(object)lcOpAnimationEngine;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpAnimationEngine* GetNativePtr()
		{
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			return (global::LcOpAnimationEngine*)handle;
		}

		/// <summary>
		/// Takes no engine handle, so no RuntimeChecks run. Terminate and IsInitialised below work
		/// the same way.
		/// </summary>
		public static void Initialise()
		{
			NativeFunctions.uau();
		}

		public static void Terminate()
		{
			NativeFunctions.uat();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			return NativeFunctions.uas();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsActive()
		{
			// These playback queries call RuntimeChecks with check_read true, while the lookup,
			// capture and transform methods pass false.
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: true);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			// The native bool is turned into 0 or 1 and then back into a bool, so the return value
			// is exactly true or false.
			int result = (NativeFunctions.pnh((global::LcOpAnimationEngine*)handle) ? 1 : 0);
			GC.KeepAlive((object)this);
			return (byte)result != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsPlaying()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: true);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			int result = (NativeFunctions.uaq((global::LcOpAnimationEngine*)handle) ? 1 : 0);
			GC.KeepAlive((object)this);
			return (byte)result != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsPlayingSelection()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: true);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			int result = (NativeFunctions.uap((global::LcOpAnimationEngine*)handle) ? 1 : 0);
			GC.KeepAlive((object)this);
			return (byte)result != 0;
		}

		public unsafe LcOpAnimation FindAnimation(LcUInt32Vector source)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: false);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			// Unlike CaptureKeyFrame, a source is required here. A null source throws
			// ArgumentNullException and a disposed one throws ArgumentException, both before any
			// native call.
			if ((NativeHandle)null == (NativeHandle)source)
			{
				throw new ArgumentNullException("source", "Argument 'source' is null");
			}
			if ((object)source != null && source.IsDisposed)
			{
				throw new ArgumentException("Argument 'source' has been Disposed", "source");
			}
			global::LcUInt32Vector* sourcePtr = (global::LcUInt32Vector*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)(object)source);
			// Both FindAnimation overloads use the same native lookup, uao. Only the pointer type
			// passed differs, and here it is an LcUInt32Vector.
			global::LcOpAnimation* intPtr = NativeFunctions.uao((global::LcOpAnimationEngine*)handle, sourcePtr);
			GC.KeepAlive((object)source);
			// The found animation is wrapped as eEXTERNAL, with this engine recorded as its
			// source.
			return LcOpAnimation.InternalCreator((IntPtr)(void*)intPtr, NativeHandleOwnership.eEXTERNAL, (NativeHandle)(object)this);
		}

		public unsafe LcOpAnimation FindAnimation(SavedItemReference source)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: false);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			if ((NativeHandle)null == (NativeHandle)source)
			{
				throw new ArgumentNullException("source", "Argument 'source' is null");
			}
			if ((object)source != null && source.IsDisposed)
			{
				throw new ArgumentException("Argument 'source' has been Disposed", "source");
			}
			// The SavedItemReference's handle is read as an LcOpElementItemPath pointer before the
			// shared lookup.
			global::LcOpElementItemPath* sourcePtr = (global::LcOpElementItemPath*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)source);
			global::LcOpAnimation* intPtr = NativeFunctions.uao((global::LcOpAnimationEngine*)handle, sourcePtr);
			GC.KeepAlive((object)source);
			return LcOpAnimation.InternalCreator((IntPtr)(void*)intPtr, NativeHandleOwnership.eEXTERNAL, (NativeHandle)(object)this);
		}

		public unsafe LcOpKeyFrame CaptureKeyFrame(LcOpAnimation anim, LcOpAnimationKeyFrameContext context)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: false);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			// Both arguments are optional. A disposed wrapper is rejected, but a null one is
			// passed on as a null pointer.
			if ((object)anim != null && anim.IsDisposed)
			{
				throw new ArgumentException("Argument 'anim' has been Disposed", "anim");
			}
			if ((object)context != null && context.IsDisposed)
			{
				throw new ArgumentException("Argument 'context' has been Disposed", "context");
			}
			global::LcOpAnimation* animPtr = null;
			if ((NativeHandle)anim != (NativeHandle)null)
			{
				animPtr = (global::LcOpAnimation*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)(object)anim);
			}
			global::LcOpAnimationKeyFrameContext* contextPtr = null;
			if ((NativeHandle)context != (NativeHandle)null)
			{
				contextPtr = (global::LcOpAnimationKeyFrameContext*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)(object)context);
			}
			// Example: with anim set and context null, the call becomes uan(engine, animPtr,
			// null).
			global::LcOpKeyFrame* intPtr = NativeFunctions.uan((global::LcOpAnimationEngine*)handle, animPtr, contextPtr);
			GC.KeepAlive((object)anim);
			GC.KeepAlive((object)context);
			return LcOpKeyFrame.InternalCreator((IntPtr)(void*)intPtr, NativeHandleOwnership.eEXTERNAL, (NativeHandle)(object)this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CalcInterpolatedToolTransform(LcOpAnimation anim, Transform3D transform)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: false);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			if ((object)anim != null && anim.IsDisposed)
			{
				throw new ArgumentException("Argument 'anim' has been Disposed", "anim");
			}
			if ((object)transform != null && transform.IsDisposed)
			{
				throw new ArgumentException("Argument 'transform' has been Disposed", "transform");
			}
			global::LcOpAnimation* animPtr = null;
			if ((NativeHandle)anim != (NativeHandle)null)
			{
				animPtr = (global::LcOpAnimation*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)(object)anim);
			}
			LcLTransform3f* transformPtr = null;
			if ((NativeHandle)transform != (NativeHandle)null)
			{
				transformPtr = (LcLTransform3f*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)(object)transform);
			}
			// The transform goes to the native call as a pointer to its native object, and the
			// bool result comes straight from that call.
			int result = (NativeFunctions.uam((global::LcOpAnimationEngine*)handle, animPtr, transformPtr) ? 1 : 0);
			GC.KeepAlive((object)anim);
			GC.KeepAlive((object)transform);
			// Unlike the lookup and capture methods, this one also keeps the engine itself alive
			// until after the native call.
			GC.KeepAlive((object)this);
			return (byte)result != 0;
		}
	}
}
