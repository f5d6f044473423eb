/*
 * Wraps a native LcOpSecurityFixedUI object, releases it according to its ownership kind, and
 * reads two values from it. The display flag is read straight from the native object's memory,
 * while the menu items come from a native call; both run the runtime checks first. Wrappers are
 * built by InternalFactory or InternalCreator from a NativeHandleInit. InternalCleanup zeroes the
 * handle once it has released, queued or left the native object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// No public user level API functions are available for this class.
	/// </summary>
	public class LcOpSecurityFixedUI : NativeHandle
	{
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if (queue)
			{
                // The queue flag marks the finalizer path, and an eEXTERNAL wrapper there means
                // finalization was not suppressed, so it throws.
                if (NativeHandleOwnership.eEXTERNAL == (NativeHandleImpl.GetOwnership(this)))
				{
					throw new InvalidOperationException("Internal error: !Api::Interop::LcOpSecurityFixedUI should be supressed for eEXTERNAL");
				}
			}

			global::LcOpSecurityFixedUI* p = (global::LcOpSecurityFixedUI*)(((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer());
			GC.KeepAlive(this);
			if (null != p)
			{
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Owning and ref-counted wrappers release their reference. The finalizer path and
                // ref-counted wrappers queue the release, since the finalizer cannot call into native code directly.
                if (ownership == NativeHandleOwnership.eWRAPPER ||
                    ownership == NativeHandleOwnership.eREF_COUNTED)
				{
					// C++ object is ref-counted
					if (queue || ownership == NativeHandleOwnership.eREF_COUNTED)
					{
						NativeMethods.QueueReleaseSecurityFixedUI(p);
					}
					else
					{
						NativeMethods.DeleteSecurityFixedUI(p, 1u);
					}
                }
                else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						// C# finalizer - so have to go into the deferred cleanup queue
						LcUWeakReferenceHandle* weakref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (null != weakref)
						{
							// Clearing the stored weak reference before queueing stops a second
							// cleanup from queueing the same handle again.
							NativeHandleImpl.SetWeakRef(this, 0);
							NativeMethods.QueueWeakReferenceCleanup(weakref);
						}
					}
					else
					{
						// called from C# Dispose()
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// Reached for every ownership kind, including eEXTERNAL on Dispose, so the wrapper
			// always ends with a zero handle.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcOpSecurityFixedUI(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpSecurityFixedUI result = new LcOpSecurityFixedUI(ref reserved);
			NativeHandleImpl.GetOwnership(result); 
			return result;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static unsafe new LcOpSecurityFixedUI InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpSecurityFixedUI result;
			global::LcOpSecurityFixedUI* p = (global::LcOpSecurityFixedUI*)(handleIn.ToPointer());
			// A null native pointer yields a null wrapper rather than a wrapper holding nothing.
			if (null == p)
			{
				return null;
			}

            NativeHandleInit init;
			init.NativePtr = p;
			init.Ownership = ownership;
			init.Source = parent;
			result = new LcOpSecurityFixedUI(ref init);
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		internal unsafe global::LcOpSecurityFixedUI* GetNativePtr()
		{
            void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (global::LcOpSecurityFixedUI*)p;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetDisplay()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			// The display flag is the first byte of the native object, and any nonzero value
			// counts as true.
			bool result = (0 != (*(byte*)p));
			GC.KeepAlive(this);
			return result;
		}

		public unsafe uint GetMenuItems()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			// Unlike GetDisplay, this value comes from a native call given the typed pointer
			// rather than from reading memory directly.
			uint result = NativeMethods.GetSecurityFixedUIMenuItems((global::LcOpSecurityFixedUI*)p);
			GC.KeepAlive(this);
			return result;
		}
	}
}
